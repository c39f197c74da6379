/*
 * Signature of handlers that receive the typed GetNotificationsUsage completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetNotificationsUsageCompletedEventHandler(object sender, GetNotificationsUsageCompletedEventArgs e);
}

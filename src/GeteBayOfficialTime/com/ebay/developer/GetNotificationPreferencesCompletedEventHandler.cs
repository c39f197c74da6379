/*
 * Signature of handlers that receive the typed GetNotificationPreferences completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetNotificationPreferencesCompletedEventHandler(object sender, GetNotificationPreferencesCompletedEventArgs e);
}

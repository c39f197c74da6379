/*
 * Signature of handlers that receive the typed GetMyeBayReminders completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetMyeBayRemindersCompletedEventHandler(object sender, GetMyeBayRemindersCompletedEventArgs e);
}

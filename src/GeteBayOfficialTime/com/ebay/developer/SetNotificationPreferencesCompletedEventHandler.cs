/*
 * Delegate for handlers told that an asynchronous SetNotificationPreferences call has finished.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void SetNotificationPreferencesCompletedEventHandler(object sender, SetNotificationPreferencesCompletedEventArgs e);
}

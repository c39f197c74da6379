/*
 * Signature of handlers that receive the typed GetMessagePreferences completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetMessagePreferencesCompletedEventHandler(object sender, GetMessagePreferencesCompletedEventArgs e);
}

/*
 * Signature for callbacks run when an asynchronous SetMessagePreferences call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void SetMessagePreferencesCompletedEventHandler(object sender, SetMessagePreferencesCompletedEventArgs e);
}

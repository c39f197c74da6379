/*
 * Signature for callbacks run when an asynchronous GetStorePreferences call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetStorePreferencesCompletedEventHandler(object sender, GetStorePreferencesCompletedEventArgs e);
}

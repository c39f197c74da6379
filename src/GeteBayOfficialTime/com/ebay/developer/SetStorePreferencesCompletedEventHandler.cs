/*
 * Handler for finished asynchronous SetStorePreferences calls; plain args, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void SetStorePreferencesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

/*
 * Completion callback for GetUserPreferences; it receives only the base args, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GetUserPreferencesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

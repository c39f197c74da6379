/*
 * Handler for finished asynchronous SetUserPreferences calls, which carry no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void SetUserPreferencesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

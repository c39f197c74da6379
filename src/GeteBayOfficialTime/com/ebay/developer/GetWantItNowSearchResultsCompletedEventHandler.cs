/*
 * Completion callback for GetWantItNowSearchResults; it receives only the base args, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GetWantItNowSearchResultsCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

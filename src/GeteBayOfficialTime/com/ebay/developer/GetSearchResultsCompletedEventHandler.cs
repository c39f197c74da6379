/*
 * Signature of handlers that receive the typed GetSearchResults completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetSearchResultsCompletedEventHandler(object sender, GetSearchResultsCompletedEventArgs e);
}

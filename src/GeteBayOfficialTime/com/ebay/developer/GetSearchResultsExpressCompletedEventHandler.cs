/*
 * Signature of handlers that receive the typed GetSearchResultsExpress completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetSearchResultsExpressCompletedEventHandler(object sender, GetSearchResultsExpressCompletedEventArgs e);
}

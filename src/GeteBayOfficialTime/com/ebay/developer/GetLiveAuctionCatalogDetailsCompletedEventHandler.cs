/*
 * Signature of handlers that receive the typed GetLiveAuctionCatalogDetails completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetLiveAuctionCatalogDetailsCompletedEventHandler(object sender, GetLiveAuctionCatalogDetailsCompletedEventArgs e);
}

/*
 * Signature of handlers that receive the typed GetLiveAuctionBidders completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetLiveAuctionBiddersCompletedEventHandler(object sender, GetLiveAuctionBiddersCompletedEventArgs e);
}

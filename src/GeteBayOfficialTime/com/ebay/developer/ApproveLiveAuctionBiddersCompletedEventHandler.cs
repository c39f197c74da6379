/*
 * Delegate that handlers use to receive the typed arguments of a finished
 * ApproveLiveAuctionBidders call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void ApproveLiveAuctionBiddersCompletedEventHandler(object sender, ApproveLiveAuctionBiddersCompletedEventArgs e);
}

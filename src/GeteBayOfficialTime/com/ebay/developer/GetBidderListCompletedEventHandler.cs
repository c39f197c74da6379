/*
 * Delegate that handlers use to receive the typed arguments of a finished GetBidderList call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetBidderListCompletedEventHandler(object sender, GetBidderListCompletedEventArgs e);
}

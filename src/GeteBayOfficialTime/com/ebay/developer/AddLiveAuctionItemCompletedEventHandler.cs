/*
 * Handler signature for completion events that carry AddLiveAuctionItemCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddLiveAuctionItemCompletedEventHandler(object sender, AddLiveAuctionItemCompletedEventArgs e);
}

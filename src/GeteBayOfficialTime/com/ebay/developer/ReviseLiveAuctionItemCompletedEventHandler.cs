/*
 * Signature for callbacks run when an asynchronous ReviseLiveAuctionItem call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void ReviseLiveAuctionItemCompletedEventHandler(object sender, ReviseLiveAuctionItemCompletedEventArgs e);
}

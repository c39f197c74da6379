/*
 * Signature for callbacks run when an asynchronous SellerReverseDispute call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void SellerReverseDisputeCompletedEventHandler(object sender, SellerReverseDisputeCompletedEventArgs e);
}

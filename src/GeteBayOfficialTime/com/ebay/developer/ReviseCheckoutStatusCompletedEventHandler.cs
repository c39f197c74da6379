/*
 * Signature for callbacks run when an asynchronous ReviseCheckoutStatus call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void ReviseCheckoutStatusCompletedEventHandler(object sender, ReviseCheckoutStatusCompletedEventArgs e);
}

/*
 * Signature for callbacks run when an asynchronous RespondToWantItNowPost call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void RespondToWantItNowPostCompletedEventHandler(object sender, RespondToWantItNowPostCompletedEventArgs e);
}

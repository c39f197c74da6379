/*
 * Callback signature for a finished asynchronous RespondToFeedback call, passing
 * RespondToFeedbackCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void RespondToFeedbackCompletedEventHandler(object sender, RespondToFeedbackCompletedEventArgs e);
}

/*
 * Signature of handlers that receive the typed GetItemsAwaitingFeedback completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetItemsAwaitingFeedbackCompletedEventHandler(object sender, GetItemsAwaitingFeedbackCompletedEventArgs e);
}

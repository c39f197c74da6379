/*
 * Completion callback for LeaveFeedback; it receives only the base args, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void LeaveFeedbackCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

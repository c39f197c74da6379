/*
 * Completion callback for IssueRefund; it receives only the base args, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void IssueRefundCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

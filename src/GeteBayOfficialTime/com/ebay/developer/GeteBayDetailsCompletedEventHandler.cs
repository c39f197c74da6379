/*
 * Completion callback for GeteBayDetails; it receives only the base args, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GeteBayDetailsCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

/*
 * Completion callback for GetVeROReasonCodeDetails; it receives only the base args, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GetVeROReasonCodeDetailsCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

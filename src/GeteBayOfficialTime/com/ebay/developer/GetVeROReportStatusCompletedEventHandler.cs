/*
 * Completion callback for GetVeROReportStatus; it receives only the base args, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GetVeROReportStatusCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

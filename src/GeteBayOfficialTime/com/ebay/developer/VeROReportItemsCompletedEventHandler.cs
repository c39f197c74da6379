/*
 * Handler for finished asynchronous VeROReportItems calls; plain args, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void VeROReportItemsCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

/*
 * Handler for finished asynchronous VerifyAddSecondChanceItem calls; plain args, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void VerifyAddSecondChanceItemCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

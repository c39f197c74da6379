/*
 * Handler for finished asynchronous VerifyAddItem calls, which carry no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void VerifyAddItemCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

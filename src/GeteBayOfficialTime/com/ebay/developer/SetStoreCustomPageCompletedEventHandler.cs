/*
 * Handler for finished asynchronous SetStoreCustomPage calls, which carry no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void SetStoreCustomPageCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

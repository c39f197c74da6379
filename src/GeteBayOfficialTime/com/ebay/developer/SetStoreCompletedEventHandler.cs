/*
 * Handler for finished asynchronous SetStore calls; plain AsyncCompletedEventArgs, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void SetStoreCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

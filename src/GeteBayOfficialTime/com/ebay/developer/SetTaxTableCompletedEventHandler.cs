/*
 * Handler for finished asynchronous SetTaxTable calls, which carry no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void SetTaxTableCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

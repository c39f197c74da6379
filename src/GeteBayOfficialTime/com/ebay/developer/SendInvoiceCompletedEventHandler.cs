/*
 * Callback signature for a finished asynchronous SendInvoice call, passing
 * SendInvoiceCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void SendInvoiceCompletedEventHandler(object sender, SendInvoiceCompletedEventArgs e);
}

/*
 * Signature of handlers that receive the typed GetSellerPayments completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetSellerPaymentsCompletedEventHandler(object sender, GetSellerPaymentsCompletedEventArgs e);
}

/*
 * Signature of handlers that receive the typed GetSellerTransactions completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetSellerTransactionsCompletedEventHandler(object sender, GetSellerTransactionsCompletedEventArgs e);
}

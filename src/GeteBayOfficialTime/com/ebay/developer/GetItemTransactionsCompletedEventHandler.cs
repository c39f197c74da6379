/*
 * Delegate that handlers use to receive the typed arguments of a finished GetItemTransactions
 * call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetItemTransactionsCompletedEventHandler(object sender, GetItemTransactionsCompletedEventArgs e);
}

/*
 * Delegate that handlers use to receive the typed arguments of a finished
 * AddTransactionConfirmationItem call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddTransactionConfirmationItemCompletedEventHandler(object sender, AddTransactionConfirmationItemCompletedEventArgs e);
}

/*
 * Delegate that handlers use to receive the typed arguments of a finished CompleteSale call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void CompleteSaleCompletedEventHandler(object sender, CompleteSaleCompletedEventArgs e);
}

/*
 * Signature of handlers that receive the typed GetMyeBayBuying completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetMyeBayBuyingCompletedEventHandler(object sender, GetMyeBayBuyingCompletedEventArgs e);
}

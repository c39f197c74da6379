/*
 * Signature of handlers that receive the typed GetMyeBaySelling completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetMyeBaySellingCompletedEventHandler(object sender, GetMyeBaySellingCompletedEventArgs e);
}

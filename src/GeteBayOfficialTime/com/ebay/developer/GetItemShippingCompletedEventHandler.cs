/*
 * Delegate that handlers use to receive the typed arguments of a finished GetItemShipping call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetItemShippingCompletedEventHandler(object sender, GetItemShippingCompletedEventArgs e);
}

/*
 * Delegate that handlers use to receive the typed arguments of a finished GetHighBidders call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetHighBiddersCompletedEventHandler(object sender, GetHighBiddersCompletedEventArgs e);
}

/*
 * Delegate that handlers use to receive the typed arguments of a finished GetAllBidders call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetAllBiddersCompletedEventHandler(object sender, GetAllBiddersCompletedEventArgs e);
}

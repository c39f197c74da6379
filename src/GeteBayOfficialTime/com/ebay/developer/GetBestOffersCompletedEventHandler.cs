/*
 * Delegate that handlers use to receive the typed arguments of a finished GetBestOffers call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetBestOffersCompletedEventHandler(object sender, GetBestOffersCompletedEventArgs e);
}

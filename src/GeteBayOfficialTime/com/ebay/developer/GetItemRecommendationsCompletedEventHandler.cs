/*
 * Delegate that handlers use to receive the typed arguments of a finished GetItemRecommendations
 * call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetItemRecommendationsCompletedEventHandler(object sender, GetItemRecommendationsCompletedEventArgs e);
}

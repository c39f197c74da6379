/*
 * Delegate that handlers use to receive the typed arguments of a finished AddToWatchList call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddToWatchListCompletedEventHandler(object sender, AddToWatchListCompletedEventArgs e);
}

/*
 * Delegate that handlers use to receive the typed arguments of a finished FetchToken call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void FetchTokenCompletedEventHandler(object sender, FetchTokenCompletedEventArgs e);
}

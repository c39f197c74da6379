/*
 * Delegate that handlers use to receive the typed arguments of a finished EndItem call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void EndItemCompletedEventHandler(object sender, EndItemCompletedEventArgs e);
}

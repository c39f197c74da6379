/*
 * Delegate that handlers use to receive the typed arguments of a finished GetItem call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetItemCompletedEventHandler(object sender, GetItemCompletedEventArgs e);
}

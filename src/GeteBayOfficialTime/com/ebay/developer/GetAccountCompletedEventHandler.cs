/*
 * Delegate that handlers use to receive the typed arguments of a finished GetAccount call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetAccountCompletedEventHandler(object sender, GetAccountCompletedEventArgs e);
}

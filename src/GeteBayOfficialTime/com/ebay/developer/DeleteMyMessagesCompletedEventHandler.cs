/*
 * Delegate that handlers use to receive the typed arguments of a finished DeleteMyMessages call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void DeleteMyMessagesCompletedEventHandler(object sender, DeleteMyMessagesCompletedEventArgs e);
}

/*
 * Signature of handlers that receive the typed GetMyMessages completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetMyMessagesCompletedEventHandler(object sender, GetMyMessagesCompletedEventArgs e);
}

/*
 * Signature of handlers that receive the typed GetMemberMessages completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetMemberMessagesCompletedEventHandler(object sender, GetMemberMessagesCompletedEventArgs e);
}

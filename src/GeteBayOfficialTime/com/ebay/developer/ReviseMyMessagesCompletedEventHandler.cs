/*
 * Signature for callbacks run when an asynchronous ReviseMyMessages call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void ReviseMyMessagesCompletedEventHandler(object sender, ReviseMyMessagesCompletedEventArgs e);
}

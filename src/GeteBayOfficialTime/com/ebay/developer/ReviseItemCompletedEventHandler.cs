/*
 * Callback signature for a finished asynchronous ReviseItem call, passing
 * ReviseItemCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void ReviseItemCompletedEventHandler(object sender, ReviseItemCompletedEventArgs e);
}

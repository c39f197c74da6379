/*
 * Delegate for handlers notified when an asynchronous SetReturnURL call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void SetReturnURLCompletedEventHandler(object sender, SetReturnURLCompletedEventArgs e);
}

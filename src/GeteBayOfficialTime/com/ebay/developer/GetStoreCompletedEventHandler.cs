/*
 * Callback signature for a finished asynchronous GetStore call, passing
 * GetStoreCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetStoreCompletedEventHandler(object sender, GetStoreCompletedEventArgs e);
}

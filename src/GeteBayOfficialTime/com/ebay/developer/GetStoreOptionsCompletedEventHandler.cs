/*
 * Signature for callbacks run when an asynchronous GetStoreOptions call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetStoreOptionsCompletedEventHandler(object sender, GetStoreOptionsCompletedEventArgs e);
}

/*
 * Signature for callbacks run when an asynchronous GetStoreCustomPage call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetStoreCustomPageCompletedEventHandler(object sender, GetStoreCustomPageCompletedEventArgs e);
}

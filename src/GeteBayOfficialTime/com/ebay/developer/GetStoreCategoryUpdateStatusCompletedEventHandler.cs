/*
 * Signature for callbacks run when an asynchronous GetStoreCategoryUpdateStatus call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetStoreCategoryUpdateStatusCompletedEventHandler(object sender, GetStoreCategoryUpdateStatusCompletedEventArgs e);
}

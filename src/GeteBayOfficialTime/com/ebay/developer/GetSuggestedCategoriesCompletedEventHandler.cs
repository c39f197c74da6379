/*
 * Signature for callbacks run when an asynchronous GetSuggestedCategories call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetSuggestedCategoriesCompletedEventHandler(object sender, GetSuggestedCategoriesCompletedEventArgs e);
}

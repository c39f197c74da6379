/*
 * Handler for finished asynchronous SetStoreCategories calls, which carry no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void SetStoreCategoriesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

/*
 * Handler signature for completion events that carry AddOrderCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddOrderCompletedEventHandler(object sender, AddOrderCompletedEventArgs e);
}

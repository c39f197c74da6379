/*
 * Handler signature for completion events that carry AddItemCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddItemCompletedEventHandler(object sender, AddItemCompletedEventArgs e);
}

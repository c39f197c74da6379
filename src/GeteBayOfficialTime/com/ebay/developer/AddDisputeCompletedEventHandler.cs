/*
 * Handler signature for completion events that carry AddDisputeCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddDisputeCompletedEventHandler(object sender, AddDisputeCompletedEventArgs e);
}

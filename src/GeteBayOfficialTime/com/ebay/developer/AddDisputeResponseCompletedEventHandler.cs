/*
 * Handler signature for completion events that carry AddDisputeResponseCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddDisputeResponseCompletedEventHandler(object sender, AddDisputeResponseCompletedEventArgs e);
}

/*
 * Handler signature for completion events that carry AddMemberMessageRTQCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddMemberMessageRTQCompletedEventHandler(object sender, AddMemberMessageRTQCompletedEventArgs e);
}

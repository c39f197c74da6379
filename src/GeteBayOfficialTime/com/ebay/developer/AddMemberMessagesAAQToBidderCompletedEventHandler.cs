/*
 * Handler signature for completion events that carry
 * AddMemberMessagesAAQToBidderCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddMemberMessagesAAQToBidderCompletedEventHandler(object sender, AddMemberMessagesAAQToBidderCompletedEventArgs e);
}

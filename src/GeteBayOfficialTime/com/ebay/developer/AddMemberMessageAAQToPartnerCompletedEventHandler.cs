/*
 * Handler signature for completion events that carry
 * AddMemberMessageAAQToPartnerCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddMemberMessageAAQToPartnerCompletedEventHandler(object sender, AddMemberMessageAAQToPartnerCompletedEventArgs e);
}

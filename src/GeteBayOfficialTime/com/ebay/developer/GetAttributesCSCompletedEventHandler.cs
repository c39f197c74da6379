/*
 * Delegate that handlers use to receive the typed arguments of a finished GetAttributesCS call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetAttributesCSCompletedEventHandler(object sender, GetAttributesCSCompletedEventArgs e);
}

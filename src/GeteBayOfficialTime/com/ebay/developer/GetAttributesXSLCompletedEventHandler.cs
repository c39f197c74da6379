/*
 * Delegate that handlers use to receive the typed arguments of a finished GetAttributesXSL call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetAttributesXSLCompletedEventHandler(object sender, GetAttributesXSLCompletedEventArgs e);
}

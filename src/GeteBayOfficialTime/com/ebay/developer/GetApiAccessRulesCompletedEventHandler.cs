/*
 * Delegate that handlers use to receive the typed arguments of a finished GetApiAccessRules call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetApiAccessRulesCompletedEventHandler(object sender, GetApiAccessRulesCompletedEventArgs e);
}

/*
 * Delegate that handlers use to receive the typed arguments of a finished GetAdFormatLeads call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetAdFormatLeadsCompletedEventHandler(object sender, GetAdFormatLeadsCompletedEventArgs e);
}

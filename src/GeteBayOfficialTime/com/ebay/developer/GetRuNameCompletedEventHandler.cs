/*
 * Signature of handlers that receive the typed GetRuName completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetRuNameCompletedEventHandler(object sender, GetRuNameCompletedEventArgs e);
}

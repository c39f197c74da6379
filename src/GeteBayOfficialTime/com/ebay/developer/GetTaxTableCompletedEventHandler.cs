/*
 * Callback signature for a finished asynchronous GetTaxTable call, passing
 * GetTaxTableCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetTaxTableCompletedEventHandler(object sender, GetTaxTableCompletedEventArgs e);
}

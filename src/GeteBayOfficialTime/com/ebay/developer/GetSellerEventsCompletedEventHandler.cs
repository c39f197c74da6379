/*
 * Signature of handlers that receive the typed GetSellerEvents completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetSellerEventsCompletedEventHandler(object sender, GetSellerEventsCompletedEventArgs e);
}

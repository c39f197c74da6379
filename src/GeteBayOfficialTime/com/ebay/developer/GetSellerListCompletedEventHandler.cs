/*
 * Signature of handlers that receive the typed GetSellerList completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetSellerListCompletedEventHandler(object sender, GetSellerListCompletedEventArgs e);
}

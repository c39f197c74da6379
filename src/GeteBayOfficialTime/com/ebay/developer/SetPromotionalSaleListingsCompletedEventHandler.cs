/*
 * Delegate for handlers notified when an asynchronous SetPromotionalSaleListings call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void SetPromotionalSaleListingsCompletedEventHandler(object sender, SetPromotionalSaleListingsCompletedEventArgs e);
}

/*
 * Delegate for handlers notified when an asynchronous SetPromotionalSale call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void SetPromotionalSaleCompletedEventHandler(object sender, SetPromotionalSaleCompletedEventArgs e);
}

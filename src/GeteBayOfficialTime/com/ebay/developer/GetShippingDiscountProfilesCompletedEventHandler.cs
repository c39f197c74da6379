/*
 * Signature of handlers that receive the typed GetShippingDiscountProfiles completion arguments.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetShippingDiscountProfilesCompletedEventHandler(object sender, GetShippingDiscountProfilesCompletedEventArgs e);
}

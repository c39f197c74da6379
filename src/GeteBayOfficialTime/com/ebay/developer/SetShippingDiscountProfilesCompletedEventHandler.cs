/*
 * Handler for finished asynchronous SetShippingDiscountProfiles calls, which return no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void SetShippingDiscountProfilesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

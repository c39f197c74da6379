/*
 * Completion callback for PlaceOffer; it receives only the base args, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void PlaceOfferCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

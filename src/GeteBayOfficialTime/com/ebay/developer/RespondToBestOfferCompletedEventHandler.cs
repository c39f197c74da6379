/*
 * Completion callback for RespondToBestOffer; it receives only the base args, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void RespondToBestOfferCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

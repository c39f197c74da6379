/*
 * Delegate that handlers use to receive the typed arguments of a finished AddToItemDescription
 * call.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddToItemDescriptionCompletedEventHandler(object sender, AddToItemDescriptionCompletedEventArgs e);
}

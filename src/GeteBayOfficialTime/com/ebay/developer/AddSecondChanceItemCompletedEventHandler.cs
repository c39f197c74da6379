/*
 * Handler signature for completion events that carry AddSecondChanceItemCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void AddSecondChanceItemCompletedEventHandler(object sender, AddSecondChanceItemCompletedEventArgs e);
}

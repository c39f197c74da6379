/*
 * Completion callback for RelistItem; it receives only the base args, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void RelistItemCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

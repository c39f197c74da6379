/*
 * Completion callback for RemoveFromWatchList; it receives only the base args, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void RemoveFromWatchListCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

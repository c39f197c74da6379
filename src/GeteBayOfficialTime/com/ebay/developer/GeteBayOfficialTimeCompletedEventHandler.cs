/*
 * Completion callback for GeteBayOfficialTime; it receives only the base args, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GeteBayOfficialTimeCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

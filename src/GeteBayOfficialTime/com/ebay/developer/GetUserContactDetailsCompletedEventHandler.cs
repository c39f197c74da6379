/*
 * Completion callback for GetUserContactDetails; it receives only the base args, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GetUserContactDetailsCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

/*
 * Completion callback for GetWantItNowPost; it receives only the base args, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GetWantItNowPostCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

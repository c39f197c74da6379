/*
 * Completion callback for GetUserDisputes; it receives only the base args, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GetUserDisputesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

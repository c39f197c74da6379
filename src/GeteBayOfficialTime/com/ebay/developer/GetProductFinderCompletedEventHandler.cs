/*
 * Completion handler signature that passes only base async information, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GetProductFinderCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

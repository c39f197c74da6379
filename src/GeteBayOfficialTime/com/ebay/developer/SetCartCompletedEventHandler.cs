/*
 * Callback signature for a finished asynchronous SetCart call, passing SetCartCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void SetCartCompletedEventHandler(object sender, SetCartCompletedEventArgs e);
}

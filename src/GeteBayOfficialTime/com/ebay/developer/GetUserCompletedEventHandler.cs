/*
 * Callback signature for a finished asynchronous GetUser call, passing GetUserCompletedEventArgs.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void GetUserCompletedEventHandler(object sender, GetUserCompletedEventArgs e);
}

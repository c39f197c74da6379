/*
 * Handler for finished asynchronous ValidateTestUserRegistration calls, which carry no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void ValidateTestUserRegistrationCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

/*
 * Handler for finished asynchronous ValidateChallengeInput calls; plain args, with no typed
 * result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void ValidateChallengeInputCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

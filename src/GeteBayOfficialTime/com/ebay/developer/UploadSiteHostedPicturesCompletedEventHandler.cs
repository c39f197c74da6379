/*
 * Handler for finished asynchronous UploadSiteHostedPictures calls, which carry no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void UploadSiteHostedPicturesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

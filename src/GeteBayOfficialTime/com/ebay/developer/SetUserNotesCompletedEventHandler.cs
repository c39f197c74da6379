/*
 * Handler for finished asynchronous SetUserNotes calls; plain args, with no typed result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void SetUserNotesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}

/*
 * Signature for callbacks run when an asynchronous ReviseMyMessagesFolders call completes.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    public delegate void ReviseMyMessagesFoldersCompletedEventHandler(object sender, ReviseMyMessagesFoldersCompletedEventArgs e);
}

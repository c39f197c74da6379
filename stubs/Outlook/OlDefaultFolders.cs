// Stand-in for Microsoft Outlook (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Outlook. See Application.
namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The mail store's default folders.</summary>
    public enum OlDefaultFolders
    {
        olFolderOutbox = 4,
        olFolderSentMail = 5,
        olFolderDrafts = 16
    }
}

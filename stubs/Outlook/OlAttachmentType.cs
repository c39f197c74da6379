// Stand-in for Microsoft Outlook (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Outlook. See Application.
namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>How an attachment is kept; a copy of the file (by value) is the only way known.</summary>
    public enum OlAttachmentType
    {
        olByValue = 1
    }
}

// Stand-in for Microsoft Outlook (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Outlook. See Application.
namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>Kinds of Outlook items.</summary>
    public enum OlItemType
    {
        olMailItem = 0
    }
}

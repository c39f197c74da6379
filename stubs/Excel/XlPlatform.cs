// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: the text-file origins the program opens with.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Origin of a text file given to Workbooks.Open; workbooks do not use it.
    /// </summary>
    public enum XlPlatform
    {
        xlWindows
    }
}

// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: the access modes the program saves with.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Access mode of Workbook.SaveAs; it does not change the file written.
    /// </summary>
    public enum XlSaveAsAccessMode
    {
        xlShared,
        xlExclusive
    }
}

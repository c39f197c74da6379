// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: the file formats the program saves in.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// File format of Workbook.SaveAs. xlWorkbookNormal is the Excel 97-2003 (.xls) format.
    /// </summary>
    public enum XlFileFormat
    {
        xlWorkbookNormal
    }
}

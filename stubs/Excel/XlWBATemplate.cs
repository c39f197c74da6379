// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: the templates new workbooks are made from.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Template of Workbooks.Add: xlWBATWorksheet makes a workbook of one worksheet.
    /// </summary>
    public enum XlWBATemplate
    {
        xlWBATWorksheet
    }
}

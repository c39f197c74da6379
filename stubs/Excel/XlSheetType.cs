// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: the kinds of sheet the program adds.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Kind of sheet Sheets.Add makes.
    /// </summary>
    public enum XlSheetType
    {
        xlWorksheet
    }
}

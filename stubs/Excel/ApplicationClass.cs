// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel: the class form of Application.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// One Excel session; see Application.
    /// </summary>
    public class ApplicationClass : Application
    {
    }
}

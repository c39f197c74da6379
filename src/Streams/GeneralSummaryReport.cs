namespace Streams
{
    /// <summary>
    /// One general summary report read from a ReportRet. Its columns and rows are read into the same
    /// column and row arrays as a general detail report.
    /// </summary>
    public class GeneralSummaryReport : GeneralDetailReport
    {
    }
}

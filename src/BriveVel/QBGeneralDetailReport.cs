namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBGeneralDetailReport
    {
        ReportRet,
        NumRows,
        NumColumns,
        ColDesc,
        ColTitle,
        ReportData,
        DataRow,
        RowData,
        ColData,
        TextRow,
        SubtotalRow,
        TotalRow
    }
}

namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBTimeEntry
    {
        TimeTrackingRet,
        TxnID,
        TxnNumber,
        TxnDate,
        EntityRef,
        FullName,
        CustomerRef,
        ItemServiceRef,
        Duration,
        ClassRef,
        PayrollItemWageRef,
        Notes,
        BillableStatus
    }
}

namespace EDI.Constant
{
    /// <summary>
    /// The qbXML BillableStatus values of expense and item lines.
    /// </summary>
    public enum BillableStatus
    {
        Billable,
        NotBillable,
        HasBeenBilled
    }
}

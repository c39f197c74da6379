namespace BriveVel
{
    /// <summary>
    /// Columns of the MYOB purchase tables that the export reads.
    /// </summary>
    public enum MyobPurchaseOrderColumns
    {
        PurchaseNumber,
        SupplierID,
        ItemNumber,
        Quantity
    }
}

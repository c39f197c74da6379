namespace BriveVel
{
    /// <summary>
    /// Columns of the MYOB item table that the export reads.
    /// </summary>
    public enum MyobItemColumns
    {
        ItemNumber,
        ItemName,
        SupplierItemNumber,
        BaseSellingPrice,
        CustomField1
    }
}

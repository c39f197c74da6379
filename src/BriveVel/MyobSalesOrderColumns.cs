namespace BriveVel
{
    /// <summary>
    /// Columns of the MYOB sales order tables that the export reads.
    /// </summary>
    public enum MyobSalesOrderColumns
    {
        InvoiceNumber,
        CustomerID,
        InvoiceDate,
        PromisedDate,
        CustomerPONumber,
        Comment,
        ShippingMethod,
        ShipToAddressLine1,
        ShipToAddressLine2,
        ShipToAddressLine3,
        ShipToAddressLine4,
        LineNumber,
        ItemNumber,
        Quantity
    }
}

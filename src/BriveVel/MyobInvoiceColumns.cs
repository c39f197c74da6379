namespace BriveVel
{
    /// <summary>
    /// Columns of the MYOB invoice tables that the export reads.
    /// </summary>
    public enum MyobInvoiceColumns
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

namespace BriveVel
{
    /// <summary>
    /// Value names of the Export registry key that keeps the last export settings.
    /// </summary>
    public enum Export
    {
        DataType,
        LastExportDate,
        DateRange,
        FromDate,
        ToDate,
        RefNumber,
        FromRefnum,
        ToRefum,
        PaidStatus,
        PaidStatusValue,
        CustomerID,
        FromCustomerID,
        ToCustomerID,
        InvoiceNo,
        FromInvoice,
        ToInvoice,
        ItemID,
        FromItemID,
        ToItemID,
        PurchaseOrder,
        FromPurchase,
        ToPurchase,
        NewItems,
        NewNames
    }
}

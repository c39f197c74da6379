namespace BriveVel
{
    /// <summary>
    /// Columns of the MYOB customer and supplier tables that the export reads.
    /// </summary>
    public enum MyobCustomerColumns
    {
        CUSTOMERID,
        SupplierID,
        Name,
        ContactName,
        StreetLine1,
        StreetLine2,
        City,
        State,
        PostCode,
        Country,
        Phone1,
        Email
    }
}

namespace Streams
{
    /// <summary>
    /// One MYOB sales order: a sale whose status is OR, so it carries the same OR1/OR2/OR4 fields as
    /// an invoice and SalesOrderController writes it the same way.
    /// </summary>
    public class MyobSalesOrderList : MYOBInvoiceList
    {
    }
}

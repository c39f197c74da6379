namespace Streams
{
    /// <summary>
    /// Collects MYOB sales orders and appends them to an OR stream file. A sales order is a sale
    /// with status OR, so its HD, OR1, OR2 and OR4 records are the invoice ones of
    /// InvoiceListController.
    /// </summary>
    public class SalesOrderController : InvoiceListController
    {
        public SalesOrderController()
        {
        }
    }
}

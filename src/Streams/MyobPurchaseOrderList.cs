namespace Streams
{
    /// <summary>
    /// One MYOB purchase as PurchaseOrderListController writes it: the PT1 header fields, and for a PT2
    /// line the item number and quantity.
    /// </summary>
    public class MyobPurchaseOrderList
    {
        #region Private Members
        private string m_PurchaseNumber;
        private string m_SupplierID;
        private string m_PromisedDate;
        private string m_ItemNumber;
        private string m_Quantity;
        #endregion

        #region Public Properties

        public string PurchaseNumber
        {
            get { return m_PurchaseNumber; }
            set { m_PurchaseNumber = value; }
        }

        public string SupplierID
        {
            get { return m_SupplierID; }
            set { m_SupplierID = value; }
        }

        public string PromisedDate
        {
            get { return m_PromisedDate; }
            set { m_PromisedDate = value; }
        }

        public string ItemNumber
        {
            get { return m_ItemNumber; }
            set { m_ItemNumber = value; }
        }

        public string Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }
        #endregion
    }
}

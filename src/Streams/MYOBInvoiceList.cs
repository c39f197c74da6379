/*
 * Carries header values and line values in one flat record, with nothing tying a line to its
 * header beyond sharing the object, and MyobSalesOrderList inherits every member unchanged. Twelve
 * fields are strings that start null, while LineNumber and Quantity are ints that start at 0. A
 * line never set therefore cannot be told from one numbered 0 with quantity 0.
 */
namespace Streams
{
    /// <summary>
    /// One MYOB sale as InvoiceListController writes it: the OR1 header fields, and for an OR2 line the
    /// line number, item number and quantity.
    /// </summary>
    public class MYOBInvoiceList
    {
        #region Private Members
        private string m_InvoiceNumber;
        private string m_CustomerID;
        /// <summary>
        /// Both dates are plain strings. No date format is parsed or enforced here, so the text
        /// stays exactly as stored.
        /// </summary>
        private string m_PromisedDate;
        private string m_InvoiceDate;
        /// <summary>
        /// The ship-to address is limited to these four lines.
        /// </summary>
        private string m_ShipToAddressLine1;
        private string m_ShipToAddressLine2;
        private string m_ShipToAddressLine3;
        private string m_ShipToAddressLine4;
        private string m_ShippingMethod;
        private string m_CustomerPONumber;
        private string m_Comment;
        /// <summary>
        /// LineNumber is an int, so it holds a position such as 1, 2 or 3 rather than text, and it
        /// defaults to 0.
        /// </summary>
        private int m_LineNumber;
        private string m_ItemNumber;
        /// <summary>
        /// Quantity holds whole units only. A value such as 2.5 cannot be stored here and has to be
        /// converted before it is assigned.
        /// </summary>
        private int m_Quantity;
        #endregion

        #region Public Properties

        public string InvoiceNumber
        {
            get { return m_InvoiceNumber; }
            set { m_InvoiceNumber = value; }
        }

        public string CustomerID
        {
            get { return m_CustomerID; }
            set { m_CustomerID = value; }
        }

        public string PromisedDate
        {
            get { return m_PromisedDate; }
            set { m_PromisedDate = value; }
        }

        public string InvoiceDate
        {
            get { return m_InvoiceDate; }
            set { m_InvoiceDate = value; }
        }

        public string ShipToAddressLine1
        {
            get { return m_ShipToAddressLine1; }
            set { m_ShipToAddressLine1 = value; }
        }

        public string ShipToAddressLine2
        {
            get { return m_ShipToAddressLine2; }
            set { m_ShipToAddressLine2 = value; }
        }

        public string ShipToAddressLine3
        {
            get { return m_ShipToAddressLine3; }
            set { m_ShipToAddressLine3 = value; }
        }

        public string ShipToAddressLine4
        {
            get { return m_ShipToAddressLine4; }
            set { m_ShipToAddressLine4 = value; }
        }

        public string ShippingMethod
        {
            get { return m_ShippingMethod; }
            set { m_ShippingMethod = value; }
        }

        public string CustomerPONumber
        {
            get { return m_CustomerPONumber; }
            set { m_CustomerPONumber = value; }
        }

        public string Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; }
        }

        public int LineNumber
        {
            get { return m_LineNumber; }
            set { m_LineNumber = value; }
        }

        public string ItemNumber
        {
            get { return m_ItemNumber; }
            set { m_ItemNumber = value; }
        }

        public int Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }
        #endregion
    }
}

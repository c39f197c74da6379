using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using BriveVel;
using QuickBookEntities;

namespace FinancialEntities
{
    /// <summary>
    /// The sales receipt that an online-store order becomes in QuickBooks. XmlSerializer writes
    /// the properties in declaration order, which is the qbXML order of SalesReceiptAdd; the REM
    /// wrappers of the collections are stripped from the request text before sending.
    /// </summary>
    public class SalesReceipt
    {
        #region Private Members
        private CustomerRef m_CustomerRef;
        private string m_TxnDate;
        private string m_RefNumber;
        private Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress>();
        private string m_ShipDate;
        private Collection<SalesReceiptLineAdd> m_SalesReceiptLineAdd = new Collection<SalesReceiptLineAdd>();
        #endregion

        #region Constructor
        /// <summary>
        /// The customer reference and the collections start non-null, so the parser can fill
        /// them without creating them first.
        /// </summary>
        public SalesReceipt()
        {
            m_CustomerRef = new CustomerRef();
            m_ShipAddress = new Collection<ShipAddress>();
            m_SalesReceiptLineAdd = new Collection<SalesReceiptLineAdd>();
        }
        #endregion

        #region Public Properties
        public CustomerRef CustomerRef
        {
            get { return m_CustomerRef; }
            set { m_CustomerRef = value; }
        }

        /// <summary>
        /// A date that does not parse, or parses to DateTime.MinValue, reads back as null, so the
        /// element is left out of the request.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
                        return null;
                    return m_TxnDate;
                }
                catch
                {
                    return null;
                }
            }
            set { m_TxnDate = value; }
        }

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        [XmlArray("ShipAddressREM")]
        public Collection<ShipAddress> ShipAddress
        {
            get { return m_ShipAddress; }
            set { m_ShipAddress = value; }
        }

        [XmlElement(DataType = "string")]
        public string ShipDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_ShipDate) <= DateTime.MinValue)
                        return null;
                    return m_ShipDate;
                }
                catch
                {
                    return null;
                }
            }
            set { m_ShipDate = value; }
        }

        [XmlArray("SalesReceiptLineAddREM")]
        public Collection<SalesReceiptLineAdd> SalesReceiptLineAdd
        {
            get { return m_SalesReceiptLineAdd; }
            set { m_SalesReceiptLineAdd = value; }
        }
        #endregion
    }
}

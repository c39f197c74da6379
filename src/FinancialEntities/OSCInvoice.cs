using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using BriveVel;
using QuickBookEntities;

namespace FinancialEntities
{
    /// <summary>
    /// The invoice that an osCommerce order becomes in QuickBooks. XmlSerializer writes the
    /// properties in declaration order, which is the qbXML order of InvoiceAdd; the REM wrappers
    /// of the collections are stripped from the request text before sending.
    /// </summary>
    public class OSCInvoice
    {
        #region Private Members
        private CustomerRef m_CustomerRef;
        private string m_TxnDate;
        private string m_RefNumber;
        private Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress>();
        private ShipMethodRef m_ShipMethodRef;
        private string m_Memo;
        private Collection<InvoiceLineAdd> m_InvoiceLineAdd = new Collection<InvoiceLineAdd>();
        #endregion

        #region Constructor
        /// <summary>
        /// References and collections start non-null, so the parser can fill them without
        /// creating them first.
        /// </summary>
        public OSCInvoice()
        {
            m_CustomerRef = new CustomerRef();
            m_ShipAddress = new Collection<ShipAddress>();
            m_ShipMethodRef = new ShipMethodRef();
            m_InvoiceLineAdd = new Collection<InvoiceLineAdd>();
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

        public ShipMethodRef ShipMethodRef
        {
            get { return m_ShipMethodRef; }
            set { m_ShipMethodRef = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        [XmlArray("InvoiceLineAddREM")]
        public Collection<InvoiceLineAdd> InvoiceLineAdd
        {
            get { return m_InvoiceLineAdd; }
            set { m_InvoiceLineAdd = value; }
        }
        #endregion
    }
}

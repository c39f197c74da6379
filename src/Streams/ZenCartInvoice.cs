/*
 * Holds one invoice's date, reference number, customer, ship addresses, shipping method, memo and
 * lines in a shape that XML serialization writes out as elements. Collection properties are
 * written inside REM-named array wrappers. The constructor creates every reference-type member, so
 * getters return empty objects rather than null until the setters replace them. The TxnDate getter
 * hides values that do not convert to a date.
 */
namespace Streams
{
    using System;
    using System.Xml.Serialization;
    using QuickBookEntities;
    using FinancialEntities;
    using System.Collections.ObjectModel;
    using BriveVel;
    public class ZenCartInvoice
    {
        private string m_TxnDate;
        private string m_RefNumber;

        private Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress> ();
        private CustomerRef m_CustomerRef;
        private ShipMethodRef m_ShipMethodRef;
        private Collection<InvoiceLineAdd> m_InvoiceLineAdd = new Collection<InvoiceLineAdd>();
        private string m_Memo;

        /// <summary>
        /// Reassigns the collections that the field initializers already created, and adds empty
        /// CustomerRef and ShipMethodRef objects, so nested members can be set right after
        /// construction.
        /// </summary>
        public ZenCartInvoice()
        {
            m_ShipAddress = new Collection<ShipAddress>();
            m_CustomerRef = new CustomerRef();
            m_ShipMethodRef = new ShipMethodRef();
            m_InvoiceLineAdd = new Collection<InvoiceLineAdd>();          
        }

        public CustomerRef CustomerRef
        {
            get { return m_CustomerRef; }
            set { m_CustomerRef = value; }
        }

        /// <summary>
        /// Gets or sets the value of Transaction Date
        /// </summary>
        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    // Returns null when the stored text cannot be converted, since the exception
                    // is caught, or when it converts to DateTime.MinValue, which
                    // Convert.ToDateTime gives for null. For example, "abc" yields null, while a
                    // valid date string is returned unchanged rather than reformatted. An
                    // XmlSerializer leaves a null string out.
                    if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
                        return null; 
                    return Convert.ToString(m_TxnDate);
                }
                catch { return null; }
            }
            set { m_TxnDate = value; }
        }

        /// <summary>
        /// Gets or sets the value of ref number
        /// </summary>
        public string RefNumber
        {
            get
            {
                return m_RefNumber;
            }
            set
            {
                m_RefNumber = value;
            }
        }

        /// <summary>
        /// The addresses are serialized inside a ShipAddressREM wrapper element, with each
        /// ShipAddress as a child.
        /// </summary>
        [XmlArray("ShipAddressREM")]
        public Collection<ShipAddress> ShipAddress
        {
            get
            {
                return m_ShipAddress;
            }
            set
            {
                m_ShipAddress = value;
            }
        }

        public ShipMethodRef ShipMethodRef
        {
            get { return m_ShipMethodRef; }
            set { m_ShipMethodRef = value; }
        }

        /// <summary>
        /// Gets or sets the value of Memo
        /// </summary>
        public string Memo
        {
            get
            {
                return m_Memo;
            }
            set
            {
                m_Memo = value;
            }
        }



        /// <summary>
        /// Gets or sets the value of Invoice Line Item
        /// </summary>
        [XmlArray("InvoiceLineAddREM")]
        public Collection<InvoiceLineAdd> InvoiceLineAdd
        {
            get
            {
                return m_InvoiceLineAdd;
            }
            set
            {
                m_InvoiceLineAdd = value;
            }
        }

    }
}

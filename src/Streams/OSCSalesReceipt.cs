/*
 * Holds sales receipt data in the shape the XmlSerializer writes out: plain fields, references and
 * collections, with REM-suffixed array wrapper names. Date properties turn unset or unparseable
 * text into null so those elements are omitted from the output.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Streams
{
    public class OSCSalesReceipt
    {
        private string m_TxnDate;
        private string m_RefNumber;
        private QuickBookEntities.CustomerRef m_CustomerRef;
        private Collection<QuickBookEntities.ShipAddress> m_ShipAddress = new Collection<QuickBookEntities.ShipAddress>();
        private QuickBookEntities.PaymentMethodRef m_PaymentMethodRef;
        private QuickBookEntities.ShipMethodRef m_ShipMethodRef;
        private string m_ShipDate;
        private string m_Memo;
        private Collection<BriveVel.SalesReceiptLineAdd> m_SalesReceiptLineAdd = new Collection<BriveVel.SalesReceiptLineAdd>();
        private string m_Other;

        /// <summary>
        /// Objects created here start out non-null, so callers can fill them or add lines directly.
        /// The serializer writes any non-null reference or collection property as an element even
        /// when it is empty.
        /// </summary>
        public OSCSalesReceipt()
        {
            m_CustomerRef = new QuickBookEntities.CustomerRef();
            m_ShipAddress = new Collection<QuickBookEntities.ShipAddress>();
            m_ShipMethodRef = new QuickBookEntities.ShipMethodRef();
            m_PaymentMethodRef = new QuickBookEntities.PaymentMethodRef();
            m_SalesReceiptLineAdd = new Collection<BriveVel.SalesReceiptLineAdd>();
        }
        /// <summary>
        /// Returns null for an unset value, text that does not parse as a date, or a value at
        /// DateTime.MinValue. Any other text is returned as stored, without reformatting, so the
        /// serializer omits only those cases.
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
                    else
                        return Convert.ToString(m_TxnDate);
                }
                catch
                {
                    return null;
                }

            }
            set
            {
                m_TxnDate = value;

            }
        }
        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }
        /// <summary>
        /// Uses the same REM wrapper naming as CustomerQBEntry, whose send methods delete such
        /// wrapper tags by text replacement.
        /// </summary>
        [XmlArray("ShipAddressREM")]
        public Collection<QuickBookEntities.ShipAddress> ShipAddress
        {
            get { return m_ShipAddress; }
            set { m_ShipAddress = value; }
        }
        public QuickBookEntities.PaymentMethodRef PaymentMethodRef
        {
            get { return m_PaymentMethodRef; }
            set { m_PaymentMethodRef = value; }
        }
        public QuickBookEntities.ShipMethodRef ShipMethodRef
        {
            get { return m_ShipMethodRef; }
            set { m_ShipMethodRef = value; }
        }
        /// <summary>
        /// Same null-for-unset-or-invalid rule as TxnDate.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string ShipDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_ShipDate) <= DateTime.MinValue)
                        return null;
                    else
                        return Convert.ToString(m_ShipDate);
                }
                catch
                {
                    return null;
                }

            }
            set
            {
                m_ShipDate = value;

            }
        }
        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }
        /// <summary>
        /// Line items are serialized inside a SalesReceiptLineAddREM wrapper element, one child per
        /// entry in collection order.
        /// </summary>
        [XmlArray("SalesReceiptLineAddREM")]
        public Collection<BriveVel.SalesReceiptLineAdd> SalesReceiptLineAdd
        {
            get { return m_SalesReceiptLineAdd; }
            set { m_SalesReceiptLineAdd = value; }
        }
    }
}

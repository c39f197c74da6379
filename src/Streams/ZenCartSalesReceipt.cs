/*
 * Holds a sales receipt as strings, references and line collections shaped for XML serialization.
 * The two date properties hide unusable dates. The collections serialize under the ShipAddressREM
 * and SalesReceiptLineAddREM wrapper elements. The constructor gives every reference and
 * collection a fresh empty object, so none is null on a new receipt.
 */
using System;
using System.Xml.Serialization;
using BriveVel;
using System.Xml;
using System.Collections.ObjectModel;
using FinancialEntities;
using QuickBookEntities;

namespace Streams
{
    public class ZenCartSalesReceipt
    {
        private string m_TxnDate;
        private string m_RefNumber;
        /// <summary>
        /// No public property exposes this field, so XML serialization never writes it. Only the
        /// constructor initialises it.
        /// </summary>
        private CustomerRef m_CustomerRef;
        private Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress>();
        private string m_ShipDate;
        private PaymentMethodRef m_PaymentMethodRef;
        private ShipMethodRef m_ShipMethodRef;
        private string m_Memo;
        private Collection<SalesReceiptLineAdd> m_SalesReceiptLineAdd = new Collection<SalesReceiptLineAdd>();


        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    // Returns null when the text does not parse as a date or parses to
                    // DateTime.MinValue or earlier. An unset value converts to DateTime.MinValue
                    // and so also gives null, which leaves the element out of the serialized XML.
                    // Otherwise the stored text comes back unchanged.
                    if (Convert.ToDateTime(this.m_TxnDate) <= DateTime.MinValue)
                    {
                        return null;
                    }
                    else
                    {
                        return Convert.ToString(this.m_TxnDate);
                    }
                }
                catch { return null; }
            }
            set
            {
                this.m_TxnDate = value;
            }
        }

        public string RefNumber
        {
            get
            {
                return this.m_RefNumber;
            }
            set
            {
                this.m_RefNumber = value;
            }
        }


        /// <summary>
        /// The collection is written inside a wrapper element named ShipAddressREM instead of the
        /// property name.
        /// </summary>
        [XmlArray(ElementName = "ShipAddressREM")]
        public Collection<ShipAddress> ShipAddress
        {
            get
            {
                return this.m_ShipAddress;
            }
            set
            {
                this.m_ShipAddress = value;
            }
        }

        public PaymentMethodRef PaymentMethodRef
        {
            get
            {
                return this.m_PaymentMethodRef;
            }
            set
            {
                this.m_PaymentMethodRef = value;
            }
        }

        public ShipMethodRef ShipMethodRef
        {
            get
            {
                return this.m_ShipMethodRef;
            }
            set
            {
                this.m_ShipMethodRef = value;
            }
        }

        [XmlElement(DataType = "string")]
        public string ShipDate
        {
            get
            {
                try
                {
                    // Follows the same rule as TxnDate: unparseable, unset or minimum dates read
                    // back as null, and valid ones return the stored text unchanged.
                    if (Convert.ToDateTime(this.m_ShipDate) <= DateTime.MinValue)
                    {
                        return null;
                    }
                    else
                    {
                        return Convert.ToString(this.m_ShipDate);
                    }
                }
                catch { return null; }
            }
            set
            {
                this.m_ShipDate = value;
            }
        }

        public string Memo
        {
            get
            {
                return this.m_Memo;
            }
            set
            {
                this.m_Memo = value;
            }
        }

        /// <summary>
        /// The collection is written inside a wrapper element named SalesReceiptLineAddREM instead
        /// of the property name.
        /// </summary>
        [XmlArray(ElementName = "SalesReceiptLineAddREM")]
        public Collection<SalesReceiptLineAdd> SalesReceiptLineAdd
        {
            get
            {
                return this.m_SalesReceiptLineAdd;
            }
            set
            {
                this.m_SalesReceiptLineAdd = value;
            }
        }


        /// <summary>
        /// Creates new empty reference objects and collections, so the reference properties and
        /// both collections are non-null on a new receipt.
        /// </summary>
        public ZenCartSalesReceipt()
        {
            this.m_CustomerRef = new CustomerRef();
            this.m_ShipAddress = new Collection<ShipAddress>();
            this.m_ShipMethodRef = new ShipMethodRef();
            this.m_PaymentMethodRef = new PaymentMethodRef();
            this.m_SalesReceiptLineAdd = new Collection<SalesReceiptLineAdd>();
        }
    }
}

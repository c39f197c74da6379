/*
 * Holds one sales order's date, reference number, customer, shipping method, memo, shipping
 * addresses and line items for XmlSerializer. The constructor gives every reference and collection
 * member an empty instance, so callers can add addresses and lines at once, while the string
 * fields start as null.
 */
using System;
using System.Xml.Serialization;
using FinancialEntities;
using QuickBookEntities;
using System.Collections.ObjectModel;
using BriveVel;

namespace Streams
{
   public class OSCSalesOrder
    {
        #region Private Members

        private System.String m_TxnDate;
        private System.String m_RefNumber;
        private CustomerRef m_CustomerRef;
        private ShipMethodRef m_ShipMethodRef;
        private System.String m_Memo;

        #endregion

        #region Public Properties

        public CustomerRef CustomerRef
        {
            get { return m_CustomerRef; }
            set { m_CustomerRef = value; }
        }

        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public System.String TxnDate
        {
            // Returns null when the stored text is missing, is at or below DateTime.MinValue, or
            // cannot be parsed, so the element is left out when serialized; otherwise the stored
            // text is returned unchanged. Parsing follows the current culture.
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
            set { m_TxnDate = value; }
        }

        public System.String RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        private Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress>();
        /// <summary>
        /// Serialized as an array under the element name ShipAddressREM instead of the property
        /// name.
        /// </summary>
        [System.Xml.Serialization.XmlArray("ShipAddressREM")]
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

        public System.String Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        private Collection<SalesOrderLineAdd> m_SalesOrderLineAdd = new Collection<SalesOrderLineAdd>();
        /// <summary>
        /// Serialized as an array under the element name SalesOrderLineAddREM.
        /// </summary>
        [System.Xml.Serialization.XmlArray("SalesOrderLineAddREM")]
        public Collection<SalesOrderLineAdd> SalesOrderLineAdd
        {
            get { return m_SalesOrderLineAdd; }
            set { m_SalesOrderLineAdd = value; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The field initializers already create both collections. The constructor creates them
        /// again and adds empty customer and shipping method references.
        /// </summary>
        public OSCSalesOrder()
        {
            m_ShipAddress = new Collection<ShipAddress>();
            m_ShipMethodRef = new ShipMethodRef();
            m_CustomerRef=new CustomerRef() ;
            m_SalesOrderLineAdd = new Collection<SalesOrderLineAdd>();
        }
        #endregion
    }
}

/*
 * XCartSalesOrder and Invoice are data holders carrying a customer reference, dates, a reference
 * number, a memo, ship addresses and line collections for XML serialization. Date properties store
 * raw strings, and their getters return null unless the text parses to a date after
 * DateTime.MinValue, so the serializer leaves out a date it can't use. Collections serialize under
 * array names ending in "REM". The constructors replace each collection and reference object with
 * a fresh empty one.
 */
using System;
using System.Xml;

namespace Streams
{
    #region XCartSalesOrder.cs
    /// <summary>
    /// /the XCartSalesOrder class to import data's from structure
    /// and store the data's in buffer
    /// </summary>
    public class XCartSalesOrder
    {
        private string m_TxnDate;
        private string m_RefNumber;
        private QuickBookEntities.CustomerRef m_CustomerRef;
        /// <summary>
        /// The constructor replaces the collection created by this field initializer, so each
        /// instance starts with its own empty list.
        /// </summary>
        private System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress> m_ShipAddress = new System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress>();
        private QuickBookEntities.ShipMethodRef m_ShipMethodRef;
        private string m_Memo;
        private System.Collections.ObjectModel.Collection<BriveVel.SalesOrderLineAdd> m_SalesOrderLineAdd = new System.Collections.ObjectModel.Collection<BriveVel.SalesOrderLineAdd>();

        #region Constructor
        public XCartSalesOrder()
        {
            m_ShipAddress = new System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress>();
            // CustomerRef and ShipMethodRef start as new empty objects, so callers can set their
            // members directly.
            m_ShipMethodRef = new QuickBookEntities.ShipMethodRef();
            m_CustomerRef = new QuickBookEntities.CustomerRef();
            m_SalesOrderLineAdd = new System.Collections.ObjectModel.Collection<BriveVel.SalesOrderLineAdd>();
        }
        #endregion

        #region public Properties
        public QuickBookEntities.CustomerRef CustomerRef
        {
            get { return m_CustomerRef; }
            set { m_CustomerRef = value; }
        }
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    // Convert.ToDateTime(null) gives DateTime.MinValue, so an unset date returns
                    // null. Text that doesn't parse, such as "abc", throws and also returns null.
                    // Any other value returns the stored text unchanged, not reformatted.
                    if (Convert.ToDateTime(m_TxnDate) <= System.DateTime.MinValue)
                        return null;
                    return Convert.ToString(m_TxnDate);
                }
                catch
                { return null; }
            }
            set { m_TxnDate = value; }
        }
        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        /// <summary>
        /// The array element is named ShipAddressREM rather than after the property.
        /// </summary>
        [System.Xml.Serialization.XmlArray("ShipAddressREM")]
        public System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress> ShipAddress
        {
            get { return m_ShipAddress; }
            set { m_ShipAddress = value; }
        }
        public QuickBookEntities.ShipMethodRef ShipMethodRef
        {
            get { return m_ShipMethodRef; }
            set { m_ShipMethodRef = value; }
        }
        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        /// <summary>
        /// Lines serialize under SalesOrderLineAddREM, and each item is a
        /// BriveVel.SalesOrderLineAdd.
        /// </summary>
        [System.Xml.Serialization.XmlArray("SalesOrderLineAddREM")]
        public System.Collections.ObjectModel.Collection<BriveVel.SalesOrderLineAdd> SalesOrderLineAdd
        {
            get { return m_SalesOrderLineAdd; }
            // A setter may replace the collection, even with null; the getter returns whatever was
            // last set.
            set { m_SalesOrderLineAdd = value; }
        }
    
    #endregion
    }


    #endregion


    #region Invoice.cs
    /// <summary>
    /// /the Invoice class to import data's from structure
    /// and store the data's in buffer
    /// </summary>
    public class Invoice
    {
        private string m_TxnDate;
        private string m_RefNumber;
        private QuickBookEntities.CustomerRef m_CustomerRef;
        private System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress> m_ShipAddress = new System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress>();
        private string m_ShipDate;
        private string m_Memo;
        private string m_Other;
        private System.Collections.ObjectModel.Collection<BriveVel.InvoiceLineAdd> m_InvoiceLineAdd = new System.Collections.ObjectModel.Collection<BriveVel.InvoiceLineAdd>();

        #region Constructor
        public Invoice()
        {
           // Same pattern as XCartSalesOrder, with fresh empty collections and a new CustomerRef;
           // there is no ship method reference here, and ShipDate and Other are added instead.
           m_ShipAddress = new System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress>();
           m_CustomerRef = new QuickBookEntities.CustomerRef();
           m_InvoiceLineAdd = new System.Collections.ObjectModel.Collection<BriveVel.InvoiceLineAdd>();
        }
        #endregion

        #region public Properties
        public QuickBookEntities.CustomerRef CustomerRef
        {
            get { return m_CustomerRef; }
            set { m_CustomerRef = value; }
        }
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    // Same rule as XCartSalesOrder.TxnDate: null, MinValue or unparseable text
                    // returns null, and anything else returns the stored string.
                    if (Convert.ToDateTime(m_TxnDate) <= System.DateTime.MinValue)
                        return null;
                    return Convert.ToString(m_TxnDate);
                }
                catch
                { return null; }
            }
            set { m_TxnDate = value; }
        }
        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        [System.Xml.Serialization.XmlArray("ShipAddressREM")]
        public System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress> ShipAddress
        {
            get { return m_ShipAddress; }
            set { m_ShipAddress = value; }
        }
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string ShipDate
        {
            get
            {
                try
                {
                    // ShipDate follows the same null-on-unusable rule, so an Invoice without a
                    // valid ship date serializes without that element.
                    if (Convert.ToDateTime(m_ShipDate) <= System.DateTime.MinValue)
                        return null;
                    return Convert.ToString(m_ShipDate);
                }
                catch
                { return null; }
            }
            set { m_ShipDate = value; }
        }
        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }
        public string Other
        {
            get { return m_Other; }
            set { m_Other = value; }
        }
        /// <summary>
        /// Invoice lines serialize under InvoiceLineAddREM.
        /// </summary>
        [System.Xml.Serialization.XmlArray("InvoiceLineAddREM")]
        public System.Collections.ObjectModel.Collection<BriveVel.InvoiceLineAdd> InvoiceLineAdd
        {
            get { return m_InvoiceLineAdd; }
            set { m_InvoiceLineAdd = value; }
        }
        #endregion
    }
    #endregion
}

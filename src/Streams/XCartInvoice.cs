/*
 * Holds one invoice in a shape for XmlSerializer: customer and ship-method references, transaction
 * date, reference number, memo, and collections of ship addresses and invoice lines, all exposed
 * as read-write properties.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using QuickBookEntities;
using System.Xml;
using BriveVel;
using System.Windows.Forms;
using System.Xml.Schema;




namespace Streams
{
    public class XCartInvoice
    {
        #region Private Memeber Variables
        private string m_TxnDate;
        private string m_RefNumber;        
        private CustomerRef m_CustomerRef;
        private Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress>();
        private ShipMethodRef m_ShipMethodRef;        
        private string m_Memo;        
        private Collection<BriveVel.InvoiceLineAdd> m_InvoiceLineAdd = new Collection<BriveVel.InvoiceLineAdd>();
        #endregion

        #region Public Properties
        public CustomerRef CustomerRef
        {
            get { return this.m_CustomerRef; }
            set { this.m_CustomerRef = value; }
        }
        /// <summary>
        /// TxnDate is serialized as a plain string. Its getter returns the stored text only when
        /// Convert.ToDateTime reads it as a date later than DateTime.MinValue; a null, unparsable
        /// or minimum value yields null, which XmlSerializer leaves out of the output.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(this.m_TxnDate) > DateTime.MinValue)
                        return Convert.ToString(this.m_TxnDate);
                    else
                        return null;
                }
                catch
                {
                    return null;
                }
            }
            set { this.m_TxnDate = value; }
   
        }       
        public string RefNumber 
        {
            get { return this.m_RefNumber; }
            set { this.m_RefNumber = value; }
        }
        /// <summary>
        /// Serialized inside a wrapper element named ShipAddressREM instead of the property name.
        /// </summary>
        [XmlArray("ShipAddressREM")]        
        public Collection<ShipAddress> ShipAddress 
        {
            get { return this.m_ShipAddress; }
            set { this.m_ShipAddress = value; }
        }        
        public ShipMethodRef ShipMethodRef 
        {
            get { return this.m_ShipMethodRef; }
            set { this.m_ShipMethodRef = value; }
        }
        public string Memo 
        {
            get { return this.m_Memo; }
            set { this.m_Memo = value; }
        }
        /// <summary>
        /// The same renaming applies to the invoice lines, which are wrapped in InvoiceLineAddREM.
        /// </summary>
        [XmlArray("InvoiceLineAddREM")]        
        public Collection<BriveVel.InvoiceLineAdd> InvoiceLineAdd 
        {
            get { return this.m_InvoiceLineAdd; }
            set { this.m_InvoiceLineAdd = value; }
        }
        #endregion
        #region public constructor
        public XCartInvoice()
        {
            // Replaces the collections created by the field initializers and creates empty
            // CustomerRef and ShipMethodRef objects, so a new invoice starts with non-null values
            // for all four of these properties.
            this.m_ShipAddress = new Collection<ShipAddress>();
            m_CustomerRef = new CustomerRef();
            m_ShipMethodRef = new ShipMethodRef();
            m_InvoiceLineAdd = new Collection<BriveVel.InvoiceLineAdd>();
        }
        #endregion
    }
}

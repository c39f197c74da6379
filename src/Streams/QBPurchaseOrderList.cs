/*
 * Holds one purchase order: header values such as dates, totals, flags and the vendor and ship-to
 * address parts, all as strings, plus a list of line and group details. The members inherited from
 * QBItemDetails and the QBItemsDetails list are independent storage, so filling one does not fill
 * the other, and code that reads lines must know which one was populated. Every property is a bare
 * get and set, so nothing is parsed, checked or derived here. Callers may assign null to any
 * property, the list included.
 */
using System.Collections.Generic;
namespace Streams
{
    /// <summary>
    /// One purchase order read from a PurchaseOrderRet. Its line arrays are inherited from QBItemDetails; QBItemsDetails holds the line and group details read for it.
    /// </summary>
    public class QBPurchaseOrderList : QBItemDetails
    {
        #region Private Members
        /// <summary>
        /// RefNumber, TxnID and TxnNumber are separate strings, and none is computed from another,
        /// so each must be set on its own.
        /// </summary>
        private string m_RefNumber;
        private string m_TxnID;
        private string m_TxnNumber;
        private string m_TxnDate;
        private string m_DueDate;
        /// <summary>
        /// TotalAmount, ExchangeRate and TotalAmountInHomeCurrency are stored as given, and none of
        /// them is recomputed when another changes, so a caller who edits one must keep the others
        /// consistent itself.
        /// </summary>
        private string m_TotalAmount;
        private string m_ExchangeRate;
        private string m_TotalAmountInHomeCurrency;
        /// <summary>
        /// The status and delivery flags are strings, not bools, so a test must compare text, and
        /// null means the flag was never set.
        /// </summary>
        private string m_IsManuallyClosed;
        private string m_IsFullyReceived;
        private string m_Memo;
        private string m_VendorMsgFullName;
        private string m_IsToBePrinted;
        private string m_IsToBeEmailed;
        private string m_Other1;
        private string m_Other2;
        /// <summary>
        /// The vendor address is split into three lines plus city, state, country and postal code,
        /// each its own field; nothing here joins them or skips empty lines.
        /// </summary>
        private string m_VendorAddress1;
        private string m_VendorAddress2;
        private string m_VendorAddress3;
        private string m_VendorCity;
        private string m_VendorState;
        private string m_VendorCountry;
        private string m_VendorPostalCode;
        private string m_VendorNote;
        /// <summary>
        /// Mirrors the vendor address layout field for field but is stored separately, so copying
        /// one address to the other takes seven assignments.
        /// </summary>
        private string m_ShipAddress1;
        private string m_ShipAddress2;
        private string m_ShipAddress3;
        private string m_ShipCity;
        private string m_ShipState;
        private string m_ShipCountry;
        private string m_ShipPostalCode;
        /// <summary>
        /// VendorListID and VendorRefFullName are independent; setting one neither looks up nor
        /// changes the other.
        /// </summary>
        private string m_VendorListID;
        private string m_VendorRefFullName;
        private string m_TermsRefFullName;
        private string m_ClassRefFullName;
        /// <summary>
        /// Site, entity, template, currency and ship-method references are kept by full name only,
        /// with no matching ListID field in this class.
        /// </summary>
        private string m_InventorySiteRefFullName;
        private string m_ShipToEntityRefFullName;
        private string m_TemplateRefFullName;
        private string m_CurrencyRefFullName;
        /// <summary>
        /// ExpectedDate and DueDate are separate text fields, and neither is checked against
        /// TxnDate or against each other.
        /// </summary>
        private string m_ExpectedDate;
        private string m_ShipMethodRefFullName;
        private string m_FOB;
        /// <summary>
        /// A single string, so it holds one value rather than a collection of linked transactions.
        /// </summary>
        private string m_LinkedTxn;
        /// <summary>
        /// Starts as an empty list for each order, so Add works at once without a null check,
        /// provided nothing has assigned null through the setter.
        /// </summary>
        private List<QBItemDetails> m_QBItemsDetails = new List<QBItemDetails>();
        #endregion

        #region Public Properties

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public string TxnID
        {
            get { return m_TxnID; }
            set { m_TxnID = value; }
        }

        public string TxnNumber
        {
            get { return m_TxnNumber; }
            set { m_TxnNumber = value; }
        }

        public string TxnDate
        {
            get { return m_TxnDate; }
            set { m_TxnDate = value; }
        }

        public string DueDate
        {
            get { return m_DueDate; }
            set { m_DueDate = value; }
        }

        public string TotalAmount
        {
            get { return m_TotalAmount; }
            set { m_TotalAmount = value; }
        }

        public string ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        public string TotalAmountInHomeCurrency
        {
            get { return m_TotalAmountInHomeCurrency; }
            set { m_TotalAmountInHomeCurrency = value; }
        }

        public string IsManuallyClosed
        {
            get { return m_IsManuallyClosed; }
            set { m_IsManuallyClosed = value; }
        }

        public string IsFullyReceived
        {
            get { return m_IsFullyReceived; }
            set { m_IsFullyReceived = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public string VendorMsgFullName
        {
            get { return m_VendorMsgFullName; }
            set { m_VendorMsgFullName = value; }
        }

        public string IsToBePrinted
        {
            get { return m_IsToBePrinted; }
            set { m_IsToBePrinted = value; }
        }

        public string IsToBeEmailed
        {
            get { return m_IsToBeEmailed; }
            set { m_IsToBeEmailed = value; }
        }

        public string Other1
        {
            get { return m_Other1; }
            set { m_Other1 = value; }
        }

        public string Other2
        {
            get { return m_Other2; }
            set { m_Other2 = value; }
        }

        public string VendorAddress1
        {
            get { return m_VendorAddress1; }
            set { m_VendorAddress1 = value; }
        }

        public string VendorAddress2
        {
            get { return m_VendorAddress2; }
            set { m_VendorAddress2 = value; }
        }

        public string VendorAddress3
        {
            get { return m_VendorAddress3; }
            set { m_VendorAddress3 = value; }
        }

        public string VendorCity
        {
            get { return m_VendorCity; }
            set { m_VendorCity = value; }
        }

        public string VendorState
        {
            get { return m_VendorState; }
            set { m_VendorState = value; }
        }

        public string VendorCountry
        {
            get { return m_VendorCountry; }
            set { m_VendorCountry = value; }
        }

        public string VendorPostalCode
        {
            get { return m_VendorPostalCode; }
            set { m_VendorPostalCode = value; }
        }

        public string VendorNote
        {
            get { return m_VendorNote; }
            set { m_VendorNote = value; }
        }

        public string ShipAddress1
        {
            get { return m_ShipAddress1; }
            set { m_ShipAddress1 = value; }
        }

        public string ShipAddress2
        {
            get { return m_ShipAddress2; }
            set { m_ShipAddress2 = value; }
        }

        public string ShipAddress3
        {
            get { return m_ShipAddress3; }
            set { m_ShipAddress3 = value; }
        }

        public string ShipCity
        {
            get { return m_ShipCity; }
            set { m_ShipCity = value; }
        }

        public string ShipState
        {
            get { return m_ShipState; }
            set { m_ShipState = value; }
        }

        public string ShipCountry
        {
            get { return m_ShipCountry; }
            set { m_ShipCountry = value; }
        }

        public string ShipPostalCode
        {
            get { return m_ShipPostalCode; }
            set { m_ShipPostalCode = value; }
        }

        public string VendorListID
        {
            get { return m_VendorListID; }
            set { m_VendorListID = value; }
        }

        public string VendorRefFullName
        {
            get { return m_VendorRefFullName; }
            set { m_VendorRefFullName = value; }
        }

        public string TermsRefFullName
        {
            get { return m_TermsRefFullName; }
            set { m_TermsRefFullName = value; }
        }

        public string ClassRefFullName
        {
            get { return m_ClassRefFullName; }
            set { m_ClassRefFullName = value; }
        }

        public string InventorySiteRefFullName
        {
            get { return m_InventorySiteRefFullName; }
            set { m_InventorySiteRefFullName = value; }
        }

        public string ShipToEntityRefFullName
        {
            get { return m_ShipToEntityRefFullName; }
            set { m_ShipToEntityRefFullName = value; }
        }

        public string TemplateRefFullName
        {
            get { return m_TemplateRefFullName; }
            set { m_TemplateRefFullName = value; }
        }

        public string CurrencyRefFullName
        {
            get { return m_CurrencyRefFullName; }
            set { m_CurrencyRefFullName = value; }
        }

        public string ExpectedDate
        {
            get { return m_ExpectedDate; }
            set { m_ExpectedDate = value; }
        }

        public string ShipMethodRefFullName
        {
            get { return m_ShipMethodRefFullName; }
            set { m_ShipMethodRefFullName = value; }
        }

        public string FOB
        {
            get { return m_FOB; }
            set { m_FOB = value; }
        }

        public string LinkedTxn
        {
            get { return m_LinkedTxn; }
            set { m_LinkedTxn = value; }
        }

        /// <summary>
        /// Returns the live list, so adding through the getter changes this order. Assigning a list
        /// shares that same list with any other code that holds it, because no copy is made.
        /// </summary>
        public List<QBItemDetails> QBItemsDetails
        {
            get { return m_QBItemsDetails; }
            set { m_QBItemsDetails = value; }
        }
        #endregion
    }
}

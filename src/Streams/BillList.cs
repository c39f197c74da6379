/*
 * Holds one bill record as a flat set of public properties over fields inherited from
 * BaseBillList, so callers can fill and read a header plus expense, item and item-group lines.
 * Header values are single strings or nullable decimals. Each kind of line is kept as several
 * separate arrays, one per column, rather than as line objects. Every accessor passes values
 * straight through with no validation, conversion or copying, so any rule about formats, lengths
 * or agreement between arrays is left to the code that fills and reads them.
 */
using MySql.Data.MySqlClient;

namespace Streams
{
    public class BillList : BaseBillList
    {
        #region Public Properties

        public string TxnID
        {
            get { return m_TxnID; }
            set { m_TxnID = value; }
        }

        /// <summary>
        /// Reads and writes m_VendorFullName. The property and field names differ, so search for
        /// the field name when tracing where this value is stored.
        /// </summary>
        public string VendorRefFullName
        {
            get { return m_VendorFullName; }
            set { m_VendorFullName = value; }
        }

        public string APAccountRefFullName
        {
            get { return m_APAccountRefFullName; }
            set { m_APAccountRefFullName = value; }
        }

        /// <summary>
        /// Dates are held as text and never parsed or checked here. Any comparison or sort on
        /// TxnDate or DueDate is a string comparison unless the caller parses the values first.
        /// </summary>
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

        /// <summary>
        /// Null is a separate state from zero. With lifted operators on decimal?, AmountDue + 5
        /// gives null when AmountDue is null, so callers must check HasValue or supply a default
        /// before doing arithmetic.
        /// </summary>
        public decimal? AmountDue
        {
            get { return m_AmountDue; }
            set { m_AmountDue = value; }
        }

        public string CurrencyRefFullName
        {
            get { return m_CurrencyRefFullName; }
            set { m_CurrencyRefFullName = value; }
        }

        public decimal? ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        /// <summary>
        /// Note the lowercase "c" in the property name, which differs from the field
        /// m_AmountDueInHomeCurrency. Nothing here derives this value from AmountDue and
        /// ExchangeRate, so setting one of the three never updates the others.
        /// </summary>
        public decimal? AmountDueInHomecurrency
        {
            get { return m_AmountDueInHomeCurrency; }
            set { m_AmountDueInHomeCurrency = value; }
        }

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public string TermsRefFullName
        {
            get { return m_TermsRefFullName; }
            set { m_TermsRefFullName = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        /// <summary>
        /// This flag is a string, not a bool, as is IsPaid. Whatever text is set comes back
        /// unchanged, so callers must compare text rather than test a truth value.
        /// </summary>
        public string IsTaxIncluded
        {
            get { return m_IsTaxIncluded; }
            set { m_IsTaxIncluded = value; }
        }

        public string SalesTaxCodeRefFullName
        {
            get { return m_SalesTaxCodeRefFullName; }
            set { m_SalesTaxCodeRefFullName = value; }
        }

        public string IsPaid
        {
            get { return m_IsPaid; }
            set { m_IsPaid = value; }
        }

        public string LinkedTxnID
        {
            get { return m_LinkedTxnID; }
            set { m_LinkedTxnID = value; }
        }

        public decimal? OpenAmount
        {
            get { return m_OpenAmount; }
            set { m_OpenAmount = value; }
        }

        /// <summary>
        /// Backs onto m_ExpTxnLineID, so it belongs with the Exp* columns, not with ItemTxnLineID.
        /// The getter returns the stored array instance and the setter keeps the caller's array, so
        /// writing an element through either reference changes what every holder sees.
        /// </summary>
        public string[] TxnLineID
        {
            get { return m_ExpTxnLineID; }
            set { m_ExpTxnLineID = value; }
        }

        public string[] AccountRefFullName
        {
            get { return m_AccountRefFullName; }
            set { m_AccountRefFullName = value; }
        }

        /// <summary>
        /// Both the array and each of its elements may be null, so a reader has to check both
        /// before using an amount.
        /// </summary>
        public decimal?[] ExpAmount
        {
            get { return m_ExpAmount; }
            set { m_ExpAmount = value; }
        }

        public string[] ExpMemo
        {
            get { return m_ExpMemo; }
            set { m_ExpMemo = value; }
        }

        public string[] ExpCustomerRefFullName
        {
            get { return m_ExpCustomerRefFullName; }
            set { m_ExpCustomerRefFullName = value; }
        }

        public string[] ExpclassRefFullName
        {
            get { return m_ExpClassRefFullName; }
            set { m_ExpClassRefFullName = value; }
        }

        public string[] ExpSalesTaxFullName
        {
            get { return m_ExpSalesTaxFullName; }
            set { m_ExpSalesTaxFullName = value; }
        }

        /// <summary>
        /// Maps to m_BillableStatus, while the matching item column uses m_ItemBillableStatus.
        /// </summary>
        public string[] ExpBillableStatus
        {
            get { return m_BillableStatus; }
            set { m_BillableStatus = value; }
        }

        /// <summary>
        /// The item-line columns are independent arrays. Setting one never resizes or checks the
        /// others, so a caller that reads line i across these columns must keep their lengths and
        /// order aligned itself.
        /// </summary>
        public string[] ItemTxnLineID
        {
            get { return m_ItemTxnLineID; }
            set { m_ItemTxnLineID = value; }
        }

        public string[] ItemRefFullName
        {
            get { return m_ItemRefFullName; }
            set { m_ItemRefFullName = value; }
        }

        public string[] Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; }
        }

        public decimal?[] Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }

        public string[] UOM
        {
            get { return m_UOM; }
            set { m_UOM = value; }
        }

        public decimal?[] Cost
        {
            get { return m_Cost; }
            set { m_Cost = value; }
        }

        public decimal?[] ItemAmount
        {
            get { return m_ItemAmount; }
            set { m_ItemAmount = value; }
        }

        public string[] ItemCustomerRefFullName
        {
            get { return m_ItemCustomerRefFullName; }
            set { m_ItemCustomerRefFullName = value; }
        }

        public string[] ItemClassRefFullName
        {
            get { return m_ItemClassRefFullName; }
            set { m_ItemClassRefFullName = value; }
        }

        public string[] ItemSalesTaxFullName
        {
            get { return m_ItemSalesTaxFullName; }
            set { m_ItemSalesTaxFullName = value; }
        }

        public string[] ItemBillableStatus
        {
            get { return m_ItemBillableStatus; }
            set { m_ItemBillableStatus = value; }
        }

        /// <summary>
        /// Group header columns are separate from the group sub-line columns below. Replacing these
        /// arrays does not touch the sub-line arrays, so the two sets can fall out of step unless
        /// the caller updates both.
        /// </summary>
        public string[] GroupTxnLineID
        {
            get { return m_GroupTxnLineID; }
            set { m_GroupTxnLineID = value; }
        }

        public string[] ItemGroupRefFullName
        {
            get { return m_ItemGroupRefFullName; }
            set { m_ItemGroupRefFullName = value; }
        }

        /// <summary>
        /// Group sub-line arrays sit next to the group header arrays (GroupTxnLineID,
        /// ItemGroupRefFullName) but are not nested under them. GroupLineGroupIndex holds the
        /// group index of each sub-line.
        /// </summary>
        public string[] GroupLineTxnLineID
        {
            get { return m_GroupLineTxnLineID; }
            set { m_GroupLineTxnLineID = value; }
        }

        public string[] GroupLineItemRefFullName
        {
            get { return m_GroupLineItemRefFullName; }
            set { m_GroupLineItemRefFullName = value; }
        }

        public string[] GroupLineDesc
        {
            get { return m_GroupLineDesc; }
            set { m_GroupLineDesc = value; }
        }

        public decimal?[] GroupLineQuantity
        {
            get { return m_GroupLineQuantity; }
            set { m_GroupLineQuantity = value; }
        }

        public string[] GroupLineUOM
        {
            get { return m_GroupLineUOM; }
            set { m_GroupLineUOM = value; }
        }

        public decimal?[] GroupLineCost
        {
            get { return m_GroupLineCost; }
            set { m_GroupLineCost = value; }
        }

        public decimal?[] GroupLineAmount
        {
            get { return m_GroupLineAmount; }
            set { m_GroupLineAmount = value; }
        }

        public string[] GroupLineCustomerRefFullName
        {
            get { return m_GroupLineCustomerRefFullName; }
            set { m_GroupLineCustomerRefFullName = value; }
        }

        public string[] GroupLineClassRefFullName
        {
            get { return m_GroupLineClassRefFullName; }
            set { m_GroupLineClassRefFullName = value; }
        }

        public string[] GroupLineSalesTaxFullName
        {
            get { return m_GroupLineSalesTaxFullName; }
            set { m_GroupLineSalesTaxFullName = value; }
        }

        public string[] GroupLineBillableStatus
        {
            get { return m_GroupLineBillableStatus; }
            set { m_GroupLineBillableStatus = value; }
        }

        /// <summary>
        /// Entries may be null, and no value is checked against the length of the group header
        /// arrays. A reader that uses an entry to index GroupTxnLineID must handle null and
        /// out-of-range values.
        /// </summary>
        public int?[] GroupLineGroupIndex
        {
            get { return m_GroupLineGroupIndex; }
            set { m_GroupLineGroupIndex = value; }
        }

        #endregion

        #region Constructor/Decontructor

        /// <summary>
        /// Adds no setup beyond the base constructor. The object starts with whatever BaseBillList
        /// leaves in the fields, and all values arrive later through the setters.
        /// </summary>
        public BillList()
        {
            
        }

        #endregion
    }
}

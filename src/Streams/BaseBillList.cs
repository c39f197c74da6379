/*
 * Holds a bill's state as protected fields with no logic of their own. Header values are single
 * string or nullable fields. Each line kind is a set of parallel arrays in which one index across
 * the set is one line, so slot 2 of every Exp* array together makes the third expense line. Group
 * lines point to a group through m_GroupLineGroupIndex instead of sitting inside the group arrays.
 */
namespace Streams
{
    /// <summary>
    /// Fields behind BillList: the bill header, then parallel arrays for its expense lines, item lines,
    /// groups and group lines.
    /// Every array starts with 200 empty slots; the collections usually replace them with arrays
    /// sized to the record, and an unused slot stays null.
    /// </summary>
    public class BaseBillList
    {
        #region Protected Members
        protected string m_TxnID;
        protected string m_VendorFullName;
        protected string m_APAccountRefFullName;
        protected string m_TxnDate;
        protected string m_DueDate;
        /// <summary>
        /// Amounts are decimal? so a missing value stays null and is not confused with a real 0.
        /// </summary>
        protected decimal? m_AmountDue;
        protected string m_CurrencyRefFullName;
        protected decimal? m_ExchangeRate;
        protected decimal? m_AmountDueInHomeCurrency;
        protected string m_RefNumber;
        protected string m_TermsRefFullName;
        protected string m_Memo;
        /// <summary>
        /// m_IsTaxIncluded and m_IsPaid are strings, so no true or false value is enforced here and
        /// any text or null is kept as given.
        /// </summary>
        protected string m_IsTaxIncluded;
        protected string m_SalesTaxCodeRefFullName;
        protected string m_IsPaid;
        protected string m_LinkedTxnID;
        protected decimal? m_OpenAmount;
        protected string[] m_ExpTxnLineID = new string[200];
        /// <summary>
        /// This is the account on each expense line; the bill's own account is the single
        /// m_APAccountRefFullName.
        /// </summary>
        protected string[] m_AccountRefFullName = new string[200];
        protected decimal?[] m_ExpAmount = new decimal?[200];
        protected string[] m_ExpMemo = new string[200];
        protected string[] m_ExpCustomerRefFullName = new string[200];
        protected string[] m_ExpClassRefFullName = new string[200];
        protected string[] m_ExpSalesTaxFullName = new string[200];
        /// <summary>
        /// Despite having no Exp prefix, this array sits among the expense-line arrays; item lines
        /// use m_ItemBillableStatus.
        /// </summary>
        protected string[] m_BillableStatus = new string[200];
        protected string[] m_ItemTxnLineID = new string[200];
        protected string[] m_ItemRefFullName = new string[200];
        protected string[] m_Desc = new string[200];
        protected decimal?[] m_Quantity = new decimal?[200];
        protected string[] m_UOM = new string[200];
        protected decimal?[] m_Cost = new decimal?[200];
        protected decimal?[] m_ItemAmount = new decimal?[200];
        protected string[] m_ItemCustomerRefFullName = new string[200];
        protected string[] m_ItemClassRefFullName = new string[200];
        protected string[] m_ItemSalesTaxFullName = new string[200];
        protected string[] m_ItemBillableStatus = new string[200];
        protected string[] m_GroupTxnLineID = new string[200];
        protected string[] m_ItemGroupRefFullName = new string[200];
        protected string[] m_GroupLineTxnLineID = new string[200];
        protected string[] m_GroupLineItemRefFullName = new string[200];
        protected string[] m_GroupLineDesc = new string[200];
        protected decimal?[] m_GroupLineQuantity = new decimal?[200];
        protected string[] m_GroupLineUOM = new string[200];
        protected decimal?[] m_GroupLineCost = new decimal?[200];
        protected decimal?[] m_GroupLineAmount = new decimal?[200];
        protected string[] m_GroupLineCustomerRefFullName = new string[200];
        protected string[] m_GroupLineClassRefFullName = new string[200];
        protected string[] m_GroupLineSalesTaxFullName = new string[200];
        protected string[] m_GroupLineBillableStatus = new string[200];
        /// <summary>
        /// int? lets a group line with no group index stay null instead of 0, which as an index
        /// would name the first slot.
        /// </summary>
        protected int?[] m_GroupLineGroupIndex = new int?[200];
        #endregion

        /// <summary>
        /// Field initializers run before this empty body, so a new instance already holds 200-slot
        /// arrays of nulls and null header fields; an index above 199 throws
        /// IndexOutOfRangeException until an array is replaced.
        /// </summary>
        public BaseBillList()
        {
        }
    }
}

/*
 * Stores a check's state in protected fields with no behaviour of their own. Header values are
 * single fields. Each line kind is a set of parallel arrays where one index across the set is one
 * line, so the expense line at index 4 reads slot 4 of m_ExpTxnLineID, m_ExpAmount and the other
 * Exp* arrays. Item lines are keyed by m_TxnLineID and m_ItemFullName, and group lines link to
 * groups through m_GroupLineGroupIndex.
 */
namespace Streams
{
    /// <summary>
    /// Fields behind CheckList: the check header, then parallel arrays for its expense lines, item
    /// lines, groups and group lines.
    /// Every array starts with 200 empty slots; the collections usually replace them with arrays
    /// sized to the record, and an unused slot stays null.
    /// </summary>
    public class BaseCheckList
    {
        #region Protected Members
        /// <summary>
        /// m_TxnId is a single header value; the per-line IDs sit in the arrays m_ExpTxnLineID,
        /// m_TxnLineID, m_GroupTxnLineId and m_GroupLineTxnLineID.
        /// </summary>
        protected string m_TxnId;
        /// <summary>
        /// This is the check's own account; expense-line accounts go in the m_ExpAccountFullName
        /// array.
        /// </summary>
        protected string m_AccountRefFullName;
        protected string m_PayeeEntityFullName;
        protected string m_RefNumber;
        protected string m_TxnDate;
        protected decimal? m_Amount;
        protected string m_CurrencyFullName;
        protected decimal? m_ExchangeRate;
        protected decimal? m_AmountInHomeCurrency;
        protected string m_Memo;
        /// <summary>
        /// The payee address is five separate free-text lines with no city or postal code fields,
        /// unlike the split address in CreditMemoList.
        /// </summary>
        protected string m_Address1;
        protected string m_Address2;
        protected string m_Address3;
        protected string m_Address4;
        protected string m_Address5;
        protected string m_IsToBePrinted;
        protected string m_IsTaxIncluded;
        protected string m_LinkedTxnID;
        protected string m_LinkedRefNumber;
        protected string[] m_ExpTxnLineID = new string[200];
        protected string[] m_ExpAccountFullName = new string[200];
        protected decimal?[] m_ExpAmount = new decimal?[200];
        protected string[] m_ExpMemo = new string[200];
        protected string[] m_ExpCustomerFullname = new string[200];
        protected string[] m_ExpClassFullName = new string[200];
        protected string[] m_ExpSalesTaxCodeFullName = new string[200];
        protected string[] m_ExpBillableStatus = new string[200];
        /// <summary>
        /// Although it has no Item prefix, this array shares its index with m_ItemFullName,
        /// m_Quantity, m_Cost and the other item arrays.
        /// </summary>
        protected string[] m_TxnLineID = new string[200];
        protected string[] m_ItemFullName = new string[200];
        protected string[] m_Desc = new string[200];
        protected decimal?[] m_Quantity = new decimal?[200];
        protected string[] m_UOM = new string[200];
        protected decimal?[] m_Cost = new decimal?[200];
        protected decimal?[] m_ItemAmount = new decimal?[200];
        protected string[] m_ItemCustomerFullName = new string[200];
        protected string[] m_ItemClassName = new string[200];
        protected string[] m_ItemSalesTaxCodeFullName = new string[200];
        protected string[] m_ItemBillableStatus = new string[200];
        protected string[] m_GroupTxnLineId = new string[200];
        protected string[] m_ItemgroupFullName = new string[200];
        protected string[] m_GroupLineTxnLineID = new string[200];
        protected string[] m_GroupLineItemFullName = new string[200];
        protected string[] m_GroupLineDesc = new string[200];
        protected decimal?[] m_GroupLineQuantity = new decimal?[200];
        protected string[] m_GroupLineUOM = new string[200];
        protected decimal?[] m_GroupLineCost = new decimal?[200];
        protected decimal?[] m_GroupLineAmount = new decimal?[200];
        protected string[] m_GroupLineCustomerFullName = new string[200];
        protected string[] m_GroupLineClassName = new string[200];
        protected string[] m_GroupLineSalesTaxCodeFullName = new string[200];
        protected string[] m_GroupLineBillableStatus = new string[200];
        /// <summary>
        /// int? keeps a missing index null instead of 0, which would name the first group slot.
        /// </summary>
        protected int?[] m_GroupLineGroupIndex = new int?[200];
        #endregion

        /// <summary>
        /// Field initializers run before this empty body, so every array already has 200 null slots
        /// and every header field is null; writing at index 200 or above throws
        /// IndexOutOfRangeException unless the array was replaced.
        /// </summary>
        public BaseCheckList()
        {
        }
    }
}

/*
 * Holds one credit card charge as plain data: single header values plus fixed-size parallel
 * arrays, one per line attribute, where the same index across related arrays describes one line.
 * No method here reads, computes or validates anything. Each property only hands out or replaces
 * the field behind it, so all filling and reading is done by callers. Because the array getters
 * return the live arrays, writing through a getter changes this object directly. The setters swap
 * whole arrays by reference.
 */
namespace Streams
{
    /// <summary>
    /// One credit card charge read from a CreditCardChargeRet: header values, then parallel arrays for its expense lines, item lines, groups and group lines.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class CreditCardChargeList
    {
        #region Private Members
        /// <summary>
        /// Each array is allocated with 200 slots at construction, so indexes 0 to 199 are usable
        /// before any setter runs; index 200 throws IndexOutOfRangeException. Nullable element
        /// types mean an unfilled decimal slot reads null rather than 0, so a zero amount and a
        /// missing one stay distinguishable.
        /// </summary>
        private decimal?[] m_Cost = new decimal?[200];
        private string[] m_Desc = new string[200];
        private decimal?[] m_ExpAmount = new decimal?[200];
        private string[] m_ExpBillableStatus = new string[200];
        private string[] m_ExpMemo = new string[200];
        private decimal?[] m_GroupLineAmount = new decimal?[200];
        private string[] m_GroupLineBillableStatus = new string[200];
        private decimal?[] m_GroupLineCost = new decimal?[200];
        private string[] m_GroupLineDesc = new string[200];
        /// <summary>
        /// The only integer array, nullable like the decimals, so an unset slot reads null rather
        /// than 0.
        /// </summary>
        private int?[] m_GroupLineGroupIndex = new int?[200];
        private decimal?[] m_GroupLineQuantity = new decimal?[200];
        private string[] m_GroupLineTxnLineID = new string[200];
        private string[] m_GroupLineUOM = new string[200];
        private string[] m_GroupTxnLineID = new string[200];
        private decimal?[] m_ItemAmount = new decimal?[200];
        private string[] m_ItemBillableStatus = new string[200];
        private string[] m_ItemTxnLineID = new string[200];
        private decimal?[] m_Quantity = new decimal?[200];
        /// <summary>
        /// Nothing ties these name arrays to the amount arrays above except the index a caller
        /// uses. A line written at index 3 in ExpAmount must also be written at index 3 in
        /// ExpAccountfullName to stay paired with it.
        /// </summary>
        private string[] m_ExpAccountfullName = new string[200];
        private string[] m_ExpClassName = new string[200];
        private string[] m_ExpCustomerFullName = new string[200];
        private string[] m_ExpSalesTaxCodefullName = new string[200];
        private string[] m_ExpTxnLineID = new string[200];
        private string[] m_GroupLineClassFullName = new string[200];
        private string[] m_GroupLineCustomerFullName = new string[200];
        private string[] m_GroupLineItemFullName = new string[200];
        private string[] m_GroupLineSalesTaxCodeFullName = new string[200];
        private string[] m_ItemClassFullName = new string[200];
        private string[] m_ItemCustomerFullName = new string[200];
        private string[] m_ItemFullName = new string[200];
        private string[] m_ItemGroupFullName = new string[200];
        private string[] m_ItemSalesTaxCodeFullName = new string[200];
        private string[] m_UOM = new string[200];
        /// <summary>
        /// Header values are single fields, not arrays, and all start as null until set.
        /// </summary>
        private string m_TxnID;
        private string m_AccountFullName;
        private string m_PayeeEntityFullName;
        /// <summary>
        /// The date is kept as a string with no parsing or format check, so its format is whatever
        /// the caller stored.
        /// </summary>
        private string m_TxnDate;
        /// <summary>
        /// Amount, ExchangeRate and AmountInHomeCurrency are stored independently and nothing
        /// computes one from the others. Setting Amount to 100 and ExchangeRate to 1.5 leaves
        /// AmountInHomeCurrency at its previous value, null by default.
        /// </summary>
        private decimal? m_Amount;
        private string m_CurrencyFullName;
        private decimal? m_ExchangeRate;
        private decimal? m_AmountInHomeCurrency;
        private string m_RefNumber;
        private string m_Memo;
        /// <summary>
        /// Stored as a string rather than a bool, so any text, including null, is accepted and
        /// callers must interpret it themselves.
        /// </summary>
        private string m_IsTaxIncluded;
        private string m_SalesTaxCodeFullName;
        #endregion

        #region Public Properties

        /// <summary>
        /// Every array property follows this pattern. The getter returns the field's array itself,
        /// not a copy, so a caller doing Cost[5] = 10m changes this object. The setter stores the
        /// given reference, so the caller and this object then share one array.
        /// </summary>
        public decimal?[] Cost
        {
            get { return m_Cost; }
            // Any length, or null, is accepted. After Cost = new decimal?[50], Cost[60] throws
            // even though Quantity still has 200 slots. After Cost = null, indexing Cost throws
            // NullReferenceException. Nothing here keeps the parallel arrays the same length.
            set { m_Cost = value; }
        }

        public string[] Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; }
        }

        public decimal?[] ExpAmount
        {
            get { return m_ExpAmount; }
            set { m_ExpAmount = value; }
        }

        public string[] ExpBillableStatus
        {
            get { return m_ExpBillableStatus; }
            set { m_ExpBillableStatus = value; }
        }

        public string[] ExpMemo
        {
            get { return m_ExpMemo; }
            set { m_ExpMemo = value; }
        }

        public decimal?[] GroupLineAmount
        {
            get { return m_GroupLineAmount; }
            set { m_GroupLineAmount = value; }
        }

        public string[] GroupLineBillableStatus
        {
            get { return m_GroupLineBillableStatus; }
            set { m_GroupLineBillableStatus = value; }
        }

        public decimal?[] GroupLineCost
        {
            get { return m_GroupLineCost; }
            set { m_GroupLineCost = value; }
        }

        public string[] GroupLineDesc
        {
            get { return m_GroupLineDesc; }
            set { m_GroupLineDesc = value; }
        }

        /// <summary>
        /// Holds int? elements, unlike the decimal? and string arrays around it, so code that
        /// copies or resizes arrays generically must handle this element type.
        /// </summary>
        public int?[] GroupLineGroupIndex
        {
            get { return m_GroupLineGroupIndex; }
            set { m_GroupLineGroupIndex = value; }
        }

        public decimal?[] GroupLineQuantity
        {
            get { return m_GroupLineQuantity; }
            set { m_GroupLineQuantity = value; }
        }

        public string[] GroupLineTxnLineID
        {
            get { return m_GroupLineTxnLineID; }
            set { m_GroupLineTxnLineID = value; }
        }

        public string[] GroupLineUOM
        {
            get { return m_GroupLineUOM; }
            set { m_GroupLineUOM = value; }
        }

        public string[] GroupTxnLineID
        {
            get { return m_GroupTxnLineID; }
            set { m_GroupTxnLineID = value; }
        }

        public decimal?[] ItemAmount
        {
            get { return m_ItemAmount; }
            set { m_ItemAmount = value; }
        }

        public string[] ItemBillableStatus
        {
            get { return m_ItemBillableStatus; }
            set { m_ItemBillableStatus = value; }
        }

        public string[] ItemTxnLineID
        {
            get { return m_ItemTxnLineID; }
            set { m_ItemTxnLineID = value; }
        }

        public decimal?[] Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }

        /// <summary>
        /// The lower-case "full" in ExpAccountfullName and ExpSalesTaxCodefullName differs from the
        /// other names. Callers must match this spelling exactly, since C# member names are
        /// case-sensitive.
        /// </summary>
        public string[] ExpAccountfullName
        {
            get { return m_ExpAccountfullName; }
            set { m_ExpAccountfullName = value; }
        }

        public string[] ExpClassName
        {
            get { return m_ExpClassName; }
            set { m_ExpClassName = value; }
        }

        public string[] ExpCustomerFullName
        {
            get { return m_ExpCustomerFullName; }
            set { m_ExpCustomerFullName = value; }
        }

        public string[] ExpSalesTaxCodefullName
        {
            get { return m_ExpSalesTaxCodefullName; }
            set { m_ExpSalesTaxCodefullName = value; }
        }

        public string[] ExpTxnLineID
        {
            get { return m_ExpTxnLineID; }
            set { m_ExpTxnLineID = value; }
        }

        public string[] GroupLineClassFullName
        {
            get { return m_GroupLineClassFullName; }
            set { m_GroupLineClassFullName = value; }
        }

        public string[] GroupLineCustomerFullName
        {
            get { return m_GroupLineCustomerFullName; }
            set { m_GroupLineCustomerFullName = value; }
        }

        public string[] GroupLineItemFullName
        {
            get { return m_GroupLineItemFullName; }
            set { m_GroupLineItemFullName = value; }
        }

        public string[] GroupLineSalesTaxCodeFullName
        {
            get { return m_GroupLineSalesTaxCodeFullName; }
            set { m_GroupLineSalesTaxCodeFullName = value; }
        }

        public string[] ItemClassFullName
        {
            get { return m_ItemClassFullName; }
            set { m_ItemClassFullName = value; }
        }

        public string[] ItemCustomerFullName
        {
            get { return m_ItemCustomerFullName; }
            set { m_ItemCustomerFullName = value; }
        }

        public string[] ItemFullName
        {
            get { return m_ItemFullName; }
            set { m_ItemFullName = value; }
        }

        public string[] ItemGroupFullName
        {
            get { return m_ItemGroupFullName; }
            set { m_ItemGroupFullName = value; }
        }

        public string[] ItemSalesTaxCodeFullName
        {
            get { return m_ItemSalesTaxCodeFullName; }
            set { m_ItemSalesTaxCodeFullName = value; }
        }

        public string[] UOM
        {
            get { return m_UOM; }
            set { m_UOM = value; }
        }

        /// <summary>
        /// The scalar properties from here on store and return values unchanged, with no
        /// validation; a null that is set stays null.
        /// </summary>
        public string TxnID
        {
            get { return m_TxnID; }
            set { m_TxnID = value; }
        }

        public string AccountFullName
        {
            get { return m_AccountFullName; }
            set { m_AccountFullName = value; }
        }

        public string PayeeEntityFullName
        {
            get { return m_PayeeEntityFullName; }
            set { m_PayeeEntityFullName = value; }
        }

        public string TxnDate
        {
            get { return m_TxnDate; }
            set { m_TxnDate = value; }
        }

        public decimal? Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

        public string CurrencyFullName
        {
            get { return m_CurrencyFullName; }
            set { m_CurrencyFullName = value; }
        }

        public decimal? ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        /// <summary>
        /// Stored on its own like Amount and ExchangeRate, so any agreement among the three is left
        /// to whoever sets them.
        /// </summary>
        public decimal? AmountInHomeCurrency
        {
            get { return m_AmountInHomeCurrency; }
            set { m_AmountInHomeCurrency = value; }
        }

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public string IsTaxIncluded
        {
            get { return m_IsTaxIncluded; }
            set { m_IsTaxIncluded = value; }
        }

        /// <summary>
        /// A header-level tax code, separate from the per-line tax code arrays; nothing here copies
        /// one into the other.
        /// </summary>
        public string SalesTaxCodeFullName
        {
            get { return m_SalesTaxCodeFullName; }
            set { m_SalesTaxCodeFullName = value; }
        }
        #endregion
    }
}

/*
 * Holds one invoice's values in plain fields behind get/set properties, with no parsing, checking
 * or conversion of its own. Header values are single strings or nullable decimals. Line, group and
 * group-line values sit in arrays that are read and written by the same index. Getters hand out
 * the stored array itself, so writing an element through a returned array changes this object,
 * while setters swap in a whole new array. No member depends on another or on the order of calls,
 * so keeping the arrays aligned is left to the code that fills them.
 */
namespace Streams
{
    /// <summary>
    /// One invoice read from an InvoiceRet: header values, then parallel arrays for its lines, its groups and the lines within groups.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class InvoicesList
    {
        #region Private Members
        /// <summary>
        /// Identifiers are kept as strings and stay null until a setter is called; nothing here
        /// checks that they are present or unique.
        /// </summary>
        private string m_TxnID;
        private string m_TxnNumber;
        private string m_CustomerListID;
        private string m_CustomerFullName;
        private string m_ClassFullName;
        private string m_ARAccountFullName;
        private string m_TemplateFullName;
        /// <summary>
        /// Dates are stored as strings with no date conversion, so whatever text a caller sets is
        /// returned unchanged by the getter.
        /// </summary>
        private string m_TxnDate;
        private string m_RefNumber;
        /// <summary>
        /// The address values and their ship counterparts are independent strings, and setting one
        /// set never touches the other.
        /// </summary>
        private string m_Addr1;
        private string m_Addr2;
        private string m_City;
        private string m_State;
        private string m_PostalCode;
        private string m_Country;
        private string m_shipAddr1;
        private string m_ShipAddr2;
        private string m_ShipCity;
        private string m_ShipState;
        private string m_ShipPostalCode;
        private string m_ShipCountry;
        /// <summary>
        /// Flags such as this one are strings rather than bools, so any text is accepted and an
        /// unset flag reads as null, not false.
        /// </summary>
        private string m_ISPending;
        private string m_IsFinanceCharge;
        private string m_PONumber;
        private string m_TermsFullName;
        private string m_DueDate;
        private string m_SalesRepFullName;
        private string m_FOB;
        private string m_ShipDate;
        private string m_ShipMethodFullName;
        private string m_Memo;
        private string m_ItemSalesTaxFullName;
        /// <summary>
        /// This percentage is a string while the amounts below are decimal?, so any arithmetic on
        /// it needs parsing first.
        /// </summary>
        private string m_SalesTaxPercentage;
        /// <summary>
        /// A nullable decimal lets an amount that was never set read as null, which stays distinct
        /// from an explicit 0.
        /// </summary>
        private decimal? m_AppliedAmount;
        private decimal? m_BalanceRemaining;
        private string m_CurrencyFullName;
        private decimal? m_ExchangeRate;
        private decimal? m_BalanceRemainingInHomeCurrency;
        /// <summary>
        /// Stored as text like the other flags; nothing ties it to BalanceRemaining, so a zero
        /// balance does not set it.
        /// </summary>
        private string m_IsPaid;
        private string m_CustomerMsgFullName;
        private string m_IsToBePrinted;
        private string m_IsToBeEmailed;
        private string m_IsTaxIncluded;
        private string m_CustomerSalesTaxCodeFullName;
        private decimal? m_SuggestedDiscountAmount;
        private string m_SuggestedDiscountDate;
        private string m_Other;
        private string m_LinkTxnID;
        private string[] m_TxnLineID = new string[200];
        private string[] m_ItemFullName = new string[200];
        private string[] m_Desc = new string[200];
        /// <summary>
        /// An element of a decimal?[] array stays null until set, so a line with a quantity but no
        /// rate has Rate[i] == null, not 0.
        /// </summary>
        private decimal?[] m_Quantity = new decimal?[200];
        private string[] m_UOM = new string[200];
        private string[] m_OverrideUOMFullName = new string[200];
        private decimal?[] m_Rate = new decimal?[200];
        /// <summary>
        /// Amount is stored as given and never computed here. Quantity[i] = 3 with Rate[i] = 2.5
        /// leaves Amount[i] null unless it is set to 7.5.
        /// </summary>
        private decimal?[] m_Amount = new decimal?[200];
        private string[] m_InventorySiteRefFullName = new string[200];
        private string[] m_ServiceDate = new string[200];
        private string[] m_SalesTaxCodeFullName = new string[200];
        private string[] m_Other1 = new string[200];
        private string[] m_Other2 = new string[200];
        /// <summary>
        /// The group arrays form their own index space, and nothing in this class links group slot
        /// i to line slot i.
        /// </summary>
        private string[] m_GroupTxnLineID = new string[200];
        private string[] m_ItemGroupFullName = new string[200];
        private string[] m_GroupDesc = new string[200];
        private decimal?[] m_GroupQuantity = new decimal?[200];
        private string[] m_GroupUOM = new string[200];
        private string[] m_IsPrintItemsInGroup = new string[200];
        /// <summary>
        /// Values within groups form a third index space, separate from both the line arrays and
        /// the group arrays.
        /// </summary>
        private string[] m_GroupLineTxnLineID = new string[200];
        private string[] m_GroupLineItemFullName = new string[200];
        private string[] m_GroupLineDesc = new string[200];
        private decimal?[] m_GroupLineQuantity = new decimal?[200];
        private string[] m_GroupLineUOM = new string[200];
        private string[] m_GroupLineOverrideUOM = new string[200];
        private decimal?[] m_GroupLineRate = new decimal?[200];
        private decimal?[] m_GroupLineAmount = new decimal?[200];
        private string[] m_GroupLineServiceDate = new string[200];
        private string[] m_GroupLineSalesTaxCodeFullName = new string[200];
        private string[] m_GroupLineOther1 = new string[200];
        private string[] m_GroupLineOther2 = new string[200];
        /// <summary>
        /// This is the only int?[] array. Values are stored as given, and nothing checks that one
        /// lies within the bounds of the group arrays.
        /// </summary>
        private int?[] m_GroupLineGroupIndex = new int?[200];
        #endregion

        #region Public Properties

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

        public string CustomerListID
        {
            get { return m_CustomerListID; }
            set { m_CustomerListID = value; }
        }

        public string CustomerFullName
        {
            get { return m_CustomerFullName; }
            set { m_CustomerFullName = value; }
        }

        public string ClassFullName
        {
            get { return m_ClassFullName; }
            set { m_ClassFullName = value; }
        }

        public string ARAccountFullName
        {
            get { return m_ARAccountFullName; }
            set { m_ARAccountFullName = value; }
        }

        public string TemplateFullName
        {
            get { return m_TemplateFullName; }
            set { m_TemplateFullName = value; }
        }

        public string TxnDate
        {
            get { return m_TxnDate; }
            set { m_TxnDate = value; }
        }

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public string Addr1
        {
            get { return m_Addr1; }
            set { m_Addr1 = value; }
        }

        public string Addr2
        {
            get { return m_Addr2; }
            set { m_Addr2 = value; }
        }

        public string City
        {
            get { return m_City; }
            set { m_City = value; }
        }

        public string State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public string PostalCode
        {
            get { return m_PostalCode; }
            set { m_PostalCode = value; }
        }

        public string Country
        {
            get { return m_Country; }
            set { m_Country = value; }
        }

        /// <summary>
        /// The property name starts with a lower-case s, unlike ShipAddr2 and the other ship
        /// fields, so any code that reaches it by name must use this exact spelling.
        /// </summary>
        public string shipAddr1
        {
            get { return m_shipAddr1; }
            set { m_shipAddr1 = value; }
        }

        public string ShipAddr2
        {
            get { return m_ShipAddr2; }
            set { m_ShipAddr2 = value; }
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

        public string ShipPostalCode
        {
            get { return m_ShipPostalCode; }
            set { m_ShipPostalCode = value; }
        }

        public string ShipCountry
        {
            get { return m_ShipCountry; }
            set { m_ShipCountry = value; }
        }

        public string ISPending
        {
            get { return m_ISPending; }
            set { m_ISPending = value; }
        }

        public string IsFinanceCharge
        {
            get { return m_IsFinanceCharge; }
            set { m_IsFinanceCharge = value; }
        }

        public string PONumber
        {
            get { return m_PONumber; }
            set { m_PONumber = value; }
        }

        public string TermsFullName
        {
            get { return m_TermsFullName; }
            set { m_TermsFullName = value; }
        }

        public string DueDate
        {
            get { return m_DueDate; }
            set { m_DueDate = value; }
        }

        public string SalesRepFullName
        {
            get { return m_SalesRepFullName; }
            set { m_SalesRepFullName = value; }
        }

        public string FOB
        {
            get { return m_FOB; }
            set { m_FOB = value; }
        }

        public string ShipDate
        {
            get { return m_ShipDate; }
            set { m_ShipDate = value; }
        }

        public string ShipMethodFullName
        {
            get { return m_ShipMethodFullName; }
            set { m_ShipMethodFullName = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public string ItemSalesTaxFullName
        {
            get { return m_ItemSalesTaxFullName; }
            set { m_ItemSalesTaxFullName = value; }
        }

        public string SalesTaxPercentage
        {
            get { return m_SalesTaxPercentage; }
            set { m_SalesTaxPercentage = value; }
        }

        /// <summary>
        /// Null means no value was read, which callers can tell apart from an applied amount of 0.
        /// </summary>
        public decimal? AppliedAmount
        {
            get { return m_AppliedAmount; }
            set { m_AppliedAmount = value; }
        }

        public decimal? BalanceRemaining
        {
            get { return m_BalanceRemaining; }
            set { m_BalanceRemaining = value; }
        }

        public string CurrencyFullName
        {
            get { return m_CurrencyFullName; }
            set { m_CurrencyFullName = value; }
        }

        /// <summary>
        /// The rate is not applied by this class. BalanceRemaining = 100 with ExchangeRate = 1.5
        /// leaves BalanceRemainingInHomeCurrency null unless it is set to 150.
        /// </summary>
        public decimal? ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        public decimal? BalanceRemainingInHomeCurrency
        {
            get { return m_BalanceRemainingInHomeCurrency; }
            set { m_BalanceRemainingInHomeCurrency = value; }
        }

        public string IsPaid
        {
            get { return m_IsPaid; }
            set { m_IsPaid = value; }
        }

        public string CustomerMsgFullName
        {
            get { return m_CustomerMsgFullName; }
            set { m_CustomerMsgFullName = value; }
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

        public string IsTaxIncluded
        {
            get { return m_IsTaxIncluded; }
            set { m_IsTaxIncluded = value; }
        }

        public string CustomerSalesTaxCodeFullName
        {
            get { return m_CustomerSalesTaxCodeFullName; }
            set { m_CustomerSalesTaxCodeFullName = value; }
        }

        /// <summary>
        /// Like the other decimal? amounts, this reads as null when absent. SuggestedDiscountDate
        /// is a separate string and is not required to be present alongside it.
        /// </summary>
        public decimal? SuggestedDiscountAmount
        {
            get { return m_SuggestedDiscountAmount; }
            set { m_SuggestedDiscountAmount = value; }
        }

        public string SuggestedDiscountDate
        {
            get { return m_SuggestedDiscountDate; }
            set { m_SuggestedDiscountDate = value; }
        }

        public string Other
        {
            get { return m_Other; }
            set { m_Other = value; }
        }

        public string LinkTxnID
        {
            get { return m_LinkTxnID; }
            set { m_LinkTxnID = value; }
        }

        /// <summary>
        /// The getter returns the live array, so obj.TxnLineID[2] = "x" writes straight into this
        /// object. The setter accepts any array, including null, after which indexing throws
        /// NullReferenceException.
        /// </summary>
        public string[] TxnLineID
        {
            get { return m_TxnLineID; }
            set { m_TxnLineID = value; }
        }

        /// <summary>
        /// A replacement array may be shorter or longer than 200. With a 5-element array, index 5
        /// throws IndexOutOfRangeException while the other line arrays still take it.
        /// </summary>
        public string[] ItemFullName
        {
            get { return m_ItemFullName; }
            set { m_ItemFullName = value; }
        }

        public string[] Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; }
        }

        /// <summary>
        /// An element of null means no quantity for that line, and the array keeps its length even
        /// when fewer lines are filled.
        /// </summary>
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

        public string[] OverrideUOMFullName
        {
            get { return m_OverrideUOMFullName; }
            set { m_OverrideUOMFullName = value; }
        }

        public decimal?[] Rate
        {
            get { return m_Rate; }
            set { m_Rate = value; }
        }

        /// <summary>
        /// Setting this array does not resize or clear Quantity or Rate, so the three can end up
        /// with different lengths after replacement.
        /// </summary>
        public decimal?[] Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

        public string[] InventorySiteRefFullName
        {
            get { return m_InventorySiteRefFullName; }
            set { m_InventorySiteRefFullName = value; }
        }

        public string[] ServiceDate
        {
            get { return m_ServiceDate; }
            set { m_ServiceDate = value; }
        }

        /// <summary>
        /// Stored as per-line text; nothing here checks it against CustomerSalesTaxCodeFullName or
        /// ItemSalesTaxFullName.
        /// </summary>
        public string[] SalesTaxCodeFullName
        {
            get { return m_SalesTaxCodeFullName; }
            set { m_SalesTaxCodeFullName = value; }
        }

        public string[] Other1
        {
            get { return m_Other1; }
            set { m_Other1 = value; }
        }

        public string[] Other2
        {
            get { return m_Other2; }
            set { m_Other2 = value; }
        }

        /// <summary>
        /// Group arrays are indexed by group position, so GroupTxnLineID[1] and
        /// ItemGroupFullName[1] describe the same group.
        /// </summary>
        public string[] GroupTxnLineID
        {
            get { return m_GroupTxnLineID; }
            set { m_GroupTxnLineID = value; }
        }

        public string[] ItemGroupFullName
        {
            get { return m_ItemGroupFullName; }
            set { m_ItemGroupFullName = value; }
        }

        public string[] GroupDesc
        {
            get { return m_GroupDesc; }
            set { m_GroupDesc = value; }
        }

        /// <summary>
        /// As with line quantities, a group with no quantity leaves its slot null instead of 0.
        /// </summary>
        public decimal?[] GroupQuantity
        {
            get { return m_GroupQuantity; }
            set { m_GroupQuantity = value; }
        }

        public string[] GroupUOM
        {
            get { return m_GroupUOM; }
            set { m_GroupUOM = value; }
        }

        /// <summary>
        /// Stored as text per group, so an unset slot reads as null rather than false.
        /// </summary>
        public string[] IsPrintItemsInGroup
        {
            get { return m_IsPrintItemsInGroup; }
            set { m_IsPrintItemsInGroup = value; }
        }

        /// <summary>
        /// Each slot here pairs with the same slot in the other GroupLine arrays, which make up one
        /// entry in the third index space.
        /// </summary>
        public string[] GroupLineTxnLineID
        {
            get { return m_GroupLineTxnLineID; }
            set { m_GroupLineTxnLineID = value; }
        }

        public string[] GroupLineItemFullName
        {
            get { return m_GroupLineItemFullName; }
            set { m_GroupLineItemFullName = value; }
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

        public string[] GroupLineOverrideUOM
        {
            get { return m_GroupLineOverrideUOM; }
            set { m_GroupLineOverrideUOM = value; }
        }

        /// <summary>
        /// Rate and amount within groups follow the same rule as the line arrays: each is stored as
        /// given, and neither is derived from quantity.
        /// </summary>
        public decimal?[] GroupLineRate
        {
            get { return m_GroupLineRate; }
            set { m_GroupLineRate = value; }
        }

        public decimal?[] GroupLineAmount
        {
            get { return m_GroupLineAmount; }
            set { m_GroupLineAmount = value; }
        }

        public string[] GroupLineServiceDate
        {
            get { return m_GroupLineServiceDate; }
            set { m_GroupLineServiceDate = value; }
        }

        public string[] GroupLineSalesTaxCodeFullName
        {
            get { return m_GroupLineSalesTaxCodeFullName; }
            set { m_GroupLineSalesTaxCodeFullName = value; }
        }

        public string[] GroupLineOther1
        {
            get { return m_GroupLineOther1; }
            set { m_GroupLineOther1 = value; }
        }

        public string[] GroupLineOther2
        {
            get { return m_GroupLineOther2; }
            set { m_GroupLineOther2 = value; }
        }

        /// <summary>
        /// Replacing this array does not change the lengths of the other GroupLine arrays, so a
        /// shorter array here throws IndexOutOfRangeException at indexes the others still accept.
        /// </summary>
        public int?[] GroupLineGroupIndex
        {
            get { return m_GroupLineGroupIndex; }
            set { m_GroupLineGroupIndex = value; }
        }
        #endregion
    }
}

/*
 * Carries one credit memo as private fields behind get/set properties that store and return values
 * exactly as given, with no checks or conversion. Line values live in parallel arrays, so index i
 * across m_TxnLineID, m_ItemRefFullName, m_Quantity, m_Rate, m_Amount and the rest is line i.
 * Groups and group lines follow the same pattern in their own arrays. Each array setter swaps the
 * whole array reference, so a caller that replaces one array must keep its indexes in step with
 * the others.
 */
namespace Streams
{
    /// <summary>
    /// One credit memo read from a CreditMemoRet: header values, then parallel arrays for its lines, its groups and the lines within groups.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class CreditMemoList
    {
        #region Private Members
        /// <summary>
        /// Line arrays come first and header values after. The 200-slot defaults allow indexes 0 to
        /// 199, and writing past 199 before an array is replaced throws IndexOutOfRangeException.
        /// </summary>
        private decimal?[] m_Amount = new decimal?[200];
        private string[] m_Desc = new string[200];
        /// <summary>
        /// This array and m_GroupTxnLineID share one index per group. They are separate from the
        /// GroupLine* arrays, which use one index per group line.
        /// </summary>
        private string[] m_GroupItemRefFullName = new string[200];
        /// <summary>
        /// m_GroupLineRate and m_GroupLineAmount are held apart, and nothing here computes one from
        /// the other or from m_GroupLineQuantity.
        /// </summary>
        private decimal?[] m_GroupLineRate = new decimal?[200];
        private string[] m_GroupLineSalesTaxCodeRefFullName = new string[200];
        /// <summary>
        /// Service dates are strings, so their format is whatever the source supplied.
        /// </summary>
        private string[] m_GroupLineServiceDate = new string[200];
        private decimal?[] m_GroupLineAmount = new decimal?[200];
        private string[] m_GroupLineDesc = new string[200];
        private string[] m_GroupLineItemRefFullName = new string[200];
        private decimal?[] m_GroupLineQuantity = new decimal?[200];
        private string[] m_GroupLineTxnLineID = new string[200];
        private string[] m_GroupLineUOM = new string[200];
        /// <summary>
        /// Slot i ties group line i to a group. int? lets a line with no group keep null, which
        /// cannot be confused with 0, the first group.
        /// </summary>
        private int?[] m_GroupLineGroupIndex = new int?[200];
        private string[] m_GroupTxnLineID = new string[200];
        private string[] m_ItemRefFullName = new string[200];
        private decimal?[] m_Rate = new decimal?[200];
        /// <summary>
        /// Only ordinary lines carry an inventory site; there is no matching GroupLine array, so
        /// group lines have nowhere to hold one.
        /// </summary>
        private string[] m_InventorySiteRefFullName = new string[200];
        private string[] m_SalesTaxCodeRefFullName = new string[200];
        private string[] m_ServiceDate = new string[200];
        /// <summary>
        /// m_TxnLineID identifies each ordinary line, while m_TxnID further down is the memo's
        /// single ID; the two names differ only by Line.
        /// </summary>
        private string[] m_TxnLineID = new string[200];
        private decimal?[] m_Quantity = new decimal?[200];
        private string[] m_UOM = new string[200];
        /// <summary>
        /// Header values are single fields that stay null until set.
        /// </summary>
        private string m_TxnID;
        private string m_CustomerRefFullName;
        private string m_ClassRefFullName;
        private string m_ARAccountRefFullName;
        private string m_TemplateRefFullName;
        private string m_TxnDate;
        private string m_RefNumber;
        /// <summary>
        /// The billing address is split into two lines plus city, state, postal code and country,
        /// and the m_Ship* fields below repeat the same six parts for shipping.
        /// </summary>
        private string m_Addr1;
        private string m_Addr2;
        private string m_City;
        private string m_State;
        private string m_PostalCode;
        private string m_Country;
        private string m_ShipAddr1;
        private string m_ShipAddr2;
        private string m_ShipCity;
        private string m_ShipState;
        private string m_ShipPostalCode;
        private string m_ShipCountry;
        /// <summary>
        /// Yes/no values such as m_IsPending, m_IsToBePrinted, m_IsToBeEmailed and m_IsTaxIncluded
        /// are strings, so any text, empty or null is kept as given.
        /// </summary>
        private string m_IsPending;
        private string m_PONumber;
        private string m_TermsRefFullName;
        private string m_DueDate;
        private string m_SalesRepRefFullName;
        private string m_FOB;
        private string m_ShipDate;
        private string m_ShipMethodRefFullName;
        private string m_ItemSalesTaxRefFullName;
        /// <summary>
        /// The percentage is a string rather than a number, so it must be parsed before any
        /// arithmetic.
        /// </summary>
        private string m_SalesTaxPercentage;
        /// <summary>
        /// Header amounts are decimal? so null means absent and 0 is a real amount.
        /// </summary>
        private decimal? m_TotalAmount;
        private decimal? m_CreditRemaining;
        private string m_CurrencyRefFullName;
        private decimal? m_ExchangeRate;
        private decimal? m_CreditRemainingInHomeCurrency;
        private string m_Memo;
        private string m_CustomerMsgRefFullName;
        private string m_IsToBePrinted;
        private string m_IsToBeEmailed;
        private string m_IsTaxIncluded;
        private string m_CustomerSalesTaxCodeRefFullName;
        private string m_LinkedTxnID;
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns and replaces the array itself, not a copy, so changing an element through the
        /// returned array changes this memo.
        /// </summary>
        public decimal?[] Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

        /// <summary>
        /// Desc[i] and Amount[i] belong to the same ordinary line because both use the line index.
        /// </summary>
        public string[] Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; }
        }

        public string[] GroupItemRefFullName
        {
            get { return m_GroupItemRefFullName; }
            set { m_GroupItemRefFullName = value; }
        }

        public decimal?[] GroupLineRate
        {
            get { return m_GroupLineRate; }
            set { m_GroupLineRate = value; }
        }

        public string[] GroupLineSalesTaxCodeRefFullName
        {
            get { return m_GroupLineSalesTaxCodeRefFullName; }
            set { m_GroupLineSalesTaxCodeRefFullName = value; }
        }

        public string[] GroupLineServiceDate
        {
            get { return m_GroupLineServiceDate; }
            set { m_GroupLineServiceDate = value; }
        }

        public decimal?[] GroupLineAmount
        {
            get { return m_GroupLineAmount; }
            set { m_GroupLineAmount = value; }
        }

        public string[] GroupLineDesc
        {
            get { return m_GroupLineDesc; }
            set { m_GroupLineDesc = value; }
        }

        public string[] GroupLineItemRefFullName
        {
            get { return m_GroupLineItemRefFullName; }
            set { m_GroupLineItemRefFullName = value; }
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

        /// <summary>
        /// Group line i reads slot i here, so if this array is shorter than GroupLineTxnLineID,
        /// reading the slot for a later group line throws IndexOutOfRangeException.
        /// </summary>
        public int?[] GroupLineGroupIndex
        {
            get { return m_GroupLineGroupIndex; }
            set { m_GroupLineGroupIndex = value; }
        }

        /// <summary>
        /// Holds the ID of each group, not of the lines inside it, which sit in GroupLineTxnLineID.
        /// </summary>
        public string[] GroupTxnLineID
        {
            get { return m_GroupTxnLineID; }
            set { m_GroupTxnLineID = value; }
        }

        public string[] ItemRefFullName
        {
            get { return m_ItemRefFullName; }
            set { m_ItemRefFullName = value; }
        }

        /// <summary>
        /// Rate, Quantity and Amount are independent; setting one leaves the others unchanged.
        /// </summary>
        public decimal?[] Rate
        {
            get { return m_Rate; }
            set { m_Rate = value; }
        }

        public string[] InventorySiteRefFullName
        {
            get { return m_InventorySiteRefFullName; }
            set { m_InventorySiteRefFullName = value; }
        }

        public string[] SalesTaxCodeRefFullName
        {
            get { return m_SalesTaxCodeRefFullName; }
            set { m_SalesTaxCodeRefFullName = value; }
        }

        public string[] ServiceDate
        {
            get { return m_ServiceDate; }
            set { m_ServiceDate = value; }
        }

        public string[] TxnLineID
        {
            get { return m_TxnLineID; }
            set { m_TxnLineID = value; }
        }

        /// <summary>
        /// A null quantity means none was given, which stays apart from a quantity of 0.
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

        /// <summary>
        /// TxnID is the memo's single ID, distinct from the per-line TxnLineID array.
        /// </summary>
        public string TxnID
        {
            get { return m_TxnID; }
            set { m_TxnID = value; }
        }

        /// <summary>
        /// Customer, class, account and template are held as full-name strings, not as IDs.
        /// </summary>
        public string CustomerRefFullName
        {
            get { return m_CustomerRefFullName; }
            set { m_CustomerRefFullName = value; }
        }

        public string ClassRefFullName
        {
            get { return m_ClassRefFullName; }
            set { m_ClassRefFullName = value; }
        }

        public string ARAccountRefFullName
        {
            get { return m_ARAccountRefFullName; }
            set { m_ARAccountRefFullName = value; }
        }

        public string TemplateRefFullName
        {
            get { return m_TemplateRefFullName; }
            set { m_TemplateRefFullName = value; }
        }

        /// <summary>
        /// TxnDate, DueDate and ShipDate are strings, so no date format is checked when they are
        /// set.
        /// </summary>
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
        /// Shipping address parts mirror the billing ones but are stored separately, so setting one
        /// leaves the other unchanged.
        /// </summary>
        public string ShipAddr1
        {
            get { return m_ShipAddr1; }
            set { m_ShipAddr1 = value; }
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

        public string IsPending
        {
            get { return m_IsPending; }
            set { m_IsPending = value; }
        }

        public string PONumber
        {
            get { return m_PONumber; }
            set { m_PONumber = value; }
        }

        public string TermsRefFullName
        {
            get { return m_TermsRefFullName; }
            set { m_TermsRefFullName = value; }
        }

        public string DueDate
        {
            get { return m_DueDate; }
            set { m_DueDate = value; }
        }

        public string SalesRepRefFullName
        {
            get { return m_SalesRepRefFullName; }
            set { m_SalesRepRefFullName = value; }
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

        public string ShipMethodRefFullName
        {
            get { return m_ShipMethodRefFullName; }
            set { m_ShipMethodRefFullName = value; }
        }

        public string ItemSalesTaxRefFullName
        {
            get { return m_ItemSalesTaxRefFullName; }
            set { m_ItemSalesTaxRefFullName = value; }
        }

        /// <summary>
        /// Returns the percentage as text; for example, a value of "8.5" comes back as that string
        /// and must be parsed before use in a calculation.
        /// </summary>
        public string SalesTaxPercentage
        {
            get { return m_SalesTaxPercentage; }
            set { m_SalesTaxPercentage = value; }
        }

        /// <summary>
        /// TotalAmount is not summed from the Amount array here; it is whatever was last assigned.
        /// </summary>
        public decimal? TotalAmount
        {
            get { return m_TotalAmount; }
            set { m_TotalAmount = value; }
        }

        public decimal? CreditRemaining
        {
            get { return m_CreditRemaining; }
            set { m_CreditRemaining = value; }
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
        /// The home-currency figure is returned as set; it is not derived from CreditRemaining and
        /// ExchangeRate here.
        /// </summary>
        public decimal? CreditRemainingInHomeCurrency
        {
            get { return m_CreditRemainingInHomeCurrency; }
            set { m_CreditRemainingInHomeCurrency = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public string CustomerMsgRefFullName
        {
            get { return m_CustomerMsgRefFullName; }
            set { m_CustomerMsgRefFullName = value; }
        }

        /// <summary>
        /// Returns the flag text unchanged, so a caller testing it must handle null and empty
        /// itself.
        /// </summary>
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

        public string CustomerSalesTaxCodeRefFullName
        {
            get { return m_CustomerSalesTaxCodeRefFullName; }
            set { m_CustomerSalesTaxCodeRefFullName = value; }
        }

        /// <summary>
        /// Holds one linked transaction ID as a single string, so a memo with several links keeps
        /// only the value set last.
        /// </summary>
        public string LinkedTxnID
        {
            get { return m_LinkedTxnID; }
            set { m_LinkedTxnID = value; }
        }
        #endregion
    }
}

/*
 * Holds one sales order as plain data: header values as single strings, and fixed-size arrays
 * where a slot index picks one line, one group or one line inside a group. The class has no logic.
 * Every property returns or replaces its backing field directly, so callers share the live arrays
 * rather than copies. Filling and reading are left to the caller, which must keep related arrays
 * aligned by index and treat a null slot as absent. Nothing is parsed, computed or checked here,
 * so every value comes back exactly as it was stored.
 */
namespace Streams
{
    /// <summary>
    /// One sales order read from a SalesOrderRet: header values, then parallel arrays for its lines, its groups and the lines within groups.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class SalesOrderList
    {
        #region Private Members
        /// <summary>
        /// For line arrays, an order with three lines uses slots 0 to 2, and slots 3 to 199 stay
        /// null. Length stays 200 until an array is replaced, so it does not give the line count.
        /// On these default arrays, writing slot 200 throws IndexOutOfRangeException.
        /// </summary>
        private string[] m_TxnLineID = new string[200];
        private string[] m_ItemFullName = new string[200];
        private string[] m_Desc = new string[200];
        /// <summary>
        /// The element type is nullable, so an unset quantity reads back as null rather than 0, and
        /// a reader must not take a missing quantity for zero.
        /// </summary>
        private decimal?[] m_Quantity = new decimal?[200];
        private string[] m_UOM = new string[200];
        private string[] m_OverrideUOMFullName = new string[200];
        /// <summary>
        /// Rate and Amount are stored as supplied. Nothing here multiplies Quantity by Rate, so a
        /// line with Quantity 2 and Rate 5 keeps whatever Amount was assigned, not necessarily 10.
        /// </summary>
        private decimal?[] m_Rate = new decimal?[200];
        private decimal?[] m_Amount = new decimal?[200];
        private string[] m_InventorySiteRefFullName = new string[200];
        private string[] m_ServiceDate = new string[200];
        private string[] m_SalesTaxCodeFullName = new string[200];
        private string[] m_Other1 = new string[200];
        private string[] m_Other2 = new string[200];
        /// <summary>
        /// Invoiced and the other flag-like line values are strings, so they hold whatever text the
        /// caller stored, and no boolean parsing or defaulting happens here.
        /// </summary>
        private string[] m_Invoiced = new string[200];
        private string[] m_LineIsManuallyClosed = new string[200];
        private string[] m_LineClass = new string[200];
        /// <summary>
        /// The group arrays are separate 200-slot arrays from the line arrays. Nothing in this
        /// class ties a group slot to a line slot, so any link between the two indexes is kept only
        /// by the code that fills them.
        /// </summary>
        private string[] m_GroupTxnLineID = new string[200];
        private string[] m_ItemGroupFullName = new string[200];
        private string[] m_GroupDesc = new string[200];
        private decimal?[] m_GroupQuantity = new decimal?[200];
        private string[] m_IsPrintItemsInGroup = new string[200];
        /// <summary>
        /// The group-line arrays are a third set of 200-slot arrays, aligned with each other by
        /// index but independent of both the line arrays and the group arrays.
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
        /// This array holds one int? per group-line slot and is null when unset. Its values are not
        /// checked against the size of the group arrays, so a stored 250 is accepted and fails only
        /// when someone uses it to index a 200-slot array.
        /// </summary>
        private int?[] m_GroupLineGroupIndex = new int?[200];
        /// <summary>
        /// Header fields start null and hold one value per order. They are plain strings, so dates,
        /// amounts and rates keep the caller's exact text and formatting.
        /// </summary>
        private string m_RefNumber;
        private string m_CustomerListID;
        private string m_CustomerFullName;
        private string m_TemplateRefFullName;
        private string m_TermsRefFullName;
        private string m_CurrencyRefFullName;
        private string m_ShipDate;
        private string m_DueDate;
        private string m_TxnID;
        private string m_ExchangeRate;
        private string m_TotalAmountInHomeCurrency;
        private string m_TxnDate;
        private string m_Addr1;
        private string m_Addr2;
        private string m_Addr3;
        private string m_City;
        private string m_State;
        private string m_PostalCode;
        private string m_Country;
        private string m_Note;
        private string m_ShipToAdd1;
        private string m_ShipToAdd2;
        private string m_ShipToAdd3;
        private string m_ShipCity;
        private string m_ShipState;
        private string m_ShipPostalCode;
        private string m_ShipCountry;
        private string m_ShipMethodFullName;
        private string m_CustomerMsgRefFullName;
        private string m_CustomerSalesTaxCodeRefFullName;
        private string m_PONumber;
        private string m_LinkedTxn;
        private string m_FOB;
        private string m_Memo;
        /// <summary>
        /// SubTotal, SalesTaxTotal and TotalAmount are strings, so 12.50 stays the text "12.50"
        /// with no rounding or arithmetic. No check here ensures that SubTotal plus SalesTaxTotal
        /// equals TotalAmount.
        /// </summary>
        private string m_SubTotal;
        private string m_SalesTaxPercentage;
        private string m_SalesTaxTotal;
        private string m_TotalAmount;
        /// <summary>
        /// The order-level flags are strings like the line flags, so "true", "True" and an empty
        /// string are all stored as given.
        /// </summary>
        private string m_IsManuallyClosed;
        private string m_IsFullyInvoiced;
        private string m_IsToBePrinted;
        private string m_IsToBeEmailed;
        private string m_Other;
        private string m_TxnNumber;
        private string m_ClassRefFullName;
        private string m_ShipToAdd4;
        private string m_SalesRepRefFullName;
        private string m_ItemSalesTaxRefFullName;
        #endregion

        #region Public Properties

        /// <summary>
        /// The getter returns the backing array itself. Writing TxnLineID[i] through it changes
        /// this order's state directly, and every other holder of the same reference sees the
        /// change.
        /// </summary>
        public string[] TxnLineID
        {
            get { return m_TxnLineID; }
            // Assignment replaces the array reference with no length check and no copy. After
            // assigning a 5-element array, index 5 throws here while the other line arrays still
            // accept indexes up to 199. The caller keeps sharing the array it passed in. Assigning
            // null makes the property null, and a later index through it throws
            // NullReferenceException.
            set { m_TxnLineID = value; }
        }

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
        /// Every decimal?[] property works the same way: a null element means the value was never
        /// set, and a replacement array brings its own length and its own nulls.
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
        /// Amount is never derived from other fields in this class, so a reader that needs
        /// consistency between Quantity, Rate and Amount must check it itself.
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

        public string[] Invoiced
        {
            get { return m_Invoiced; }
            set { m_Invoiced = value; }
        }

        public string[] LineIsManuallyClosed
        {
            get { return m_LineIsManuallyClosed; }
            set { m_LineIsManuallyClosed = value; }
        }

        public string[] LineClass
        {
            get { return m_LineClass; }
            set { m_LineClass = value; }
        }

        /// <summary>
        /// Like the line arrays, the group arrays are handed out live, and a replacement array can
        /// break their index alignment with the rest of the group arrays.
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

        public decimal?[] GroupQuantity
        {
            get { return m_GroupQuantity; }
            set { m_GroupQuantity = value; }
        }

        public string[] IsPrintItemsInGroup
        {
            get { return m_IsPrintItemsInGroup; }
            set { m_IsPrintItemsInGroup = value; }
        }

        /// <summary>
        /// Group-line values at slot i belong together. Replacing this array alone with one of a
        /// different length lets index i be valid here but out of range in GroupLineDesc or
        /// GroupLineAmount.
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
        /// If the group-line arrays are resized together, this array must be resized too, or slots
        /// past its end can no longer carry their index value.
        /// </summary>
        public int?[] GroupLineGroupIndex
        {
            get { return m_GroupLineGroupIndex; }
            set { m_GroupLineGroupIndex = value; }
        }

        /// <summary>
        /// RefNumber is kept exactly as given. Nothing here makes it unique or checks it against
        /// TxnNumber or TxnID.
        /// </summary>
        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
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

        public string TemplateRefFullName
        {
            get { return m_TemplateRefFullName; }
            set { m_TemplateRefFullName = value; }
        }

        public string TermsRefFullName
        {
            get { return m_TermsRefFullName; }
            set { m_TermsRefFullName = value; }
        }

        public string CurrencyRefFullName
        {
            get { return m_CurrencyRefFullName; }
            set { m_CurrencyRefFullName = value; }
        }

        /// <summary>
        /// ShipDate and DueDate are raw strings, so an empty or malformed date passes through
        /// unchanged and is not turned into null.
        /// </summary>
        public string ShipDate
        {
            get { return m_ShipDate; }
            set { m_ShipDate = value; }
        }

        public string DueDate
        {
            get { return m_DueDate; }
            set { m_DueDate = value; }
        }

        public string TxnID
        {
            get { return m_TxnID; }
            set { m_TxnID = value; }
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

        /// <summary>
        /// TxnDate is stored and returned as raw text with no date parsing. This differs from the
        /// TxnDate getters of XCartSalesOrder and Invoice, which return null for a value that
        /// cannot be parsed; here such a value is returned as it was set.
        /// </summary>
        public string TxnDate
        {
            get { return m_TxnDate; }
            set { m_TxnDate = value; }
        }

        /// <summary>
        /// The billing address lines, city, state, postal code and country are independent strings.
        /// Nothing combines or validates them, so any of them may be null while the others are set.
        /// </summary>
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

        public string Addr3
        {
            get { return m_Addr3; }
            set { m_Addr3 = value; }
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

        public string Note
        {
            get { return m_Note; }
            set { m_Note = value; }
        }

        /// <summary>
        /// The ship-to address is kept apart from the billing address. A null ship-to field is not
        /// filled from the billing field of the same kind.
        /// </summary>
        public string ShipToAdd1
        {
            get { return m_ShipToAdd1; }
            set { m_ShipToAdd1 = value; }
        }

        public string ShipToAdd2
        {
            get { return m_ShipToAdd2; }
            set { m_ShipToAdd2 = value; }
        }

        public string ShipToAdd3
        {
            get { return m_ShipToAdd3; }
            set { m_ShipToAdd3 = value; }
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

        public string ShipMethodFullName
        {
            get { return m_ShipMethodFullName; }
            set { m_ShipMethodFullName = value; }
        }

        public string CustomerMsgRefFullName
        {
            get { return m_CustomerMsgRefFullName; }
            set { m_CustomerMsgRefFullName = value; }
        }

        public string CustomerSalesTaxCodeRefFullName
        {
            get { return m_CustomerSalesTaxCodeRefFullName; }
            set { m_CustomerSalesTaxCodeRefFullName = value; }
        }

        public string PONumber
        {
            get { return m_PONumber; }
            set { m_PONumber = value; }
        }

        /// <summary>
        /// LinkedTxn is a single string for the whole order. If an order has several linked
        /// transactions, the caller must fit them into this one value.
        /// </summary>
        public string LinkedTxn
        {
            get { return m_LinkedTxn; }
            set { m_LinkedTxn = value; }
        }

        public string FOB
        {
            get { return m_FOB; }
            set { m_FOB = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public string SubTotal
        {
            get { return m_SubTotal; }
            set { m_SubTotal = value; }
        }

        /// <summary>
        /// The tax percentage is text and is not used to compute SalesTaxTotal. Both values come
        /// back as they were assigned, even when they disagree.
        /// </summary>
        public string SalesTaxPercentage
        {
            get { return m_SalesTaxPercentage; }
            set { m_SalesTaxPercentage = value; }
        }

        public string SalesTaxTotal
        {
            get { return m_SalesTaxTotal; }
            set { m_SalesTaxTotal = value; }
        }

        public string TotalAmount
        {
            get { return m_TotalAmount; }
            set { m_TotalAmount = value; }
        }

        /// <summary>
        /// This is the header-level counterpart of LineIsManuallyClosed. Nothing here keeps the two
        /// consistent, so a closed order can still hold open line values.
        /// </summary>
        public string IsManuallyClosed
        {
            get { return m_IsManuallyClosed; }
            set { m_IsManuallyClosed = value; }
        }

        public string IsFullyInvoiced
        {
            get { return m_IsFullyInvoiced; }
            set { m_IsFullyInvoiced = value; }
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

        public string Other
        {
            get { return m_Other; }
            set { m_Other = value; }
        }

        public string TxnNumber
        {
            get { return m_TxnNumber; }
            set { m_TxnNumber = value; }
        }

        public string ClassRefFullName
        {
            get { return m_ClassRefFullName; }
            set { m_ClassRefFullName = value; }
        }

        /// <summary>
        /// ShipToAdd4 extends ShipToAdd1 to ShipToAdd3 as a fourth ship-to line. It is an ordinary
        /// field that starts null like the others.
        /// </summary>
        public string ShipToAdd4
        {
            get { return m_ShipToAdd4; }
            set { m_ShipToAdd4 = value; }
        }

        public string SalesRepRefFullName
        {
            get { return m_SalesRepRefFullName; }
            set { m_SalesRepRefFullName = value; }
        }

        /// <summary>
        /// Like the other reference-name fields, this one holds a name string only. No identifier
        /// is stored with it, and nothing checks it against the line tax codes.
        /// </summary>
        public string ItemSalesTaxRefFullName
        {
            get { return m_ItemSalesTaxRefFullName; }
            set { m_ItemSalesTaxRefFullName = value; }
        }
        #endregion
    }
}

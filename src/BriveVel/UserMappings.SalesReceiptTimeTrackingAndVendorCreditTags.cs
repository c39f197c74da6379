/*
 * Seeds the class's four shared tables (m_Mappings, m_ConstantMappings, m_ConstantMappingsXML and
 * m_FunctionMappings) with field keys for three field sets, one method per set, and every value
 * added here is string.Empty, so each field starts with nothing assigned in any table. Within a
 * method the constant and function tables repeat one list of column-side key names, while the XML
 * table lists differently spelled element names in the same order and count, so the n-th XML entry
 * sits opposite the n-th constant entry. The three methods write into the same tables and share
 * several keys, such as TxnDate, Memo and ExchangeRate.
 */
namespace BriveVel
{
    public partial class UserMappings
    {
        /// <summary>
        /// Registers the sales receipt field names in four parallel tables, each value starting
        /// empty: column mappings, constant values, XML element names and per-field functions. All
        /// but the XML table hold the same keys in the same order.
        /// </summary>
        private void addSalesReceiptTag()
        {
            // Header keys come first; the first three already carry the RefFullName spelling, so
            // their XML entries below keep the same names, whereas SalesReceiptRefNumber pairs
            // with plain RefNumber there.
            this.m_Mappings.Add("CustomerRefFullName", string.Empty);
            this.m_Mappings.Add("ClassRefFullName", string.Empty);
            this.m_Mappings.Add("TemplateRefFullName", string.Empty);
            this.m_Mappings.Add("TxnDate", string.Empty);
            this.m_Mappings.Add("SalesReceiptRefNumber", string.Empty);
            // m_Mappings gets its address and contact keys from AddressTag here rather than
            // inline, at the point where the other three tables list 23 keys explicitly (BillAddr1
            // to BillNote, Phone, Fax, Email, ShipAddr1 to ShipNote). Nothing in this method ties
            // AddressTag's keys to those inline lists, so a change on one side is not carried to
            // the other.
            this.AddressTag();
            // From here m_Mappings resumes the order used by the other tables, so its 5 keys
            // before AddressTag and these 31 keys after it match the constant and function lists
            // key for key.
            this.m_Mappings.Add("IsPending", string.Empty);
            this.m_Mappings.Add("CheckNumber", string.Empty);
            this.m_Mappings.Add("PaymentMethodRefFullName", string.Empty);
            this.m_Mappings.Add("DueDate", string.Empty);
            this.m_Mappings.Add("SalesRepRefFullName", string.Empty);
            this.m_Mappings.Add("ShipDate", string.Empty);
            this.m_Mappings.Add("ShipMethodRefFullName", string.Empty);
            this.m_Mappings.Add("FOB", string.Empty);
            this.m_Mappings.Add("ItemSalesTaxRefFullName", string.Empty);
            // Memo is a single header key in this field set; addVenderCredit keeps its own Memo
            // plus a separate ExpenseMemo for the expense line.
            this.m_Mappings.Add("Memo", string.Empty);
            this.m_Mappings.Add("CustomerMsgRefFullName", string.Empty);
            this.m_Mappings.Add("IsToBePrinted", string.Empty);
            this.m_Mappings.Add("IsToBeEmailed", string.Empty);
            this.m_Mappings.Add("IsTaxIncluded", string.Empty);
            this.m_Mappings.Add("CustomerSalesTaxCodeRefFullName", string.Empty);
            this.m_Mappings.Add("DepositToAccountRefFullName", string.Empty);
            this.m_Mappings.Add("ExchangeRate", string.Empty);
            // Other1 and Other2 open the line-level keys; from here the XML names gain the
            // SalesReceiptLineAdd prefix, for example Other1 pairs with SalesReceiptLineAddOther1.
            this.m_Mappings.Add("Other1", string.Empty);
            this.m_Mappings.Add("Other2", string.Empty);
            this.m_Mappings.Add("ItemRefFullName", string.Empty);
            this.m_Mappings.Add("Description", string.Empty);
            this.m_Mappings.Add("Quantity", string.Empty);
            this.m_Mappings.Add("Rate", string.Empty);
            // SalesReceiptLineClassName is the line class, kept apart from the header key
            // ClassRefFullName; its XML counterpart is SalesReceiptLineAddClassRefFullName.
            this.m_Mappings.Add("SalesReceiptLineClassName", string.Empty);
            this.m_Mappings.Add("Amount", string.Empty);
            this.m_Mappings.Add("UnitOfMeasure", string.Empty);
            this.m_Mappings.Add("InventorySiteRefFullName", string.Empty);
            // SalesTaxCodeRefFullName here is the line tax code (XML
            // SalesReceiptLineAddSalesTaxCodeRefFullName), distinct from the header keys
            // CustomerSalesTaxCodeRefFullName and ItemSalesTaxRefFullName.
            this.m_Mappings.Add("SalesTaxCodeRefFullName", string.Empty);
            // Freight, Insurance and Discount follow the line keys but keep the same bare names in
            // all four tables, with no SalesReceiptLineAdd prefix in the XML list.
            this.m_Mappings.Add("Freight", string.Empty);
            this.m_Mappings.Add("Insurance", string.Empty);
            this.m_Mappings.Add("Discount", string.Empty);
            // The constant table holds 59 keys: the same 5 header keys, then the 23 address and
            // contact keys written out, then the same 31 keys that follow AddressTag in
            // m_Mappings.
            this.m_ConstantMappings.Add("CustomerRefFullName", string.Empty);
            this.m_ConstantMappings.Add("ClassRefFullName", string.Empty);
            this.m_ConstantMappings.Add("TemplateRefFullName", string.Empty);
            this.m_ConstantMappings.Add("TxnDate", string.Empty);
            this.m_ConstantMappings.Add("SalesReceiptRefNumber", string.Empty);
            // Bill address block: five address lines, then city, state, postal code, country and
            // note; the ship block below repeats this ten-field shape, with Phone, Fax and Email
            // between the two.
            this.m_ConstantMappings.Add("BillAddr1", string.Empty);
            this.m_ConstantMappings.Add("BillAddr2", string.Empty);
            this.m_ConstantMappings.Add("BillAddr3", string.Empty);
            this.m_ConstantMappings.Add("BillAddr4", string.Empty);
            this.m_ConstantMappings.Add("BillAddr5", string.Empty);
            this.m_ConstantMappings.Add("BillCity", string.Empty);
            this.m_ConstantMappings.Add("BillState", string.Empty);
            this.m_ConstantMappings.Add("BillPostalCode", string.Empty);
            this.m_ConstantMappings.Add("BillCountry", string.Empty);
            this.m_ConstantMappings.Add("BillNote", string.Empty);
            this.m_ConstantMappings.Add("Phone", string.Empty);
            this.m_ConstantMappings.Add("Fax", string.Empty);
            this.m_ConstantMappings.Add("Email", string.Empty);
            this.m_ConstantMappings.Add("ShipAddr1", string.Empty);
            this.m_ConstantMappings.Add("ShipAddr2", string.Empty);
            this.m_ConstantMappings.Add("ShipAddr3", string.Empty);
            this.m_ConstantMappings.Add("ShipAddr4", string.Empty);
            this.m_ConstantMappings.Add("ShipAddr5", string.Empty);
            this.m_ConstantMappings.Add("ShipCity", string.Empty);
            this.m_ConstantMappings.Add("ShipState", string.Empty);
            this.m_ConstantMappings.Add("ShipPostalCode", string.Empty);
            this.m_ConstantMappings.Add("ShipCountry", string.Empty);
            this.m_ConstantMappings.Add("ShipNote", string.Empty);
            this.m_ConstantMappings.Add("IsPending", string.Empty);
            this.m_ConstantMappings.Add("CheckNumber", string.Empty);
            this.m_ConstantMappings.Add("PaymentMethodRefFullName", string.Empty);
            this.m_ConstantMappings.Add("DueDate", string.Empty);
            this.m_ConstantMappings.Add("SalesRepRefFullName", string.Empty);
            this.m_ConstantMappings.Add("ShipDate", string.Empty);
            this.m_ConstantMappings.Add("ShipMethodRefFullName", string.Empty);
            this.m_ConstantMappings.Add("FOB", string.Empty);
            this.m_ConstantMappings.Add("ItemSalesTaxRefFullName", string.Empty);
            this.m_ConstantMappings.Add("Memo", string.Empty);
            this.m_ConstantMappings.Add("CustomerMsgRefFullName", string.Empty);
            this.m_ConstantMappings.Add("IsToBePrinted", string.Empty);
            this.m_ConstantMappings.Add("IsToBeEmailed", string.Empty);
            this.m_ConstantMappings.Add("IsTaxIncluded", string.Empty);
            this.m_ConstantMappings.Add("CustomerSalesTaxCodeRefFullName", string.Empty);
            this.m_ConstantMappings.Add("DepositToAccountRefFullName", string.Empty);
            this.m_ConstantMappings.Add("ExchangeRate", string.Empty);
            this.m_ConstantMappings.Add("Other1", string.Empty);
            this.m_ConstantMappings.Add("Other2", string.Empty);
            this.m_ConstantMappings.Add("ItemRefFullName", string.Empty);
            this.m_ConstantMappings.Add("Description", string.Empty);
            this.m_ConstantMappings.Add("Quantity", string.Empty);
            this.m_ConstantMappings.Add("Rate", string.Empty);
            this.m_ConstantMappings.Add("SalesReceiptLineClassName", string.Empty);
            this.m_ConstantMappings.Add("Amount", string.Empty);
            this.m_ConstantMappings.Add("UnitOfMeasure", string.Empty);
            this.m_ConstantMappings.Add("InventorySiteRefFullName", string.Empty);
            this.m_ConstantMappings.Add("SalesTaxCodeRefFullName", string.Empty);
            this.m_ConstantMappings.Add("Freight", string.Empty);
            this.m_ConstantMappings.Add("Insurance", string.Empty);
            this.m_ConstantMappings.Add("Discount", string.Empty);


            // The XML table renames keys but keeps their positions, so it also holds 59 entries;
            // for example the 5th entry is RefNumber here and SalesReceiptRefNumber in the
            // constant table, and the 30th is CheckNumber in both.
            this.m_ConstantMappingsXML.Add("CustomerRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ClassRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("TemplateRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            this.m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            // Address keys gain an Address infix (BillAddr1 becomes BillAddressAddr1, BillCity
            // becomes BillAddressCity), while Phone, Fax and Email keep their names.
            this.m_ConstantMappingsXML.Add("BillAddressAddr1", string.Empty);
            this.m_ConstantMappingsXML.Add("BillAddressAddr2", string.Empty);
            this.m_ConstantMappingsXML.Add("BillAddressAddr3", string.Empty);
            this.m_ConstantMappingsXML.Add("BillAddressAddr4", string.Empty);
            this.m_ConstantMappingsXML.Add("BillAddressAddr5", string.Empty);
            this.m_ConstantMappingsXML.Add("BillAddressCity", string.Empty);
            this.m_ConstantMappingsXML.Add("BillAddressState", string.Empty);
            this.m_ConstantMappingsXML.Add("BillAddressPostalCode", string.Empty);
            this.m_ConstantMappingsXML.Add("BillAddressCountry", string.Empty);
            this.m_ConstantMappingsXML.Add("BillAddressNote", string.Empty);
            this.m_ConstantMappingsXML.Add("Phone", string.Empty);
            this.m_ConstantMappingsXML.Add("Fax", string.Empty);
            this.m_ConstantMappingsXML.Add("Email", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipAddressAddr1", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipAddressAddr2", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipAddressAddr3", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipAddressAddr4", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipAddressAddr5", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipAddressCity", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipAddressState", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipAddressPostalCode", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipAddressCountry", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipAddressNote", string.Empty);
            this.m_ConstantMappingsXML.Add("IsPending", string.Empty);
            this.m_ConstantMappingsXML.Add("CheckNumber", string.Empty);
            this.m_ConstantMappingsXML.Add("PaymentMethodRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("DueDate", string.Empty);
            this.m_ConstantMappingsXML.Add("SalesRepRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipDate", string.Empty);
            this.m_ConstantMappingsXML.Add("ShipMethodRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("FOB", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemSalesTaxRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("Memo", string.Empty);
            this.m_ConstantMappingsXML.Add("CustomerMsgRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("IsToBePrinted", string.Empty);
            this.m_ConstantMappingsXML.Add("IsToBeEmailed", string.Empty);
            this.m_ConstantMappingsXML.Add("IsTaxIncluded", string.Empty);
            this.m_ConstantMappingsXML.Add("CustomerSalesTaxCodeRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("DepositToAccountRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ExchangeRate", string.Empty);
            // Line-level entries occupy positions 46 to 56 and all carry the SalesReceiptLineAdd
            // prefix; the suffix copies the column key except for two cases noted below.
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddOther1", string.Empty);
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddOther2", string.Empty);
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddItemRefFullName", string.Empty);
            // Description pairs with SalesReceiptLineAddDesc, a shortened suffix, so searching
            // this list for the column name Description finds nothing.
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddDesc", string.Empty);
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddQuantity", string.Empty);
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddRate", string.Empty);
            // Pairs with the column key SalesReceiptLineClassName; along with Desc, this is the
            // other line entry whose suffix differs from its column name.
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddClassRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddAmount", string.Empty);
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddUnitOfMeasure", string.Empty);
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddInventorySiteRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("SalesReceiptLineAddSalesTaxCodeRefFullName", string.Empty);
            // Freight, Insurance and Discount close the list unprefixed, opposite positions 57 to
            // 59 of the constant table.
            this.m_ConstantMappingsXML.Add("Freight", string.Empty);
            this.m_ConstantMappingsXML.Add("Insurance", string.Empty);
            this.m_ConstantMappingsXML.Add("Discount", string.Empty);


            // The function table repeats the constant table's 59 keys in the same order, using
            // column-side names such as SalesReceiptRefNumber rather than the XML spellings.
            this.m_FunctionMappings.Add("CustomerRefFullName", string.Empty);
            this.m_FunctionMappings.Add("ClassRefFullName", string.Empty);
            this.m_FunctionMappings.Add("TemplateRefFullName", string.Empty);
            this.m_FunctionMappings.Add("TxnDate", string.Empty);
            this.m_FunctionMappings.Add("SalesReceiptRefNumber", string.Empty);
            this.m_FunctionMappings.Add("BillAddr1", string.Empty);
            this.m_FunctionMappings.Add("BillAddr2", string.Empty);
            this.m_FunctionMappings.Add("BillAddr3", string.Empty);
            this.m_FunctionMappings.Add("BillAddr4", string.Empty);
            this.m_FunctionMappings.Add("BillAddr5", string.Empty);
            this.m_FunctionMappings.Add("BillCity", string.Empty);
            this.m_FunctionMappings.Add("BillState", string.Empty);
            this.m_FunctionMappings.Add("BillPostalCode", string.Empty);
            this.m_FunctionMappings.Add("BillCountry", string.Empty);
            this.m_FunctionMappings.Add("BillNote", string.Empty);
            this.m_FunctionMappings.Add("Phone", string.Empty);
            this.m_FunctionMappings.Add("Fax", string.Empty);
            this.m_FunctionMappings.Add("Email", string.Empty);
            this.m_FunctionMappings.Add("ShipAddr1", string.Empty);
            this.m_FunctionMappings.Add("ShipAddr2", string.Empty);
            this.m_FunctionMappings.Add("ShipAddr3", string.Empty);
            this.m_FunctionMappings.Add("ShipAddr4", string.Empty);
            this.m_FunctionMappings.Add("ShipAddr5", string.Empty);
            this.m_FunctionMappings.Add("ShipCity", string.Empty);
            this.m_FunctionMappings.Add("ShipState", string.Empty);
            this.m_FunctionMappings.Add("ShipPostalCode", string.Empty);
            this.m_FunctionMappings.Add("ShipCountry", string.Empty);
            this.m_FunctionMappings.Add("ShipNote", string.Empty);
            this.m_FunctionMappings.Add("IsPending", string.Empty);
            this.m_FunctionMappings.Add("CheckNumber", string.Empty);
            this.m_FunctionMappings.Add("PaymentMethodRefFullName", string.Empty);
            this.m_FunctionMappings.Add("DueDate", string.Empty);
            this.m_FunctionMappings.Add("SalesRepRefFullName", string.Empty);
            this.m_FunctionMappings.Add("ShipDate", string.Empty);
            this.m_FunctionMappings.Add("ShipMethodRefFullName", string.Empty);
            this.m_FunctionMappings.Add("FOB", string.Empty);
            this.m_FunctionMappings.Add("ItemSalesTaxRefFullName", string.Empty);
            this.m_FunctionMappings.Add("Memo", string.Empty);
            this.m_FunctionMappings.Add("CustomerMsgRefFullName", string.Empty);
            this.m_FunctionMappings.Add("IsToBePrinted", string.Empty);
            this.m_FunctionMappings.Add("IsToBeEmailed", string.Empty);
            this.m_FunctionMappings.Add("IsTaxIncluded", string.Empty);
            this.m_FunctionMappings.Add("CustomerSalesTaxCodeRefFullName", string.Empty);
            this.m_FunctionMappings.Add("DepositToAccountRefFullName", string.Empty);
            this.m_FunctionMappings.Add("ExchangeRate", string.Empty);
            this.m_FunctionMappings.Add("Other1", string.Empty);
            this.m_FunctionMappings.Add("Other2", string.Empty);
            this.m_FunctionMappings.Add("ItemRefFullName", string.Empty);
            this.m_FunctionMappings.Add("Description", string.Empty);
            this.m_FunctionMappings.Add("Quantity", string.Empty);
            this.m_FunctionMappings.Add("Rate", string.Empty);
            this.m_FunctionMappings.Add("SalesReceiptLineClassName", string.Empty);
            this.m_FunctionMappings.Add("Amount", string.Empty);
            this.m_FunctionMappings.Add("UnitOfMeasure", string.Empty);
            this.m_FunctionMappings.Add("InventorySiteRefFullName", string.Empty);
            this.m_FunctionMappings.Add("SalesTaxCodeRefFullName", string.Empty);
            this.m_FunctionMappings.Add("Freight", string.Empty);
            this.m_FunctionMappings.Add("Insurance", string.Empty);
            this.m_FunctionMappings.Add("Discount", string.Empty);
        }

        /// <summary>
        /// Registers the ten time-tracking keys in the four tables, each value string.Empty;
        /// m_Mappings, m_ConstantMappings and m_FunctionMappings hold the identical list in one
        /// order, with no helper call like AddressTag.
        /// </summary>
        private void addTimeTracking()
        {
            // TxnDate, CustomerFullName, ClassFullName and BillableStatus are also keys of
            // addVenderCredit, and TxnDate of addSalesReceiptTag, so these names alone do not show
            // which field set put them in a table.
            this.m_Mappings.Add("TxnDate", string.Empty);
            this.m_Mappings.Add("EntityFullName", string.Empty);
            this.m_Mappings.Add("CustomerFullName", string.Empty);
            this.m_Mappings.Add("ItemServiceFullName", string.Empty);
            this.m_Mappings.Add("Duration", string.Empty);
            this.m_Mappings.Add("ClassFullName", string.Empty);
            this.m_Mappings.Add("PayrollItemWageFullName", string.Empty);
            this.m_Mappings.Add("Notes", string.Empty);
            this.m_Mappings.Add("BillableStatus", string.Empty);
            // BillableStatus and IsBillable are two separate keys, each with its own entry in all
            // four tables.
            this.m_Mappings.Add("IsBillable", string.Empty);
            this.m_ConstantMappings.Add("TxnDate", string.Empty);
            this.m_ConstantMappings.Add("EntityFullName", string.Empty);
            this.m_ConstantMappings.Add("CustomerFullName", string.Empty);
            this.m_ConstantMappings.Add("ItemServiceFullName", string.Empty);
            this.m_ConstantMappings.Add("Duration", string.Empty);
            this.m_ConstantMappings.Add("ClassFullName", string.Empty);
            this.m_ConstantMappings.Add("PayrollItemWageFullName", string.Empty);
            this.m_ConstantMappings.Add("Notes", string.Empty);
            this.m_ConstantMappings.Add("BillableStatus", string.Empty);
            this.m_ConstantMappings.Add("IsBillable", string.Empty);




            // XML names insert Ref before FullName for the five reference fields (EntityFullName
            // becomes EntityRefFullName, ClassFullName becomes ClassRefFullName); TxnDate,
            // Duration, Notes, BillableStatus and IsBillable keep their names. Positions still
            // line up, so the 7th entry, PayrollItemWageRefFullName, pairs with the 7th constant
            // key PayrollItemWageFullName.
            this.m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            this.m_ConstantMappingsXML.Add("EntityRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("CustomerRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemServiceRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("Duration", string.Empty);
            // This is the same element name as the sales receipt header key, whereas
            // addVenderCredit pairs the column key ClassFullName with
            // ExpenseLineAddClassRefFullName, so one column key lines up with a different XML name
            // depending on which method filled the tables.
            this.m_ConstantMappingsXML.Add("ClassRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("PayrollItemWageRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("Notes", string.Empty);
            this.m_ConstantMappingsXML.Add("BillableStatus", string.Empty);
            this.m_ConstantMappingsXML.Add("IsBillable", string.Empty);

            // Function keys use the column-side names, matching m_Mappings rather than the Ref
            // spellings above.
            this.m_FunctionMappings.Add("TxnDate", string.Empty);
            this.m_FunctionMappings.Add("EntityFullName", string.Empty);
            this.m_FunctionMappings.Add("CustomerFullName", string.Empty);
            this.m_FunctionMappings.Add("ItemServiceFullName", string.Empty);
            this.m_FunctionMappings.Add("Duration", string.Empty);
            this.m_FunctionMappings.Add("ClassFullName", string.Empty);
            this.m_FunctionMappings.Add("PayrollItemWageFullName", string.Empty);
            this.m_FunctionMappings.Add("Notes", string.Empty);
            this.m_FunctionMappings.Add("BillableStatus", string.Empty);
            this.m_FunctionMappings.Add("IsBillable", string.Empty);
        }

        /// <summary>
        /// Registers 26 vendor-credit keys per table, each value string.Empty: eight header fields,
        /// seven expense-line fields and eleven item-line fields, in that order in all four tables.
        /// </summary>
        private void addVenderCredit()
        {
            this.m_Mappings.Add("VendorFullName", string.Empty);
            this.m_Mappings.Add("APAccountFullName", string.Empty);
            this.m_Mappings.Add("TxnDate", string.Empty);
            this.m_Mappings.Add("RefNumber", string.Empty);
            this.m_Mappings.Add("Memo", string.Empty);
            this.m_Mappings.Add("IsTaxIncluded", string.Empty);
            // VendorCreditSalesTaxCodeName is the header tax code; its XML partner at position 7
            // is SalesTaxCodeRefFullName, not to be confused with the expense-line key
            // SalesTaxCodeFullName at position 14.
            this.m_Mappings.Add("VendorCreditSalesTaxCodeName", string.Empty);
            this.m_Mappings.Add("ExchangeRate", string.Empty);
            // Expense-line keys 9 to 15 use bare names (AccountFullName, CustomerFullName,
            // ClassFullName, BillableStatus), while the item-line keys that follow repeat those
            // fields with an Item prefix, such as ItemCustomerFullName, so both line kinds can sit
            // in one flat table.
            this.m_Mappings.Add("AccountFullName", string.Empty);
            this.m_Mappings.Add("ExpenseAmount", string.Empty);
            this.m_Mappings.Add("ExpenseMemo", string.Empty);
            this.m_Mappings.Add("CustomerFullName", string.Empty);
            this.m_Mappings.Add("ClassFullName", string.Empty);
            this.m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
            this.m_Mappings.Add("BillableStatus", string.Empty);
            // Item-line keys run from position 16 to 26; ItemFullName and ItemAmount pair with
            // ItemLineAddItemRefFullName and ItemLineAddAmount, while Description pairs with
            // ItemLineAddDesc.
            this.m_Mappings.Add("ItemFullName", string.Empty);
            this.m_Mappings.Add("Description", string.Empty);
            this.m_Mappings.Add("Quantity", string.Empty);
            this.m_Mappings.Add("UnitOfMeasure", string.Empty);
            this.m_Mappings.Add("Cost", string.Empty);
            this.m_Mappings.Add("ItemAmount", string.Empty);
            this.m_Mappings.Add("ItemCustomerFullName", string.Empty);
            this.m_Mappings.Add("ItemClassFullName", string.Empty);
            this.m_Mappings.Add("ItemSalesTaxCodeFullName", string.Empty);
            this.m_Mappings.Add("ItemBillableStatus", string.Empty);
            // OverrideItemAccountFullName has no expense-line counterpart and ends the list at
            // position 26.
            this.m_Mappings.Add("OverrideItemAccountFullName", string.Empty);
            // The constant list repeats m_Mappings exactly, 26 keys in the same order.
            this.m_ConstantMappings.Add("VendorFullName", string.Empty);
            this.m_ConstantMappings.Add("APAccountFullName", string.Empty);
            this.m_ConstantMappings.Add("TxnDate", string.Empty);
            this.m_ConstantMappings.Add("RefNumber", string.Empty);
            this.m_ConstantMappings.Add("Memo", string.Empty);
            this.m_ConstantMappings.Add("IsTaxIncluded", string.Empty);
            this.m_ConstantMappings.Add("VendorCreditSalesTaxCodeName", string.Empty);
            this.m_ConstantMappings.Add("ExchangeRate", string.Empty);
            this.m_ConstantMappings.Add("AccountFullName", string.Empty);
            this.m_ConstantMappings.Add("ExpenseAmount", string.Empty);
            this.m_ConstantMappings.Add("ExpenseMemo", string.Empty);
            this.m_ConstantMappings.Add("CustomerFullName", string.Empty);
            this.m_ConstantMappings.Add("ClassFullName", string.Empty);
            this.m_ConstantMappings.Add("SalesTaxCodeFullName", string.Empty);
            this.m_ConstantMappings.Add("BillableStatus", string.Empty);
            this.m_ConstantMappings.Add("ItemFullName", string.Empty);
            this.m_ConstantMappings.Add("Description", string.Empty);
            this.m_ConstantMappings.Add("Quantity", string.Empty);
            this.m_ConstantMappings.Add("UnitOfMeasure", string.Empty);
            this.m_ConstantMappings.Add("Cost", string.Empty);
            this.m_ConstantMappings.Add("ItemAmount", string.Empty);
            this.m_ConstantMappings.Add("ItemCustomerFullName", string.Empty);
            this.m_ConstantMappings.Add("ItemClassFullName", string.Empty);
            this.m_ConstantMappings.Add("ItemSalesTaxCodeFullName", string.Empty);
            this.m_ConstantMappings.Add("ItemBillableStatus", string.Empty);
            this.m_ConstantMappings.Add("OverrideItemAccountFullName", string.Empty);

            // The XML names keep the 26-entry order: header names gain Ref where they are
            // references (VendorFullName becomes VendorRefFullName), expense keys take the
            // ExpenseLineAdd prefix, and item keys take ItemLineAdd with their Item prefix
            // dropped, for example ItemCustomerFullName becomes ItemLineAddCustomerRefFullName.
            this.m_ConstantMappingsXML.Add("VendorRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("APAccountRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            this.m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            this.m_ConstantMappingsXML.Add("Memo", string.Empty);
            this.m_ConstantMappingsXML.Add("IsTaxIncluded", string.Empty);
            this.m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ExchangeRate", string.Empty);
            // Expense-line entries 9 to 15; AccountFullName becomes
            // ExpenseLineAddAccountRefFullName and ExpenseAmount becomes ExpenseLineAddAmount, the
            // Expense prefix of the column key folding into ExpenseLineAdd.
            this.m_ConstantMappingsXML.Add("ExpenseLineAddAccountRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ExpenseLineAddAmount", string.Empty);
            this.m_ConstantMappingsXML.Add("ExpenseLineAddMemo", string.Empty);
            this.m_ConstantMappingsXML.Add("ExpenseLineAddCustomerRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ExpenseLineAddClassRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ExpenseLineAddSalesTaxCodeRefFullName", string.Empty);
            // BillableStatus keeps its bare name after the prefix with no Ref added, as do the
            // amount and memo entries; ItemLineAddBillableStatus below follows the same pattern.
            this.m_ConstantMappingsXML.Add("ExpenseLineAddBillableStatus", string.Empty);
            // Item-line entries 16 to 26; the column key ItemFullName becomes
            // ItemLineAddItemRefFullName, keeping Item inside the element name, unlike
            // ItemCustomerFullName, which becomes ItemLineAddCustomerRefFullName.
            this.m_ConstantMappingsXML.Add("ItemLineAddItemRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemLineAddDesc", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemLineAddQuantity", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemLineAddUnitOfMeasure", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemLineAddCost", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemLineAddAmount", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemLineAddCustomerRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemLineAddClassRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemLineAddSalesTaxCodeRefFullName", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemLineAddBillableStatus", string.Empty);
            this.m_ConstantMappingsXML.Add("ItemLineAddOverrideItemAccountRefFullName", string.Empty);
            
            // Function keys mirror m_Mappings and m_ConstantMappings: 26 column-side names in the
            // same order, ending with OverrideItemAccountFullName as in the other lists.
            this.m_FunctionMappings.Add("VendorFullName", string.Empty);
            this.m_FunctionMappings.Add("APAccountFullName", string.Empty);
            this.m_FunctionMappings.Add("TxnDate", string.Empty);
            this.m_FunctionMappings.Add("RefNumber", string.Empty);
            this.m_FunctionMappings.Add("Memo", string.Empty);
            this.m_FunctionMappings.Add("IsTaxIncluded", string.Empty);
            this.m_FunctionMappings.Add("VendorCreditSalesTaxCodeName", string.Empty);
            this.m_FunctionMappings.Add("ExchangeRate", string.Empty);
            this.m_FunctionMappings.Add("AccountFullName", string.Empty);
            this.m_FunctionMappings.Add("ExpenseAmount", string.Empty);
            this.m_FunctionMappings.Add("ExpenseMemo", string.Empty);
            this.m_FunctionMappings.Add("CustomerFullName", string.Empty);
            this.m_FunctionMappings.Add("ClassFullName", string.Empty);
            this.m_FunctionMappings.Add("SalesTaxCodeFullName", string.Empty);
            this.m_FunctionMappings.Add("BillableStatus", string.Empty);
            this.m_FunctionMappings.Add("ItemFullName", string.Empty);
            this.m_FunctionMappings.Add("Description", string.Empty);
            this.m_FunctionMappings.Add("Quantity", string.Empty);
            this.m_FunctionMappings.Add("UnitOfMeasure", string.Empty);
            this.m_FunctionMappings.Add("Cost", string.Empty);
            this.m_FunctionMappings.Add("ItemAmount", string.Empty);
            this.m_FunctionMappings.Add("ItemCustomerFullName", string.Empty);
            this.m_FunctionMappings.Add("ItemClassFullName", string.Empty);
            this.m_FunctionMappings.Add("ItemSalesTaxCodeFullName", string.Empty);
            this.m_FunctionMappings.Add("ItemBillableStatus", string.Empty);
            this.m_FunctionMappings.Add("OverrideItemAccountFullName", string.Empty);
        }
    }
}

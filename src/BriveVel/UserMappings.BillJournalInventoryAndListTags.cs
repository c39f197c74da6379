/*
 * Fills field-name lists for one kind of record at a time. Each private method adds a fixed set of
 * names, every one paired with string.Empty, to the four shared collections m_Mappings,
 * m_ConstantMappings, m_ConstantMappingsXML and m_FunctionMappings. In every method, the first,
 * second and fourth collections get exactly the same names in the same order.
 * m_ConstantMappingsXML gets a list of the same length whose names are partly spelled differently,
 * so the Nth XML name matches the Nth name of the other lists only by position, and a method's
 * four blocks must be edited together. Several methods add the same names, such as TxnDate,
 * RefNumber, Memo and Name, so running more than one of them against the same collections calls
 * Add again with a key already present, and the result then depends on how those collections treat
 * a repeated key.
 */
namespace BriveVel
{
    public partial class UserMappings
    {
        #region Private Methods

        /// <summary>
        /// Registers 13 fields in each collection. The first nine keep the same names in all four
        /// lists, and the last four are respelled with an AppliedToTxnAdd prefix in the XML list.
        /// </summary>
        private void addBillPaymentCheckTag()
        {
            // Every value starts as string.Empty. These 13 names, in this order, are repeated
            // verbatim for m_ConstantMappings and m_FunctionMappings below.
            m_Mappings.Add("PayeeEntityRefFullName", string.Empty);
            m_Mappings.Add("APAccountRefFullName", string.Empty);
            m_Mappings.Add("TxnDate", string.Empty);
            m_Mappings.Add("BankAccountRefFullName", string.Empty);
            m_Mappings.Add("IsToBePrinted", string.Empty);
            m_Mappings.Add("RefNumber", string.Empty);
            // ApplyToBillRef has no FullName suffix and is one of the nine names that stay
            // unchanged in the XML list.
            m_Mappings.Add("ApplyToBillRef", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("ExchangeRate", string.Empty);
            m_Mappings.Add("AppliedToTxnID", string.Empty);
            m_Mappings.Add("PaymentAmount", string.Empty);
            m_Mappings.Add("DiscountAmount", string.Empty);
            m_Mappings.Add("DiscountAccountRefFullName", string.Empty);

            // Holds the same 13 keys in the same order as m_Mappings, so a field added to or
            // removed from one block needs the matching change here and in the two blocks that
            // follow.
            m_ConstantMappings.Add("PayeeEntityRefFullName", string.Empty);
            m_ConstantMappings.Add("APAccountRefFullName", string.Empty);
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("BankAccountRefFullName", string.Empty);
            m_ConstantMappings.Add("IsToBePrinted", string.Empty);
            m_ConstantMappings.Add("RefNumber", string.Empty);
            m_ConstantMappings.Add("ApplyToBillRef", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("ExchangeRate", string.Empty);
            m_ConstantMappings.Add("AppliedToTxnID", string.Empty);
            m_ConstantMappings.Add("PaymentAmount", string.Empty);
            m_ConstantMappings.Add("DiscountAmount", string.Empty);
            m_ConstantMappings.Add("DiscountAccountRefFullName", string.Empty);

            // Positions one to nine carry the same names as the other lists. From the tenth on,
            // this list uses prefixed names: position 10 is AppliedToTxnID in m_Mappings but
            // AppliedToTxnAddTxnID here.
            m_ConstantMappingsXML.Add("PayeeEntityRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("APAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("BankAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("IsToBePrinted", string.Empty);
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            m_ConstantMappingsXML.Add("ApplyToBillRef", string.Empty);
            m_ConstantMappingsXML.Add("Memo", string.Empty);
            m_ConstantMappingsXML.Add("ExchangeRate", string.Empty);
            // AppliedToTxnID becomes AppliedToTxnAddTxnID, and PaymentAmount, DiscountAmount and
            // DiscountAccountRefFullName get the same prefix on the next three lines, so the short
            // and prefixed names line up only by position.
            m_ConstantMappingsXML.Add("AppliedToTxnAddTxnID", string.Empty);
            m_ConstantMappingsXML.Add("AppliedToTxnAddPaymentAmount", string.Empty);
            m_ConstantMappingsXML.Add("AppliedToTxnAddDiscountAmount", string.Empty);
            m_ConstantMappingsXML.Add("AppliedToTxnAddDiscountAccountRefFullName", string.Empty);


            // Third copy of the short-name list: m_FunctionMappings gets exactly the keys
            // m_Mappings got, in the same order.
            m_FunctionMappings.Add("PayeeEntityRefFullName", string.Empty);
            m_FunctionMappings.Add("APAccountRefFullName", string.Empty);
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("BankAccountRefFullName", string.Empty);
            m_FunctionMappings.Add("IsToBePrinted", string.Empty);
            m_FunctionMappings.Add("RefNumber", string.Empty);
            m_FunctionMappings.Add("ApplyToBillRef", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("ExchangeRate", string.Empty);
            m_FunctionMappings.Add("AppliedToTxnID", string.Empty);
            m_FunctionMappings.Add("PaymentAmount", string.Empty);
            m_FunctionMappings.Add("DiscountAmount", string.Empty);
            m_FunctionMappings.Add("DiscountAccountRefFullName", string.Empty);
        }

        /// <summary>
        /// Registers 30 fields in each collection. In the XML list the first ten keep plain names,
        /// the next seven take an ExpenseLineAdd prefix and the last thirteen take an ItemLineAdd
        /// prefix (10 + 7 + 13 = 30).
        /// </summary>
        private void AddBillTag()
        {
            // In the short-name lists the two prefixed groups differ by spelling alone: the group
            // of seven uses CustomerFullName, ClassFullName and BillableStatus, while the group of
            // thirteen uses ItemCustomerFullName, ItemClassFullName and ItemBillableStatus.
            m_Mappings.Add("VendorFullName", string.Empty);
            m_Mappings.Add("APAccountFullName", string.Empty);
            m_Mappings.Add("TxnDate", string.Empty);
            m_Mappings.Add("DueDate", string.Empty);
            m_Mappings.Add("RefNumber", string.Empty);
            m_Mappings.Add("TermsFullName", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("IsTaxIncluded", string.Empty);
            m_Mappings.Add("ExchangeRate", string.Empty);
            // LinkToTxnID is one of the ten names kept unchanged in the XML list. TxnID and
            // TxnLineID further down map to ItemLineAddLinkToTxnTxnID and
            // ItemLineAddLinkToTxnTxnLineID instead.
            m_Mappings.Add("LinkToTxnID", string.Empty);
            m_Mappings.Add("AccountFullName", string.Empty);
            m_Mappings.Add("ExpenseAmount", string.Empty);
            m_Mappings.Add("ExpenseMemo", string.Empty);
            m_Mappings.Add("CustomerFullName", string.Empty);
            m_Mappings.Add("ClassFullName", string.Empty);
            m_Mappings.Add("ExpenseSalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("BillableStatus", string.Empty);
            m_Mappings.Add("ItemFullName", string.Empty);
            // TxnID and TxnLineID sit at positions 19 and 20, inside the ItemLineAdd group, and
            // are separate keys from LinkToTxnID at position 10.
            m_Mappings.Add("TxnID", string.Empty);
            m_Mappings.Add("TxnLineID", string.Empty);
            m_Mappings.Add("Description", string.Empty);
            m_Mappings.Add("Quantity", string.Empty);
            m_Mappings.Add("UnitOfMeasure", string.Empty);
            m_Mappings.Add("Cost", string.Empty);
            m_Mappings.Add("ItemAmount", string.Empty);
            m_Mappings.Add("ItemCustomerFullName", string.Empty);
            m_Mappings.Add("ItemClassFullName", string.Empty);
            m_Mappings.Add("ItemSalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("ItemBillableStatus", string.Empty);
            m_Mappings.Add("OverrideItemAccountFullName", string.Empty);

            // Holds the same 30 keys in the same order as m_Mappings.
            m_ConstantMappings.Add("VendorFullName", string.Empty);
            m_ConstantMappings.Add("APAccountFullName", string.Empty);
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("DueDate", string.Empty);
            m_ConstantMappings.Add("RefNumber", string.Empty);
            m_ConstantMappings.Add("TermsFullName", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("IsTaxIncluded", string.Empty);
            m_ConstantMappings.Add("ExchangeRate", string.Empty);
            m_ConstantMappings.Add("LinkToTxnID", string.Empty);
            m_ConstantMappings.Add("AccountFullName", string.Empty);
            m_ConstantMappings.Add("ExpenseAmount", string.Empty);
            m_ConstantMappings.Add("ExpenseMemo", string.Empty);
            m_ConstantMappings.Add("CustomerFullName", string.Empty);
            m_ConstantMappings.Add("ClassFullName", string.Empty);
            m_ConstantMappings.Add("ExpenseSalesTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("BillableStatus", string.Empty);
            m_ConstantMappings.Add("ItemFullName", string.Empty);
            m_ConstantMappings.Add("TxnID", string.Empty);
            m_ConstantMappings.Add("TxnLineID", string.Empty);
            m_ConstantMappings.Add("Description", string.Empty);
            m_ConstantMappings.Add("Quantity", string.Empty);
            m_ConstantMappings.Add("UnitOfMeasure", string.Empty);
            m_ConstantMappings.Add("Cost", string.Empty);
            m_ConstantMappings.Add("ItemAmount", string.Empty);
            m_ConstantMappings.Add("ItemCustomerFullName", string.Empty);
            m_ConstantMappings.Add("ItemClassFullName", string.Empty);
            m_ConstantMappings.Add("ItemSalesTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("ItemBillableStatus", string.Empty);
            m_ConstantMappings.Add("OverrideItemAccountFullName", string.Empty);

            // Even within the first ten entries this list differs from the short one.
            // VendorFullName, APAccountFullName and TermsFullName appear here as
            // VendorRefFullName, APAccountRefFullName and TermsRefFullName, while TxnDate,
            // DueDate, RefNumber, Memo, IsTaxIncluded, ExchangeRate and LinkToTxnID are unchanged.
            m_ConstantMappingsXML.Add("VendorRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("APAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("DueDate", string.Empty);
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            m_ConstantMappingsXML.Add("TermsRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("Memo", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxIncluded", string.Empty);
            m_ConstantMappingsXML.Add("ExchangeRate", string.Empty);
            m_ConstantMappingsXML.Add("LinkToTxnID", string.Empty);
            // Positions 11 to 17 carry the ExpenseLineAdd prefix. AccountFullName becomes
            // ExpenseLineAddAccountRefFullName, ExpenseAmount becomes ExpenseLineAddAmount and
            // ExpenseSalesTaxCodeFullName becomes ExpenseLineAddSalesTaxCodeRefFullName, so the
            // text after the prefix is not always the short name.
            m_ConstantMappingsXML.Add("ExpenseLineAddAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddAmount", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddMemo", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddCustomerRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddSalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddBillableStatus", string.Empty);
            // Positions 18 to 30 carry the ItemLineAdd prefix. For example, ItemAmount at position
            // 25 matches ItemLineAddAmount, and ItemCustomerFullName matches
            // ItemLineAddCustomerRefFullName, with the short name's leading Item dropped.
            m_ConstantMappingsXML.Add("ItemLineAddItemRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddLinkToTxnTxnID", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddLinkToTxnTxnLineID", string.Empty);
            // Description in the short lists appears as ItemLineAddDesc here.
            m_ConstantMappingsXML.Add("ItemLineAddDesc", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddQuantity", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddUnitOfMeasure", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddCost", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddAmount", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddCustomerRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddSalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddBillableStatus", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddOverrideItemAccountRefFullName", string.Empty);

            // Fourth copy, matching m_Mappings and m_ConstantMappings key for key.
            m_FunctionMappings.Add("VendorFullName", string.Empty);
            m_FunctionMappings.Add("APAccountFullName", string.Empty);
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("DueDate", string.Empty);
            m_FunctionMappings.Add("RefNumber", string.Empty);
            m_FunctionMappings.Add("TermsFullName", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("IsTaxIncluded", string.Empty);
            m_FunctionMappings.Add("ExchangeRate", string.Empty);
            m_FunctionMappings.Add("LinkToTxnID", string.Empty);
            m_FunctionMappings.Add("AccountFullName", string.Empty);
            m_FunctionMappings.Add("ExpenseAmount", string.Empty);
            m_FunctionMappings.Add("ExpenseMemo", string.Empty);
            m_FunctionMappings.Add("CustomerFullName", string.Empty);
            m_FunctionMappings.Add("ClassFullName", string.Empty);
            m_FunctionMappings.Add("ExpenseSalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("BillableStatus", string.Empty);
            m_FunctionMappings.Add("ItemFullName", string.Empty);
            m_FunctionMappings.Add("TxnID", string.Empty);
            m_FunctionMappings.Add("TxnLineID", string.Empty);
            m_FunctionMappings.Add("Description", string.Empty);
            m_FunctionMappings.Add("Quantity", string.Empty);
            m_FunctionMappings.Add("UnitOfMeasure", string.Empty);
            m_FunctionMappings.Add("Cost", string.Empty);
            m_FunctionMappings.Add("ItemAmount", string.Empty);
            m_FunctionMappings.Add("ItemCustomerFullName", string.Empty);
            m_FunctionMappings.Add("ItemClassFullName", string.Empty);
            m_FunctionMappings.Add("ItemSalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("ItemBillableStatus", string.Empty);
            m_FunctionMappings.Add("OverrideItemAccountFullName", string.Empty);
        }

        /// <summary>
        /// Registers 16 fields in each collection. The XML list differs from the short names in six
        /// places, and five of those use a JournalDebitLine-prefixed name.
        /// </summary>
        private void AddJournalTag()
        {
            // The short-name list mixes spellings: CurrencyFullName and AccountFullName have no
            // Ref, while EntityRefFullName, ClassRefFullName and ItemSalesTaxRefFullName already
            // contain it.
            m_Mappings.Add("TxnDate", string.Empty);
            m_Mappings.Add("RefNumber", string.Empty);
            m_Mappings.Add("IsAdjustment", string.Empty);
            m_Mappings.Add("IsHomeCurrencyAdjustment", string.Empty);
            m_Mappings.Add("IsAmountsEnteredInHomeCurrency", string.Empty);
            m_Mappings.Add("CurrencyFullName", string.Empty);
            m_Mappings.Add("ExchangeRate", string.Empty);
            // Debit and Credit keep the same names in all four lists, at positions 8 and 9.
            m_Mappings.Add("Debit", string.Empty);
            m_Mappings.Add("Credit", string.Empty);
            m_Mappings.Add("AccountFullName", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("EntityRefFullName", string.Empty);
            m_Mappings.Add("ClassRefFullName", string.Empty);
            m_Mappings.Add("ItemSalesTaxRefFullName", string.Empty);
            m_Mappings.Add("BillableStatus", string.Empty);
            m_Mappings.Add("IsBillable", string.Empty);

            // Holds the same 16 keys in the same order as m_Mappings.
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("RefNumber", string.Empty);
            m_ConstantMappings.Add("IsAdjustment", string.Empty);
            m_ConstantMappings.Add("IsHomeCurrencyAdjustment", string.Empty);
            m_ConstantMappings.Add("IsAmountsEnteredInHomeCurrency", string.Empty);
            m_ConstantMappings.Add("CurrencyFullName", string.Empty);
            m_ConstantMappings.Add("ExchangeRate", string.Empty);
            m_ConstantMappings.Add("Debit", string.Empty);
            m_ConstantMappings.Add("Credit", string.Empty);
            m_ConstantMappings.Add("AccountFullName", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("EntityRefFullName", string.Empty);
            m_ConstantMappings.Add("ClassRefFullName", string.Empty);
            m_ConstantMappings.Add("ItemSalesTaxRefFullName", string.Empty);
            m_ConstantMappings.Add("BillableStatus", string.Empty);
            m_ConstantMappings.Add("IsBillable", string.Empty);

            // Lines up by position with the short list. Position 6, CurrencyFullName, matches
            // CurrencyRefFullName here, and positions 10 to 14 (AccountFullName through
            // ItemSalesTaxRefFullName) match the JournalDebitLine names.
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            m_ConstantMappingsXML.Add("IsAdjustment", string.Empty);
            m_ConstantMappingsXML.Add("IsHomeCurrencyAdjustment", string.Empty);
            m_ConstantMappingsXML.Add("IsAmountsEnteredInHomeCurrency", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExchangeRate", string.Empty);
            m_ConstantMappingsXML.Add("Debit", string.Empty);
            m_ConstantMappingsXML.Add("Credit", string.Empty);
            m_ConstantMappingsXML.Add("JournalDebitLineAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("JournalDebitLineMemo", string.Empty);
            m_ConstantMappingsXML.Add("JournalDebitLineEntityRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("JournalDebitLineClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("JournalDebitLineItemSalesTaxRefFullName", string.Empty);
            // BillableStatus and IsBillable stay unprefixed at positions 15 and 16, even though
            // they follow the JournalDebitLine group.
            m_ConstantMappingsXML.Add("BillableStatus", string.Empty);
            m_ConstantMappingsXML.Add("IsBillable", string.Empty);

            // Fourth copy of the 16 short names, in the same order as m_Mappings.
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("RefNumber", string.Empty);
            m_FunctionMappings.Add("IsAdjustment", string.Empty);
            m_FunctionMappings.Add("IsHomeCurrencyAdjustment", string.Empty);
            m_FunctionMappings.Add("IsAmountsEnteredInHomeCurrency", string.Empty);
            m_FunctionMappings.Add("CurrencyFullName", string.Empty);
            m_FunctionMappings.Add("ExchangeRate", string.Empty);
            m_FunctionMappings.Add("Debit", string.Empty);
            m_FunctionMappings.Add("Credit", string.Empty);
            m_FunctionMappings.Add("AccountFullName", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("EntityRefFullName", string.Empty);
            m_FunctionMappings.Add("ClassRefFullName", string.Empty);
            m_FunctionMappings.Add("ItemSalesTaxRefFullName", string.Empty);
            m_FunctionMappings.Add("BillableStatus", string.Empty);
            m_FunctionMappings.Add("IsBillable", string.Empty);
        }

        /// <summary>
        /// Registers six fields. Only the four per-item fields are renamed in the XML list, each
        /// taking a PriceLevelPerItem prefix, while Name and CurrencyRefFullName are the same in
        /// all four lists.
        /// </summary>
        private void addPriceLevel()
        {
            // The currency key here is CurrencyRefFullName in every list, whereas AddJournalTag
            // and addAccountTag use CurrencyFullName in their short lists. So the key a lookup
            // needs depends on which method filled the collections.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("ItemRefFullName", string.Empty);
            m_Mappings.Add("CustomPrice", string.Empty);
            m_Mappings.Add("AdjustPercentage", string.Empty);
            m_Mappings.Add("AdjustRelativeTo", string.Empty);
            m_Mappings.Add("CurrencyRefFullName", string.Empty);

            // Mirrors the six keys of m_Mappings in the same order.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("ItemRefFullName", string.Empty);
            m_ConstantMappings.Add("CustomPrice", string.Empty);
            m_ConstantMappings.Add("AdjustPercentage", string.Empty);
            m_ConstantMappings.Add("AdjustRelativeTo", string.Empty);
            m_ConstantMappings.Add("CurrencyRefFullName", string.Empty);


            // Position 2, ItemRefFullName, matches PriceLevelPerItemItemRefFullName. In all four
            // renamed entries the prefix is simply put in front of the short name, e.g.
            // CustomPrice becomes PriceLevelPerItemCustomPrice.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("PriceLevelPerItemItemRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("PriceLevelPerItemCustomPrice", string.Empty);
            m_ConstantMappingsXML.Add("PriceLevelPerItemAdjustPercentage", string.Empty);
            m_ConstantMappingsXML.Add("PriceLevelPerItemAdjustRelativeTo", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyRefFullName", string.Empty);

            // Fourth copy of the six short names.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("ItemRefFullName", string.Empty);
            m_FunctionMappings.Add("CustomPrice", string.Empty);
            m_FunctionMappings.Add("AdjustPercentage", string.Empty);
            m_FunctionMappings.Add("AdjustRelativeTo", string.Empty);
            m_FunctionMappings.Add("CurrencyRefFullName", string.Empty);
        }

        /// <summary>
        /// Registers 14 fields in each collection. The first seven names are shared by all four
        /// lists, and the remaining seven are expanded under an InventoryAdjustmentLineAdd prefix
        /// in the XML list.
        /// </summary>
        private void AddInventoryAdjustmentTag()
        {
            m_Mappings.Add("AccountRefFullName", string.Empty);
            m_Mappings.Add("TxnDate", string.Empty);
            m_Mappings.Add("RefNumber", string.Empty);
            m_Mappings.Add("InventorySiteRefFullName", string.Empty);
            m_Mappings.Add("CustomerRefFullName", string.Empty);
            m_Mappings.Add("ClassRefFullName", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("ItemRefFullName", string.Empty);
            // QuantityAdjNewQuantity matches
            // InventoryAdjustmentLineAddQuantityAdjustmentNewQuantity. Adding a prefix to the
            // short name does not produce the long one, so the pairing rests on position alone.
            m_Mappings.Add("QuantityAdjNewQuantity", string.Empty);
            // QuantityDifference has no QuantityAdj part in the short list, yet its XML partner at
            // position 10 is InventoryAdjustmentLineAddQuantityAdjustmentQuantityDifference.
            // Positions 11 to 14 are the four ValueAdj names.
            m_Mappings.Add("QuantityDifference", string.Empty);
            m_Mappings.Add("ValueAdjNewQuantity", string.Empty);
            m_Mappings.Add("ValueAdjQuantityDifference", string.Empty);
            m_Mappings.Add("ValueAdjNewValue", string.Empty);
            m_Mappings.Add("ValueAdjValueDifference", string.Empty);


            // Holds the same 14 keys and order as m_Mappings.
            m_ConstantMappings.Add("AccountRefFullName", string.Empty);
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("RefNumber", string.Empty);
            m_ConstantMappings.Add("InventorySiteRefFullName", string.Empty);
            m_ConstantMappings.Add("CustomerRefFullName", string.Empty);
            m_ConstantMappings.Add("ClassRefFullName", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("ItemRefFullName", string.Empty);
            m_ConstantMappings.Add("QuantityAdjNewQuantity", string.Empty);
            m_ConstantMappings.Add("QuantityDifference", string.Empty);
            m_ConstantMappings.Add("ValueAdjNewQuantity", string.Empty);
            m_ConstantMappings.Add("ValueAdjQuantityDifference", string.Empty);
            m_ConstantMappings.Add("ValueAdjNewValue", string.Empty);
            m_ConstantMappings.Add("ValueAdjValueDifference", string.Empty);


            // The first seven entries match the short list exactly, from AccountRefFullName
            // through Memo.
            m_ConstantMappingsXML.Add("AccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            m_ConstantMappingsXML.Add("InventorySiteRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("CustomerRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("Memo", string.Empty);
            // From position 8 on, every name starts with InventoryAdjustmentLineAdd; for example,
            // ItemRefFullName becomes InventoryAdjustmentLineAddItemRefFullName.
            m_ConstantMappingsXML.Add("InventoryAdjustmentLineAddItemRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("InventoryAdjustmentLineAddQuantityAdjustmentNewQuantity", string.Empty);
            m_ConstantMappingsXML.Add("InventoryAdjustmentLineAddQuantityAdjustmentQuantityDifference", string.Empty);
            m_ConstantMappingsXML.Add("InventoryAdjustmentLineAddValueAdjustmentNewQuantity", string.Empty);
            m_ConstantMappingsXML.Add("InventoryAdjustmentLineAddValueAdjustmentQuantityDifference", string.Empty);
            m_ConstantMappingsXML.Add("InventoryAdjustmentLineAddValueAdjustmentNewValue", string.Empty);
            m_ConstantMappingsXML.Add("InventoryAdjustmentLineAddValueAdjustmentValueDifference", string.Empty);

            // Fourth copy of the 14 short names.
            m_FunctionMappings.Add("AccountRefFullName", string.Empty);
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("RefNumber", string.Empty);
            m_FunctionMappings.Add("InventorySiteRefFullName", string.Empty);
            m_FunctionMappings.Add("CustomerRefFullName", string.Empty);
            m_FunctionMappings.Add("ClassRefFullName", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("ItemRefFullName", string.Empty);
            m_FunctionMappings.Add("QuantityAdjNewQuantity", string.Empty);
            m_FunctionMappings.Add("QuantityDifference", string.Empty);
            m_FunctionMappings.Add("ValueAdjNewQuantity", string.Empty);
            m_FunctionMappings.Add("ValueAdjQuantityDifference", string.Empty);
            m_FunctionMappings.Add("ValueAdjNewValue", string.Empty);
            m_FunctionMappings.Add("ValueAdjValueDifference", string.Empty);

        }

        /// <summary>
        /// Registers 12 fields. The XML list differs only where a FullName field gains Ref:
        /// ParentFullName, SalesTaxCodeFullName and CurrencyFullName become ParentRefFullName,
        /// SalesTaxCodeRefFullName and CurrencyRefFullName.
        /// </summary>
        private void addAccountTag()
        {
            // Name is at position 1 here, as in addPriceLevel, addBillingRateTag and
            // addCustomerMsgTag, and Name followed by IsActive also opens addCustomerMsgTag. These
            // methods therefore add the same first keys.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);
            m_Mappings.Add("AccountType", string.Empty);
            m_Mappings.Add("AccountNumber", string.Empty);
            m_Mappings.Add("BankNumber", string.Empty);
            m_Mappings.Add("Desc", string.Empty);
            m_Mappings.Add("OpenBalance", string.Empty);
            m_Mappings.Add("OpenBalanceDate", string.Empty);
            m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("TaxLineID", string.Empty);
            m_Mappings.Add("CurrencyFullName", string.Empty);

            // Mirrors m_Mappings key for key.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);
            m_ConstantMappings.Add("AccountType", string.Empty);
            m_ConstantMappings.Add("AccountNumber", string.Empty);
            m_ConstantMappings.Add("BankNumber", string.Empty);
            m_ConstantMappings.Add("Desc", string.Empty);
            m_ConstantMappings.Add("OpenBalance", string.Empty);
            m_ConstantMappings.Add("OpenBalanceDate", string.Empty);
            m_ConstantMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("TaxLineID", string.Empty);
            m_ConstantMappings.Add("CurrencyFullName", string.Empty);

            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            // The three renamed entries sit at positions 3, 10 and 12: ParentRefFullName,
            // SalesTaxCodeRefFullName and CurrencyRefFullName.
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("AccountType", string.Empty);
            m_ConstantMappingsXML.Add("AccountNumber", string.Empty);
            m_ConstantMappingsXML.Add("BankNumber", string.Empty);
            m_ConstantMappingsXML.Add("Desc", string.Empty);
            m_ConstantMappingsXML.Add("OpenBalance", string.Empty);
            m_ConstantMappingsXML.Add("OpenBalanceDate", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TaxLineID", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyRefFullName", string.Empty);

            // Fourth copy of the 12 short names.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);
            m_FunctionMappings.Add("AccountType", string.Empty);
            m_FunctionMappings.Add("AccountNumber", string.Empty);
            m_FunctionMappings.Add("BankNumber", string.Empty);
            m_FunctionMappings.Add("Desc", string.Empty);
            m_FunctionMappings.Add("OpenBalance", string.Empty);
            m_FunctionMappings.Add("OpenBalanceDate", string.Empty);
            m_FunctionMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("TaxLineID", string.Empty);
            m_FunctionMappings.Add("CurrencyFullName", string.Empty);
        }

        /// <summary>
        /// Registers seven fields. The XML list differs from the short list in one entry only, at
        /// position 3, where BillingRatePerItemItemFullName becomes
        /// BillingRatePerItemItemRefFullName.
        /// </summary>
        private void addBillingRateTag()
        {
            // Unlike in addPriceLevel, the per-item prefix is already part of the short names
            // here, so five of the seven keys start with BillingRatePerItem in all four lists.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("FixedBillingRate", string.Empty);
            m_Mappings.Add("BillingRatePerItemItemFullName", string.Empty);
            m_Mappings.Add("BillingRatePerItemCustomRate", string.Empty);
            m_Mappings.Add("BillingRatePerItemCustomRatePercent", string.Empty);
            m_Mappings.Add("BillingRatePerItemAdjustPercentage", string.Empty);
            m_Mappings.Add("BillingRatePerItemAdjustBillingRateRelativeTo", string.Empty);

            // Holds the same seven keys as m_Mappings, in the same order.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("FixedBillingRate", string.Empty);
            m_ConstantMappings.Add("BillingRatePerItemItemFullName", string.Empty);
            m_ConstantMappings.Add("BillingRatePerItemCustomRate", string.Empty);
            m_ConstantMappings.Add("BillingRatePerItemCustomRatePercent", string.Empty);
            m_ConstantMappings.Add("BillingRatePerItemAdjustPercentage", string.Empty);
            m_ConstantMappings.Add("BillingRatePerItemAdjustBillingRateRelativeTo", string.Empty);

            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("FixedBillingRate", string.Empty);
            m_ConstantMappingsXML.Add("BillingRatePerItemItemRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("BillingRatePerItemCustomRate", string.Empty);
            m_ConstantMappingsXML.Add("BillingRatePerItemCustomRatePercent", string.Empty);
            m_ConstantMappingsXML.Add("BillingRatePerItemAdjustPercentage", string.Empty);
            m_ConstantMappingsXML.Add("BillingRatePerItemAdjustBillingRateRelativeTo", string.Empty);

            // Fourth copy of the seven short names.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("FixedBillingRate", string.Empty);
            m_FunctionMappings.Add("BillingRatePerItemItemFullName", string.Empty);
            m_FunctionMappings.Add("BillingRatePerItemCustomRate", string.Empty);
            m_FunctionMappings.Add("BillingRatePerItemCustomRatePercent", string.Empty);
            m_FunctionMappings.Add("BillingRatePerItemAdjustPercentage", string.Empty);
            m_FunctionMappings.Add("BillingRatePerItemAdjustBillingRateRelativeTo", string.Empty);

        }

        /// <summary>
        /// Registers six fields. Only the first is renamed in the XML list:
        /// ItemInventoryAssemblyFullName becomes ItemInventoryAssemblyRefFullName.
        /// </summary>
        private void addBuildAssemblyTag()
        {
            // TxnDate, RefNumber and Memo below are the same strings that several other methods in
            // this class also add.
            m_Mappings.Add("ItemInventoryAssemblyFullName", string.Empty);
            m_Mappings.Add("TxnDate", string.Empty);
            m_Mappings.Add("RefNumber", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("QuantityToBuild", string.Empty);
            m_Mappings.Add("MarkPendingIfRequired", string.Empty);

            // Mirrors the six keys of m_Mappings in the same order.
            m_ConstantMappings.Add("ItemInventoryAssemblyFullName", string.Empty);
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("RefNumber", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("QuantityToBuild", string.Empty);
            m_ConstantMappings.Add("MarkPendingIfRequired", string.Empty);

            m_ConstantMappingsXML.Add("ItemInventoryAssemblyRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            m_ConstantMappingsXML.Add("Memo", string.Empty);
            m_ConstantMappingsXML.Add("QuantityToBuild", string.Empty);
            m_ConstantMappingsXML.Add("MarkPendingIfRequired", string.Empty);


            // Fourth copy of the six short names.
            m_FunctionMappings.Add("ItemInventoryAssemblyFullName", string.Empty);
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("RefNumber", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("QuantityToBuild", string.Empty);
            m_FunctionMappings.Add("MarkPendingIfRequired", string.Empty);

        }

        /// <summary>
        /// Registers the smallest set, two fields, Name and IsActive, spelled the same way in all
        /// four lists.
        /// </summary>
        private void addCustomerMsgTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);

            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);

            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);

            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
        }

        #endregion

    }
}

/*
 * Registers the field keys for five record kinds (an item receipt, a payment item, an other-charge
 * item, a non-inventory item and an inventory assembly item) into four collections that
 * UserMappings shares across its partial files: m_Mappings, m_ConstantMappings,
 * m_ConstantMappingsXML and m_FunctionMappings. Each method adds the same list of fields, in the
 * same order, to all four collections, and every key starts with string.Empty as its value. Three
 * of the collections use the same key spellings. m_ConstantMappingsXML inserts "Ref" before
 * "FullName" in reference fields, except in the inventory assembly method, where all four match.
 * No method reads, clears or checks a collection before adding, so which methods run, and how
 * often, decides exactly which keys exist.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
namespace BriveVel
{
    public partial class UserMappings
    {
        /// <summary>
        /// Adds 34 keys to each of the four collections. Keys without a prefix are header fields of
        /// the receipt. The ExpenseLineAdd, ItemLineAdd and ItemGroupLineAdd prefixes flatten three
        /// kinds of line into the same single-level key space, so a line field is reached by its
        /// prefixed name, such as ItemLineAddQuantity rather than Quantity. Add is called with no
        /// lookup first, so this method assumes none of these keys is present yet.
        /// </summary>
        private void addItemReceiptTag()
        {
            // Every value starts as string.Empty. A key renamed here without the same change in
            // the three blocks below leaves the four collections with different key sets.
            m_Mappings.Add("VendorFullName", string.Empty); //REQUIRED 
            m_Mappings.Add("APAccountFullName", string.Empty); //REQUIRED  
            // TxnDate, RefNumber and Memo are plain header values. They keep the same spelling in
            // the XML block below, because only keys ending in FullName change there.
            m_Mappings.Add("TxnDate", string.Empty);    
            m_Mappings.Add("RefNumber", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            // IsTaxInclude, SalesTaxCodeFullName and ExchangeRate belong to the whole receipt.
            // Each line kind has its own prefixed sales tax code key further down.
            m_Mappings.Add("IsTaxInclude", string.Empty);
            m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("ExchangeRate", string.Empty);
            // LinkToTxnID is the header-level link. Item lines carry a separate pair,
            // ItemLineAddLinkToTxnTxnID and ItemLineAddLinkToTxnTxnLineID, so the two levels are
            // told apart only by name.
            m_Mappings.Add("LinkToTxnID", string.Empty);
            // Seven expense line keys share the ExpenseLineAdd prefix. Some reuse header field
            // names, such as Memo and SalesTaxCodeFullName, and only the prefix keeps them from
            // colliding with the header keys of the same dictionary-style collection.
            m_Mappings.Add("ExpenseLineAddAccountFullName", string.Empty);
            m_Mappings.Add("ExpenseLineAddAmount", string.Empty);
            m_Mappings.Add("ExpenseLineAddMemo", string.Empty);
            m_Mappings.Add("ExpenseLineAddCustomerFullName", string.Empty);
            m_Mappings.Add("ExpenseLineAddClassFullName", string.Empty);
            m_Mappings.Add("ExpenseLineAddSalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("ExpenseLineAddBillableStatus", string.Empty);
            // Fourteen item line keys follow. Amount, CustomerFullName, ClassFullName,
            // SalesTaxCodeFullName and BillableStatus repeat the expense-line fields under the
            // ItemLineAdd prefix. A field added to one line kind is therefore not picked up by the
            // other.
            m_Mappings.Add("ItemLineAddItemFullName", string.Empty);
            m_Mappings.Add("ItemLineAddInventorySiteFullName", string.Empty);
            m_Mappings.Add("ItemLineAddDesc", string.Empty);
            m_Mappings.Add("ItemLineAddQuantity", string.Empty);
            m_Mappings.Add("ItemLineAddUnitOfMeasure", string.Empty);
            m_Mappings.Add("ItemLineAddCost", string.Empty);
            m_Mappings.Add("ItemLineAddAmount", string.Empty);
            m_Mappings.Add("ItemLineAddCustomerFullName", string.Empty);
            m_Mappings.Add("ItemLineAddClassFullName", string.Empty);
            m_Mappings.Add("ItemLineAddSalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("ItemLineAddBillableStatus", string.Empty);
            m_Mappings.Add("ItemLineAddOverrideItemAccountFullName", string.Empty);
            m_Mappings.Add("ItemLineAddLinkToTxnTxnID", string.Empty);
            m_Mappings.Add("ItemLineAddLinkToTxnTxnLineID", string.Empty);
            // Four item group line keys. Unlike item lines, these have no cost, amount, customer
            // or link fields: only the group name, quantity, unit of measure and inventory site.
            m_Mappings.Add("ItemGroupLineAddItemGroupFullName", string.Empty);
            m_Mappings.Add("ItemGroupLineAddQuantity", string.Empty);
            m_Mappings.Add("ItemGroupLineAddUnitOfMeasure", string.Empty);
            // This is the last of the 34 keys. The three blocks below must end on the same field
            // for the collections to stay aligned position by position.
            m_Mappings.Add("ItemGroupLineAddInventorySiteFullName", string.Empty);

            #region constant mappings
             // Mirrors the 34 m_Mappings keys one for one and in the same order. Here too the
             // first two entries are the ones marked as required.
             m_ConstantMappings.Add("VendorFullName", string.Empty); //REQUIRED
             m_ConstantMappings.Add("APAccountFullName", string.Empty); //REQUIRED  
             m_ConstantMappings.Add("TxnDate", string.Empty);
             m_ConstantMappings.Add("RefNumber", string.Empty);
             m_ConstantMappings.Add("Memo", string.Empty);
             m_ConstantMappings.Add("IsTaxInclude", string.Empty);
             m_ConstantMappings.Add("SalesTaxCodeFullName", string.Empty);
             m_ConstantMappings.Add("ExchangeRate", string.Empty);
             m_ConstantMappings.Add("LinkToTxnID", string.Empty);
             m_ConstantMappings.Add("ExpenseLineAddAccountFullName", string.Empty);
             m_ConstantMappings.Add("ExpenseLineAddAmount", string.Empty);
             m_ConstantMappings.Add("ExpenseLineAddMemo", string.Empty);
             m_ConstantMappings.Add("ExpenseLineAddCustomerFullName", string.Empty);
             m_ConstantMappings.Add("ExpenseLineAddClassFullName", string.Empty);
             m_ConstantMappings.Add("ExpenseLineAddSalesTaxCodeFullName", string.Empty);
             m_ConstantMappings.Add("ExpenseLineAddBillableStatus", string.Empty);
             m_ConstantMappings.Add("ItemLineAddItemFullName", string.Empty);
             m_ConstantMappings.Add("ItemLineAddInventorySiteFullName", string.Empty);
             m_ConstantMappings.Add("ItemLineAddDesc", string.Empty);
             m_ConstantMappings.Add("ItemLineAddQuantity", string.Empty);
             m_ConstantMappings.Add("ItemLineAddUnitOfMeasure", string.Empty);
             m_ConstantMappings.Add("ItemLineAddCost", string.Empty);
             m_ConstantMappings.Add("ItemLineAddAmount", string.Empty);
             m_ConstantMappings.Add("ItemLineAddCustomerFullName", string.Empty);
             m_ConstantMappings.Add("ItemLineAddClassFullName", string.Empty);
             m_ConstantMappings.Add("ItemLineAddSalesTaxCodeFullName", string.Empty);
             m_ConstantMappings.Add("ItemLineAddBillableStatus", string.Empty);
             m_ConstantMappings.Add("ItemLineAddOverrideItemAccountFullName", string.Empty);
             m_ConstantMappings.Add("ItemLineAddLinkToTxnTxnID", string.Empty);
             m_ConstantMappings.Add("ItemLineAddLinkToTxnTxnLineID", string.Empty);
             m_ConstantMappings.Add("ItemGroupLineAddItemGroupFullName", string.Empty);
             m_ConstantMappings.Add("ItemGroupLineAddQuantity", string.Empty);
             m_ConstantMappings.Add("ItemGroupLineAddUnitOfMeasure", string.Empty);
             m_ConstantMappings.Add("ItemGroupLineAddInventorySiteFullName", string.Empty);

            #endregion
            #region constant mappingsXML
            // Holds the same 34 fields in the same order, but every key ending in FullName gets
            // Ref inserted before it. For example, VendorFullName becomes VendorRefFullName and
            // ItemLineAddInventorySiteFullName becomes ItemLineAddInventorySiteRefFullName. Keys
            // that do not end in FullName, such as TxnDate, ExchangeRate or
            // ItemLineAddLinkToTxnTxnLineID, are identical to the other three collections. A key
            // here therefore pairs with its m_Mappings counterpart by position, or by dropping
            // that Ref.
            m_ConstantMappingsXML.Add("VendorRefFullName", string.Empty); //REQUIRED
            m_ConstantMappingsXML.Add("APAccountRefFullName", string.Empty); //REQUIRED  
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            m_ConstantMappingsXML.Add("Memo", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxInclude", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExchangeRate", string.Empty);
            m_ConstantMappingsXML.Add("LinkToTxnID", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddAmount", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddMemo", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddCustomerRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddSalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseLineAddBillableStatus", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddItemRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddInventorySiteRefFullName", string.Empty);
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
            m_ConstantMappingsXML.Add("ItemLineAddLinkToTxnTxnID", string.Empty);
            m_ConstantMappingsXML.Add("ItemLineAddLinkToTxnTxnLineID", string.Empty);
            m_ConstantMappingsXML.Add("ItemGroupLineAddItemGroupRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemGroupLineAddQuantity", string.Empty);
            m_ConstantMappingsXML.Add("ItemGroupLineAddUnitOfMeasure", string.Empty);
            m_ConstantMappingsXML.Add("ItemGroupLineAddInventorySiteRefFullName", string.Empty);

            #endregion

            #region Function Mapping Add
            // A fourth copy of the 34 keys, with the m_Mappings spelling. After this method,
            // m_Mappings, m_ConstantMappings and m_FunctionMappings hold identical key sets.
            m_FunctionMappings.Add("VendorFullName", string.Empty); //REQUIRED 
            m_FunctionMappings.Add("APAccountFullName", string.Empty); //REQUIRED  
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("RefNumber", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("IsTaxInclude", string.Empty);
            m_FunctionMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("ExchangeRate", string.Empty);
            m_FunctionMappings.Add("LinkToTxnID", string.Empty);
            m_FunctionMappings.Add("ExpenseLineAddAccountFullName", string.Empty);
            m_FunctionMappings.Add("ExpenseLineAddAmount", string.Empty);
            m_FunctionMappings.Add("ExpenseLineAddMemo", string.Empty);
            m_FunctionMappings.Add("ExpenseLineAddCustomerFullName", string.Empty);
            m_FunctionMappings.Add("ExpenseLineAddClassFullName", string.Empty);
            m_FunctionMappings.Add("ExpenseLineAddSalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("ExpenseLineAddBillableStatus", string.Empty);
            m_FunctionMappings.Add("ItemLineAddItemFullName", string.Empty);
            m_FunctionMappings.Add("ItemLineAddInventorySiteFullName", string.Empty);
            m_FunctionMappings.Add("ItemLineAddDesc", string.Empty);
            m_FunctionMappings.Add("ItemLineAddQuantity", string.Empty);
            m_FunctionMappings.Add("ItemLineAddUnitOfMeasure", string.Empty);
            m_FunctionMappings.Add("ItemLineAddCost", string.Empty);
            m_FunctionMappings.Add("ItemLineAddAmount", string.Empty);
            m_FunctionMappings.Add("ItemLineAddCustomerFullName", string.Empty);
            m_FunctionMappings.Add("ItemLineAddClassFullName", string.Empty);
            m_FunctionMappings.Add("ItemLineAddSalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("ItemLineAddBillableStatus", string.Empty);
            m_FunctionMappings.Add("ItemLineAddOverrideItemAccountFullName", string.Empty);
            m_FunctionMappings.Add("ItemLineAddLinkToTxnTxnID", string.Empty);
            m_FunctionMappings.Add("ItemLineAddLinkToTxnTxnLineID", string.Empty);
            m_FunctionMappings.Add("ItemGroupLineAddItemGroupFullName", string.Empty);
            m_FunctionMappings.Add("ItemGroupLineAddQuantity", string.Empty);
            m_FunctionMappings.Add("ItemGroupLineAddUnitOfMeasure", string.Empty);
            m_FunctionMappings.Add("ItemGroupLineAddInventorySiteFullName", string.Empty);
            #endregion
        }

        /// <summary>
        /// Adds five keys to each collection: the item's Name, IsActive and ItemDesc, plus two
        /// reference fields. Name and IsActive are also added by the three item methods below.
        /// Running more than one of these item methods on the same collections would add those keys
        /// a second time.
        /// </summary>
        private void addItemPaymentTag()
        {
            // Name and DepositToAccountFullName are the two entries marked required. The constant
            // block below marks the same pair.
            m_Mappings.Add("Name", string.Empty); // REQUIRED
            m_Mappings.Add("IsActive", string.Empty); 
            m_Mappings.Add("ItemDesc", string.Empty); 
            m_Mappings.Add("DepositToAccountFullName", string.Empty); // REQUIRED
            // PaymentMethodFullName is the last of the five keys. The three blocks below end on
            // the same field so their order matches this one.
            m_Mappings.Add("PaymentMethodFullName", string.Empty);

            // Same five keys in the same order as m_Mappings.
            m_ConstantMappings.Add("Name", string.Empty); // REQUIRED
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ItemDesc", string.Empty);
            m_ConstantMappings.Add("DepositToAccountFullName", string.Empty);// REQUIRED
            m_ConstantMappings.Add("PaymentMethodFullName", string.Empty);

            // In the XML spelling, only the two reference fields change: DepositToAccountFullName
            // becomes DepositToAccountRefFullName and PaymentMethodFullName becomes
            // PaymentMethodRefFullName. Name, IsActive and ItemDesc are unchanged.
            m_ConstantMappingsXML.Add("Name", string.Empty); // REQUIRED
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ItemDesc", string.Empty);
            m_ConstantMappingsXML.Add("DepositToAccountRefFullName", string.Empty);// REQUIRED
            m_ConstantMappingsXML.Add("PaymentMethodRefFullName", string.Empty);


            #region Function Mapping Add
            // Completes the set of four. m_FunctionMappings uses the m_Mappings spelling for all
            // five keys.
            m_FunctionMappings.Add("Name", string.Empty); // REQUIRED
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ItemDesc", string.Empty);
            m_FunctionMappings.Add("DepositToAccountFullName", string.Empty);// REQUIRED
            m_FunctionMappings.Add("PaymentMethodFullName", string.Empty);
            #endregion
        }

        /// <summary>
        /// Adds 17 keys per collection. After the header fields, the keys fall into two prefixed
        /// groups. SalesOrPurchase has one description, a price, a price percent and one account.
        /// SalesAndPurchase has separate sales and purchase halves and a preferred vendor. Both
        /// groups are registered side by side, and nothing here chooses one over the other.
        /// </summary>
        private void addItemOtherChargeTag()
        {
            // The required markers in this method appear only on the m_Mappings entries: Name,
            // SalesOrPurchasePrice, SalesAndPurchaseIncomeAccountFullName and
            // SalesAndPurchaseExpenseAccountFullName.
            m_Mappings.Add("Name", string.Empty); // REQUIRED 
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);
            m_Mappings.Add("IsTaxInclude", string.Empty);
            m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("SalesOrPurchaseDesc", string.Empty);
            // SalesOrPurchasePrice and SalesOrPurchasePricePercent are separate keys, so an amount
            // and a percentage each get their own entry.
            m_Mappings.Add("SalesOrPurchasePrice", string.Empty);//REQUIRED
            m_Mappings.Add("SalesOrPurchasePricePercent", string.Empty);
            m_Mappings.Add("SalesOrPurchaseAccountFullName", string.Empty);
            // The SalesAndPurchase group has a sales half (SalesDesc, SalesPrice,
            // IncomeAccountFullName), then a purchase half (PurchaseDesc, PurchaseCost,
            // PurchaseTaxCodeFullName, ExpenseAccountFullName), then PrefVendorFullName.
            m_Mappings.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_Mappings.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_Mappings.Add("SalesAndPurchaseIncomeAccountFullName", string.Empty); //REQUIRED
            m_Mappings.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_Mappings.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_Mappings.Add("SalesAndPurchasePurchaseTaxCodeFullName", string.Empty);
            m_Mappings.Add("SalesAndPurchaseExpenseAccountFullName", string.Empty); //REQUIRED
            m_Mappings.Add("SalesAndPurchasePrefVendorFullName", string.Empty);


            #region ConstantMapping Add
            // Same 17 keys and order as m_Mappings. None are marked required in this block.
            m_ConstantMappings.Add("Name", string.Empty); 
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);
            m_ConstantMappings.Add("IsTaxInclude", string.Empty);
            m_ConstantMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchaseDesc", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchasePrice", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchasePricePercent", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchaseAccountFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseIncomeAccountFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePurchaseTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseExpenseAccountFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePrefVendorFullName", string.Empty);
            #endregion 
            #region ConstantMappingXML Add
            // Seven keys end in FullName and take the Ref spelling here. For example,
            // ParentFullName becomes ParentRefFullName and SalesAndPurchasePrefVendorFullName
            // becomes SalesAndPurchasePrefVendorRefFullName. The other ten keys, such as
            // SalesOrPurchasePricePercent, are unchanged.
            m_ConstantMappingsXML.Add("Name", string.Empty); 
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxInclude", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchaseDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchasePrice", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchasePricePercent", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchaseAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseIncomeAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePurchaseTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseExpenseAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePrefVendorRefFullName", string.Empty);
            #endregion

            #region Function Mapping Add
            // A fourth copy of the 17 keys with the m_Mappings spelling, leaving three of the
            // collections with identical keys.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);
            m_FunctionMappings.Add("IsTaxInclude", string.Empty);
            m_FunctionMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchaseDesc", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchasePrice", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchasePricePercent", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchaseAccountFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseIncomeAccountFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePurchaseTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseExpenseAccountFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePrefVendorFullName", string.Empty);
            #endregion 
        }

        /// <summary>
        /// Adds 19 keys per collection. These are the same 17 as the other-charge method, in the
        /// same order, plus ManufacturerPartNumber and UnitOfMeasureSetFullName inserted after
        /// ParentFullName. Because the shared keys are spelled alike in both methods, a field such
        /// as SalesOrPurchasePrice has one key name for either item kind.
        /// </summary>
        private void addItemNonInventoryTag()
        {

            // The required markers match the other-charge method's, on the same four fields, and
            // again appear only in the m_Mappings block.
            m_Mappings.Add("Name", string.Empty); // REQURED
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);
            // ManufacturerPartNumber and UnitOfMeasureSetFullName are the only keys this method
            // has that the other-charge method lacks.
            m_Mappings.Add("ManufacturerPartNumber", string.Empty);
            m_Mappings.Add("UnitOfMeasureSetFullName", string.Empty);
            m_Mappings.Add("IsTaxInclude", string.Empty);
            m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("SalesOrPurchaseDesc", string.Empty);
            m_Mappings.Add("SalesOrPurchasePrice", string.Empty); // REQUIRED
            m_Mappings.Add("SalesOrPurchasePricePercent", string.Empty);
            m_Mappings.Add("SalesOrPurchaseAccountFullName", string.Empty);
            m_Mappings.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_Mappings.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_Mappings.Add("SalesAndPurchaseIncomeAccountFullName", string.Empty); // REQURED
            m_Mappings.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_Mappings.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_Mappings.Add("SalesAndPurchasePurchaseTaxCodeFullName", string.Empty);
            m_Mappings.Add("SalesAndPurchaseExpenseAccountFullName", string.Empty); // REQURED
            m_Mappings.Add("SalesAndPurchasePrefVendorFullName", string.Empty);


            #region ConstantMapping Add
            // Same 19 keys and order as m_Mappings.
            m_ConstantMappings.Add("Name", string.Empty); 
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);
            m_ConstantMappings.Add("ManufacturerPartNumber", string.Empty);
            m_ConstantMappings.Add("UnitOfMeasureSetFullName", string.Empty);
            m_ConstantMappings.Add("IsTaxInclude", string.Empty);
            m_ConstantMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchaseDesc", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchasePrice", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchasePricePercent", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchaseAccountFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseIncomeAccountFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePurchaseTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseExpenseAccountFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePrefVendorFullName", string.Empty);
            #endregion 
            #region ConstantMappingXML Add
            // Eight keys end in FullName and take the Ref spelling here: the seven shared with the
            // other-charge method plus UnitOfMeasureSetRefFullName. The other eleven keys,
            // including ManufacturerPartNumber, are unchanged.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ManufacturerPartNumber", string.Empty);
            m_ConstantMappingsXML.Add("UnitOfMeasureSetRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxInclude", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchaseDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchasePrice", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchasePricePercent", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchaseAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseIncomeAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePurchaseTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseExpenseAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePrefVendorRefFullName", string.Empty);
            #endregion

            #region Function Mapping Add
            // A fourth copy of the 19 keys with the m_Mappings spelling.
            m_FunctionMappings.Add("Name", string.Empty); 
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);
            m_FunctionMappings.Add("ManufacturerPartNumber", string.Empty);
            m_FunctionMappings.Add("UnitOfMeasureSetFullName", string.Empty);
            m_FunctionMappings.Add("IsTaxInclude", string.Empty);
            m_FunctionMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchaseDesc", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchasePrice", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchasePricePercent", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchaseAccountFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseIncomeAccountFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePurchaseTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseExpenseAccountFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePrefVendorFullName", string.Empty);
            #endregion 
        }

        /// <summary>
        /// Adds 21 keys per collection. Unlike the two methods above, the sales and purchase fields
        /// are flat keys with no SalesOrPurchase or SalesAndPurchase prefix, such as SalesDesc and
        /// PurchaseCost. BuildPoint, QuantityOnHand, TotalValue, InventoryDate and
        /// COGSAccountFullName appear only in this method. The last two keys describe a component
        /// line under the ItemInventoryAssemblyLine prefix.
        /// </summary>
        private void addItemInventoryAssemblyTag()
        {
                m_Mappings.Add("Name", string.Empty); // REQURED
                m_Mappings.Add("IsActive", string.Empty);
                m_Mappings.Add("ParentFullName", string.Empty);
                m_Mappings.Add("UnitOfMeasureSetFullName", string.Empty);
                // IsTaxInclude and SalesTaxCodeFullName use the same spelling as in the receipt
                // and item methods above. A shared field therefore keeps one key name across
                // record kinds.
                m_Mappings.Add("IsTaxInclude", string.Empty);
                m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
                m_Mappings.Add("SalesDesc", string.Empty);
                m_Mappings.Add("SalesPrice", string.Empty);
                m_Mappings.Add("IncomeAccountFullName", string.Empty);// REQURED
                m_Mappings.Add("PurchaseDesc", string.Empty);
                m_Mappings.Add("PurchaseCost", string.Empty);
                m_Mappings.Add("PurchaseTaxCodeFullName", string.Empty);
                // This method marks four account or component keys required:
                // IncomeAccountFullName, COGSAccountFullName, AssetAccountFullName and
                // ItemInventoryAssemblyLineItemInventoryFullName, besides Name.
                m_Mappings.Add("COGSAccountFullName", string.Empty);// REQURED
                m_Mappings.Add("PrefVendorFullName", string.Empty);
                m_Mappings.Add("AssetAccountFullName", string.Empty);// REQURED
                // BuildPoint, QuantityOnHand, TotalValue and InventoryDate are plain value keys,
                // not references. They would keep their spelling under the Ref rule used in the
                // other XML blocks.
                m_Mappings.Add("BuildPoint", string.Empty);
                m_Mappings.Add("QuantityOnHand", string.Empty);
                m_Mappings.Add("TotalValue", string.Empty);
                m_Mappings.Add("InventoryDate", string.Empty);
                // The component line is flattened like the receipt lines: one key for the
                // component item and one for its quantity. There is no indexed key for a second
                // component.
                m_Mappings.Add("ItemInventoryAssemblyLineItemInventoryFullName", string.Empty);// REQURED
                m_Mappings.Add("ItemInventoryAssemblyLineQuantity", string.Empty);

                 #region ConstantMapping Add
                 // Same 21 keys and order as m_Mappings.
                 m_ConstantMappings.Add("Name", string.Empty); 
                 m_ConstantMappings.Add("IsActive", string.Empty);
                 m_ConstantMappings.Add("ParentFullName", string.Empty);
                 m_ConstantMappings.Add("UnitOfMeasureSetFullName", string.Empty);
                 m_ConstantMappings.Add("IsTaxInclude", string.Empty);
                 m_ConstantMappings.Add("SalesTaxCodeFullName", string.Empty);
                 m_ConstantMappings.Add("SalesDesc", string.Empty);
                 m_ConstantMappings.Add("SalesPrice", string.Empty);
                 m_ConstantMappings.Add("IncomeAccountFullName", string.Empty);
                 m_ConstantMappings.Add("PurchaseDesc", string.Empty);
                 m_ConstantMappings.Add("PurchaseCost", string.Empty);
                 m_ConstantMappings.Add("PurchaseTaxCodeFullName", string.Empty);
                 m_ConstantMappings.Add("COGSAccountFullName", string.Empty);
                 m_ConstantMappings.Add("PrefVendorFullName", string.Empty);
                 m_ConstantMappings.Add("AssetAccountFullName", string.Empty);
                 m_ConstantMappings.Add("BuildPoint", string.Empty);
                 m_ConstantMappings.Add("QuantityOnHand", string.Empty);
                 m_ConstantMappings.Add("TotalValue", string.Empty);
                 m_ConstantMappings.Add("InventoryDate", string.Empty);
                 m_ConstantMappings.Add("ItemInventoryAssemblyLineItemInventoryFullName", string.Empty);
                 m_ConstantMappings.Add("ItemInventoryAssemblyLineQuantity", string.Empty);
                 #endregion 
                 #region ConstantMappingXML Add
                 // Unlike every other m_ConstantMappingsXML block in this file, these keys keep
                 // the FullName spelling without Ref, as in ParentFullName, IncomeAccountFullName
                 // and COGSAccountFullName. All four collections therefore end this method with
                 // identical key sets.
                 m_ConstantMappingsXML.Add("Name", string.Empty);
                 m_ConstantMappingsXML.Add("IsActive", string.Empty);
                 m_ConstantMappingsXML.Add("ParentFullName", string.Empty);
                 m_ConstantMappingsXML.Add("UnitOfMeasureSetFullName", string.Empty);
                 m_ConstantMappingsXML.Add("IsTaxInclude", string.Empty);
                 m_ConstantMappingsXML.Add("SalesTaxCodeFullName", string.Empty);
                 m_ConstantMappingsXML.Add("SalesDesc", string.Empty);
                 m_ConstantMappingsXML.Add("SalesPrice", string.Empty);
                 m_ConstantMappingsXML.Add("IncomeAccountFullName", string.Empty);
                 m_ConstantMappingsXML.Add("PurchaseDesc", string.Empty);
                 m_ConstantMappingsXML.Add("PurchaseCost", string.Empty);
                 m_ConstantMappingsXML.Add("PurchaseTaxCodeFullName", string.Empty);
                 m_ConstantMappingsXML.Add("COGSAccountFullName", string.Empty);
                 m_ConstantMappingsXML.Add("PrefVendorFullName", string.Empty);
                 m_ConstantMappingsXML.Add("AssetAccountFullName", string.Empty);
                 m_ConstantMappingsXML.Add("BuildPoint", string.Empty);
                 m_ConstantMappingsXML.Add("QuantityOnHand", string.Empty);
                 m_ConstantMappingsXML.Add("TotalValue", string.Empty);
                 m_ConstantMappingsXML.Add("InventoryDate", string.Empty);
                 m_ConstantMappingsXML.Add("ItemInventoryAssemblyLineItemInventoryFullName", string.Empty);
                 m_ConstantMappingsXML.Add("ItemInventoryAssemblyLineQuantity", string.Empty);
                 #endregion

                 #region Function Mapping Add
                 // A fourth copy of the 21 keys, matching the three blocks above in spelling and
                 // order.
                 m_FunctionMappings.Add("Name", string.Empty);
                 m_FunctionMappings.Add("IsActive", string.Empty);
                 m_FunctionMappings.Add("ParentFullName", string.Empty);
                 m_FunctionMappings.Add("UnitOfMeasureSetFullName", string.Empty);
                 m_FunctionMappings.Add("IsTaxInclude", string.Empty);
                 m_FunctionMappings.Add("SalesTaxCodeFullName", string.Empty);
                 m_FunctionMappings.Add("SalesDesc", string.Empty);
                 m_FunctionMappings.Add("SalesPrice", string.Empty);
                 m_FunctionMappings.Add("IncomeAccountFullName", string.Empty);
                 m_FunctionMappings.Add("PurchaseDesc", string.Empty);
                 m_FunctionMappings.Add("PurchaseCost", string.Empty);
                 m_FunctionMappings.Add("PurchaseTaxCodeFullName", string.Empty);
                 m_FunctionMappings.Add("COGSAccountFullName", string.Empty);
                 m_FunctionMappings.Add("PrefVendorFullName", string.Empty);
                 m_FunctionMappings.Add("AssetAccountFullName", string.Empty);
                 m_FunctionMappings.Add("BuildPoint", string.Empty);
                 m_FunctionMappings.Add("QuantityOnHand", string.Empty);
                 m_FunctionMappings.Add("TotalValue", string.Empty);
                 m_FunctionMappings.Add("InventoryDate", string.Empty);
                 m_FunctionMappings.Add("ItemInventoryAssemblyLineItemInventoryFullName", string.Empty);
                 m_FunctionMappings.Add("ItemInventoryAssemblyLineQuantity", string.Empty);
                 #endregion
        }
    }
}

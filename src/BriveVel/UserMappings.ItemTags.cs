/*
 * Partial methods of UserMappings that seed four keyed collections (m_Mappings,
 * m_ConstantMappings, m_ConstantMappingsXML and m_FunctionMappings) with the field names for one
 * kind of item, each key starting with string.Empty as its value. Each method covers one item
 * kind: inventory, group, fixed asset or discount. Within a method, m_Mappings, m_ConstantMappings
 * and m_FunctionMappings get the same keys in the same order. m_ConstantMappingsXML gets the same
 * list, except that every key ending in "FullName" is written with "Ref" before that suffix. Every
 * method adds "Name" and "IsActive", so with a Dictionary or Hashtable, running two of them
 * against the same collections would make Add throw on the repeated key.
 */
namespace BriveVel
{
    public partial class UserMappings
    {
        /// <summary>
        /// Adds the 20 inventory-item fields to each of the four collections, 80 Add calls in all.
        /// Keys are not checked first, so each collection must not already hold any of these names
        /// when this runs.
        /// </summary>
        private void addItemInventoryTag()
        {
            // The key list here is repeated word for word in m_ConstantMappings and
            // m_FunctionMappings below, so a field added or renamed here needs the same change in
            // those two blocks.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);
            m_Mappings.Add("ManufacturerPartNumber", string.Empty);
            m_Mappings.Add("UnitOfMeasureSetFullName", string.Empty);
            m_Mappings.Add("IsTaxInclude", string.Empty);
            m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("SalesDesc", string.Empty);
            m_Mappings.Add("SalesPrice", string.Empty);
            m_Mappings.Add("IncomeAccountFullName", string.Empty);
            m_Mappings.Add("PurchaseDesc", string.Empty);
            m_Mappings.Add("PurchaseCost", string.Empty);
            m_Mappings.Add("PurchaseTaxCodeFullName", string.Empty);
            m_Mappings.Add("COGSAccountFullName", string.Empty);
            m_Mappings.Add("PrefVendorFullName", string.Empty);
            m_Mappings.Add("AssetAccountFullName", string.Empty);
            m_Mappings.Add("ReorderPoint", string.Empty);
            // "QuantityOnHead" is spelled the same way in all four collections, so a lookup by
            // this key has to use this exact spelling.
            m_Mappings.Add("QuantityOnHead", string.Empty);
            m_Mappings.Add("TotalValue", string.Empty);
            m_Mappings.Add("InventoryDate", string.Empty);

            // The same 20 keys as m_Mappings in the same order. A key that is missing here but
            // present there would leave the two collections out of step for that field.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);
            m_ConstantMappings.Add("ManufacturerPartNumber", string.Empty);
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
            m_ConstantMappings.Add("ReorderPoint", string.Empty);
            m_ConstantMappings.Add("QuantityOnHead", string.Empty);
            m_ConstantMappings.Add("TotalValue", string.Empty);
            m_ConstantMappings.Add("InventoryDate", string.Empty);

            // Eight of the 20 keys gain "Ref" before "FullName" in this collection. For example,
            // ParentFullName becomes ParentRefFullName and COGSAccountFullName becomes
            // COGSAccountRefFullName. The other twelve, such as SalesPrice and ReorderPoint, keep
            // the same spelling as in the other collections.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ManufacturerPartNumber", string.Empty);
            m_ConstantMappingsXML.Add("UnitOfMeasureSetRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxInclude", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesPrice", string.Empty);
            // IncomeAccountRefFullName pairs with IncomeAccountFullName in the other three
            // collections. Only the "Ref" insertion differs, so a name mapped between the two sets
            // can be matched by that rule.
            m_ConstantMappingsXML.Add("IncomeAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseDesc", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseCost", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("COGSAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("PrefVendorRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("AssetAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ReorderPoint", string.Empty);
            m_ConstantMappingsXML.Add("QuantityOnHead", string.Empty);
            m_ConstantMappingsXML.Add("TotalValue", string.Empty);
            m_ConstantMappingsXML.Add("InventoryDate", string.Empty);

            // m_FunctionMappings takes the plain spellings again, without "Ref", matching
            // m_Mappings key for key.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);
            m_FunctionMappings.Add("ManufacturerPartNumber", string.Empty);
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
            m_FunctionMappings.Add("ReorderPoint", string.Empty);
            m_FunctionMappings.Add("QuantityOnHead", string.Empty);
            m_FunctionMappings.Add("TotalValue", string.Empty);
            m_FunctionMappings.Add("InventoryDate", string.Empty);


        }


        /// <summary>
        /// Adds the 8 group-item fields to each collection, 32 Add calls in all. "Name" and
        /// "IsActive" here are the same keys the other three methods add.
        /// </summary>
        private void addItemGroupTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ItemDesc", string.Empty);
            m_Mappings.Add("UnitOfMeasureSetFullName", string.Empty);
            m_Mappings.Add("IsPrintItemsInGroup", string.Empty);
            // ItemGroupLineItemFullName, ItemGroupLineQuantity and ItemGroupLineUnitOfMeasure are
            // flat keys with an ItemGroupLine prefix, not nested entries. Each is one entry like
            // any other.
            m_Mappings.Add("ItemGroupLineItemFullName", string.Empty);
            m_Mappings.Add("ItemGroupLineQuantity", string.Empty);
            m_Mappings.Add("ItemGroupLineUnitOfMeasure", string.Empty);




            // The same 8 keys as m_Mappings in the same order. Changing the group field list means
            // editing this block, the one above and the two below.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ItemDesc", string.Empty);
            m_ConstantMappings.Add("UnitOfMeasureSetFullName", string.Empty);
            m_ConstantMappings.Add("IsPrintItemsInGroup", string.Empty);
            m_ConstantMappings.Add("ItemGroupLineItemFullName", string.Empty);
            m_ConstantMappings.Add("ItemGroupLineQuantity", string.Empty);
            m_ConstantMappings.Add("ItemGroupLineUnitOfMeasure", string.Empty);


            // Two keys take "Ref" here: UnitOfMeasureSetRefFullName and
            // ItemGroupLineItemRefFullName. ItemGroupLineUnitOfMeasure does not end in "FullName",
            // so it is left unchanged.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ItemDesc", string.Empty);
            m_ConstantMappingsXML.Add("UnitOfMeasureSetRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("IsPrintItemsInGroup", string.Empty);
            m_ConstantMappingsXML.Add("ItemGroupLineItemRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemGroupLineQuantity", string.Empty);
            m_ConstantMappingsXML.Add("ItemGroupLineUnitOfMeasure", string.Empty);



            // Matches m_Mappings exactly, using the non-Ref spellings for both FullName keys.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ItemDesc", string.Empty);
            m_FunctionMappings.Add("UnitOfMeasureSetFullName", string.Empty);
            m_FunctionMappings.Add("IsPrintItemsInGroup", string.Empty);
            m_FunctionMappings.Add("ItemGroupLineItemFullName", string.Empty);
            m_FunctionMappings.Add("ItemGroupLineQuantity", string.Empty);
            m_FunctionMappings.Add("ItemGroupLineUnitOfMeasure", string.Empty);





        }


        /// <summary>
        /// Adds the 22 fixed-asset fields to each collection, 88 Add calls in all. It is the
        /// longest of the four key lists.
        /// </summary>
        private void addItemFixedAssetTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("AcquiredAs", string.Empty);
            m_Mappings.Add("PurchaseDesc", string.Empty);
            m_Mappings.Add("PurchaseDate", string.Empty);
            m_Mappings.Add("PurchaseCost", string.Empty);
            // VendorOrPayeeName ends in "Name", not "FullName". It therefore keeps the same
            // spelling in all four collections, including m_ConstantMappingsXML.
            m_Mappings.Add("VendorOrPayeeName", string.Empty);
            m_Mappings.Add("AssetAccountFullName", string.Empty);
            // The four FixedAssetSalesInfo keys are flat names with a shared prefix. Each one is
            // added on its own, so removing one prefix field means removing it from all four
            // blocks.
            m_Mappings.Add("FixedAssetSalesInfoSalesDesc", string.Empty);
            m_Mappings.Add("FixedAssetSalesInfoSalesDate", string.Empty);
            m_Mappings.Add("FixedAssetSalesInfoSalesPrice", string.Empty);
            m_Mappings.Add("FixedAssetSalesInfoSalesExpense", string.Empty);
            m_Mappings.Add("AssetDesc", string.Empty);
            m_Mappings.Add("Location", string.Empty);
            m_Mappings.Add("PONumber", string.Empty);
            m_Mappings.Add("SerialNumber", string.Empty);
            m_Mappings.Add("WarrantyExpDate", string.Empty);
            m_Mappings.Add("Notes", string.Empty);
            m_Mappings.Add("AssetNumber", string.Empty);
            m_Mappings.Add("CostBasis", string.Empty);
            m_Mappings.Add("YearEndAccumulatedDepreciation", string.Empty);
            m_Mappings.Add("YearEndBookValue", string.Empty);


            // The same 22 keys as m_Mappings in the same order.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("AcquiredAs", string.Empty);
            m_ConstantMappings.Add("PurchaseDesc", string.Empty);
            m_ConstantMappings.Add("PurchaseDate", string.Empty);
            m_ConstantMappings.Add("PurchaseCost", string.Empty);
            m_ConstantMappings.Add("VendorOrPayeeName", string.Empty);
            m_ConstantMappings.Add("AssetAccountFullName", string.Empty);
            m_ConstantMappings.Add("FixedAssetSalesInfoSalesDesc", string.Empty);
            m_ConstantMappings.Add("FixedAssetSalesInfoSalesDate", string.Empty);
            m_ConstantMappings.Add("FixedAssetSalesInfoSalesPrice", string.Empty);
            m_ConstantMappings.Add("FixedAssetSalesInfoSalesExpense", string.Empty);
            m_ConstantMappings.Add("AssetDesc", string.Empty);
            m_ConstantMappings.Add("Location", string.Empty);
            m_ConstantMappings.Add("PONumber", string.Empty);
            m_ConstantMappings.Add("SerialNumber", string.Empty);
            m_ConstantMappings.Add("WarrantyExpDate", string.Empty);
            m_ConstantMappings.Add("Notes", string.Empty);
            m_ConstantMappings.Add("AssetNumber", string.Empty);
            m_ConstantMappings.Add("CostBasis", string.Empty);
            m_ConstantMappings.Add("YearEndAccumulatedDepreciation", string.Empty);
            m_ConstantMappings.Add("YearEndBookValue", string.Empty);

            // Among these 22 keys, only AssetAccountFullName ends in "FullName". That makes
            // AssetAccountRefFullName the only key in this block that differs from the other three
            // collections.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("AcquiredAs", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseDesc", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseDate", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseCost", string.Empty);
            m_ConstantMappingsXML.Add("VendorOrPayeeName", string.Empty);
            m_ConstantMappingsXML.Add("AssetAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("FixedAssetSalesInfoSalesDesc", string.Empty);
            m_ConstantMappingsXML.Add("FixedAssetSalesInfoSalesDate", string.Empty);
            m_ConstantMappingsXML.Add("FixedAssetSalesInfoSalesPrice", string.Empty);
            m_ConstantMappingsXML.Add("FixedAssetSalesInfoSalesExpense", string.Empty);
            m_ConstantMappingsXML.Add("AssetDesc", string.Empty);
            m_ConstantMappingsXML.Add("Location", string.Empty);
            m_ConstantMappingsXML.Add("PONumber", string.Empty);
            m_ConstantMappingsXML.Add("SerialNumber", string.Empty);
            m_ConstantMappingsXML.Add("WarrantyExpDate", string.Empty);
            m_ConstantMappingsXML.Add("Notes", string.Empty);
            m_ConstantMappingsXML.Add("AssetNumber", string.Empty);
            m_ConstantMappingsXML.Add("CostBasis", string.Empty);
            m_ConstantMappingsXML.Add("YearEndAccumulatedDepreciation", string.Empty);
            m_ConstantMappingsXML.Add("YearEndBookValue", string.Empty);


            // Matches m_Mappings exactly, with AssetAccountFullName in its plain form.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("AcquiredAs", string.Empty);
            m_FunctionMappings.Add("PurchaseDesc", string.Empty);
            m_FunctionMappings.Add("PurchaseDate", string.Empty);
            m_FunctionMappings.Add("PurchaseCost", string.Empty);
            m_FunctionMappings.Add("VendorOrPayeeName", string.Empty);
            m_FunctionMappings.Add("AssetAccountFullName", string.Empty);
            m_FunctionMappings.Add("FixedAssetSalesInfoSalesDesc", string.Empty);
            m_FunctionMappings.Add("FixedAssetSalesInfoSalesDate", string.Empty);
            m_FunctionMappings.Add("FixedAssetSalesInfoSalesPrice", string.Empty);
            m_FunctionMappings.Add("FixedAssetSalesInfoSalesExpense", string.Empty);
            m_FunctionMappings.Add("AssetDesc", string.Empty);
            m_FunctionMappings.Add("Location", string.Empty);
            m_FunctionMappings.Add("PONumber", string.Empty);
            m_FunctionMappings.Add("SerialNumber", string.Empty);
            m_FunctionMappings.Add("WarrantyExpDate", string.Empty);
            m_FunctionMappings.Add("Notes", string.Empty);
            m_FunctionMappings.Add("AssetNumber", string.Empty);
            m_FunctionMappings.Add("CostBasis", string.Empty);
            m_FunctionMappings.Add("YearEndAccumulatedDepreciation", string.Empty);
            m_FunctionMappings.Add("YearEndBookValue", string.Empty);


        }

        /// <summary>
        /// Adds the 8 discount-item fields to each collection, 32 Add calls in all. ParentFullName
        /// and SalesTaxCodeFullName are the same keys the inventory method adds.
        /// </summary>
        private void addItemDiscountTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);
            m_Mappings.Add("ItemDesc", string.Empty);
            m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
            // DiscountRate and DiscountRatePercent are two separate keys. Each collection gets
            // both entries, and both start with string.Empty.
            m_Mappings.Add("DiscountRate", string.Empty);
            m_Mappings.Add("DiscountRatePercent", string.Empty);
            m_Mappings.Add("AccountFullName", string.Empty);


            // The same 8 keys as m_Mappings in the same order.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);
            m_ConstantMappings.Add("ItemDesc", string.Empty);
            m_ConstantMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("DiscountRate", string.Empty);
            m_ConstantMappings.Add("DiscountRatePercent", string.Empty);
            m_ConstantMappings.Add("AccountFullName", string.Empty);

            // Three keys gain "Ref" here: ParentRefFullName, SalesTaxCodeRefFullName and
            // AccountRefFullName. The other five, including both discount-rate keys, keep the same
            // spelling as in the other collections.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("DiscountRate", string.Empty);
            m_ConstantMappingsXML.Add("DiscountRatePercent", string.Empty);
            m_ConstantMappingsXML.Add("AccountRefFullName", string.Empty);




            // Matches m_Mappings key for key, using the non-Ref spellings of the three FullName
            // fields.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);
            m_FunctionMappings.Add("ItemDesc", string.Empty);
            m_FunctionMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("DiscountRate", string.Empty);
            m_FunctionMappings.Add("DiscountRatePercent", string.Empty);
            m_FunctionMappings.Add("AccountFullName", string.Empty);


        }
    }
}

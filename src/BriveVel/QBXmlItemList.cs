/*
 * Gathers in one enum the record elements of many item kinds (service, non-inventory, other
 * charge, inventory, assembly, fixed asset, subtotal, discount, payment, sales tax and sales tax
 * group) along with the names of fields and blocks found inside those records.
 */
namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBXmlItemList
    {
        /// <summary>
        /// Members take implicit values counting from 0 in declaration order, so inserting a member
        /// shifts the number of every member after it.
        /// </summary>
        ItemServiceRet,
        FullName,
        SalesAndPurchase,
        SalesDesc,
        SalesPrice,
        PurchaseDesc,
        UnitOfMeasureSetRef,
        DataExtRet,
        ItemNonInventoryRet,
        ItemOtherChargeRet,
        ItemInventoryRet,
        ItemInventoryAssemblyRet,
        ItemFixedAssetRet,
        Name,
        FixedAssetSalesInfo,
        ItemSubtotalRet,
        ItemDiscountRet,
        ItemPaymentRet,
        ItemSalesTaxRet,
        ItemSalesTaxGroupRet,
        ListID,
        TimeCreated,
        TimeModified,
        IsActive,
        ParentRef,
        Sublevel,
        ManufacturerPartNumber,
        SalesTaxCodeRef,
        IncomeAccountRef,
        PurchaseCost,
        COGSAccountRef,
        PrefVendorRef,
        AssetAccountRef,
        ReorderPoint,
        QuantityOnHand,
        AverageCost,
        QuantityOnOrder,
        QuantityOnSalesOrder
    }
}

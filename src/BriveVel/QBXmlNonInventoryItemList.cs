namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBXmlNonInventoryItemList
    {
        ItemNonInventoryRet,
        Name,
        ListID,
        TimeCreated,
        TimeModified,
        FullName,
        ParentRef,
        Sublevel,
        ManufacturerPartNumber,
        UnitOfMeasureSetRef,
        SalesTaxCodeRef,
        SalesOrPurchase,
        Desc,
        Price,
        AccountRef,
        SalesAndPurchase,
        SalesDesc,
        SalesPrice,
        IncomeAccountRef,
        PurchaseDesc,
        PurchaseCost,
        ExpenseAccountRef,
        PrefVendorRef
    }
}

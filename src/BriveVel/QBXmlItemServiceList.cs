namespace BriveVel
{
    /// <summary>
    /// qbXML element names that the export collections look for; each member is spelled as its element.
    /// </summary>
    public enum QBXmlItemServiceList
    {
        ItemServiceRet,
        Name,
        ListID,
        TimeCreated,
        TimeModified,
        FullName,
        ParentRef,
        Sublevel,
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
        PurchaseTaxCodeRef,
        ExpenseAccountRef,
        PrefVendorRef
    }
}

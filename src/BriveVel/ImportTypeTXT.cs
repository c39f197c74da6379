namespace BriveVel
{
    /// <summary>
    /// The QuickBooks record types offered for spreadsheet and text files, the ones the mapping
    /// screen saves per type. Each member has the value of its ImportType namesake, so the selected
    /// item is read back as an ImportType.
    /// </summary>
    public enum ImportTypeTXT
    {
        Journal = ImportType.Journal,
        Estimate = ImportType.Estimate,
        Customer = ImportType.Customer,
        Vendor = ImportType.Vendor,
        Employee = ImportType.Employee,
        ItemDiscount = ImportType.ItemDiscount,
        ItemFixedAsset = ImportType.ItemFixedAsset,
        ItemGroup = ImportType.ItemGroup,
        ItemInventory = ImportType.ItemInventory,
        ItemInventoryAssembly = ImportType.ItemInventoryAssembly,
        ItemNonInventory = ImportType.ItemNonInventory,
        ItemOtherCharge = ImportType.ItemOtherCharge,
        ItemPayment = ImportType.ItemPayment,
        ItemReceipt = ImportType.ItemReceipt,
        ItemSalesTax = ImportType.ItemSalesTax,
        ItemSalesTaxGroup = ImportType.ItemSalesTaxGroup,
        ItemService = ImportType.ItemService,
        ItemSubtotal = ImportType.ItemSubtotal,
        Invoice = ImportType.Invoice,
        SalesOrder = ImportType.SalesOrder,
        SalesReceipt = ImportType.SalesReceipt,
        Bill = ImportType.Bill,
        VendorCredits = ImportType.VendorCredits,
        TimeTracking = ImportType.TimeTracking,
        CreditMemo = ImportType.CreditMemo,
        Deposit = ImportType.Deposit,
        Check = ImportType.Check,
        CreditCardCharge = ImportType.CreditCardCharge,
        CreditCardCredit = ImportType.CreditCardCredit,
        ReceivePayment = ImportType.ReceivePayment,
        BillPaymentCreditCard = ImportType.BillPaymentCreditCard,
        BillPaymentCheck = ImportType.BillPaymentCheck,
        PriceLevel = ImportType.PriceLevel,
        InventoryAdjustment = ImportType.InventoryAdjustment,
        PurchaseOrder = ImportType.PurchaseOrder,
        TransferInventory = ImportType.TransferInventory,
        CustomFieldList = ImportType.CustomFieldList
    }
}

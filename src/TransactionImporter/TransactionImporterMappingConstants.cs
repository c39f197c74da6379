/*
 * Holds one string constant per invoice mapping field, and each constant's value is exactly its
 * own identifier, so nameof on a constant gives the same text as its value. In a switch on a field
 * name the match is ordinal and case-sensitive: "memo" selects no case, and only "Memo" does.
 * Because these are const, their values are copied into calling code at compile time, so a changed
 * value reaches another assembly only after that assembly is rebuilt.
 */
namespace TransactionImporter
{
    /// <summary>
    /// Grid field names of the invoice mapping that the mapping form tests in its switch
    /// statements; each constant holds its own name, the text of column 0 of its grid row.
    /// </summary>
    public static class TransactionImporterMappingConstants
    {
        /// <summary>
        /// Names are kept in ordinal order, where capitals sort before lowercase letters, which is
        /// why FOB precedes Fax and PONumber precedes Phone. Two constants with equal values used
        /// as case labels of one switch would fail to compile, and this order makes such a
        /// duplicate easy to spot.
        /// </summary>
        public const string AccountRef = "AccountRef";
        public const string Amount = "Amount";
        /// <summary>
        /// Every Bill constant has a Ship constant with the same suffix, from ShipAddr1 on. The
        /// Ship group also has ShipDate and ShipMethodRefFullName, which have no Bill counterpart.
        /// </summary>
        public const string BillAddr1 = "BillAddr1";
        public const string BillAddr2 = "BillAddr2";
        public const string BillAddr3 = "BillAddr3";
        public const string BillAddr4 = "BillAddr4";
        public const string BillAddr5 = "BillAddr5";
        public const string BillCity = "BillCity";
        public const string BillCountry = "BillCountry";
        public const string BillNote = "BillNote";
        public const string BillPostalCode = "BillPostalCode";
        public const string BillState = "BillState";
        public const string ClassRefFullName = "ClassRefFullName";
        public const string CustomerMsgRefFullName = "CustomerMsgRefFullName";
        public const string CustomerRefFullName = "CustomerRefFullName";
        public const string CustomerSalesTaxCodeRefFullName = "CustomerSalesTaxCodeRefFullName";
        public const string Description = "Description";
        public const string DueDate = "DueDate";
        public const string Email = "Email";
        public const string ExchangeRate = "ExchangeRate";
        public const string FOB = "FOB";
        public const string Fax = "Fax";
        public const string InventorySiteRefFullName = "InventorySiteRefFullName";
        public const string InvoiceLineClassFullName = "InvoiceLineClassFullName";
        public const string InvoiceRefNumber = "InvoiceRefNumber";
        public const string IsFinanceCharge = "IsFinanceCharge";
        public const string IsPending = "IsPending";
        public const string IsTaxIncluded = "IsTaxIncluded";
        public const string IsToBeEmailed = "IsToBeEmailed";
        public const string IsToBePrinted = "IsToBePrinted";
        public const string ItemGroupFullName = "ItemGroupFullName";
        public const string ItemGroupQuantity = "ItemGroupQuantity";
        public const string ItemGroupUOM = "ItemGroupUOM";
        public const string ItemRefFullName = "ItemRefFullName";
        public const string ItemSalesTaxRefFullName = "ItemSalesTaxRefFullName";
        public const string Memo = "Memo";
        /// <summary>
        /// Other, Other1 and Other2 are separate names: a case label for Other matches only that
        /// exact text, never Other1 or Other2.
        /// </summary>
        public const string Other = "Other";
        public const string Other1 = "Other1";
        public const string Other2 = "Other2";
        public const string PONumber = "PONumber";
        public const string Phone = "Phone";
        public const string Quantity = "Quantity";
        public const string Rate = "Rate";
        public const string SalesRepRefFullName = "SalesRepRefFullName";
        public const string SalesTaxCodeRefFullName = "SalesTaxCodeRefFullName";
        public const string ServiceDate = "ServiceDate";
        public const string ShipAddr1 = "ShipAddr1";
        public const string ShipAddr2 = "ShipAddr2";
        public const string ShipAddr3 = "ShipAddr3";
        public const string ShipAddr4 = "ShipAddr4";
        public const string ShipAddr5 = "ShipAddr5";
        public const string ShipCity = "ShipCity";
        public const string ShipCountry = "ShipCountry";
        public const string ShipDate = "ShipDate";
        public const string ShipMethodRefFullName = "ShipMethodRefFullName";
        public const string ShipNote = "ShipNote";
        public const string ShipPostalCode = "ShipPostalCode";
        public const string ShipState = "ShipState";
        public const string TemplateRefFullName = "TemplateRefFullName";
        public const string TermsRefFullName = "TermsRefFullName";
        public const string TxnDate = "TxnDate";
        /// <summary>
        /// TxnID and TxnLineID share the Txn prefix with TxnDate, yet each is matched as a whole
        /// string, so one never selects another.
        /// </summary>
        public const string TxnID = "TxnID";
        public const string TxnLineID = "TxnLineID";
        public const string UnitOfMeasure = "UnitOfMeasure";
    }
}

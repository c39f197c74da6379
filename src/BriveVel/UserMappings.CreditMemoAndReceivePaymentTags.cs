/*
 * Fills the class's four mapping collections with field keys for two transaction kinds: credit
 * memos and received payments. Each method adds one list of field keys to m_Mappings,
 * m_ConstantMappings and m_FunctionMappings, and a parallel list to m_ConstantMappingsXML. The XML
 * list mostly joins parent and child names, such as BillAddressAddr1 or AppliedToTxnAddTxnID.
 * Every key starts with string.Empty, so no field holds a value until other code sets one. The
 * collections are fields shared with the rest of the partial class, and neither method clears them
 * before adding.
 */
using Microsoft.Win32;
using System.Windows.Forms;
namespace BriveVel
{
    public partial class UserMappings
    {
        #region Private Method
        //2013/03/23 - add member to support credit memo
        private void addCreditMemo()
        {
            // Credit memo fields are added as header fields first, then line fields, then the
            // Freight, Insurance and Discount trio. This block order is the same in all four sets,
            // so the sets can be compared field by field. m_Mappings gets 35 keys here directly,
            // plus whatever AddressTag adds. m_ConstantMappings, m_ConstantMappingsXML and
            // m_FunctionMappings each get 58 keys written inline.
            m_Mappings.Add("CustomerRefFullName", string.Empty);
            m_Mappings.Add("ClassRefFullName", string.Empty);
            m_Mappings.Add("ARAccountRefFullName", string.Empty);
            m_Mappings.Add("TemplateRefFullName", string.Empty);
            m_Mappings.Add("TxnDate", string.Empty);
            // Credit memo numbering uses the key CreditMemoRefNumber in the three plain sets,
            // while the XML set uses the shorter RefNumber for the same position. The
            // receive-payment method uses RefNumber everywhere.
            m_Mappings.Add("CreditMemoRefNumber", string.Empty);
            // Only m_Mappings calls AddressTag here. It sits where the other three sets list their
            // 23 bill, ship, phone, fax and email keys inline. Check AddressTag before assuming
            // the same keys reach m_Mappings.
            AddressTag();
            m_Mappings.Add("IsPending", string.Empty);
            m_Mappings.Add("PONumber", string.Empty);
            m_Mappings.Add("TermsRefFullName", string.Empty);
            m_Mappings.Add("DueDate", string.Empty);
            m_Mappings.Add("SalesRepRefFullName", string.Empty);
            m_Mappings.Add("FOB", string.Empty);
            m_Mappings.Add("ShipDate", string.Empty);
            m_Mappings.Add("ShipMethodRefFullName", string.Empty);
            m_Mappings.Add("ItemSalesTaxRefFullName", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("CustomerMsgRefFullName", string.Empty);
            m_Mappings.Add("IsToBePrinted", string.Empty);
            m_Mappings.Add("IsToBeEmailed", string.Empty);
            m_Mappings.Add("IsTaxIncluded", string.Empty);
            m_Mappings.Add("CustomerSalesTaxCodeRefFullName", string.Empty);
            m_Mappings.Add("Other1", string.Empty);
            m_Mappings.Add("Other2", string.Empty);
            // ExchangeRate closes the header block. The next group describes a single line item,
            // and the XML set gives those keys the CreditMemoLineAdd prefix.
            m_Mappings.Add("ExchangeRate", string.Empty);

            // These eight line keys share their names with m_ConstantMappings and
            // m_FunctionMappings. A key added to one set without the others breaks that one-to-one
            // match.
            m_Mappings.Add("ItemRefFullName", string.Empty);
            m_Mappings.Add("Description", string.Empty);
            m_Mappings.Add("Quantity", string.Empty);
            m_Mappings.Add("UnitOfMeasure", string.Empty);
            m_Mappings.Add("Rate", string.Empty);
            m_Mappings.Add("Amount", string.Empty);
            m_Mappings.Add("InventorySiteRefFullName", string.Empty);
            m_Mappings.Add("SalesTaxCodeRefFullName", string.Empty);

            // Freight, Insurance and Discount keep the same names in all four sets, unlike the
            // line keys just above them.
            m_Mappings.Add("Freight", string.Empty);
            m_Mappings.Add("Insurance", string.Empty);
            m_Mappings.Add("Discount", string.Empty);

            // The constant set repeats the m_Mappings names and order, so a field has the same key
            // whichever set is read. A new credit memo field needs an entry here as well as in the
            // other three lists.
            m_ConstantMappings.Add("CustomerRefFullName", string.Empty);
            m_ConstantMappings.Add("ClassRefFullName", string.Empty);
            m_ConstantMappings.Add("ARAccountRefFullName", string.Empty);
            m_ConstantMappings.Add("TemplateRefFullName", string.Empty);
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("CreditMemoRefNumber", string.Empty);
            // The address keys are written out here rather than through AddressTag. Running from
            // BillAddr1 through ShipNote, they account for the gap between 35 and 58 keys.
            m_ConstantMappings.Add("BillAddr1", string.Empty);
            m_ConstantMappings.Add("BillAddr2", string.Empty);
            m_ConstantMappings.Add("BillAddr3", string.Empty);
            m_ConstantMappings.Add("BillAddr4", string.Empty);
            m_ConstantMappings.Add("BillAddr5", string.Empty);
            m_ConstantMappings.Add("BillCity", string.Empty);
            m_ConstantMappings.Add("BillState", string.Empty);
            m_ConstantMappings.Add("BillPostalCode", string.Empty);
            m_ConstantMappings.Add("BillCountry", string.Empty);
            m_ConstantMappings.Add("BillNote", string.Empty);
            m_ConstantMappings.Add("Phone", string.Empty);
            m_ConstantMappings.Add("Fax", string.Empty);
            m_ConstantMappings.Add("Email", string.Empty);
            m_ConstantMappings.Add("ShipAddr1", string.Empty);
            m_ConstantMappings.Add("ShipAddr2", string.Empty);
            m_ConstantMappings.Add("ShipAddr3", string.Empty);
            m_ConstantMappings.Add("ShipAddr4", string.Empty);
            m_ConstantMappings.Add("ShipAddr5", string.Empty);
            m_ConstantMappings.Add("ShipCity", string.Empty);
            m_ConstantMappings.Add("ShipState", string.Empty);
            m_ConstantMappings.Add("ShipPostalCode", string.Empty);
            m_ConstantMappings.Add("ShipCountry", string.Empty);
            m_ConstantMappings.Add("ShipNote", string.Empty);
            m_ConstantMappings.Add("IsPending", string.Empty);
            m_ConstantMappings.Add("PONumber", string.Empty);
            m_ConstantMappings.Add("TermsRefFullName", string.Empty);
            m_ConstantMappings.Add("DueDate", string.Empty);
            m_ConstantMappings.Add("SalesRepRefFullName", string.Empty);
            m_ConstantMappings.Add("FOB", string.Empty);
            m_ConstantMappings.Add("ShipDate", string.Empty);
            m_ConstantMappings.Add("ShipMethodRefFullName", string.Empty);
            m_ConstantMappings.Add("ItemSalesTaxRefFullName", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("CustomerMsgRefFullName", string.Empty);
            m_ConstantMappings.Add("IsToBePrinted", string.Empty);
            m_ConstantMappings.Add("IsToBeEmailed", string.Empty);
            m_ConstantMappings.Add("IsTaxIncluded", string.Empty);
            m_ConstantMappings.Add("CustomerSalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappings.Add("Other1", string.Empty);
            m_ConstantMappings.Add("Other2", string.Empty);
            m_ConstantMappings.Add("ExchangeRate", string.Empty);

            m_ConstantMappings.Add("ItemRefFullName", string.Empty);
            m_ConstantMappings.Add("Description", string.Empty);
            m_ConstantMappings.Add("Quantity", string.Empty);
            m_ConstantMappings.Add("UnitOfMeasure", string.Empty);
            m_ConstantMappings.Add("Rate", string.Empty);
            m_ConstantMappings.Add("Amount", string.Empty);
            m_ConstantMappings.Add("InventorySiteRefFullName", string.Empty);
            m_ConstantMappings.Add("SalesTaxCodeRefFullName", string.Empty);

            m_ConstantMappings.Add("Freight", string.Empty);
            m_ConstantMappings.Add("Insurance", string.Empty);
            m_ConstantMappings.Add("Discount", string.Empty);

            // The XML set follows a different naming scheme for some fields. Examples are
            // CreditMemoRefNumber becoming RefNumber, BillAddr1 becoming BillAddressAddr1, and
            // Description becoming CreditMemoLineAddDesc. A lookup with a name taken from the
            // other three sets finds nothing here for those fields, although shared names such as
            // Memo or Freight still match.
            m_ConstantMappingsXML.Add("CustomerRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ARAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TemplateRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            // Bill and ship address keys here insert the word Address between the prefix and the
            // part name. For example, BillCity in the other sets is BillAddressCity here.
            m_ConstantMappingsXML.Add("BillAddressAddr1", string.Empty);
            m_ConstantMappingsXML.Add("BillAddressAddr2", string.Empty);
            m_ConstantMappingsXML.Add("BillAddressAddr3", string.Empty);
            m_ConstantMappingsXML.Add("BillAddressAddr4", string.Empty);
            m_ConstantMappingsXML.Add("BillAddressAddr5", string.Empty);
            m_ConstantMappingsXML.Add("BillAddressCity", string.Empty);
            m_ConstantMappingsXML.Add("BillAddressState", string.Empty);
            m_ConstantMappingsXML.Add("BillAddressPostalCode", string.Empty);
            m_ConstantMappingsXML.Add("BillAddressCountry", string.Empty);
            m_ConstantMappingsXML.Add("BillAddressNote", string.Empty);
            m_ConstantMappingsXML.Add("Phone", string.Empty);
            m_ConstantMappingsXML.Add("Fax", string.Empty);
            m_ConstantMappingsXML.Add("Email", string.Empty);
            m_ConstantMappingsXML.Add("ShipAddressAddr1", string.Empty);
            m_ConstantMappingsXML.Add("ShipAddressAddr2", string.Empty);
            m_ConstantMappingsXML.Add("ShipAddressAddr3", string.Empty);
            m_ConstantMappingsXML.Add("ShipAddressAddr4", string.Empty);
            m_ConstantMappingsXML.Add("ShipAddressAddr5", string.Empty);
            m_ConstantMappingsXML.Add("ShipAddressCity", string.Empty);
            m_ConstantMappingsXML.Add("ShipAddressState", string.Empty);
            m_ConstantMappingsXML.Add("ShipAddressPostalCode", string.Empty);
            m_ConstantMappingsXML.Add("ShipAddressCountry", string.Empty);
            m_ConstantMappingsXML.Add("ShipAddressNote", string.Empty);
            m_ConstantMappingsXML.Add("IsPending", string.Empty);
            m_ConstantMappingsXML.Add("PONumber", string.Empty);
            m_ConstantMappingsXML.Add("TermsRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("DueDate", string.Empty);
            m_ConstantMappingsXML.Add("SalesRepRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("FOB", string.Empty);
            m_ConstantMappingsXML.Add("ShipDate", string.Empty);
            m_ConstantMappingsXML.Add("ShipMethodRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemSalesTaxRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("Memo", string.Empty);
            m_ConstantMappingsXML.Add("CustomerMsgRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("IsToBePrinted", string.Empty);
            m_ConstantMappingsXML.Add("IsToBeEmailed", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxIncluded", string.Empty);
            m_ConstantMappingsXML.Add("CustomerSalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("Other1", string.Empty);
            m_ConstantMappingsXML.Add("Other2", string.Empty);
            m_ConstantMappingsXML.Add("ExchangeRate", string.Empty);

            // The eight line keys take the prefix CreditMemoLineAdd in front of the plain name.
            // For example, Quantity becomes CreditMemoLineAddQuantity and Rate becomes
            // CreditMemoLineAddRate. The description is the exception shown on the next line.
            m_ConstantMappingsXML.Add("CreditMemoLineAddItemRefFullName", string.Empty);
            // This key is shortened to Desc, so Description in the other sets pairs with
            // CreditMemoLineAddDesc here, not CreditMemoLineAddDescription.
            m_ConstantMappingsXML.Add("CreditMemoLineAddDesc", string.Empty);
            m_ConstantMappingsXML.Add("CreditMemoLineAddQuantity", string.Empty);
            m_ConstantMappingsXML.Add("CreditMemoLineAddUnitOfMeasure", string.Empty);
            m_ConstantMappingsXML.Add("CreditMemoLineAddRate", string.Empty);
            m_ConstantMappingsXML.Add("CreditMemoLineAddAmount", string.Empty);
            m_ConstantMappingsXML.Add("CreditMemoLineAddInventorySiteRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("CreditMemoLineAddSalesTaxCodeRefFullName", string.Empty);

            m_ConstantMappingsXML.Add("Freight", string.Empty);
            m_ConstantMappingsXML.Add("Insurance", string.Empty);
            m_ConstantMappingsXML.Add("Discount", string.Empty);

            // The function set repeats the constant set key for key, all 58 names in the same
            // order. Keeping these two lists identical lets a field be looked up by the same name
            // in either.
            m_FunctionMappings.Add("CustomerRefFullName", string.Empty);
            m_FunctionMappings.Add("ClassRefFullName", string.Empty);
            m_FunctionMappings.Add("ARAccountRefFullName", string.Empty);
            m_FunctionMappings.Add("TemplateRefFullName", string.Empty);
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("CreditMemoRefNumber", string.Empty);
            m_FunctionMappings.Add("BillAddr1", string.Empty);
            m_FunctionMappings.Add("BillAddr2", string.Empty);
            m_FunctionMappings.Add("BillAddr3", string.Empty);
            m_FunctionMappings.Add("BillAddr4", string.Empty);
            m_FunctionMappings.Add("BillAddr5", string.Empty);
            m_FunctionMappings.Add("BillCity", string.Empty);
            m_FunctionMappings.Add("BillState", string.Empty);
            m_FunctionMappings.Add("BillPostalCode", string.Empty);
            m_FunctionMappings.Add("BillCountry", string.Empty);
            m_FunctionMappings.Add("BillNote", string.Empty);
            m_FunctionMappings.Add("Phone", string.Empty);
            m_FunctionMappings.Add("Fax", string.Empty);
            m_FunctionMappings.Add("Email", string.Empty);
            m_FunctionMappings.Add("ShipAddr1", string.Empty);
            m_FunctionMappings.Add("ShipAddr2", string.Empty);
            m_FunctionMappings.Add("ShipAddr3", string.Empty);
            m_FunctionMappings.Add("ShipAddr4", string.Empty);
            m_FunctionMappings.Add("ShipAddr5", string.Empty);
            m_FunctionMappings.Add("ShipCity", string.Empty);
            m_FunctionMappings.Add("ShipState", string.Empty);
            m_FunctionMappings.Add("ShipPostalCode", string.Empty);
            m_FunctionMappings.Add("ShipCountry", string.Empty);
            m_FunctionMappings.Add("ShipNote", string.Empty);
            m_FunctionMappings.Add("IsPending", string.Empty);
            m_FunctionMappings.Add("PONumber", string.Empty);
            m_FunctionMappings.Add("TermsRefFullName", string.Empty);
            m_FunctionMappings.Add("DueDate", string.Empty);
            m_FunctionMappings.Add("SalesRepRefFullName", string.Empty);
            m_FunctionMappings.Add("FOB", string.Empty);
            m_FunctionMappings.Add("ShipDate", string.Empty);
            m_FunctionMappings.Add("ShipMethodRefFullName", string.Empty);
            m_FunctionMappings.Add("ItemSalesTaxRefFullName", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("CustomerMsgRefFullName", string.Empty);
            m_FunctionMappings.Add("IsToBePrinted", string.Empty);
            m_FunctionMappings.Add("IsToBeEmailed", string.Empty);
            m_FunctionMappings.Add("IsTaxIncluded", string.Empty);
            m_FunctionMappings.Add("CustomerSalesTaxCodeRefFullName", string.Empty);
            m_FunctionMappings.Add("Other1", string.Empty);
            m_FunctionMappings.Add("Other2", string.Empty);
            m_FunctionMappings.Add("ExchangeRate", string.Empty);

            m_FunctionMappings.Add("ItemRefFullName", string.Empty);
            m_FunctionMappings.Add("Description", string.Empty);
            m_FunctionMappings.Add("Quantity", string.Empty);
            m_FunctionMappings.Add("UnitOfMeasure", string.Empty);
            m_FunctionMappings.Add("Rate", string.Empty);
            m_FunctionMappings.Add("Amount", string.Empty);
            m_FunctionMappings.Add("InventorySiteRefFullName", string.Empty);
            m_FunctionMappings.Add("SalesTaxCodeRefFullName", string.Empty);

            m_FunctionMappings.Add("Freight", string.Empty);
            m_FunctionMappings.Add("Insurance", string.Empty);
            m_FunctionMappings.Add("Discount", string.Empty);
        }

        /// <summary>
        /// Received payment fields use one flat list of 15 keys per set, with no call to AddressTag
        /// and no address fields. Eleven keys have the same name in all four sets. The last four
        /// applied-to keys are renamed in the XML set. CustomerRefFullName, ARAccountRefFullName,
        /// TxnDate, ExchangeRate and Memo also appear in addCreditMemo.
        /// </summary>
        private void addReceivePaymentTag()//2014/04/11 - add method to support mapping receive payment
        {
            m_Mappings.Add("CustomerRefFullName", string.Empty);
            m_Mappings.Add("ARAccountRefFullName", string.Empty);
            m_Mappings.Add("TxnDate", string.Empty);
            // A payment's reference number uses the key RefNumber in every set, where credit memos
            // use CreditMemoRefNumber in the plain sets.
            m_Mappings.Add("RefNumber", string.Empty);
            m_Mappings.Add("ApplyToInvoiceRef", string.Empty);
            m_Mappings.Add("TotalAmount", string.Empty);
            m_Mappings.Add("ExchangeRate", string.Empty);
            m_Mappings.Add("PaymentMethodRefFullName", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("DepositToAccountRefFullName", string.Empty);
            // IsAutoApply is followed by four keys for the payment's applied-to details. Only
            // these four differ between the plain sets and the XML set.
            m_Mappings.Add("IsAutoApply", string.Empty);
            m_Mappings.Add("AppliedToId", string.Empty);
            m_Mappings.Add("PaymentAmount", string.Empty);
            m_Mappings.Add("DiscountAmount", string.Empty);
            m_Mappings.Add("DiscountAccountRefFullName", string.Empty);
            #region Constants-mapping
            // The constant keys match the m_Mappings keys name for name and in the same order, 15
            // in all.
            m_ConstantMappings.Add("CustomerRefFullName", string.Empty);
            m_ConstantMappings.Add("ARAccountRefFullName", string.Empty);
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("RefNumber", string.Empty);
            m_ConstantMappings.Add("ApplyToInvoiceRef", string.Empty);
            m_ConstantMappings.Add("TotalAmount", string.Empty);
            m_ConstantMappings.Add("ExchangeRate", string.Empty);
            m_ConstantMappings.Add("PaymentMethodRefFullName", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("DepositToAccountRefFullName", string.Empty);
            m_ConstantMappings.Add("IsAutoApply", string.Empty);
            m_ConstantMappings.Add("AppliedToId", string.Empty);
            m_ConstantMappings.Add("PaymentAmount", string.Empty);
            m_ConstantMappings.Add("DiscountAmount", string.Empty);
            m_ConstantMappings.Add("DiscountAccountRefFullName", string.Empty);

            #endregion Constants-mapping
            #region XML mapping
            // Up to IsAutoApply the XML keys match the plain sets. After that, each applied-to key
            // takes the AppliedToTxnAdd prefix.
            m_ConstantMappingsXML.Add("CustomerRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ARAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            m_ConstantMappingsXML.Add("ApplyToInvoiceRef", string.Empty);
            m_ConstantMappingsXML.Add("TotalAmount", string.Empty);
            m_ConstantMappingsXML.Add("ExchangeRate", string.Empty);
            m_ConstantMappingsXML.Add("PaymentMethodRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("Memo", string.Empty);
            m_ConstantMappingsXML.Add("DepositToAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("IsAutoApply", string.Empty);
            // The ID key changes more than the others. AppliedToId in the plain sets becomes
            // AppliedToTxnAddTxnID here, while PaymentAmount simply gains the prefix to become
            // AppliedToTxnAddPaymentAmount.
            m_ConstantMappingsXML.Add("AppliedToTxnAddTxnID", string.Empty);
            m_ConstantMappingsXML.Add("AppliedToTxnAddPaymentAmount", string.Empty);
            m_ConstantMappingsXML.Add("AppliedToTxnAddDiscountAmount", string.Empty);
            m_ConstantMappingsXML.Add("AppliedToTxnAddDiscountAccountRefFullName", string.Empty);
            #endregion XML mapping
            #region Function-MAPPING
            // The function keys copy the m_Mappings and constant lists exactly, including
            // AppliedToId rather than the XML form. All three plain sets therefore share one set
            // of 15 names.
            m_FunctionMappings.Add("CustomerRefFullName", string.Empty);
            m_FunctionMappings.Add("ARAccountRefFullName", string.Empty);
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("RefNumber", string.Empty);
            m_FunctionMappings.Add("ApplyToInvoiceRef", string.Empty);
            m_FunctionMappings.Add("TotalAmount", string.Empty);
            m_FunctionMappings.Add("ExchangeRate", string.Empty);
            m_FunctionMappings.Add("PaymentMethodRefFullName", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("DepositToAccountRefFullName", string.Empty);
            m_FunctionMappings.Add("IsAutoApply", string.Empty);
            m_FunctionMappings.Add("AppliedToId", string.Empty);
            m_FunctionMappings.Add("PaymentAmount", string.Empty);
            m_FunctionMappings.Add("DiscountAmount", string.Empty);
            m_FunctionMappings.Add("DiscountAccountRefFullName", string.Empty);
            #endregion Function-MAPPING
        }
        #endregion
    }
}

/*
 * Seeds the private UserMappings lookup collections with one key per invoice field, every value
 * starting as String.Empty. A single private method fills four collections in a fixed order:
 * m_Mappings, m_ConstantMappings, m_ConstantMappingsXML, then m_FunctionMappings. Three of them
 * use the same short field names, such as AccountRef, BillAddr1 and ItemRefFullName.
 * m_ConstantMappingsXML lists the same fields in the same order under longer, nested-element style
 * names, such as ARAccountRefFullName, BillAddressAddr1 and InvoiceLineAddItemRefFullName. For
 * m_Mappings the address block is not written inline; it is taken by a call to AddressTag at that
 * position.
 */
using System;

namespace BriveVel
{
    public partial class UserMappings
    {

        /// <summary>
        /// Gets its result only through side effects. It calls Add on four instance collections,
        /// and every value is String.Empty, so any real mapping text has to be written into these
        /// entries later. The keys are distinct within each block, but nothing here checks whether
        /// a collection already holds them. Calling the method on collections that are already
        /// filled repeats every key, and the outcome then depends on how those collections treat a
        /// repeated Add. Being private, it can only be invoked from inside UserMappings.
        /// </summary>
        private void addInvoiceTag()
        {
            // Header fields of the invoice come first: customer, class, account, template,
            // transaction date and reference number. The same six short names open
            // m_ConstantMappings and m_FunctionMappings, so a field renamed here has to be renamed
            // in those blocks as well to keep the key sets matching.
            m_Mappings.Add("CustomerRefFullName", String.Empty);
            m_Mappings.Add("ClassRefFullName", String.Empty);
            m_Mappings.Add("AccountRef", String.Empty);
            m_Mappings.Add("TemplateRefFullName", String.Empty);
            m_Mappings.Add("TxnDate", String.Empty);
            m_Mappings.Add("InvoiceRefNumber", String.Empty);
            // At this spot the other three blocks list the bill-to and ship-to address lines,
            // city, state, postal code, country, note, phone, fax and email one by one. In
            // m_Mappings this position is filled by the AddressTag call instead. Any later change
            // to the address fields therefore touches AddressTag for this collection and the
            // inline lines in the other three.
            AddressTag();
            // After the address position the header continues with flags and references: pending,
            // finance charge, sales tax item, ship method, PO number, terms, due date, sales rep,
            // FOB, ship date, customer message, print/email flags, tax-included flag, customer tax
            // code, Other, Memo and exchange rate.
            m_Mappings.Add("IsPending", String.Empty);
            m_Mappings.Add("IsFinanceCharge", String.Empty);
            m_Mappings.Add("ItemSalesTaxRefFullName", String.Empty);
            m_Mappings.Add("ShipMethodRefFullName", String.Empty);
            m_Mappings.Add("PONumber", String.Empty);
            m_Mappings.Add("TermsRefFullName", String.Empty);
            m_Mappings.Add("DueDate", String.Empty);
            m_Mappings.Add("SalesRepRefFullName", String.Empty);
            m_Mappings.Add("FOB", String.Empty);
            m_Mappings.Add("ShipDate", String.Empty);
            m_Mappings.Add("CustomerMsgRefFullName", String.Empty);
            m_Mappings.Add("IsToBePrinted", String.Empty);
            m_Mappings.Add("IsToBeEmailed", String.Empty);
            m_Mappings.Add("IsTaxIncluded", String.Empty);
            m_Mappings.Add("CustomerSalesTaxCodeRefFullName", String.Empty);
            m_Mappings.Add("Other", String.Empty);
            m_Mappings.Add("Memo", String.Empty);
            m_Mappings.Add("ExchangeRate", String.Empty);
            // From here the keys describe a single invoice line rather than the header. They cover
            // the item, the linked transaction and line IDs, description, rate, line class,
            // quantity, unit of measure, amount, inventory site, service date, line tax code and
            // two free fields.
            m_Mappings.Add("ItemRefFullName", String.Empty);
            m_Mappings.Add("TxnID", String.Empty);
            m_Mappings.Add("TxnLineID", String.Empty);
            m_Mappings.Add("Description", String.Empty);
            m_Mappings.Add("Rate", String.Empty);
            m_Mappings.Add("InvoiceLineClassFullName", String.Empty);
            m_Mappings.Add("Quantity", String.Empty);
            m_Mappings.Add("UnitOfMeasure", String.Empty);
            m_Mappings.Add("Amount", String.Empty);
            m_Mappings.Add("InventorySiteRefFullName", String.Empty);
            m_Mappings.Add("ServiceDate", String.Empty);
            m_Mappings.Add("SalesTaxCodeRefFullName", String.Empty);
            m_Mappings.Add("Other1", String.Empty);
            m_Mappings.Add("Other2", String.Empty);
            // Item group keys use the short suffixes FullName, Quantity and UOM. The XML block
            // spells the same three as InvoiceLineGroupAddItemGroupRefFullName,
            // InvoiceLineGroupAddQuantity and InvoiceLineGroupAddUnitOfMeasure.
            m_Mappings.Add("ItemGroupFullName", String.Empty);
            m_Mappings.Add("ItemGroupQuantity", String.Empty);
            m_Mappings.Add("ItemGroupUOM", String.Empty);
            // Freight, Insurance and Discount end every block and carry the same name in all four
            // collections, including the XML one.
            m_Mappings.Add("Freight", String.Empty);
            m_Mappings.Add("Insurance", String.Empty);
            m_Mappings.Add("Discount", String.Empty);

            // Holds the same 67 keys that m_Mappings ends up with when the 44 inline keys above
            // are counted together with the 23 address, phone, fax and email keys. Here those 23
            // are written out directly between InvoiceRefNumber and IsPending.
            m_ConstantMappings.Add("CustomerRefFullName", String.Empty);
            m_ConstantMappings.Add("ClassRefFullName", String.Empty);
            m_ConstantMappings.Add("AccountRef", String.Empty);
            m_ConstantMappings.Add("TemplateRefFullName", String.Empty);
            m_ConstantMappings.Add("TxnDate", String.Empty);
            m_ConstantMappings.Add("InvoiceRefNumber", String.Empty);
            // Ten bill-to keys come first: five address lines, then city, state, postal code,
            // country and note. Ten ship-to keys follow with the same shape, separated from them
            // by phone, fax and email.
            m_ConstantMappings.Add("BillAddr1", String.Empty);
            m_ConstantMappings.Add("BillAddr2", String.Empty);
            m_ConstantMappings.Add("BillAddr3", String.Empty);
            m_ConstantMappings.Add("BillAddr4", String.Empty);
            m_ConstantMappings.Add("BillAddr5", String.Empty);
            m_ConstantMappings.Add("BillCity", String.Empty);
            m_ConstantMappings.Add("BillState", String.Empty);
            m_ConstantMappings.Add("BillPostalCode", String.Empty);
            m_ConstantMappings.Add("BillCountry", String.Empty);
            m_ConstantMappings.Add("BillNote", String.Empty);
            // Phone, Fax and Email carry no Bill prefix here. In m_ConstantMappingsXML the
            // matching entries at the same position are BillAddressPhone, BillAddressFax and
            // BillAddressEmail, which places them under the bill-to address.
            m_ConstantMappings.Add("Phone", String.Empty);
            m_ConstantMappings.Add("Fax", String.Empty);
            m_ConstantMappings.Add("Email", String.Empty);
            m_ConstantMappings.Add("ShipAddr1", String.Empty);
            m_ConstantMappings.Add("ShipAddr2", String.Empty);
            m_ConstantMappings.Add("ShipAddr3", String.Empty);
            m_ConstantMappings.Add("ShipAddr4", String.Empty);
            m_ConstantMappings.Add("ShipAddr5", String.Empty);
            m_ConstantMappings.Add("ShipCity", String.Empty);
            m_ConstantMappings.Add("ShipState", String.Empty);
            m_ConstantMappings.Add("ShipPostalCode", String.Empty);
            m_ConstantMappings.Add("ShipCountry", String.Empty);
            m_ConstantMappings.Add("ShipNote", String.Empty);
            m_ConstantMappings.Add("IsPending", String.Empty);
            m_ConstantMappings.Add("IsFinanceCharge", String.Empty);
            m_ConstantMappings.Add("ItemSalesTaxRefFullName", String.Empty);
            m_ConstantMappings.Add("ShipMethodRefFullName", String.Empty);
            m_ConstantMappings.Add("PONumber", String.Empty);
            m_ConstantMappings.Add("TermsRefFullName", String.Empty);
            m_ConstantMappings.Add("DueDate", String.Empty);
            m_ConstantMappings.Add("SalesRepRefFullName", String.Empty);
            m_ConstantMappings.Add("FOB", String.Empty);
            m_ConstantMappings.Add("ShipDate", String.Empty);
            m_ConstantMappings.Add("CustomerMsgRefFullName", String.Empty);
            m_ConstantMappings.Add("IsToBePrinted", String.Empty);
            m_ConstantMappings.Add("IsToBeEmailed", String.Empty);
            m_ConstantMappings.Add("IsTaxIncluded", String.Empty);
            m_ConstantMappings.Add("CustomerSalesTaxCodeRefFullName", String.Empty);
            m_ConstantMappings.Add("Other", String.Empty);
            m_ConstantMappings.Add("Memo", String.Empty);
            m_ConstantMappings.Add("ExchangeRate", String.Empty);
            // The line-item keys start at the same relative position as in m_Mappings. The XML
            // block pairs ItemRefFullName with InvoiceLineAddItemRefFullName, TxnID with
            // InvoiceLineAddLinkToTxnTxnID and Description with InvoiceLineAddDesc, row for row.
            m_ConstantMappings.Add("ItemRefFullName", String.Empty);
            m_ConstantMappings.Add("TxnID", String.Empty);
            m_ConstantMappings.Add("TxnLineID", String.Empty);
            m_ConstantMappings.Add("Description", String.Empty);
            m_ConstantMappings.Add("Rate", String.Empty);
            m_ConstantMappings.Add("InvoiceLineClassFullName", String.Empty);
            m_ConstantMappings.Add("Quantity", String.Empty);
            m_ConstantMappings.Add("UnitOfMeasure", String.Empty);
            m_ConstantMappings.Add("Amount", String.Empty);
            m_ConstantMappings.Add("InventorySiteRefFullName", String.Empty);
            m_ConstantMappings.Add("ServiceDate", String.Empty);
            m_ConstantMappings.Add("SalesTaxCodeRefFullName", String.Empty);
            m_ConstantMappings.Add("Other1", String.Empty);
            m_ConstantMappings.Add("Other2", String.Empty);
            m_ConstantMappings.Add("ItemGroupFullName", String.Empty);
            m_ConstantMappings.Add("ItemGroupQuantity", String.Empty);
            m_ConstantMappings.Add("ItemGroupUOM", String.Empty);
            m_ConstantMappings.Add("Freight", String.Empty);
            m_ConstantMappings.Add("Insurance", String.Empty);
            m_ConstantMappings.Add("Discount", String.Empty);

            // Uses the same 67-entry order as m_ConstantMappings, so the nth key here names the
            // same field as the nth key there. For example, entry 3 is ARAccountRefFullName
            // against AccountRef, and entry 6 is RefNumber against InvoiceRefNumber. Adding or
            // moving a field in one of these two blocks without the other shifts that pairing for
            // every later entry.
            m_ConstantMappingsXML.Add("CustomerRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("ClassRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("ARAccountRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("TemplateRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("TxnDate", String.Empty);
            m_ConstantMappingsXML.Add("RefNumber", String.Empty);
            // Address keys take the form BillAddress or ShipAddress followed by the part name. For
            // example, BillAddr1 becomes BillAddressAddr1 and ShipCity becomes ShipAddressCity.
            m_ConstantMappingsXML.Add("BillAddressAddr1", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressAddr2", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressAddr3", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressAddr4", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressAddr5", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressCity", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressState", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressPostalCode", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressCountry", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressNote", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressPhone", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressFax", String.Empty);
            m_ConstantMappingsXML.Add("BillAddressEmail", String.Empty);
            m_ConstantMappingsXML.Add("ShipAddressAddr1", String.Empty);
            m_ConstantMappingsXML.Add("ShipAddressAddr2", String.Empty);
            m_ConstantMappingsXML.Add("ShipAddressAddr3", String.Empty);
            m_ConstantMappingsXML.Add("ShipAddressAddr4", String.Empty);
            m_ConstantMappingsXML.Add("ShipAddressAddr5", String.Empty);
            m_ConstantMappingsXML.Add("ShipAddressCity", String.Empty);
            m_ConstantMappingsXML.Add("ShipAddressState", String.Empty);
            m_ConstantMappingsXML.Add("ShipAddressPostalCode", String.Empty);
            m_ConstantMappingsXML.Add("ShipAddressCountry", String.Empty);
            m_ConstantMappingsXML.Add("ShipAddressNote", String.Empty);
            m_ConstantMappingsXML.Add("IsPending", String.Empty);
            m_ConstantMappingsXML.Add("IsFinanceCharge", String.Empty);
            m_ConstantMappingsXML.Add("ItemSalesTaxRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("ShipMethodRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("PONumber", String.Empty);
            m_ConstantMappingsXML.Add("TermsRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("DueDate", String.Empty);
            m_ConstantMappingsXML.Add("SalesRepRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("FOB", String.Empty);
            m_ConstantMappingsXML.Add("ShipDate", String.Empty);
            m_ConstantMappingsXML.Add("CustomerMsgRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("IsToBePrinted", String.Empty);
            m_ConstantMappingsXML.Add("IsToBeEmailed", String.Empty);
            m_ConstantMappingsXML.Add("IsTaxIncluded", String.Empty);
            m_ConstantMappingsXML.Add("CustomerSalesTaxCodeRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("Other", String.Empty);
            m_ConstantMappingsXML.Add("Memo", String.Empty);
            m_ConstantMappingsXML.Add("ExchangeRate", String.Empty);
            // Most line-item keys carry the InvoiceLineAdd prefix before the short field name.
            // Description shortens to Desc, and the two transaction IDs gain a LinkToTxn segment.
            m_ConstantMappingsXML.Add("InvoiceLineAddItemRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddLinkToTxnTxnID", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddLinkToTxnTxnLineID", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddDesc", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddRate", String.Empty);
            // InvoiceLineClassFullName is the one line-item key with no Add segment, and it is
            // spelled the same in all four blocks. Code that builds these XML key names by adding
            // the InvoiceLineAdd prefix would not produce it.
            m_ConstantMappingsXML.Add("InvoiceLineClassFullName", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddQuantity", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddUnitOfMeasure", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddAmount", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddInventorySiteRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddServiceDate", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddSalesTaxCodeRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddOther1", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineAddOther2", String.Empty);
            // The group keys use InvoiceLineGroupAdd rather than InvoiceLineAdd. Their unit of
            // measure is written out in full, where the short blocks use UOM.
            m_ConstantMappingsXML.Add("InvoiceLineGroupAddItemGroupRefFullName", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineGroupAddQuantity", String.Empty);
            m_ConstantMappingsXML.Add("InvoiceLineGroupAddUnitOfMeasure", String.Empty);
            m_ConstantMappingsXML.Add("Freight", String.Empty);
            m_ConstantMappingsXML.Add("Insurance", String.Empty);
            m_ConstantMappingsXML.Add("Discount", String.Empty);

            // Repeats m_ConstantMappings key for key and in the same order, with the 23 address,
            // phone, fax and email keys written inline. Every value again starts as String.Empty,
            // so all four collections leave this method with empty values under matching field
            // sets.
            m_FunctionMappings.Add("CustomerRefFullName", String.Empty);
            m_FunctionMappings.Add("ClassRefFullName", String.Empty);
            m_FunctionMappings.Add("AccountRef", String.Empty);
            m_FunctionMappings.Add("TemplateRefFullName", String.Empty);
            m_FunctionMappings.Add("TxnDate", String.Empty);
            m_FunctionMappings.Add("InvoiceRefNumber", String.Empty);
            m_FunctionMappings.Add("BillAddr1", String.Empty);
            m_FunctionMappings.Add("BillAddr2", String.Empty);
            m_FunctionMappings.Add("BillAddr3", String.Empty);
            m_FunctionMappings.Add("BillAddr4", String.Empty);
            m_FunctionMappings.Add("BillAddr5", String.Empty);
            m_FunctionMappings.Add("BillCity", String.Empty);
            m_FunctionMappings.Add("BillState", String.Empty);
            m_FunctionMappings.Add("BillPostalCode", String.Empty);
            m_FunctionMappings.Add("BillCountry", String.Empty);
            m_FunctionMappings.Add("BillNote", String.Empty);
            m_FunctionMappings.Add("Phone", String.Empty);
            m_FunctionMappings.Add("Fax", String.Empty);
            m_FunctionMappings.Add("Email", String.Empty);
            m_FunctionMappings.Add("ShipAddr1", String.Empty);
            m_FunctionMappings.Add("ShipAddr2", String.Empty);
            m_FunctionMappings.Add("ShipAddr3", String.Empty);
            m_FunctionMappings.Add("ShipAddr4", String.Empty);
            m_FunctionMappings.Add("ShipAddr5", String.Empty);
            m_FunctionMappings.Add("ShipCity", String.Empty);
            m_FunctionMappings.Add("ShipState", String.Empty);
            m_FunctionMappings.Add("ShipPostalCode", String.Empty);
            m_FunctionMappings.Add("ShipCountry", String.Empty);
            m_FunctionMappings.Add("ShipNote", String.Empty);
            m_FunctionMappings.Add("IsPending", String.Empty);
            m_FunctionMappings.Add("IsFinanceCharge", String.Empty);
            m_FunctionMappings.Add("ItemSalesTaxRefFullName", String.Empty);
            m_FunctionMappings.Add("ShipMethodRefFullName", String.Empty);
            m_FunctionMappings.Add("PONumber", String.Empty);
            m_FunctionMappings.Add("TermsRefFullName", String.Empty);
            m_FunctionMappings.Add("DueDate", String.Empty);
            m_FunctionMappings.Add("SalesRepRefFullName", String.Empty);
            m_FunctionMappings.Add("FOB", String.Empty);
            m_FunctionMappings.Add("ShipDate", String.Empty);
            m_FunctionMappings.Add("CustomerMsgRefFullName", String.Empty);
            m_FunctionMappings.Add("IsToBePrinted", String.Empty);
            m_FunctionMappings.Add("IsToBeEmailed", String.Empty);
            m_FunctionMappings.Add("IsTaxIncluded", String.Empty);
            m_FunctionMappings.Add("CustomerSalesTaxCodeRefFullName", String.Empty);
            m_FunctionMappings.Add("Other", String.Empty);
            m_FunctionMappings.Add("Memo", String.Empty);
            m_FunctionMappings.Add("ExchangeRate", String.Empty);
            // The line-item and item-group keys below keep the short naming used in
            // m_ConstantMappings, with ItemGroupUOM rather than a spelled-out unit of measure.
            // Freight, Insurance and Discount close this block as they close the other three.
            m_FunctionMappings.Add("ItemRefFullName", String.Empty);
            m_FunctionMappings.Add("TxnID", String.Empty);
            m_FunctionMappings.Add("TxnLineID", String.Empty);
            m_FunctionMappings.Add("Description", String.Empty);
            m_FunctionMappings.Add("Rate", String.Empty);
            m_FunctionMappings.Add("InvoiceLineClassFullName", String.Empty);
            m_FunctionMappings.Add("Quantity", String.Empty);
            m_FunctionMappings.Add("UnitOfMeasure", String.Empty);
            m_FunctionMappings.Add("Amount", String.Empty);
            m_FunctionMappings.Add("InventorySiteRefFullName", String.Empty);
            m_FunctionMappings.Add("ServiceDate", String.Empty);
            m_FunctionMappings.Add("SalesTaxCodeRefFullName", String.Empty);
            m_FunctionMappings.Add("Other1", String.Empty);
            m_FunctionMappings.Add("Other2", String.Empty);
            m_FunctionMappings.Add("ItemGroupFullName", String.Empty);
            m_FunctionMappings.Add("ItemGroupQuantity", String.Empty);
            m_FunctionMappings.Add("ItemGroupUOM", String.Empty);
            m_FunctionMappings.Add("Freight", String.Empty);
            m_FunctionMappings.Add("Insurance", String.Empty);
            m_FunctionMappings.Add("Discount", String.Empty);
        }

    }
}

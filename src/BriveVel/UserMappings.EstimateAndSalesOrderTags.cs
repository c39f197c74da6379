/*
 * Two private methods of the partial UserMappings class seed four per-instance collections with
 * the field keys of one transaction kind: one method for estimates, one for sales orders. Each
 * method fills m_Mappings, m_ConstantMappings, m_ConstantMappingsXML and m_FunctionMappings in
 * that order. Every Add call passes string.Empty, so these methods only fix which keys exist and
 * in what order; no value is filled in here. Both methods add many of the same keys, such as
 * CustomerRefFullName, TxnDate and Discount, to the same four collections, so which one runs on an
 * instance decides that instance's key set.
 */
namespace BriveVel
{
    public partial class UserMappings
    {
		/// <summary>
		/// Builds the estimate key set in four parallel lists. m_ConstantMappings,
		/// m_ConstantMappingsXML and m_FunctionMappings each get 55 keys. m_Mappings gets 32 keys
		/// directly, with an AddressTag call at the point where the other lists hold their 23 bill,
		/// contact and ship keys. Adding a new estimate field means adding it to all four lists at
		/// the same relative position, with the XML spelling in m_ConstantMappingsXML, so that the
		/// lists keep lining up.
		/// </summary>
		private void addEstimateTag()
		{
			// The first five keys of m_Mappings match the first five of m_ConstantMappings and
			// m_FunctionMappings exactly, including the estimate-specific EstimateRefNumber.
			m_Mappings.Add("CustomerRefFullName",				string.Empty);
			m_Mappings.Add("ClassRefFullName",					string.Empty);
			m_Mappings.Add("TemplateRefFullName",				string.Empty);
			m_Mappings.Add("TxnDate",							string.Empty);
			m_Mappings.Add("EstimateRefNumber",					string.Empty);
			// The address keys are not listed in m_Mappings; AddressTag is called here instead.
			// The call sits right after EstimateRefNumber, the same spot where BillAddr1 through
			// ShipNote appear in the three lists below, so m_Mappings keeps the same key order as
			// m_ConstantMappings and m_FunctionMappings.
			AddressTag();
			// From IsActive onward, m_Mappings repeats the remaining keys of m_ConstantMappings
			// and m_FunctionMappings one for one, in the same order.
			m_Mappings.Add("IsActive",							string.Empty);
			m_Mappings.Add("PONumber",							string.Empty);
			m_Mappings.Add("TermsRefFullName",					string.Empty);
			m_Mappings.Add("DueDate",							string.Empty);
			m_Mappings.Add("SalesRepRefFullName",				string.Empty);
			m_Mappings.Add("FOB",								string.Empty);
			m_Mappings.Add("ItemSalesTaxRefFullName",			string.Empty);
			m_Mappings.Add("Memo",								string.Empty);
			m_Mappings.Add("CustomerMsgRefFullName",			string.Empty);
			m_Mappings.Add("IsToBeEmailed",						string.Empty);
			m_Mappings.Add("IsTaxIncluded",						string.Empty);
			// In the estimate lists this key has no "Ref" before "FullName", while
			// m_ConstantMappingsXML uses CustomerSalesTaxCodeRefFullName at the matching position.
			// The sales order method spells it with "Ref" in all four lists. Keep the spelling
			// each list already uses when editing.
			m_Mappings.Add("CustomerSalesTaxCodeFullName",		string.Empty);
			m_Mappings.Add("ExchangeRate",						string.Empty);
			// The keys from ItemRefFullName through MarkupRatePercent are the block that
			// m_ConstantMappingsXML renames, mostly with an EstimateLineAdd prefix.
			// InventorySiteRefFullName and EstimateUnitOfMeasure keep the same names in the XML
			// list.
			m_Mappings.Add("ItemRefFullName",					string.Empty);
			m_Mappings.Add("Description",						string.Empty);
			m_Mappings.Add("Quantity",							string.Empty);
			m_Mappings.Add("EstimateUnitOfMeasure",				string.Empty);
			m_Mappings.Add("Rate",								string.Empty);
			m_Mappings.Add("EstLineClassRefFullName",			string.Empty);
			m_Mappings.Add("Amount",							string.Empty);
			m_Mappings.Add("InventorySiteRefFullName",			string.Empty);
			m_Mappings.Add("SalesTaxCodeFullName",				string.Empty);
			m_Mappings.Add("MarkupRate",						string.Empty);
			m_Mappings.Add("MarkupRatePercent",					string.Empty);
			// Freight, Insurance and Discount close every list in both methods, with identical
			// names in all four collections, including the XML one.
			m_Mappings.Add("Freight",							string.Empty);
			m_Mappings.Add("Insurance",							string.Empty);
			m_Mappings.Add("Discount",							string.Empty);

			// m_ConstantMappings lists the address keys explicitly instead of calling AddressTag.
			// Apart from that block, its 55 keys match m_Mappings one for one. Its key list and
			// order are also identical to m_FunctionMappings below.
			m_ConstantMappings.Add("CustomerRefFullName",				string.Empty);
			m_ConstantMappings.Add("ClassRefFullName",					string.Empty);
			m_ConstantMappings.Add("TemplateRefFullName",				string.Empty);
			m_ConstantMappings.Add("TxnDate",							string.Empty);
			m_ConstantMappings.Add("EstimateRefNumber",					string.Empty);
			// The bill address group runs BillAddr1 to BillAddr5, then City, State, PostalCode,
			// Country and Note. That is 10 keys, matched one for one by BillAddressAddr1 through
			// BillAddressNote in the XML list.
			m_ConstantMappings.Add("BillAddr1",							string.Empty);
			m_ConstantMappings.Add("BillAddr2",							string.Empty);
			m_ConstantMappings.Add("BillAddr3",							string.Empty);
			m_ConstantMappings.Add("BillAddr4",							string.Empty);
			m_ConstantMappings.Add("BillAddr5",							string.Empty);
			m_ConstantMappings.Add("BillCity",							string.Empty);
			m_ConstantMappings.Add("BillState",							string.Empty);
			m_ConstantMappings.Add("BillPostalCode",					string.Empty);
			m_ConstantMappings.Add("BillCountry",						string.Empty);
			m_ConstantMappings.Add("BillNote",							string.Empty);
			// Phone, Fax and Email sit between the bill and ship groups, giving 10 + 3 + 10 = 23
			// address-area keys. That count fills the gap between 32 direct m_Mappings keys and 55
			// here.
			m_ConstantMappings.Add("Phone",								string.Empty);
			m_ConstantMappings.Add("Fax",								string.Empty);
			m_ConstantMappings.Add("Email",								string.Empty);
			m_ConstantMappings.Add("ShipAddr1",							string.Empty);
			m_ConstantMappings.Add("ShipAddr2",							string.Empty);
			m_ConstantMappings.Add("ShipAddr3",							string.Empty);
			m_ConstantMappings.Add("ShipAddr4",							string.Empty);
			m_ConstantMappings.Add("ShipAddr5",							string.Empty);
			m_ConstantMappings.Add("ShipCity",							string.Empty);
			m_ConstantMappings.Add("ShipState",							string.Empty);
			m_ConstantMappings.Add("ShipPostalCode",					string.Empty);
			m_ConstantMappings.Add("ShipCountry",						string.Empty);
			m_ConstantMappings.Add("ShipNote",							string.Empty);
			// After ShipNote the list goes on in the same order as m_Mappings from IsActive, so
			// position alone lines each entry up with the other lists.
			m_ConstantMappings.Add("IsActive",							string.Empty);
			m_ConstantMappings.Add("PONumber",							string.Empty);
			m_ConstantMappings.Add("TermsRefFullName",					string.Empty);
			m_ConstantMappings.Add("DueDate",							string.Empty);
			m_ConstantMappings.Add("SalesRepRefFullName",				string.Empty);
			m_ConstantMappings.Add("FOB",								string.Empty);
			m_ConstantMappings.Add("ItemSalesTaxRefFullName",			string.Empty);
			m_ConstantMappings.Add("Memo",								string.Empty);
			m_ConstantMappings.Add("CustomerMsgRefFullName",			string.Empty);
			m_ConstantMappings.Add("IsToBeEmailed",						string.Empty);
			m_ConstantMappings.Add("IsTaxIncluded",						string.Empty);
			m_ConstantMappings.Add("CustomerSalesTaxCodeFullName",		string.Empty);
			m_ConstantMappings.Add("ExchangeRate",						string.Empty);
			m_ConstantMappings.Add("ItemRefFullName",					string.Empty);
			m_ConstantMappings.Add("Description",						string.Empty);
			m_ConstantMappings.Add("Quantity",							string.Empty);
			m_ConstantMappings.Add("EstimateUnitOfMeasure",				string.Empty);
			m_ConstantMappings.Add("Rate",								string.Empty);
			m_ConstantMappings.Add("EstLineClassRefFullName",			string.Empty);
			m_ConstantMappings.Add("Amount",							string.Empty);
			m_ConstantMappings.Add("InventorySiteRefFullName",			string.Empty);
			m_ConstantMappings.Add("SalesTaxCodeFullName",				string.Empty);
			m_ConstantMappings.Add("MarkupRate",						string.Empty);
			m_ConstantMappings.Add("MarkupRatePercent",					string.Empty);
			m_ConstantMappings.Add("Freight",							string.Empty);
			m_ConstantMappings.Add("Insurance",							string.Empty);
			m_ConstantMappings.Add("Discount",							string.Empty);

			// m_ConstantMappingsXML has the same count (55) and order as m_ConstantMappings, but
			// many names differ. For example, position 5 is RefNumber here and EstimateRefNumber
			// there, and position 6 is BillAddressAddr1 here and BillAddr1 there. Entries line up
			// only by position, so inserting a key in one list without the matching insert here
			// shifts every later pairing.
			m_ConstantMappingsXML.Add("CustomerRefFullName",			string.Empty);
			m_ConstantMappingsXML.Add("ClassRefFullName",				string.Empty);
			m_ConstantMappingsXML.Add("TemplateRefFullName",			string.Empty);
			m_ConstantMappingsXML.Add("TxnDate",						string.Empty);
			// RefNumber carries no transaction prefix. The sales order XML list uses the same key
			// at the same fifth position, while the other lists use EstimateRefNumber or
			// SalesOrderRefNumber.
			m_ConstantMappingsXML.Add("RefNumber",						string.Empty);
			// Address keys in the XML list use the BillAddress and ShipAddress prefixes, for
			// example BillAddressAddr1 for BillAddr1 and BillAddressNote for BillNote. Phone, Fax
			// and Email keep their plain names.
			m_ConstantMappingsXML.Add("BillAddressAddr1",				string.Empty);
			m_ConstantMappingsXML.Add("BillAddressAddr2",				string.Empty);
			m_ConstantMappingsXML.Add("BillAddressAddr3",				string.Empty);
			m_ConstantMappingsXML.Add("BillAddressAddr4",				string.Empty);
			m_ConstantMappingsXML.Add("BillAddressAddr5",				string.Empty);
			m_ConstantMappingsXML.Add("BillAddressCity",				string.Empty);
			m_ConstantMappingsXML.Add("BillAddressState",				string.Empty);
			m_ConstantMappingsXML.Add("BillAddressPostalCode",			string.Empty);
			m_ConstantMappingsXML.Add("BillAddressCountry",				string.Empty);
			m_ConstantMappingsXML.Add("BillAddressNote",				string.Empty);
			m_ConstantMappingsXML.Add("Phone",							string.Empty);
			m_ConstantMappingsXML.Add("Fax",							string.Empty);
			m_ConstantMappingsXML.Add("Email",							string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressAddr1",				string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressAddr2",				string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressAddr3",				string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressAddr4",				string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressAddr5",				string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressCity",				string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressState",				string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressPostalCode",			string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressCountry",				string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressNote",				string.Empty);
			m_ConstantMappingsXML.Add("IsActive",						string.Empty);
			m_ConstantMappingsXML.Add("PONumber",						string.Empty);
			m_ConstantMappingsXML.Add("TermsRefFullName",				string.Empty);
			m_ConstantMappingsXML.Add("DueDate",						string.Empty);
			m_ConstantMappingsXML.Add("SalesRepRefFullName",			string.Empty);
			m_ConstantMappingsXML.Add("FOB",							string.Empty);
			m_ConstantMappingsXML.Add("ItemSalesTaxRefFullName",		string.Empty);
			m_ConstantMappingsXML.Add("Memo",							string.Empty);
			m_ConstantMappingsXML.Add("CustomerMsgRefFullName",			string.Empty);
			m_ConstantMappingsXML.Add("IsToBeEmailed",					string.Empty);
			m_ConstantMappingsXML.Add("IsTaxIncluded",					string.Empty);
			// This is the "Ref" spelling that pairs with CustomerSalesTaxCodeFullName at the same
			// position in the other three estimate lists.
			m_ConstantMappingsXML.Add("CustomerSalesTaxCodeRefFullName",string.Empty);
			m_ConstantMappingsXML.Add("ExchangeRate",					string.Empty);
			// Here the item-level names start: Description becomes EstimateLineAddDesc, Quantity
			// becomes EstimateLineAddQuantity, and EstLineClassRefFullName becomes
			// EstimateLineAddClassRefFullName.
			m_ConstantMappingsXML.Add("EstimateLineAddItemRefFullName",	string.Empty);
			m_ConstantMappingsXML.Add("EstimateLineAddDesc",			string.Empty);
			m_ConstantMappingsXML.Add("EstimateLineAddQuantity",		string.Empty);
			// Unlike its neighbours, EstimateUnitOfMeasure is not prefixed. It has the same name
			// here as in the other lists, at position 47 of 55.
			m_ConstantMappingsXML.Add("EstimateUnitOfMeasure",			string.Empty);
			m_ConstantMappingsXML.Add("EstimateLineAddRate",			string.Empty);
			m_ConstantMappingsXML.Add("EstimateLineAddClassRefFullName",string.Empty);
			m_ConstantMappingsXML.Add("EstimateLineAddAmount",			string.Empty);
			// InventorySiteRefFullName also stays unprefixed, even though the keys on either side
			// of it carry EstimateLineAdd.
			m_ConstantMappingsXML.Add("InventorySiteRefFullName",		string.Empty);
			// SalesTaxCodeFullName from the other lists gains both the EstimateLineAdd prefix and
			// a "Ref" part here. The plain name cannot be used to find this key.
			m_ConstantMappingsXML.Add("EstimateLineAddSalesTaxCodeRefFullName",	string.Empty);
			m_ConstantMappingsXML.Add("EstimateLineAddMarkupRate",				string.Empty);
			m_ConstantMappingsXML.Add("EstimateLineAddMarkupRatePercent",		string.Empty);
			m_ConstantMappingsXML.Add("Freight",								string.Empty);
			m_ConstantMappingsXML.Add("Insurance",								string.Empty);
			m_ConstantMappingsXML.Add("Discount",								string.Empty);

            // m_FunctionMappings receives exactly the 55 keys of m_ConstantMappings in the same
            // order, with the explicit address block rather than AddressTag. A key added to one of
            // the two should be added to the other at the same spot.
            m_FunctionMappings.Add("CustomerRefFullName",				string.Empty);
			m_FunctionMappings.Add("ClassRefFullName",					string.Empty);
			m_FunctionMappings.Add("TemplateRefFullName",				string.Empty);
			m_FunctionMappings.Add("TxnDate",							string.Empty);
			m_FunctionMappings.Add("EstimateRefNumber",					string.Empty);
			m_FunctionMappings.Add("BillAddr1",							string.Empty);
			m_FunctionMappings.Add("BillAddr2",							string.Empty);
			m_FunctionMappings.Add("BillAddr3",							string.Empty);
			m_FunctionMappings.Add("BillAddr4",							string.Empty);
			m_FunctionMappings.Add("BillAddr5",							string.Empty);
			m_FunctionMappings.Add("BillCity",							string.Empty);
			m_FunctionMappings.Add("BillState",							string.Empty);
			m_FunctionMappings.Add("BillPostalCode",					string.Empty);
			m_FunctionMappings.Add("BillCountry",						string.Empty);
			m_FunctionMappings.Add("BillNote",							string.Empty);
			m_FunctionMappings.Add("Phone",								string.Empty);
			m_FunctionMappings.Add("Fax",								string.Empty);
			m_FunctionMappings.Add("Email",								string.Empty);
			m_FunctionMappings.Add("ShipAddr1",							string.Empty);
			m_FunctionMappings.Add("ShipAddr2",							string.Empty);
			m_FunctionMappings.Add("ShipAddr3",							string.Empty);
			m_FunctionMappings.Add("ShipAddr4",							string.Empty);
			m_FunctionMappings.Add("ShipAddr5",							string.Empty);
			m_FunctionMappings.Add("ShipCity",							string.Empty);
			m_FunctionMappings.Add("ShipState",							string.Empty);
			m_FunctionMappings.Add("ShipPostalCode",					string.Empty);
			m_FunctionMappings.Add("ShipCountry",						string.Empty);
			m_FunctionMappings.Add("ShipNote",							string.Empty);
			m_FunctionMappings.Add("IsActive",							string.Empty);
			m_FunctionMappings.Add("PONumber",							string.Empty);
			m_FunctionMappings.Add("TermsRefFullName",					string.Empty);
			m_FunctionMappings.Add("DueDate",							string.Empty);
			m_FunctionMappings.Add("SalesRepRefFullName",				string.Empty);
			m_FunctionMappings.Add("FOB",								string.Empty);
			m_FunctionMappings.Add("ItemSalesTaxRefFullName",			string.Empty);
			m_FunctionMappings.Add("Memo",								string.Empty);
			m_FunctionMappings.Add("CustomerMsgRefFullName",			string.Empty);
			m_FunctionMappings.Add("IsToBeEmailed",						string.Empty);
			m_FunctionMappings.Add("IsTaxIncluded",						string.Empty);
			// Same spelling as in m_Mappings and m_ConstantMappings, without "Ref". Only the XML
			// list differs.
			m_FunctionMappings.Add("CustomerSalesTaxCodeFullName",		string.Empty);
			m_FunctionMappings.Add("ExchangeRate",						string.Empty);
			m_FunctionMappings.Add("ItemRefFullName",					string.Empty);
			m_FunctionMappings.Add("Description",						string.Empty);
			m_FunctionMappings.Add("Quantity",							string.Empty);
			m_FunctionMappings.Add("EstimateUnitOfMeasure",				string.Empty);
			m_FunctionMappings.Add("Rate",								string.Empty);
			m_FunctionMappings.Add("EstLineClassRefFullName",			string.Empty);
			m_FunctionMappings.Add("Amount",							string.Empty);
			m_FunctionMappings.Add("InventorySiteRefFullName",			string.Empty);
			m_FunctionMappings.Add("SalesTaxCodeFullName",				string.Empty);
			m_FunctionMappings.Add("MarkupRate",						string.Empty);
			m_FunctionMappings.Add("MarkupRatePercent",					string.Empty);
			m_FunctionMappings.Add("Freight",							string.Empty);
			m_FunctionMappings.Add("Insurance",							string.Empty);
			m_FunctionMappings.Add("Discount",							string.Empty);
		}
		/// <summary>
		/// Builds the sales order key set in the same four lists. m_ConstantMappings,
		/// m_ConstantMappingsXML and m_FunctionMappings get 58 keys each. m_Mappings gets 35 direct
		/// keys plus the AddressTag call (35 + 23 = 58). Compared with estimates, TermsRefFullName
		/// and DueDate move ahead of the address block. IsActive, EstimateUnitOfMeasure, MarkupRate
		/// and the sales-tax-code line key are absent. ShipDate, ShipMethodRefFullName,
		/// UnitOfMeasure, IsManuallyClosed, PriceLevelRefFullName, IsToBePrinted, Other1 and Other2
		/// appear.
		/// </summary>
		private void addSalesOrderTag()
		{
			// The first seven keys match m_ConstantMappings and m_FunctionMappings exactly, ending
			// with TermsRefFullName and DueDate, which the estimate lists place after the address
			// block.
			m_Mappings.Add("CustomerRefFullName",					string.Empty);
			m_Mappings.Add("ClassRefFullName",						string.Empty);
			m_Mappings.Add("TemplateRefFullName",					string.Empty);
			m_Mappings.Add("TxnDate",								string.Empty);
			// SalesOrderRefNumber takes the place of EstimateRefNumber. Both map to RefNumber at
			// the same position in their XML lists.
			m_Mappings.Add("SalesOrderRefNumber",					string.Empty);
			m_Mappings.Add("TermsRefFullName",						string.Empty);
			m_Mappings.Add("DueDate",								string.Empty);
			// Here AddressTag comes after DueDate rather than after the reference number. That
			// matches where BillAddr1 through ShipNote sit in the three explicit sales order
			// lists, so the key order stays aligned.
			AddressTag();
			m_Mappings.Add("SalesRepRefFullName",					string.Empty);
			m_Mappings.Add("ItemSalesTaxRefFullName",				string.Empty);
			m_Mappings.Add("FOB",									string.Empty);
			m_Mappings.Add("ShipDate",								string.Empty);
			m_Mappings.Add("ShipMethodRefFullName",					string.Empty);
			m_Mappings.Add("PONumber",								string.Empty);
			m_Mappings.Add("ItemRefFullName",						string.Empty);
			m_Mappings.Add("Description",							string.Empty);
			m_Mappings.Add("Quantity",								string.Empty);
			m_Mappings.Add("Rate",									string.Empty);
			// SalesOrderLineClassName pairs with SalesOrderLineAddClassRefFullName in the XML
			// list. The estimate equivalent is EstLineClassRefFullName.
			m_Mappings.Add("SalesOrderLineClassName",				string.Empty);
			m_Mappings.Add("Amount",								string.Empty);
			// The unit-of-measure key here is plain UnitOfMeasure, not a transaction-specific name
			// as in the estimate lists.
			m_Mappings.Add("UnitOfMeasure",							string.Empty);
			m_Mappings.Add("InventorySiteRefFullName",				string.Empty);
			m_Mappings.Add("IsManuallyClosed",						string.Empty);
			m_Mappings.Add("PriceLevelRefFullName",					string.Empty);
			m_Mappings.Add("CustomerMsgRefFullName",				string.Empty);
			m_Mappings.Add("IsToBePrinted",							string.Empty);
			m_Mappings.Add("IsToBeEmailed",							string.Empty);
			m_Mappings.Add("IsTaxIncluded",							string.Empty);
			m_Mappings.Add("ExchangeRate",							string.Empty);
			// In the sales order lists this key includes "Ref" in all four collections, so it
			// matches the XML name directly. The estimate lists use CustomerSalesTaxCodeFullName
			// outside the XML list.
			m_Mappings.Add("CustomerSalesTaxCodeRefFullName",		string.Empty);
			m_Mappings.Add("Memo",									string.Empty);
			// Other1 and Other2 appear only in the sales order key set, with the same names in all
			// four lists.
			m_Mappings.Add("Other1",								string.Empty);
			m_Mappings.Add("Other2",								string.Empty);
			m_Mappings.Add("Freight",								string.Empty);
			m_Mappings.Add("Insurance",								string.Empty);
			m_Mappings.Add("Discount",								string.Empty);

			// Same 58 keys in the same order as m_Mappings, with the 23 address-area keys written
			// out after DueDate where m_Mappings calls AddressTag. Identical to m_FunctionMappings
			// below.
			m_ConstantMappings.Add("CustomerRefFullName",						string.Empty);
			m_ConstantMappings.Add("ClassRefFullName",							string.Empty);
			m_ConstantMappings.Add("TemplateRefFullName",						string.Empty);
			m_ConstantMappings.Add("TxnDate",									string.Empty);
			m_ConstantMappings.Add("SalesOrderRefNumber",						string.Empty);
			m_ConstantMappings.Add("TermsRefFullName",							string.Empty);
			m_ConstantMappings.Add("DueDate",									string.Empty);
			// The bill, contact and ship group is the same 23 keys, in the same order, as in the
			// estimate lists. Only its position, after DueDate, differs.
			m_ConstantMappings.Add("BillAddr1",									string.Empty);
			m_ConstantMappings.Add("BillAddr2",									string.Empty);
			m_ConstantMappings.Add("BillAddr3",									string.Empty);
			m_ConstantMappings.Add("BillAddr4",									string.Empty);
			m_ConstantMappings.Add("BillAddr5",									string.Empty);
			m_ConstantMappings.Add("BillCity",									string.Empty);
			m_ConstantMappings.Add("BillState",									string.Empty);
			m_ConstantMappings.Add("BillPostalCode",							string.Empty);
			m_ConstantMappings.Add("BillCountry",								string.Empty);
			m_ConstantMappings.Add("BillNote",									string.Empty);
			m_ConstantMappings.Add("Phone",										string.Empty);
			m_ConstantMappings.Add("Fax",										string.Empty);
			m_ConstantMappings.Add("Email",										string.Empty);
			m_ConstantMappings.Add("ShipAddr1",									string.Empty);
			m_ConstantMappings.Add("ShipAddr2",									string.Empty);
			m_ConstantMappings.Add("ShipAddr3",									string.Empty);
			m_ConstantMappings.Add("ShipAddr4",									string.Empty);
			m_ConstantMappings.Add("ShipAddr5",									string.Empty);
			m_ConstantMappings.Add("ShipCity",									string.Empty);
			m_ConstantMappings.Add("ShipState",									string.Empty);
			m_ConstantMappings.Add("ShipPostalCode",							string.Empty);
			m_ConstantMappings.Add("ShipCountry",								string.Empty);
			m_ConstantMappings.Add("ShipNote",									string.Empty);
			// After ShipNote the order matches m_Mappings from SalesRepRefFullName onward, one for
			// one.
			m_ConstantMappings.Add("SalesRepRefFullName",						string.Empty);
			m_ConstantMappings.Add("ItemSalesTaxRefFullName",					string.Empty);
			m_ConstantMappings.Add("FOB",										string.Empty);
			m_ConstantMappings.Add("ShipDate",									string.Empty);
			m_ConstantMappings.Add("ShipMethodRefFullName",						string.Empty);
			m_ConstantMappings.Add("PONumber",									string.Empty);
			m_ConstantMappings.Add("ItemRefFullName",							string.Empty);
			m_ConstantMappings.Add("Description",								string.Empty);
			m_ConstantMappings.Add("Quantity",									string.Empty);
			m_ConstantMappings.Add("Rate",										string.Empty);
			m_ConstantMappings.Add("SalesOrderLineClassName",					string.Empty);
			m_ConstantMappings.Add("Amount",									string.Empty);
			m_ConstantMappings.Add("UnitOfMeasure",								string.Empty);
			m_ConstantMappings.Add("InventorySiteRefFullName",					string.Empty);
			m_ConstantMappings.Add("IsManuallyClosed",							string.Empty);
			m_ConstantMappings.Add("PriceLevelRefFullName",						string.Empty);
			m_ConstantMappings.Add("CustomerMsgRefFullName",					string.Empty);
			m_ConstantMappings.Add("IsToBePrinted",								string.Empty);
			m_ConstantMappings.Add("IsToBeEmailed",								string.Empty);
			m_ConstantMappings.Add("IsTaxIncluded",								string.Empty);
			m_ConstantMappings.Add("ExchangeRate",								string.Empty);
			m_ConstantMappings.Add("CustomerSalesTaxCodeRefFullName",			string.Empty);
			m_ConstantMappings.Add("Memo",										string.Empty);
			m_ConstantMappings.Add("Other1",									string.Empty);
			m_ConstantMappings.Add("Other2",									string.Empty);
			m_ConstantMappings.Add("Freight",									string.Empty);
			m_ConstantMappings.Add("Insurance",									string.Empty);
			m_ConstantMappings.Add("Discount",									string.Empty);

			// m_ConstantMappingsXML again has 58 entries in the same order as m_ConstantMappings.
			// Header and address keys use the same XML names as the estimate list, and item keys
			// use a SalesOrderLineAdd prefix. Pairing with the other lists is by position only.
			m_ConstantMappingsXML.Add("CustomerRefFullName",						string.Empty);
			m_ConstantMappingsXML.Add("ClassRefFullName",							string.Empty);
			m_ConstantMappingsXML.Add("TemplateRefFullName",						string.Empty);
			m_ConstantMappingsXML.Add("TxnDate",									string.Empty);
			// Position 5, as in the estimate XML list. It pairs with SalesOrderRefNumber in the
			// other three lists.
			m_ConstantMappingsXML.Add("RefNumber",									string.Empty);
			m_ConstantMappingsXML.Add("TermsRefFullName",							string.Empty);
			m_ConstantMappingsXML.Add("DueDate",									string.Empty);
			m_ConstantMappingsXML.Add("BillAddressAddr1",							string.Empty);
			m_ConstantMappingsXML.Add("BillAddressAddr2",							string.Empty);
			m_ConstantMappingsXML.Add("BillAddressAddr3",							string.Empty);
			m_ConstantMappingsXML.Add("BillAddressAddr4",							string.Empty);
			m_ConstantMappingsXML.Add("BillAddressAddr5",							string.Empty);
			m_ConstantMappingsXML.Add("BillAddressCity",							string.Empty);
			m_ConstantMappingsXML.Add("BillAddressState",							string.Empty);
			m_ConstantMappingsXML.Add("BillAddressPostalCode",						string.Empty);
			m_ConstantMappingsXML.Add("BillAddressCountry",							string.Empty);
			m_ConstantMappingsXML.Add("BillAddressNote",							string.Empty);
			m_ConstantMappingsXML.Add("Phone",										string.Empty);
			m_ConstantMappingsXML.Add("Fax",										string.Empty);
			m_ConstantMappingsXML.Add("Email",										string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressAddr1",							string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressAddr2",							string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressAddr3",							string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressAddr4",							string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressAddr5",							string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressCity",							string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressState",							string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressPostalCode",						string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressCountry",							string.Empty);
			m_ConstantMappingsXML.Add("ShipAddressNote",							string.Empty);
			m_ConstantMappingsXML.Add("SalesRepRefFullName",						string.Empty);
			m_ConstantMappingsXML.Add("ItemSalesTaxRefFullName",					string.Empty);
			m_ConstantMappingsXML.Add("FOB",										string.Empty);
			m_ConstantMappingsXML.Add("ShipDate",									string.Empty);
			m_ConstantMappingsXML.Add("ShipMethodRefFullName",						string.Empty);
			m_ConstantMappingsXML.Add("PONumber",									string.Empty);
			// Item-level keys from ItemRefFullName through PriceLevelRefFullName all gain the
			// SalesOrderLineAdd prefix. Description becomes SalesOrderLineAddDesc, and
			// SalesOrderLineClassName becomes SalesOrderLineAddClassRefFullName.
			m_ConstantMappingsXML.Add("SalesOrderLineAddItemRefFullName",			string.Empty);
			m_ConstantMappingsXML.Add("SalesOrderLineAddDesc",						string.Empty);
			m_ConstantMappingsXML.Add("SalesOrderLineAddQuantity",					string.Empty);
			m_ConstantMappingsXML.Add("SalesOrderLineAddRate",						string.Empty);
			m_ConstantMappingsXML.Add("SalesOrderLineAddClassRefFullName",			string.Empty);
			m_ConstantMappingsXML.Add("SalesOrderLineAddAmount",					string.Empty);
			// Unlike the estimate XML list, unit of measure and inventory site are prefixed here,
			// so the same plain key InventorySiteRefFullName maps to different XML names in the
			// two methods.
			m_ConstantMappingsXML.Add("SalesOrderLineAddUnitOfMeasure",				string.Empty);
			m_ConstantMappingsXML.Add("SalesOrderLineAddInventorySiteRefFullName",	string.Empty);
			// IsManuallyClosed and PriceLevelRefFullName carry the item prefix here. In the other
			// lists they keep their plain names at the same positions.
			m_ConstantMappingsXML.Add("SalesOrderLineAddIsManuallyClosed",			string.Empty);
			m_ConstantMappingsXML.Add("SalesOrderLineAddPriceLevelRefFullName",		string.Empty);
			// From CustomerMsgRefFullName to the end, the XML names are identical to those in
			// m_ConstantMappings.
			m_ConstantMappingsXML.Add("CustomerMsgRefFullName",						string.Empty);
			m_ConstantMappingsXML.Add("IsToBePrinted",								string.Empty);
			m_ConstantMappingsXML.Add("IsToBeEmailed",								string.Empty);
			m_ConstantMappingsXML.Add("IsTaxIncluded",								string.Empty);
			m_ConstantMappingsXML.Add("ExchangeRate",								string.Empty);
			m_ConstantMappingsXML.Add("CustomerSalesTaxCodeRefFullName",			string.Empty);
			m_ConstantMappingsXML.Add("Memo",										string.Empty);
			m_ConstantMappingsXML.Add("Other1",										string.Empty);
			m_ConstantMappingsXML.Add("Other2",										string.Empty);
			m_ConstantMappingsXML.Add("Freight",									string.Empty);
			m_ConstantMappingsXML.Add("Insurance",									string.Empty);
			m_ConstantMappingsXML.Add("Discount",									string.Empty);

			// m_FunctionMappings gets the same 58 keys in the same order as m_ConstantMappings,
			// address block included. Keep the two lists in step when adding or removing a sales
			// order field.
			m_FunctionMappings.Add("CustomerRefFullName",						string.Empty);
			m_FunctionMappings.Add("ClassRefFullName",							string.Empty);
			m_FunctionMappings.Add("TemplateRefFullName",						string.Empty);
			m_FunctionMappings.Add("TxnDate",									string.Empty);
			m_FunctionMappings.Add("SalesOrderRefNumber",						string.Empty);
			m_FunctionMappings.Add("TermsRefFullName",							string.Empty);
			m_FunctionMappings.Add("DueDate",									string.Empty);
			m_FunctionMappings.Add("BillAddr1",									string.Empty);
			m_FunctionMappings.Add("BillAddr2",									string.Empty);
			m_FunctionMappings.Add("BillAddr3",									string.Empty);
			m_FunctionMappings.Add("BillAddr4",									string.Empty);
			m_FunctionMappings.Add("BillAddr5",									string.Empty);
			m_FunctionMappings.Add("BillCity",									string.Empty);
			m_FunctionMappings.Add("BillState",									string.Empty);
			m_FunctionMappings.Add("BillPostalCode",							string.Empty);
			m_FunctionMappings.Add("BillCountry",								string.Empty);
			m_FunctionMappings.Add("BillNote",									string.Empty);
			m_FunctionMappings.Add("Phone",										string.Empty);
			m_FunctionMappings.Add("Fax",										string.Empty);
			m_FunctionMappings.Add("Email",										string.Empty);
			m_FunctionMappings.Add("ShipAddr1",									string.Empty);
			m_FunctionMappings.Add("ShipAddr2",									string.Empty);
			m_FunctionMappings.Add("ShipAddr3",									string.Empty);
			m_FunctionMappings.Add("ShipAddr4",									string.Empty);
			m_FunctionMappings.Add("ShipAddr5",									string.Empty);
			m_FunctionMappings.Add("ShipCity",									string.Empty);
			m_FunctionMappings.Add("ShipState",									string.Empty);
			m_FunctionMappings.Add("ShipPostalCode",							string.Empty);
			m_FunctionMappings.Add("ShipCountry",								string.Empty);
			m_FunctionMappings.Add("ShipNote",									string.Empty);
			m_FunctionMappings.Add("SalesRepRefFullName",						string.Empty);
			m_FunctionMappings.Add("ItemSalesTaxRefFullName",					string.Empty);
			m_FunctionMappings.Add("FOB",										string.Empty);
			m_FunctionMappings.Add("ShipDate",									string.Empty);
			m_FunctionMappings.Add("ShipMethodRefFullName",						string.Empty);
			m_FunctionMappings.Add("PONumber",									string.Empty);
			m_FunctionMappings.Add("ItemRefFullName",							string.Empty);
			m_FunctionMappings.Add("Description",								string.Empty);
			m_FunctionMappings.Add("Quantity",									string.Empty);
			m_FunctionMappings.Add("Rate",										string.Empty);
			m_FunctionMappings.Add("SalesOrderLineClassName",					string.Empty);
			m_FunctionMappings.Add("Amount",									string.Empty);
			m_FunctionMappings.Add("UnitOfMeasure",								string.Empty);
			m_FunctionMappings.Add("InventorySiteRefFullName",					string.Empty);
			m_FunctionMappings.Add("IsManuallyClosed",							string.Empty);
			m_FunctionMappings.Add("PriceLevelRefFullName",						string.Empty);
			m_FunctionMappings.Add("CustomerMsgRefFullName",					string.Empty);
			m_FunctionMappings.Add("IsToBePrinted",								string.Empty);
			m_FunctionMappings.Add("IsToBeEmailed",								string.Empty);
			m_FunctionMappings.Add("IsTaxIncluded",								string.Empty);
			m_FunctionMappings.Add("ExchangeRate",								string.Empty);
			m_FunctionMappings.Add("CustomerSalesTaxCodeRefFullName",			string.Empty);
			m_FunctionMappings.Add("Memo",										string.Empty);
			m_FunctionMappings.Add("Other1",									string.Empty);
			m_FunctionMappings.Add("Other2",									string.Empty);
			m_FunctionMappings.Add("Freight",									string.Empty);
			m_FunctionMappings.Add("Insurance",									string.Empty);
			// Discount is the last key in every list of both methods, so any trailing key added
			// after it should be added after it in all four lists to keep positions aligned.
			m_FunctionMappings.Add("Discount",									string.Empty);
		}
	}
}

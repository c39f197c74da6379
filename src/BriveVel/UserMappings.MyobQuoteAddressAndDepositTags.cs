/*
 * Registers the field keys of several record layouts in the mapping sets that UserMappings holds,
 * and pairs every key with an empty string so each field starts out unmapped. addMYOBQuoteTag
 * covers a long sale-line layout, and the other builders cover bill/ship addresses, vendor/ship
 * addresses for purchase orders, and deposits. The builders write into four shared sets:
 * m_Mappings, m_ConstantMappings, m_FunctionMappings and m_ConstantMappingsXML. None of them reads
 * or removes entries, so a set ends up holding every key from every builder run against it.
 * Several builders add the same key to the same set, so it matters which ones run on one instance.
 */
#region Using Directives
#endregion Using Directives

namespace BriveVel
{
    public partial class UserMappings
    {
        #region Private Functions
        /// <summary>
        /// Adds the same 61 keys, in the same order, to m_Mappings, m_ConstantMappings and
        /// m_FunctionMappings, so a field name found in one set can be looked up unchanged in the
        /// other two. Unlike addDepositTag, it writes nothing to m_ConstantMappingsXML. Every value
        /// starts as an empty string, and nothing here assigns a source column, constant or
        /// function.
        /// </summary>
        private void addMYOBQuoteTag()
        {
            // CoLastName and FirstName come first, then four numbered address lines and three
            // numbered phone keys. The numbering is part of the key text, so AddressLine1 here and
            // BillAddr1 from AddressTag are distinct keys in m_Mappings.
            m_Mappings.Add("CoLastName", string.Empty);
            m_Mappings.Add("FirstName", string.Empty);
            m_Mappings.Add("AddressLine1", string.Empty);
            m_Mappings.Add("AddressLine2", string.Empty);
            m_Mappings.Add("AddressLine3", string.Empty);
            m_Mappings.Add("AddressLine4", string.Empty);
            m_Mappings.Add("Phone1", string.Empty);
            m_Mappings.Add("Phone2", string.Empty);
            m_Mappings.Add("Phone3", string.Empty);
            // AddressTag and PurchaseOrderAddressTag also add Fax and Email to m_Mappings, so
            // running this builder alongside either of them issues a second Add for those two keys
            // on the same set.
            m_Mappings.Add("Fax", string.Empty);
            m_Mappings.Add("Email", string.Empty);
            m_Mappings.Add("Inclusive", string.Empty);
            m_Mappings.Add("InvoiceNumber", string.Empty);
            m_Mappings.Add("SaleDate", string.Empty);
            m_Mappings.Add("CustomersNumber", string.Empty);
            m_Mappings.Add("ShipVia", string.Empty);
            m_Mappings.Add("ItemNumber", string.Empty);
            m_Mappings.Add("DeliveryStatus", string.Empty);
            m_Mappings.Add("Quantity", string.Empty);
            m_Mappings.Add("Description", string.Empty);
            m_Mappings.Add("ExTaxPrice", string.Empty);
            m_Mappings.Add("IncTaxPrice", string.Empty);
            m_Mappings.Add("Discount", string.Empty);
            m_Mappings.Add("ExTaxTotal", string.Empty);
            m_Mappings.Add("IncTaxTotal", string.Empty);
            m_Mappings.Add("Comment", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("SalespersonLastName", string.Empty);
            m_Mappings.Add("SalespersonFirstName", string.Empty);
            m_Mappings.Add("ShippingDate", string.Empty);
            m_Mappings.Add("TaxCode", string.Empty);
            // The three tax amount keys are repeated below with a Freight prefix, giving the
            // freight charge its own keys. A new tax key has to go into both groups, and into all
            // three lists, for the sets to keep identical keys.
            m_Mappings.Add("NonGSTLCTAmount", string.Empty);
            m_Mappings.Add("GSTAmount", string.Empty);
            m_Mappings.Add("LCTAmount", string.Empty);
            m_Mappings.Add("FreightExTaxAmount", string.Empty);
            m_Mappings.Add("FreightIncTaxAmount", string.Empty);
            m_Mappings.Add("FreightTaxCode", string.Empty);
            m_Mappings.Add("FreightNonGSTLCTAmount", string.Empty);
            m_Mappings.Add("FreightGSTAmount", string.Empty);
            m_Mappings.Add("FreightLCTAmount", string.Empty);
            m_Mappings.Add("CurrencyCode", string.Empty);
            // addDepositTag also registers ExchangeRate, like Memo above, in m_Mappings,
            // m_ConstantMappings and m_FunctionMappings, so those two keys overlap between this
            // layout and the deposit layout.
            m_Mappings.Add("ExchangeRate", string.Empty);
            m_Mappings.Add("PaymentIsDue", string.Empty);
            m_Mappings.Add("DiscountDays", string.Empty);
            m_Mappings.Add("BalanceDueDays", string.Empty);
            m_Mappings.Add("PercentDiscount", string.Empty);
            m_Mappings.Add("PercentMonthlyCharge", string.Empty);
            m_Mappings.Add("AmountPaid", string.Empty);
            m_Mappings.Add("PaymentMethod", string.Empty);
            m_Mappings.Add("PaymentNotes", string.Empty);
            // CardNumber through DrawerChequeNumber are only key names here. Each value added is
            // an empty string, so this method puts no card or account data into any set.
            m_Mappings.Add("CardNumber", string.Empty);
            m_Mappings.Add("ExpiryDate", string.Empty);
            m_Mappings.Add("AuthorisationCode", string.Empty);
            m_Mappings.Add("DrawerBSB", string.Empty);
            m_Mappings.Add("DrawerAccountNumber", string.Empty);
            m_Mappings.Add("DrawerAccountName", string.Empty);
            m_Mappings.Add("DrawerChequeNumber", string.Empty);
            m_Mappings.Add("Category", string.Empty);
            m_Mappings.Add("Location", string.Empty);
            m_Mappings.Add("CardID", string.Empty);
            // RecordID closes the list. A key added after it must also be added to the two
            // matching lists below, or the three sets stop holding identical keys.
            m_Mappings.Add("RecordID", string.Empty);

            // Second copy of the list, key for key the same as the one above, written to
            // m_ConstantMappings.
            m_ConstantMappings.Add("CoLastName", string.Empty);
            m_ConstantMappings.Add("FirstName", string.Empty);
            m_ConstantMappings.Add("AddressLine1", string.Empty);
            m_ConstantMappings.Add("AddressLine2", string.Empty);
            m_ConstantMappings.Add("AddressLine3", string.Empty);
            m_ConstantMappings.Add("AddressLine4", string.Empty);
            m_ConstantMappings.Add("Phone1", string.Empty);
            m_ConstantMappings.Add("Phone2", string.Empty);
            m_ConstantMappings.Add("Phone3", string.Empty);
            m_ConstantMappings.Add("Fax", string.Empty);
            m_ConstantMappings.Add("Email", string.Empty);
            m_ConstantMappings.Add("Inclusive", string.Empty);
            m_ConstantMappings.Add("InvoiceNumber", string.Empty);
            m_ConstantMappings.Add("SaleDate", string.Empty);
            m_ConstantMappings.Add("CustomersNumber", string.Empty);
            m_ConstantMappings.Add("ShipVia", string.Empty);
            m_ConstantMappings.Add("ItemNumber", string.Empty);
            m_ConstantMappings.Add("DeliveryStatus", string.Empty);
            m_ConstantMappings.Add("Quantity", string.Empty);
            m_ConstantMappings.Add("Description", string.Empty);
            m_ConstantMappings.Add("ExTaxPrice", string.Empty);
            m_ConstantMappings.Add("IncTaxPrice", string.Empty);
            m_ConstantMappings.Add("Discount", string.Empty);
            m_ConstantMappings.Add("ExTaxTotal", string.Empty);
            m_ConstantMappings.Add("IncTaxTotal", string.Empty);
            m_ConstantMappings.Add("Comment", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("SalespersonLastName", string.Empty);
            m_ConstantMappings.Add("SalespersonFirstName", string.Empty);
            m_ConstantMappings.Add("ShippingDate", string.Empty);
            m_ConstantMappings.Add("TaxCode", string.Empty);
            m_ConstantMappings.Add("NonGSTLCTAmount", string.Empty);
            m_ConstantMappings.Add("GSTAmount", string.Empty);
            m_ConstantMappings.Add("LCTAmount", string.Empty);
            m_ConstantMappings.Add("FreightExTaxAmount", string.Empty);
            m_ConstantMappings.Add("FreightIncTaxAmount", string.Empty);
            m_ConstantMappings.Add("FreightTaxCode", string.Empty);
            m_ConstantMappings.Add("FreightNonGSTLCTAmount", string.Empty);
            m_ConstantMappings.Add("FreightGSTAmount", string.Empty);
            m_ConstantMappings.Add("FreightLCTAmount", string.Empty);
            m_ConstantMappings.Add("CurrencyCode", string.Empty);
            m_ConstantMappings.Add("ExchangeRate", string.Empty);
            m_ConstantMappings.Add("PaymentIsDue", string.Empty);
            m_ConstantMappings.Add("DiscountDays", string.Empty);
            m_ConstantMappings.Add("BalanceDueDays", string.Empty);
            m_ConstantMappings.Add("PercentDiscount", string.Empty);
            m_ConstantMappings.Add("PercentMonthlyCharge", string.Empty);
            m_ConstantMappings.Add("AmountPaid", string.Empty);
            m_ConstantMappings.Add("PaymentMethod", string.Empty);
            m_ConstantMappings.Add("PaymentNotes", string.Empty);
            m_ConstantMappings.Add("CardNumber", string.Empty);
            m_ConstantMappings.Add("ExpiryDate", string.Empty);
            m_ConstantMappings.Add("AuthorisationCode", string.Empty);
            m_ConstantMappings.Add("DrawerBSB", string.Empty);
            m_ConstantMappings.Add("DrawerAccountNumber", string.Empty);
            m_ConstantMappings.Add("DrawerAccountName", string.Empty);
            m_ConstantMappings.Add("DrawerChequeNumber", string.Empty);
            m_ConstantMappings.Add("Category", string.Empty);
            m_ConstantMappings.Add("Location", string.Empty);
            m_ConstantMappings.Add("CardID", string.Empty);
            m_ConstantMappings.Add("RecordID", string.Empty);

            // The function set repeats the column key names, so the same field name reaches all
            // three sets.
            m_FunctionMappings.Add("CoLastName", string.Empty);
            m_FunctionMappings.Add("FirstName", string.Empty);
            m_FunctionMappings.Add("AddressLine1", string.Empty);
            m_FunctionMappings.Add("AddressLine2", string.Empty);
            m_FunctionMappings.Add("AddressLine3", string.Empty);
            m_FunctionMappings.Add("AddressLine4", string.Empty);
            m_FunctionMappings.Add("Phone1", string.Empty);
            m_FunctionMappings.Add("Phone2", string.Empty);
            m_FunctionMappings.Add("Phone3", string.Empty);
            m_FunctionMappings.Add("Fax", string.Empty);
            m_FunctionMappings.Add("Email", string.Empty);
            m_FunctionMappings.Add("Inclusive", string.Empty);
            m_FunctionMappings.Add("InvoiceNumber", string.Empty);
            m_FunctionMappings.Add("SaleDate", string.Empty);
            m_FunctionMappings.Add("CustomersNumber", string.Empty);
            m_FunctionMappings.Add("ShipVia", string.Empty);
            m_FunctionMappings.Add("ItemNumber", string.Empty);
            m_FunctionMappings.Add("DeliveryStatus", string.Empty);
            m_FunctionMappings.Add("Quantity", string.Empty);
            m_FunctionMappings.Add("Description", string.Empty);
            m_FunctionMappings.Add("ExTaxPrice", string.Empty);
            m_FunctionMappings.Add("IncTaxPrice", string.Empty);
            m_FunctionMappings.Add("Discount", string.Empty);
            m_FunctionMappings.Add("ExTaxTotal", string.Empty);
            m_FunctionMappings.Add("IncTaxTotal", string.Empty);
            m_FunctionMappings.Add("Comment", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("SalespersonLastName", string.Empty);
            m_FunctionMappings.Add("SalespersonFirstName", string.Empty);
            m_FunctionMappings.Add("ShippingDate", string.Empty);
            m_FunctionMappings.Add("TaxCode", string.Empty);
            m_FunctionMappings.Add("NonGSTLCTAmount", string.Empty);
            m_FunctionMappings.Add("GSTAmount", string.Empty);
            m_FunctionMappings.Add("LCTAmount", string.Empty);
            m_FunctionMappings.Add("FreightExTaxAmount", string.Empty);
            m_FunctionMappings.Add("FreightIncTaxAmount", string.Empty);
            m_FunctionMappings.Add("FreightTaxCode", string.Empty);
            m_FunctionMappings.Add("FreightNonGSTLCTAmount", string.Empty);
            m_FunctionMappings.Add("FreightGSTAmount", string.Empty);
            m_FunctionMappings.Add("FreightLCTAmount", string.Empty);
            m_FunctionMappings.Add("CurrencyCode", string.Empty);
            m_FunctionMappings.Add("ExchangeRate", string.Empty);
            m_FunctionMappings.Add("PaymentIsDue", string.Empty);
            m_FunctionMappings.Add("DiscountDays", string.Empty);
            m_FunctionMappings.Add("BalanceDueDays", string.Empty);
            m_FunctionMappings.Add("PercentDiscount", string.Empty);
            m_FunctionMappings.Add("PercentMonthlyCharge", string.Empty);
            m_FunctionMappings.Add("AmountPaid", string.Empty);
            m_FunctionMappings.Add("PaymentMethod", string.Empty);
            m_FunctionMappings.Add("PaymentNotes", string.Empty);
            m_FunctionMappings.Add("CardNumber", string.Empty);
            m_FunctionMappings.Add("ExpiryDate", string.Empty);
            m_FunctionMappings.Add("AuthorisationCode", string.Empty);
            m_FunctionMappings.Add("DrawerBSB", string.Empty);
            m_FunctionMappings.Add("DrawerAccountNumber", string.Empty);
            m_FunctionMappings.Add("DrawerAccountName", string.Empty);
            m_FunctionMappings.Add("DrawerChequeNumber", string.Empty);
            m_FunctionMappings.Add("Category", string.Empty);
            m_FunctionMappings.Add("Location", string.Empty);
            m_FunctionMappings.Add("CardID", string.Empty);
            // After this line, each of the three sets has received 61 keys from this method.
            m_FunctionMappings.Add("RecordID", string.Empty);

        }
        #endregion Private Functions

        #region Public Function
        /// <summary>
        /// Gets or sets m_Type directly. The setter stores any value, including null, without a
        /// check, and none of the builders in this file reads it when choosing keys.
        /// </summary>
        public string ImType { get { return m_Type; } set { m_Type = value; } }
        /// <summary>
        /// Passes m_MappingType through in the same way. The builders here do not consult it, so
        /// setting it does not by itself add or remove any keys.
        /// </summary>
        public string MappingType { get { return m_MappingType; } set { m_MappingType = value; } }

        /// <summary>
        /// Fills m_Mappings with 23 bill-to and ship-to keys. addAddressConstantTag adds the
        /// matching constant keys under longer names, and this method adds no function keys.
        /// </summary>
        private void AddressTag()
        {
            // The bill block and the ship block mirror each other. Each has five numbered lines
            // followed by City, State, PostalCode, Country and Note, and Phone, Fax and Email sit
            // between the two blocks.
            m_Mappings.Add("BillAddr1", string.Empty);
            m_Mappings.Add("BillAddr2", string.Empty);
            m_Mappings.Add("BillAddr3", string.Empty);
            m_Mappings.Add("BillAddr4", string.Empty);
            m_Mappings.Add("BillAddr5", string.Empty);
            m_Mappings.Add("BillCity", string.Empty);
            m_Mappings.Add("BillState", string.Empty);
            m_Mappings.Add("BillPostalCode", string.Empty);
            m_Mappings.Add("BillCountry", string.Empty);
            m_Mappings.Add("BillNote", string.Empty);
            m_Mappings.Add("Phone", string.Empty);
            m_Mappings.Add("Fax", string.Empty);
            m_Mappings.Add("Email", string.Empty);
            // PurchaseOrderAddressTag adds these ten ship keys to m_Mappings as well, with the
            // same names, so both builders register the whole ship-to block in that set.
            m_Mappings.Add("ShipAddr1", string.Empty);
            m_Mappings.Add("ShipAddr2", string.Empty);
            m_Mappings.Add("ShipAddr3", string.Empty);
            m_Mappings.Add("ShipAddr4", string.Empty);
            m_Mappings.Add("ShipAddr5", string.Empty);
            m_Mappings.Add("ShipCity", string.Empty);
            m_Mappings.Add("ShipState", string.Empty);
            m_Mappings.Add("ShipPostalCode", string.Empty);
            m_Mappings.Add("ShipCountry", string.Empty);
            m_Mappings.Add("ShipNote", string.Empty);

        }
        /// <summary>
        /// Fills m_ConstantMappings with 23 keys that pair one to one, by position, with the keys
        /// from AddressTag, but the bill and ship keys here carry a longer BillAddress or
        /// ShipAddress prefix. For example, the tenth key of AddressTag, BillNote, pairs with
        /// BillAddressNote here. A lookup that uses the same text in both sets therefore matches
        /// only Phone, Fax and Email.
        /// </summary>
        private void addAddressConstantTag()
        {
            m_ConstantMappings.Add("BillAddressAddr1", string.Empty);
            m_ConstantMappings.Add("BillAddressAddr2", string.Empty);
            m_ConstantMappings.Add("BillAddressAddr3", string.Empty);
            m_ConstantMappings.Add("BillAddressAddr4", string.Empty);
            m_ConstantMappings.Add("BillAddressAddr5", string.Empty);
            m_ConstantMappings.Add("BillAddressCity", string.Empty);
            m_ConstantMappings.Add("BillAddressState", string.Empty);
            m_ConstantMappings.Add("BillAddressPostalCode", string.Empty);
            m_ConstantMappings.Add("BillAddressCountry", string.Empty);
            m_ConstantMappings.Add("BillAddressNote", string.Empty);
            // Phone, Fax and Email keep the names AddressTag uses. addMYOBQuoteTag also adds Fax
            // and Email to m_ConstantMappings, and PurchaseOrderConstantAddressTag adds all three.
            m_ConstantMappings.Add("Phone", string.Empty);
            m_ConstantMappings.Add("Fax", string.Empty);
            m_ConstantMappings.Add("Email", string.Empty);
            m_ConstantMappings.Add("ShipAddressAddr1", string.Empty);
            m_ConstantMappings.Add("ShipAddressAddr2", string.Empty);
            m_ConstantMappings.Add("ShipAddressAddr3", string.Empty);
            m_ConstantMappings.Add("ShipAddressAddr4", string.Empty);
            m_ConstantMappings.Add("ShipAddressAddr5", string.Empty);
            m_ConstantMappings.Add("ShipAddressCity", string.Empty);
            m_ConstantMappings.Add("ShipAddressState", string.Empty);
            m_ConstantMappings.Add("ShipAddressPostalCode", string.Empty);
            m_ConstantMappings.Add("ShipAddressCountry", string.Empty);
            m_ConstantMappings.Add("ShipAddressNote", string.Empty);

        }
        /// <summary>
        /// Purchase-order counterpart of AddressTag for m_Mappings. The ten bill-to keys become
        /// Vendor keys, while Phone, Fax, Email and the ten ship-to keys keep exactly the names
        /// AddressTag uses.
        /// </summary>
        private void PurchaseOrderAddressTag()
        {
            m_Mappings.Add("VendorAddr1", string.Empty);
            m_Mappings.Add("VendorAddr2", string.Empty);
            m_Mappings.Add("VendorAddr3", string.Empty);
            m_Mappings.Add("VendorAddr4", string.Empty);
            m_Mappings.Add("VendorAddr5", string.Empty);
            m_Mappings.Add("VendorCity", string.Empty);
            m_Mappings.Add("VendorState", string.Empty);
            m_Mappings.Add("VendorPostalCode", string.Empty);
            m_Mappings.Add("VendorCountry", string.Empty);
            m_Mappings.Add("VendorNote", string.Empty);
            m_Mappings.Add("Phone", string.Empty);
            m_Mappings.Add("Fax", string.Empty);
            m_Mappings.Add("Email", string.Empty);
            // These ship keys, together with Phone, Fax and Email, repeat keys from AddressTag, so
            // calling both builders on one instance issues 13 repeated Add calls on m_Mappings.
            m_Mappings.Add("ShipAddr1", string.Empty);
            m_Mappings.Add("ShipAddr2", string.Empty);
            m_Mappings.Add("ShipAddr3", string.Empty);
            m_Mappings.Add("ShipAddr4", string.Empty);
            m_Mappings.Add("ShipAddr5", string.Empty);
            m_Mappings.Add("ShipCity", string.Empty);
            m_Mappings.Add("ShipState", string.Empty);
            m_Mappings.Add("ShipPostalCode", string.Empty);
            m_Mappings.Add("ShipCountry", string.Empty);
            m_Mappings.Add("ShipNote", string.Empty);
        }
        /// <summary>
        /// Gives m_ConstantMappings the same 23 keys, with identical names, that
        /// PurchaseOrderAddressTag gives m_Mappings. Unlike addAddressConstantTag, it does not
        /// lengthen the prefixes, so the same key text works in both sets.
        /// </summary>
        private void PurchaseOrderConstantAddressTag()
        {
            m_ConstantMappings.Add("VendorAddr1", string.Empty);
            m_ConstantMappings.Add("VendorAddr2", string.Empty);
            m_ConstantMappings.Add("VendorAddr3", string.Empty);
            m_ConstantMappings.Add("VendorAddr4", string.Empty);
            m_ConstantMappings.Add("VendorAddr5", string.Empty);
            m_ConstantMappings.Add("VendorCity", string.Empty);
            m_ConstantMappings.Add("VendorState", string.Empty);
            m_ConstantMappings.Add("VendorPostalCode", string.Empty);
            m_ConstantMappings.Add("VendorCountry", string.Empty);
            m_ConstantMappings.Add("VendorNote", string.Empty);
            m_ConstantMappings.Add("Phone", string.Empty);
            m_ConstantMappings.Add("Fax", string.Empty);
            m_ConstantMappings.Add("Email", string.Empty);
            // These keys use the ShipAddr form rather than the ShipAddressAddr form from
            // addAddressConstantTag. The two address constant builders therefore share no ship
            // keys in m_ConstantMappings, though they do share Phone, Fax and Email.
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

        }
        /// <summary>
        /// Adds the same 23 keys to m_FunctionMappings. Once all three PurchaseOrder builders have
        /// run, each vendor or ship field name exists under identical text in m_Mappings,
        /// m_ConstantMappings and m_FunctionMappings.
        /// </summary>
        private void PurchaseOrderFunctionAddressTag()
        {
            m_FunctionMappings.Add("VendorAddr1", string.Empty);
            m_FunctionMappings.Add("VendorAddr2", string.Empty);
            m_FunctionMappings.Add("VendorAddr3", string.Empty);
            m_FunctionMappings.Add("VendorAddr4", string.Empty);
            m_FunctionMappings.Add("VendorAddr5", string.Empty);
            m_FunctionMappings.Add("VendorCity", string.Empty);
            m_FunctionMappings.Add("VendorState", string.Empty);
            m_FunctionMappings.Add("VendorPostalCode", string.Empty);
            m_FunctionMappings.Add("VendorCountry", string.Empty);
            m_FunctionMappings.Add("VendorNote", string.Empty);
            // addMYOBQuoteTag also adds Fax and Email to m_FunctionMappings. Those two are the
            // only keys it shares with this builder, since its phone keys are numbered.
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
        }
        /// <summary>
        /// Registers 12 deposit keys in each of four sets. m_Mappings, m_ConstantMappings and
        /// m_FunctionMappings receive the same short names. m_ConstantMappingsXML receives names
        /// that match them by position, but the last seven carry a prefix. This is the only builder
        /// here that writes to m_ConstantMappingsXML.
        /// </summary>
        private void addDepositTag()
        {
            #region Deposit Add Request
            // The first five keys, TxnDate through ExchangeRate, keep the same text in all four
            // sets.
            m_Mappings.Add("TxnDate", string.Empty);
            m_Mappings.Add("DepositToAccountRefFullName", string.Empty);
            // addMYOBQuoteTag also adds Memo and ExchangeRate to m_Mappings, m_ConstantMappings
            // and m_FunctionMappings.
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("CurrencyRefFullName", string.Empty);
            m_Mappings.Add("ExchangeRate", string.Empty);
            // m_ConstantMappingsXML stores AccountRefFullName and Amount with a CashBackInfoAdd
            // prefix, and stores the five keys after them with a DepositLineAdd prefix.
            m_Mappings.Add("AccountRefFullName", string.Empty);
            m_Mappings.Add("Amount", string.Empty);
            m_Mappings.Add("EntityRefFullName", string.Empty);
            m_Mappings.Add("CheckNumber", string.Empty);
            m_Mappings.Add("PaymentMethodRefFullName", string.Empty);
            m_Mappings.Add("ClassRefFullName", string.Empty);
            // DepositLineMemo is a separate key from Memo above. In m_ConstantMappingsXML it
            // becomes DepositLineAddMemo, not DepositLineAddDepositLineMemo, so for this key the
            // XML name is not the prefix simply joined to the short name.
            m_Mappings.Add("DepositLineMemo", string.Empty);

            // Same 12 keys as m_Mappings, in the same order.
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("DepositToAccountRefFullName", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("CurrencyRefFullName", string.Empty);
            m_ConstantMappings.Add("ExchangeRate", string.Empty);
            m_ConstantMappings.Add("AccountRefFullName", string.Empty);
            m_ConstantMappings.Add("Amount", string.Empty);
            m_ConstantMappings.Add("EntityRefFullName", string.Empty);
            m_ConstantMappings.Add("CheckNumber", string.Empty);
            m_ConstantMappings.Add("PaymentMethodRefFullName", string.Empty);
            m_ConstantMappings.Add("ClassRefFullName", string.Empty);
            m_ConstantMappings.Add("DepositLineMemo", string.Empty);

            // This set pairs with the list above by position. The sixth entry, AccountRefFullName,
            // corresponds to CashBackInfoAddAccountRefFullName, and the eighth, EntityRefFullName,
            // corresponds to DepositLineAddEntityRefFullName. For those last seven keys, a value
            // cannot be carried between the two sets by reusing the key text.
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("DepositToAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("Memo", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExchangeRate", string.Empty);
            m_ConstantMappingsXML.Add("CashBackInfoAddAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("CashBackInfoAddAmount", string.Empty);
            m_ConstantMappingsXML.Add("DepositLineAddEntityRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("DepositLineAddCheckNumber", string.Empty);
            m_ConstantMappingsXML.Add("DepositLineAddPaymentMethodRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("DepositLineAddClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("DepositLineAddMemo", string.Empty);

            // Last of the four writes. It gives m_FunctionMappings the same short names as
            // m_Mappings and m_ConstantMappings, not the prefixed XML names.
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("DepositToAccountRefFullName", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("CurrencyRefFullName", string.Empty);
            m_FunctionMappings.Add("ExchangeRate", string.Empty);
            m_FunctionMappings.Add("AccountRefFullName", string.Empty);
            m_FunctionMappings.Add("Amount", string.Empty);
            m_FunctionMappings.Add("EntityRefFullName", string.Empty);
            m_FunctionMappings.Add("CheckNumber", string.Empty);
            m_FunctionMappings.Add("PaymentMethodRefFullName", string.Empty);
            m_FunctionMappings.Add("ClassRefFullName", string.Empty);
            m_FunctionMappings.Add("DepositLineMemo", string.Empty);
            #endregion
        }
        #endregion  Public Function
    }
}

/*
 * Fills four parallel key collections on UserMappings with the field names for one kind of record
 * at a time. Each key starts with string.Empty as its value. Each add...Tag method writes one
 * field list to m_Mappings, m_ConstantMappings and m_FunctionMappings under identical keys, and to
 * m_ConstantMappingsXML under keys that sometimes differ: a reference field ending in FullName
 * gains "Ref" before FullName there, and vendor address parts take a "VendorAddress" prefix. The
 * methods only add entries and neither clear nor read the collections, so what the collections
 * held before the call is the caller's concern.
 */
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;

namespace BriveVel
{
    public partial class UserMappings
    {
        #region Private Methods
        /// <summary>
        /// Adds three keys (Name, IsActive and a parent reference) to each of the four collections,
        /// 12 entries in all. The only spelling difference is in the XML collection, where the
        /// parent key is ParentRefFullName instead of ParentFullName.
        /// </summary>
        private void addCustomerTypeTag()
        {
            // Name, IsActive and ParentFullName are added in this order here, then repeated
            // unchanged for m_ConstantMappings and m_FunctionMappings. Changing a key in one of
            // those three blocks without the others would leave the collections describing
            // different field sets.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);

            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);

            // ParentRefFullName pairs with ParentFullName in the other three collections. A lookup
            // of ParentFullName in m_ConstantMappingsXML therefore finds no entry from this
            // method, and code that matches keys across collections has to translate between the
            // two spellings.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);

            // The function block repeats the m_Mappings keys exactly, including ParentFullName
            // without "Ref".
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);

        }

        /// <summary>
        /// Adds four keys (OwnerID, DataExtName, DataExtType, AssignToObject) to each collection,
        /// 16 entries in all. None of these names ends in FullName, so the XML collection receives
        /// exactly the same keys as the other three.
        /// </summary>
        private void addDataExtDefTag()
        {
            m_Mappings.Add("OwnerID", string.Empty);
            m_Mappings.Add("DataExtName", string.Empty);
            m_Mappings.Add("DataExtType", string.Empty);
            m_Mappings.Add("AssignToObject", string.Empty);

            // Same four keys in the same order as the m_Mappings block above, each with an empty
            // string value.
            m_ConstantMappings.Add("OwnerID", string.Empty);
            m_ConstantMappings.Add("DataExtName", string.Empty);
            m_ConstantMappings.Add("DataExtType", string.Empty);
            m_ConstantMappings.Add("AssignToObject", string.Empty);

            // No "Ref" insertion happens here because none of these fields is a FullName
            // reference. OwnerID keeps the same spelling in all four collections.
            m_ConstantMappingsXML.Add("OwnerID", string.Empty);
            m_ConstantMappingsXML.Add("DataExtName", string.Empty);
            m_ConstantMappingsXML.Add("DataExtType", string.Empty);
            m_ConstantMappingsXML.Add("AssignToObject", string.Empty);

            m_FunctionMappings.Add("OwnerID", string.Empty);
            m_FunctionMappings.Add("DataExtName", string.Empty);
            m_FunctionMappings.Add("DataExtType", string.Empty);
            m_FunctionMappings.Add("AssignToObject", string.Empty);

        }

        /// <summary>
        /// Adds five keys to each collection, 20 entries in all. The rate fields appear as two flat
        /// keys, RateEntryRate and RateEntryEffectiveDate, not as any nested structure. Every
        /// spelling is identical across the four collections, since no key ends in FullName.
        /// </summary>
        private void addWorkersCompCodeTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("Desc", string.Empty);
            m_Mappings.Add("RateEntryRate", string.Empty);
            m_Mappings.Add("RateEntryEffectiveDate", string.Empty);

            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("Desc", string.Empty);
            m_ConstantMappings.Add("RateEntryRate", string.Empty);
            m_ConstantMappings.Add("RateEntryEffectiveDate", string.Empty);

            // The XML block matches the other three blocks key for key, including both RateEntry
            // keys.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("Desc", string.Empty);
            m_ConstantMappingsXML.Add("RateEntryRate", string.Empty);
            m_ConstantMappingsXML.Add("RateEntryEffectiveDate", string.Empty);

            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("Desc", string.Empty);
            m_FunctionMappings.Add("RateEntryRate", string.Empty);
            m_FunctionMappings.Add("RateEntryEffectiveDate", string.Empty);

        }
        /// <summary>
        /// Adds the same three keys, with the same XML spelling, as addCustomerTypeTag. Both
        /// methods add Name and IsActive and neither clears anything, so they must not both run
        /// against the same collections unless those collections accept repeated keys.
        /// </summary>
        private void addVendorTypeTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);

            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);

            // As with the customer type fields, only the parent reference gains "Ref" here:
            // ParentFullName becomes ParentRefFullName, while Name and IsActive stay as written.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);

            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);

        }

        /// <summary>
        /// Adds 48 keys to each of the four collections, 192 entries in all. m_Mappings,
        /// m_ConstantMappings and m_FunctionMappings get identical keys in identical order. In the
        /// XML collection, 19 of the 48 are spelled differently: the ten address keys and the nine
        /// keys ending in FullName. The other 29, such as Phone, CreditLimit and ExternalGUID,
        /// match exactly.
        /// </summary>
        private void addVendorTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("CompanyName", string.Empty);
            m_Mappings.Add("Salutation", string.Empty);
            m_Mappings.Add("FirstName", string.Empty);
            m_Mappings.Add("MiddleName", string.Empty);
            m_Mappings.Add("LastName", string.Empty);
            // The five address lines here, together with VendorCity through VendorNote below, make
            // up the ten address keys. In the XML block each of them is renamed, for example
            // VendorAddr1 to VendorAddressAddr1 and VendorCity to VendorAddressCity.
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

            // Contact and payment details. None of these keys ends in FullName or starts with
            // VendorAddr, so all of them keep the same spelling in every collection.
            m_Mappings.Add("AltPhone", string.Empty);
            m_Mappings.Add("Fax", string.Empty);
            m_Mappings.Add("Email", string.Empty);
            m_Mappings.Add("Contact", string.Empty);
            m_Mappings.Add("AltContact", string.Empty);
            m_Mappings.Add("NameOnCheck", string.Empty);
            m_Mappings.Add("AccountNumber", string.Empty);

            m_Mappings.Add("Notes", string.Empty);
            // VendorTypeFullName and TermsFullName are the first two of nine reference keys in
            // this list. The others are BillingRate, SalesTaxCode, SalesTaxReturn,
            // TaxOnPurchasesAccount, TaxOnSalesAccount, PrefillAccount and Currency. Each one
            // gains "Ref" in the XML collection.
            m_Mappings.Add("VendorTypeFullName", string.Empty);
            m_Mappings.Add("TermsFullName", string.Empty);
            m_Mappings.Add("CreditLimit", string.Empty);
            m_Mappings.Add("VendorTaxIdent", string.Empty);

            // Keys named like flags (IsVendorEligibleFor1099, IsSalesTaxAgency,
            // IsTaxTrackedOnPurchases, IsTaxTrackedOnSales, IsTaxOnTax) start with string.Empty
            // like every other key. Here the value is text, not a boolean.
            m_Mappings.Add("IsVendorEligibleFor1099", string.Empty);
            m_Mappings.Add("OpenBalance", string.Empty);
            m_Mappings.Add("OpenBalanceDate", string.Empty);
            m_Mappings.Add("BillingRateFullName", string.Empty);
            m_Mappings.Add("ExternalGUID", string.Empty);

            // SalesTaxCountry and TaxRegistrationNumber sit among reference keys but do not end in
            // FullName. They stay the same in the XML block, while SalesTaxCodeFullName and
            // SalesTaxReturnFullName do not.
            m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("SalesTaxCountry", string.Empty);
            m_Mappings.Add("IsSalesTaxAgency", string.Empty);
            m_Mappings.Add("SalesTaxReturnFullName", string.Empty);
            m_Mappings.Add("TaxRegistrationNumber", string.Empty);

            m_Mappings.Add("ReportingPeriod", string.Empty);
            m_Mappings.Add("IsTaxTrackedOnPurchases", string.Empty);
            m_Mappings.Add("TaxOnPurchasesAccountFullName", string.Empty);
            m_Mappings.Add("IsTaxTrackedOnSales", string.Empty);
            m_Mappings.Add("TaxOnSalesAccountFullName", string.Empty);

            m_Mappings.Add("IsTaxOnTax", string.Empty);
            m_Mappings.Add("PrefillAccountFullName", string.Empty);
            m_Mappings.Add("CurrencyFullName", string.Empty);

            // The same 48 keys, in the same order as m_Mappings, without the blank-line grouping.
            // Adding or removing a vendor field means editing this block, the m_Mappings block,
            // the XML block and the function block together.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("CompanyName", string.Empty);
            m_ConstantMappings.Add("Salutation", string.Empty);
            m_ConstantMappings.Add("FirstName", string.Empty);
            m_ConstantMappings.Add("MiddleName", string.Empty);
            m_ConstantMappings.Add("LastName", string.Empty);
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
            m_ConstantMappings.Add("AltPhone", string.Empty);
            m_ConstantMappings.Add("Fax", string.Empty);
            m_ConstantMappings.Add("Email", string.Empty);
            m_ConstantMappings.Add("Contact", string.Empty);
            m_ConstantMappings.Add("AltContact", string.Empty);
            m_ConstantMappings.Add("NameOnCheck", string.Empty);
            m_ConstantMappings.Add("AccountNumber", string.Empty);
            m_ConstantMappings.Add("Notes", string.Empty);
            m_ConstantMappings.Add("VendorTypeFullName", string.Empty);
            m_ConstantMappings.Add("TermsFullName", string.Empty);
            m_ConstantMappings.Add("CreditLimit", string.Empty);
            m_ConstantMappings.Add("VendorTaxIdent", string.Empty);
            m_ConstantMappings.Add("IsVendorEligibleFor1099", string.Empty);
            m_ConstantMappings.Add("OpenBalance", string.Empty);
            m_ConstantMappings.Add("OpenBalanceDate", string.Empty);
            m_ConstantMappings.Add("BillingRateFullName", string.Empty);
            m_ConstantMappings.Add("ExternalGUID", string.Empty);
            m_ConstantMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("SalesTaxCountry", string.Empty);
            m_ConstantMappings.Add("IsSalesTaxAgency", string.Empty);
            m_ConstantMappings.Add("SalesTaxReturnFullName", string.Empty);
            m_ConstantMappings.Add("TaxRegistrationNumber", string.Empty);
            m_ConstantMappings.Add("ReportingPeriod", string.Empty);
            m_ConstantMappings.Add("IsTaxTrackedOnPurchases", string.Empty);
            m_ConstantMappings.Add("TaxOnPurchasesAccountFullName", string.Empty);
            m_ConstantMappings.Add("IsTaxTrackedOnSales", string.Empty);
            m_ConstantMappings.Add("TaxOnSalesAccountFullName", string.Empty);
            m_ConstantMappings.Add("IsTaxOnTax", string.Empty);
            m_ConstantMappings.Add("PrefillAccountFullName", string.Empty);
            m_ConstantMappings.Add("CurrencyFullName", string.Empty);

            // The XML block lists the 48 vendor fields in the same order as the other blocks, so
            // entries can be compared side by side in the source. For example, the 13th key is
            // VendorAddressCity here and VendorCity in the other three collections.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("CompanyName", string.Empty);
            m_ConstantMappingsXML.Add("Salutation", string.Empty);
            m_ConstantMappingsXML.Add("FirstName", string.Empty);
            m_ConstantMappingsXML.Add("MiddleName", string.Empty);
            m_ConstantMappingsXML.Add("LastName", string.Empty);
            // Address keys use the VendorAddress prefix in full. VendorAddr2 in m_Mappings
            // corresponds to VendorAddressAddr2 here, and VendorNote corresponds to
            // VendorAddressNote.
            m_ConstantMappingsXML.Add("VendorAddressAddr1", string.Empty);
            m_ConstantMappingsXML.Add("VendorAddressAddr2", string.Empty);
            m_ConstantMappingsXML.Add("VendorAddressAddr3", string.Empty);
            m_ConstantMappingsXML.Add("VendorAddressAddr4", string.Empty);
            m_ConstantMappingsXML.Add("VendorAddressAddr5", string.Empty);

            m_ConstantMappingsXML.Add("VendorAddressCity", string.Empty);
            m_ConstantMappingsXML.Add("VendorAddressState", string.Empty);
            m_ConstantMappingsXML.Add("VendorAddressPostalCode", string.Empty);
            m_ConstantMappingsXML.Add("VendorAddressCountry", string.Empty);
            m_ConstantMappingsXML.Add("VendorAddressNote", string.Empty);

            // Phone through AccountNumber match the other collections exactly.
            m_ConstantMappingsXML.Add("Phone", string.Empty);
            m_ConstantMappingsXML.Add("AltPhone", string.Empty);
            m_ConstantMappingsXML.Add("Fax", string.Empty);
            m_ConstantMappingsXML.Add("Email", string.Empty);
            m_ConstantMappingsXML.Add("Contact", string.Empty);
            m_ConstantMappingsXML.Add("AltContact", string.Empty);
            m_ConstantMappingsXML.Add("NameOnCheck", string.Empty);
            m_ConstantMappingsXML.Add("AccountNumber", string.Empty);

            m_ConstantMappingsXML.Add("Notes", string.Empty);
            // From here on, every reference key has "Ref" before FullName, for example
            // TermsFullName becoming TermsRefFullName. Keys without FullName, such as CreditLimit
            // and VendorTaxIdent, are unchanged.
            m_ConstantMappingsXML.Add("VendorTypeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TermsRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("CreditLimit", string.Empty);
            m_ConstantMappingsXML.Add("VendorTaxIdent", string.Empty);

            m_ConstantMappingsXML.Add("IsVendorEligibleFor1099", string.Empty);
            m_ConstantMappingsXML.Add("OpenBalance", string.Empty);
            m_ConstantMappingsXML.Add("OpenBalanceDate", string.Empty);
            m_ConstantMappingsXML.Add("BillingRateRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExternalGUID", string.Empty);

            // SalesTaxCodeRefFullName and SalesTaxReturnRefFullName are renamed. SalesTaxCountry,
            // IsSalesTaxAgency and TaxRegistrationNumber between them are not.
            m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCountry", string.Empty);
            m_ConstantMappingsXML.Add("IsSalesTaxAgency", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxReturnRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TaxRegistrationNumber", string.Empty);

            m_ConstantMappingsXML.Add("ReportingPeriod", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxTrackedOnPurchases", string.Empty);
            // Both tax account keys take the Ref form. The IsTaxTracked flags next to them keep
            // their names.
            m_ConstantMappingsXML.Add("TaxOnPurchasesAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxTrackedOnSales", string.Empty);
            m_ConstantMappingsXML.Add("TaxOnSalesAccountRefFullName", string.Empty);

            m_ConstantMappingsXML.Add("IsTaxOnTax", string.Empty);
            // PrefillAccountRefFullName and CurrencyRefFullName close the list, matching
            // PrefillAccountFullName and CurrencyFullName in the other collections.
            m_ConstantMappingsXML.Add("PrefillAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyRefFullName", string.Empty);

            // The function block repeats the m_Mappings keys one for one, using the VendorAddr and
            // FullName spellings, not the XML ones.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("CompanyName", string.Empty);
            m_FunctionMappings.Add("Salutation", string.Empty);
            m_FunctionMappings.Add("FirstName", string.Empty);
            m_FunctionMappings.Add("MiddleName", string.Empty);
            m_FunctionMappings.Add("LastName", string.Empty);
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
            m_FunctionMappings.Add("Phone", string.Empty);
            m_FunctionMappings.Add("AltPhone", string.Empty);
            m_FunctionMappings.Add("Fax", string.Empty);
            m_FunctionMappings.Add("Email", string.Empty);
            m_FunctionMappings.Add("Contact", string.Empty);
            m_FunctionMappings.Add("AltContact", string.Empty);
            m_FunctionMappings.Add("NameOnCheck", string.Empty);
            m_FunctionMappings.Add("AccountNumber", string.Empty);
            m_FunctionMappings.Add("Notes", string.Empty);
            m_FunctionMappings.Add("VendorTypeFullName", string.Empty);
            m_FunctionMappings.Add("TermsFullName", string.Empty);
            m_FunctionMappings.Add("CreditLimit", string.Empty);
            m_FunctionMappings.Add("VendorTaxIdent", string.Empty);
            m_FunctionMappings.Add("IsVendorEligibleFor1099", string.Empty);
            m_FunctionMappings.Add("OpenBalance", string.Empty);
            m_FunctionMappings.Add("OpenBalanceDate", string.Empty);
            m_FunctionMappings.Add("BillingRateFullName", string.Empty);
            m_FunctionMappings.Add("ExternalGUID", string.Empty);
            m_FunctionMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("SalesTaxCountry", string.Empty);
            m_FunctionMappings.Add("IsSalesTaxAgency", string.Empty);
            m_FunctionMappings.Add("SalesTaxReturnFullName", string.Empty);
            m_FunctionMappings.Add("TaxRegistrationNumber", string.Empty);
            m_FunctionMappings.Add("ReportingPeriod", string.Empty);
            m_FunctionMappings.Add("IsTaxTrackedOnPurchases", string.Empty);
            m_FunctionMappings.Add("TaxOnPurchasesAccountFullName", string.Empty);
            m_FunctionMappings.Add("IsTaxTrackedOnSales", string.Empty);
            m_FunctionMappings.Add("TaxOnSalesAccountFullName", string.Empty);
            m_FunctionMappings.Add("IsTaxOnTax", string.Empty);
            m_FunctionMappings.Add("PrefillAccountFullName", string.Empty);
            m_FunctionMappings.Add("CurrencyFullName", string.Empty);


        }
      

        /// <summary>
        /// Adds 11 keys to each collection, 44 entries in all. The first four (VehicleFullName,
        /// CustomerFullName, ItemFullName, ClassFullName) are references that gain "Ref" in the XML
        /// collection. The trip dates, odometer readings, TotalMiles, Notes and BillableStatus are
        /// spelled the same everywhere.
        /// </summary>
        private void addVehicleMileageTag()
        {
            m_Mappings.Add("VehicleFullName", string.Empty);
            m_Mappings.Add("CustomerFullName", string.Empty);
            m_Mappings.Add("ItemFullName", string.Empty);

            m_Mappings.Add("ClassFullName", string.Empty);
            m_Mappings.Add("TripStartDate", string.Empty);
            m_Mappings.Add("TripEndDate", string.Empty);
            m_Mappings.Add("OdometerStart", string.Empty);
            m_Mappings.Add("OdometerEnd", string.Empty);
            m_Mappings.Add("TotalMiles", string.Empty);
            m_Mappings.Add("Notes", string.Empty);
            m_Mappings.Add("BillableStatus", string.Empty);

            m_ConstantMappings.Add("VehicleFullName", string.Empty);
            m_ConstantMappings.Add("CustomerFullName", string.Empty);
            m_ConstantMappings.Add("ItemFullName", string.Empty);
            m_ConstantMappings.Add("ClassFullName", string.Empty);
            m_ConstantMappings.Add("TripStartDate", string.Empty);
            m_ConstantMappings.Add("TripEndDate", string.Empty);
            m_ConstantMappings.Add("OdometerStart", string.Empty);
            m_ConstantMappings.Add("OdometerEnd", string.Empty);
            m_ConstantMappings.Add("TotalMiles", string.Empty);
            m_ConstantMappings.Add("Notes", string.Empty);
            m_ConstantMappings.Add("BillableStatus", string.Empty);

            // Only the four reference keys at the top differ from the other blocks, for example
            // CustomerFullName becoming CustomerRefFullName. The remaining seven keys match
            // exactly.
            m_ConstantMappingsXML.Add("VehicleRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("CustomerRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TripStartDate", string.Empty);
            m_ConstantMappingsXML.Add("TripEndDate", string.Empty);
            m_ConstantMappingsXML.Add("OdometerStart", string.Empty);
            m_ConstantMappingsXML.Add("OdometerEnd", string.Empty);
            m_ConstantMappingsXML.Add("TotalMiles", string.Empty);
            m_ConstantMappingsXML.Add("Notes", string.Empty);
            m_ConstantMappingsXML.Add("BillableStatus", string.Empty);

            m_FunctionMappings.Add("VehicleFullName", string.Empty);
            m_FunctionMappings.Add("CustomerFullName", string.Empty);
            m_FunctionMappings.Add("ItemFullName", string.Empty);
            m_FunctionMappings.Add("ClassFullName", string.Empty);
            m_FunctionMappings.Add("TripStartDate", string.Empty);
            m_FunctionMappings.Add("TripEndDate", string.Empty);
            m_FunctionMappings.Add("OdometerStart", string.Empty);
            m_FunctionMappings.Add("OdometerEnd", string.Empty);
            m_FunctionMappings.Add("TotalMiles", string.Empty);
            m_FunctionMappings.Add("Notes", string.Empty);
            m_FunctionMappings.Add("BillableStatus", string.Empty);

        }
        /// <summary>
        /// Adds Name, IsActive and Desc to each collection, 12 entries in all, with identical
        /// spelling in all four because no key ends in FullName. Name and IsActive are also added
        /// by most other methods here, so running this alongside one of them puts those keys in the
        /// collections twice.
        /// </summary>
        private void addVehicleTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("Desc", string.Empty);


            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("Desc", string.Empty);

            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("Desc", string.Empty);


            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("Desc", string.Empty);



        }
        /// <summary>
        /// Adds ten keys to each collection, 40 entries in all, describing a base unit, one related
        /// unit with its conversion ratio, and a default unit. No key ends in FullName, so the XML
        /// collection receives the same spellings as the other three.
        /// </summary>
        private void addUnitOfMeasureSetTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("UnitOfMeasureType", string.Empty);
            m_Mappings.Add("BaseUnitName", string.Empty);
            m_Mappings.Add("BaseUnitAbbreviation", string.Empty);
            m_Mappings.Add("RelatedUnitName", string.Empty);
            m_Mappings.Add("RelatedUnitAbbreviation", string.Empty);
            m_Mappings.Add("RelatedUnitConversionRatio", string.Empty);
            // DefaultUnitUnitUsedFor and DefaultUnitUnit are used exactly as written in all four
            // blocks below. Any code that looks them up must use these spellings.
            m_Mappings.Add("DefaultUnitUnitUsedFor", string.Empty);
            m_Mappings.Add("DefaultUnitUnit", string.Empty);



            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("UnitOfMeasureType", string.Empty);
            m_ConstantMappings.Add("BaseUnitName", string.Empty);
            m_ConstantMappings.Add("BaseUnitAbbreviation", string.Empty);
            m_ConstantMappings.Add("RelatedUnitName", string.Empty);
            m_ConstantMappings.Add("RelatedUnitAbbreviation", string.Empty);
            m_ConstantMappings.Add("RelatedUnitConversionRatio", string.Empty);
            m_ConstantMappings.Add("DefaultUnitUnitUsedFor", string.Empty);
            m_ConstantMappings.Add("DefaultUnitUnit", string.Empty);


            // Identical to the m_Mappings and m_ConstantMappings blocks key for key. There is no
            // "Ref" or prefix change for unit of measure fields.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("UnitOfMeasureType", string.Empty);
            m_ConstantMappingsXML.Add("BaseUnitName", string.Empty);
            m_ConstantMappingsXML.Add("BaseUnitAbbreviation", string.Empty);
            m_ConstantMappingsXML.Add("RelatedUnitName", string.Empty);
            m_ConstantMappingsXML.Add("RelatedUnitAbbreviation", string.Empty);
            m_ConstantMappingsXML.Add("RelatedUnitConversionRatio", string.Empty);
            m_ConstantMappingsXML.Add("DefaultUnitUnitUsedFor", string.Empty);
            m_ConstantMappingsXML.Add("DefaultUnitUnit", string.Empty);



            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("UnitOfMeasureType", string.Empty);
            m_FunctionMappings.Add("BaseUnitName", string.Empty);
            m_FunctionMappings.Add("BaseUnitAbbreviation", string.Empty);
            m_FunctionMappings.Add("RelatedUnitName", string.Empty);
            m_FunctionMappings.Add("RelatedUnitAbbreviation", string.Empty);
            m_FunctionMappings.Add("RelatedUnitConversionRatio", string.Empty);
            m_FunctionMappings.Add("DefaultUnitUnitUsedFor", string.Empty);
            m_FunctionMappings.Add("DefaultUnitUnit", string.Empty);
       

        }
        

        /// <summary>
        /// Adds two keys to each collection, 8 entries in all: TxnDisplayAddType and an entity
        /// reference. Only the reference differs in the XML collection, where EntityFullName
        /// becomes EntityRefFullName.
        /// </summary>
        private void addTxnDisplayTag()
        {
            m_Mappings.Add("TxnDisplayAddType", string.Empty);
            m_Mappings.Add("EntityFullName", string.Empty);


            m_ConstantMappings.Add("TxnDisplayAddType", string.Empty);
            m_ConstantMappings.Add("EntityFullName", string.Empty);

            // TxnDisplayAddType keeps its name here. EntityRefFullName is the only renamed key.
            m_ConstantMappingsXML.Add("TxnDisplayAddType", string.Empty);
            m_ConstantMappingsXML.Add("EntityRefFullName", string.Empty);

            m_FunctionMappings.Add("TxnDisplayAddType", string.Empty);
            m_FunctionMappings.Add("EntityFullName", string.Empty);


        }
        

        /// <summary>
        /// Adds Notes, IsActive, IsDone and ReminderDate to each collection, 16 entries in all. The
        /// spellings are identical in all four collections. Notes and IsActive also appear in other
        /// methods' lists, so only one such method should run per fill of the collections unless
        /// repeated keys are acceptable.
        /// </summary>
        private void addToDoTag()
        {
            m_Mappings.Add("Notes", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("IsDone", string.Empty);
            m_Mappings.Add("ReminderDate", string.Empty);



            m_ConstantMappings.Add("Notes", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("IsDone", string.Empty);
            m_ConstantMappings.Add("ReminderDate", string.Empty);


            m_ConstantMappingsXML.Add("Notes", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("IsDone", string.Empty);
            m_ConstantMappingsXML.Add("ReminderDate", string.Empty);


            m_FunctionMappings.Add("Notes", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("IsDone", string.Empty);
            m_FunctionMappings.Add("ReminderDate", string.Empty);
       

        }
        

        /// <summary>
        /// Adds Name, IsActive, StdDueDays, StdDiscountDays and DiscountPct to each collection, 20
        /// entries in all. Because no key ends in FullName, the XML collection matches the other
        /// three exactly.
        /// </summary>
        private void addStandardTermsTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("StdDueDays", string.Empty);
            m_Mappings.Add("StdDiscountDays", string.Empty);
            m_Mappings.Add("DiscountPct", string.Empty);



            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("StdDueDays", string.Empty);
            m_ConstantMappings.Add("StdDiscountDays", string.Empty);
            m_ConstantMappings.Add("DiscountPct", string.Empty);


            // Same five keys as above. The days and percentage fields are stored as empty strings,
            // like every other value in this file.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("StdDueDays", string.Empty);
            m_ConstantMappingsXML.Add("StdDiscountDays", string.Empty);
            m_ConstantMappingsXML.Add("DiscountPct", string.Empty);



            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("StdDueDays", string.Empty);
            m_FunctionMappings.Add("StdDiscountDays", string.Empty);
            m_FunctionMappings.Add("DiscountPct", string.Empty);
       

        }
        

        /// <summary>
        /// Adds SpecialItemType and ExternalGUID to each collection, 8 entries in all, with the
        /// same spelling everywhere. ExternalGUID is also one of the vendor keys.
        /// </summary>
        private void addSpecialItemTag()
        {
            m_Mappings.Add("SpecialItemType", string.Empty);
            m_Mappings.Add("ExternalGUID", string.Empty);



            m_ConstantMappings.Add("SpecialItemType", string.Empty);
            m_ConstantMappings.Add("ExternalGUID", string.Empty);


            m_ConstantMappingsXML.Add("SpecialItemType", string.Empty);
            m_ConstantMappingsXML.Add("ExternalGUID", string.Empty);



            m_FunctionMappings.Add("SpecialItemType", string.Empty);
            m_FunctionMappings.Add("ExternalGUID", string.Empty);


        }
        

        /// <summary>
        /// Adds SpecialAccountType and a currency reference to each collection, 8 entries in all.
        /// In the XML collection, CurrencyFullName becomes CurrencyRefFullName, the same rename the
        /// vendor list applies.
        /// </summary>
        private void addSpecialAccountTag()
        {
            m_Mappings.Add("SpecialAccountType", string.Empty);
            m_Mappings.Add("CurrencyFullName", string.Empty);



            m_ConstantMappings.Add("SpecialAccountType", string.Empty);
            m_ConstantMappings.Add("CurrencyFullName", string.Empty);


            // SpecialAccountType is unchanged. Only the currency key takes the Ref form here.
            m_ConstantMappingsXML.Add("SpecialAccountType", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyRefFullName", string.Empty);



            m_FunctionMappings.Add("SpecialAccountType", string.Empty);
            m_FunctionMappings.Add("CurrencyFullName", string.Empty);
     

        }


        /// <summary>
        /// Adds only Name and IsActive to each collection, 8 entries in all, with no difference
        /// between the XML collection and the others. Both keys are shared with most other methods
        /// in this file.
        /// </summary>
        private void addShipMethodTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);



            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);


            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);



            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);

        }
        /// <summary>
        /// Adds six keys to each collection, 24 entries in all. ItemPurchaseTaxFullName and
        /// ItemSalesTaxFullName are references and gain "Ref" in the XML collection. Name,
        /// IsActive, IsTaxable and Desc keep the same spelling everywhere.
        /// </summary>
        private void addSalesTaxCodeTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("IsTaxable", string.Empty);
            m_Mappings.Add("Desc", string.Empty);
            m_Mappings.Add("ItemPurchaseTaxFullName", string.Empty);
            m_Mappings.Add("ItemSalesTaxFullName", string.Empty);

            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("IsTaxable", string.Empty);
            m_ConstantMappings.Add("Desc", string.Empty);
            m_ConstantMappings.Add("ItemPurchaseTaxFullName", string.Empty);
            m_ConstantMappings.Add("ItemSalesTaxFullName", string.Empty);

            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxable", string.Empty);
            m_ConstantMappingsXML.Add("Desc", string.Empty);
            // ItemPurchaseTaxRefFullName and ItemSalesTaxRefFullName here pair with
            // ItemPurchaseTaxFullName and ItemSalesTaxFullName in m_Mappings, m_ConstantMappings
            // and m_FunctionMappings.
            m_ConstantMappingsXML.Add("ItemPurchaseTaxRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemSalesTaxRefFullName", string.Empty);

            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("IsTaxable", string.Empty);
            m_FunctionMappings.Add("Desc", string.Empty);
            m_FunctionMappings.Add("ItemPurchaseTaxFullName", string.Empty);
            m_FunctionMappings.Add("ItemSalesTaxFullName", string.Empty);
        }
        #endregion
    }
}

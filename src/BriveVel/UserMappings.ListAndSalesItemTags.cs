/*
 * Fills four key collections of the UserMappings class with the field names of one record kind per
 * method, each key starting with an empty string value. Each method adds the same key list, in the
 * same order, to m_Mappings, m_ConstantMappings and m_FunctionMappings. It adds a parallel list to
 * m_ConstantMappingsXML in which each name ending in FullName gains Ref before FullName, and in
 * which the other-name address keys gain an Address infix. The methods touch no state other than
 * these four collections and return nothing, so which method runs decides which field names the
 * collections hold.
 */
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace BriveVel
{
    public partial class UserMappings
    {
        /// <summary>
        /// Registers three sales-rep keys in each collection. Initial and IsActive are spelled the
        /// same in all four, but the rep name is SalesRepEntityFullName in three collections and
        /// SalesRepEntityRefFullName in the XML collection.
        /// </summary>
        private void addSalesRepTag()
        {
            // Every value is string.Empty, so this method only registers key names and sets no
            // real value for Initial, IsActive or the rep name.
            m_Mappings.Add("Initial", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("SalesRepEntityFullName", string.Empty);
            // m_ConstantMappings gets exactly the same three keys as m_Mappings, in the same
            // order.
            m_ConstantMappings.Add("Initial", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("SalesRepEntityFullName", string.Empty);
            // Only this collection's key list differs. A name ending in FullName gains Ref before
            // FullName, so SalesRepEntityFullName is stored as SalesRepEntityRefFullName, and the
            // name used in the other three collections does not match this entry.
            m_ConstantMappingsXML.Add("Initial", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("SalesRepEntityRefFullName", string.Empty);
            // m_FunctionMappings repeats the m_Mappings key list unchanged, without the Ref infix.
            m_FunctionMappings.Add("Initial", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("SalesRepEntityFullName", string.Empty);
        }

        /// <summary>
        /// Registers four keys for a payroll wage item. Only ExpenseAccountFullName is renamed for
        /// the XML collection, to ExpenseAccountRefFullName, while Name, IsActive and WageType keep
        /// one spelling in all four collections.
        /// </summary>
        private void addPayrollItemWageTag()
        {
            // Name and IsActive open most methods in this file, and no method checks whether a key
            // is already present before adding it.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("WageType", string.Empty);
            m_Mappings.Add("ExpenseAccountFullName", string.Empty);
            // The constant collection mirrors m_Mappings key for key, four entries each.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("WageType", string.Empty);
            m_ConstantMappings.Add("ExpenseAccountFullName", string.Empty);
            // Three names are copied unchanged; the account key on the fourth line gets the Ref
            // infix.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("WageType", string.Empty);
            m_ConstantMappingsXML.Add("ExpenseAccountRefFullName", string.Empty);
            // The function collection uses the un-renamed ExpenseAccountFullName, like m_Mappings.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("WageType", string.Empty);
            m_FunctionMappings.Add("ExpenseAccountFullName", string.Empty);
        }

        /// <summary>
        /// Registers Name, IsActive and PaymentMethodType. None of them ends in FullName, so all
        /// four collections, the XML one included, get identical three-key lists.
        /// </summary>
        private void addPaymentMethodTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("PaymentMethodType", string.Empty);
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("PaymentMethodType", string.Empty);
            // The key names match the other collections because there is no reference field to
            // rename.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("PaymentMethodType", string.Empty);
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("PaymentMethodType", string.Empty);
        }

        /// <summary>
        /// Registers the largest set in the file: 26 keys per collection. They cover company and
        /// personal name parts, a five-line address with city, state, postal code, country and
        /// note, then phone, fax, email and contact fields, an account number, notes and an
        /// external GUID.
        /// </summary>
        private void addOtherNameTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("CompanyName", string.Empty);
            m_Mappings.Add("Salutation", string.Empty);
            m_Mappings.Add("FirstName", string.Empty);
            m_Mappings.Add("MiddleName", string.Empty);
            m_Mappings.Add("LastName", string.Empty);
            // The address keys combine the OtherName prefix with a short field name, from
            // OtherNameAddr1 to OtherNameAddr5.
            m_Mappings.Add("OtherNameAddr1", string.Empty);
            m_Mappings.Add("OtherNameAddr2", string.Empty);
            m_Mappings.Add("OtherNameAddr3", string.Empty);
            m_Mappings.Add("OtherNameAddr4", string.Empty);
            m_Mappings.Add("OtherNameAddr5", string.Empty);
            m_Mappings.Add("OtherNameCity", string.Empty);
            m_Mappings.Add("OtherNameState", string.Empty);
            m_Mappings.Add("OtherNamePostalCode", string.Empty);
            m_Mappings.Add("OtherNameCountry", string.Empty);
            // OtherNameNote and the later Notes are two separate keys, so both are added side by
            // side.
            m_Mappings.Add("OtherNameNote", string.Empty);
            m_Mappings.Add("Phone", string.Empty);
            m_Mappings.Add("AltPhone", string.Empty);
            m_Mappings.Add("Fax", string.Empty);
            m_Mappings.Add("Email", string.Empty);
            m_Mappings.Add("Contact", string.Empty);
            m_Mappings.Add("AltContact", string.Empty);
            m_Mappings.Add("AccountNumber", string.Empty);
            m_Mappings.Add("Notes", string.Empty);
            m_Mappings.Add("ExternalGUID", string.Empty);
            // m_ConstantMappings receives the same 26 keys as m_Mappings, in the same order.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("CompanyName", string.Empty);
            m_ConstantMappings.Add("Salutation", string.Empty);
            m_ConstantMappings.Add("FirstName", string.Empty);
            m_ConstantMappings.Add("MiddleName", string.Empty);
            m_ConstantMappings.Add("LastName", string.Empty);
            m_ConstantMappings.Add("OtherNameAddr1", string.Empty);
            m_ConstantMappings.Add("OtherNameAddr2", string.Empty);
            m_ConstantMappings.Add("OtherNameAddr3", string.Empty);
            m_ConstantMappings.Add("OtherNameAddr4", string.Empty);
            m_ConstantMappings.Add("OtherNameAddr5", string.Empty);
            m_ConstantMappings.Add("OtherNameCity", string.Empty);
            m_ConstantMappings.Add("OtherNameState", string.Empty);
            m_ConstantMappings.Add("OtherNamePostalCode", string.Empty);
            m_ConstantMappings.Add("OtherNameCountry", string.Empty);
            m_ConstantMappings.Add("OtherNameNote", string.Empty);
            m_ConstantMappings.Add("Phone", string.Empty);
            m_ConstantMappings.Add("AltPhone", string.Empty);
            m_ConstantMappings.Add("Fax", string.Empty);
            m_ConstantMappings.Add("Email", string.Empty);
            m_ConstantMappings.Add("Contact", string.Empty);
            m_ConstantMappings.Add("AltContact", string.Empty);
            m_ConstantMappings.Add("AccountNumber", string.Empty);
            m_ConstantMappings.Add("Notes", string.Empty);
            m_ConstantMappings.Add("ExternalGUID", string.Empty);
            // The first seven names (Name through LastName) are identical to those in the other
            // collections.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("CompanyName", string.Empty);
            m_ConstantMappingsXML.Add("Salutation", string.Empty);
            m_ConstantMappingsXML.Add("FirstName", string.Empty);
            m_ConstantMappingsXML.Add("MiddleName", string.Empty);
            m_ConstantMappingsXML.Add("LastName", string.Empty);
            // The address rename here does not follow the FullName rule: the infix Address is
            // inserted, so OtherNameAddr1 becomes OtherNameAddressAddr1 and OtherNameCity becomes
            // OtherNameAddressCity. This holds for all ten address keys, down to
            // OtherNameAddressNote.
            m_ConstantMappingsXML.Add("OtherNameAddressAddr1", string.Empty);
            m_ConstantMappingsXML.Add("OtherNameAddressAddr2", string.Empty);
            m_ConstantMappingsXML.Add("OtherNameAddressAddr3", string.Empty);
            m_ConstantMappingsXML.Add("OtherNameAddressAddr4", string.Empty);
            m_ConstantMappingsXML.Add("OtherNameAddressAddr5", string.Empty);
            m_ConstantMappingsXML.Add("OtherNameAddressCity", string.Empty);
            m_ConstantMappingsXML.Add("OtherNameAddressState", string.Empty);
            m_ConstantMappingsXML.Add("OtherNameAddressPostalCode", string.Empty);
            m_ConstantMappingsXML.Add("OtherNameAddressCountry", string.Empty);
            m_ConstantMappingsXML.Add("OtherNameAddressNote", string.Empty);
            // From Phone to ExternalGUID the XML names match the other collections again.
            m_ConstantMappingsXML.Add("Phone", string.Empty);
            m_ConstantMappingsXML.Add("AltPhone", string.Empty);
            m_ConstantMappingsXML.Add("Fax", string.Empty);
            m_ConstantMappingsXML.Add("Email", string.Empty);
            m_ConstantMappingsXML.Add("Contact", string.Empty);
            m_ConstantMappingsXML.Add("AltContact", string.Empty);
            m_ConstantMappingsXML.Add("AccountNumber", string.Empty);
            m_ConstantMappingsXML.Add("Notes", string.Empty);
            m_ConstantMappingsXML.Add("ExternalGUID", string.Empty);
            // m_FunctionMappings follows the m_Mappings list exactly, including the short address
            // form.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("CompanyName", string.Empty);
            m_FunctionMappings.Add("Salutation", string.Empty);
            m_FunctionMappings.Add("FirstName", string.Empty);
            m_FunctionMappings.Add("MiddleName", string.Empty);
            m_FunctionMappings.Add("LastName", string.Empty);
            // These keep the OtherNameAddr form used by m_Mappings and m_ConstantMappings, not the
            // OtherNameAddress form of the XML list.
            m_FunctionMappings.Add("OtherNameAddr1", string.Empty);
            m_FunctionMappings.Add("OtherNameAddr2", string.Empty);
            m_FunctionMappings.Add("OtherNameAddr3", string.Empty);
            m_FunctionMappings.Add("OtherNameAddr4", string.Empty);
            m_FunctionMappings.Add("OtherNameAddr5", string.Empty);
            m_FunctionMappings.Add("OtherNameCity", string.Empty);
            m_FunctionMappings.Add("OtherNameState", string.Empty);
            m_FunctionMappings.Add("OtherNamePostalCode", string.Empty);
            m_FunctionMappings.Add("OtherNameCountry", string.Empty);
            m_FunctionMappings.Add("OtherNameNote", string.Empty);
            m_FunctionMappings.Add("Phone", string.Empty);
            m_FunctionMappings.Add("AltPhone", string.Empty);
            m_FunctionMappings.Add("Fax", string.Empty);
            m_FunctionMappings.Add("Email", string.Empty);
            m_FunctionMappings.Add("Contact", string.Empty);
            m_FunctionMappings.Add("AltContact", string.Empty);
            m_FunctionMappings.Add("AccountNumber", string.Empty);
            m_FunctionMappings.Add("Notes", string.Empty);
            m_FunctionMappings.Add("ExternalGUID", string.Empty);
        }

        /// <summary>
        /// Registers the single key ListDisplayAddType under the same name in all four collections.
        /// Each call therefore adds one entry to each collection.
        /// </summary>
        private void addListDisplayTag()
        {
            m_Mappings.Add("ListDisplayAddType", string.Empty);
            m_ConstantMappings.Add("ListDisplayAddType", string.Empty);
            m_ConstantMappingsXML.Add("ListDisplayAddType", string.Empty);
            m_FunctionMappings.Add("ListDisplayAddType", string.Empty);
        }

        /// <summary>
        /// Registers Name, IsActive and a parent reference. ParentFullName becomes
        /// ParentRefFullName in the XML collection under the Ref rule.
        /// </summary>
        private void addJobTypeTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);
            // Only the parent key differs here; Name and IsActive are unchanged.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);
        }

        /// <summary>
        /// Registers Name, IsActive and ItemDesc. No key ends in FullName, so all four collections
        /// get identical spelling.
        /// </summary>
        private void addItemSubtotalTag()
        {
            // Subtotal items carry only a description beyond the shared Name and IsActive keys,
            // with no price, account or tax keys.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ItemDesc", string.Empty);
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ItemDesc", string.Empty);
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ItemDesc", string.Empty);
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ItemDesc", string.Empty);
        }

        /// <summary>
        /// Registers 18 keys per collection for a service item. After the shared name, parent,
        /// unit-of-measure set and tax keys, they fall into two prefixed groups. The
        /// SalesOrPurchase keys are description, price, price percent and account. The
        /// SalesAndPurchase keys are sales description, sales price, income account, purchase
        /// description, cost, purchase tax code, expense account and vendor. Both groups are
        /// registered together, and this method does not choose between them.
        /// </summary>
        private void addItemServiceTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);
            m_Mappings.Add("UnitOfMeasureSetFullName", string.Empty);
            // IsTaxInclude carries no FullName suffix, so it keeps its name in the XML collection
            // as well.
            m_Mappings.Add("IsTaxInclude", string.Empty);
            m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("SalesOrPurchaseDesc", string.Empty);
            // SalesOrPurchasePrice and SalesOrPurchasePricePercent are two distinct keys, and both
            // are added with empty values.
            m_Mappings.Add("SalesOrPurchasePrice", string.Empty);
            m_Mappings.Add("SalesOrPurchasePricePercent", string.Empty);
            m_Mappings.Add("SalesOrPurchaseAccountFullName", string.Empty);
            // The SalesAndPurchase group follows, with separate keys for the sales side and the
            // purchase side.
            m_Mappings.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_Mappings.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_Mappings.Add("SalesAndPurchaseIncomeAccountFullName", string.Empty);
            m_Mappings.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_Mappings.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_Mappings.Add("SalesAndPurchasePurchaseTaxCodeFullName", string.Empty);
            m_Mappings.Add("SalesAndPurchaseExpenseAccountFullName", string.Empty);
            m_Mappings.Add("SalesAndPurchasePredVendorFullName", string.Empty);
            // m_ConstantMappings takes the same 18 keys as m_Mappings, in the same order.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);
            m_ConstantMappings.Add("UnitOfMeasureSetFullName", string.Empty);
            m_ConstantMappings.Add("IsTaxInclude", string.Empty);
            m_ConstantMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchaseDesc", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchasePrice", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchasePricePercent", string.Empty);
            m_ConstantMappings.Add("SalesOrPurchaseAccountFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseIncomeAccountFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePurchaseTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchaseExpenseAccountFullName", string.Empty);
            m_ConstantMappings.Add("SalesAndPurchasePredVendorFullName", string.Empty);
            // Eight keys get the Ref rename here, from ParentRefFullName through
            // SalesAndPurchasePredVendorRefFullName. For example, SalesTaxCodeFullName becomes
            // SalesTaxCodeRefFullName; the other ten keep their names.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("UnitOfMeasureSetRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxInclude", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchaseDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchasePrice", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchasePricePercent", string.Empty);
            m_ConstantMappingsXML.Add("SalesOrPurchaseAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseIncomeAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePurchaseTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchaseExpenseAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesAndPurchasePredVendorRefFullName", string.Empty);
            // m_FunctionMappings again uses the un-renamed FullName keys of m_Mappings.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);
            m_FunctionMappings.Add("UnitOfMeasureSetFullName", string.Empty);
            m_FunctionMappings.Add("IsTaxInclude", string.Empty);
            m_FunctionMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchaseDesc", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchasePrice", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchasePricePercent", string.Empty);
            m_FunctionMappings.Add("SalesOrPurchaseAccountFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseSalesDesc", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseSalesPrice", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseIncomeAccountFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePurchaseDesc", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePurchaseCost", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePurchaseTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchaseExpenseAccountFullName", string.Empty);
            m_FunctionMappings.Add("SalesAndPurchasePredVendorFullName", string.Empty);
        }

        /// <summary>
        /// Registers four keys for a sales tax group. ItemSalesTaxFullName becomes
        /// ItemSalesTaxRefFullName in the XML collection, and Name, IsActive and ItemDesc keep one
        /// spelling everywhere.
        /// </summary>
        private void addItemSalesTaxGroupTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ItemDesc", string.Empty);
            m_Mappings.Add("ItemSalesTaxFullName", string.Empty);
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ItemDesc", string.Empty);
            m_ConstantMappings.Add("ItemSalesTaxFullName", string.Empty);
            // Three keys are copied as they are; only the ItemSalesTax reference is renamed.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ItemDesc", string.Empty);
            m_ConstantMappingsXML.Add("ItemSalesTaxRefFullName", string.Empty);
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ItemDesc", string.Empty);
            m_FunctionMappings.Add("ItemSalesTaxFullName", string.Empty);
        }

        /// <summary>
        /// Registers six keys for a single sales tax item. Two of them, TaxVendorFullName and
        /// SalesTaxReturnLineFullName, become TaxVendorRefFullName and
        /// SalesTaxReturnLineRefFullName in the XML collection.
        /// </summary>
        private void addItemSalesTaxTag()
        {
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ItemDesc", string.Empty);
            // TaxRate is added with an empty string like every other key, so no default rate is
            // set here.
            m_Mappings.Add("TaxRate", string.Empty);
            m_Mappings.Add("TaxVendorFullName", string.Empty);
            m_Mappings.Add("SalesTaxReturnLineFullName", string.Empty);
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ItemDesc", string.Empty);
            m_ConstantMappings.Add("TaxRate", string.Empty);
            m_ConstantMappings.Add("TaxVendorFullName", string.Empty);
            m_ConstantMappings.Add("SalesTaxReturnLineFullName", string.Empty);
            // TaxRate and the three keys before it keep their names in the XML collection; only
            // the last two gain Ref.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ItemDesc", string.Empty);
            m_ConstantMappingsXML.Add("TaxRate", string.Empty);
            m_ConstantMappingsXML.Add("TaxVendorRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxReturnLineRefFullName", string.Empty);
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ItemDesc", string.Empty);
            m_FunctionMappings.Add("TaxRate", string.Empty);
            m_FunctionMappings.Add("TaxVendorFullName", string.Empty);
            m_FunctionMappings.Add("SalesTaxReturnLineFullName", string.Empty);
        }
    }
}

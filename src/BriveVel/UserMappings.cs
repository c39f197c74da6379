/*
 * Builds the target field names for one import and stores each name with an empty value in
 * parallel NameValueCollections, choosing the names from the accounting program the app is
 * connected to and the selected import type. The constructor reads ConnectedSoft and then
 * SelectedImportType or SelectedMYOBImportType from shared singletons, and calls at most one
 * registration method, which appends keys in a fixed order. m_Mappings, m_ConstantMappings and
 * m_FunctionMappings receive the same column-style names. The QuickBooks methods here also fill
 * m_ConstantMappingsXML with XML-style names at matching positions, while the MYOB methods leave
 * it empty. Nothing is refilled after construction, so the program and import type must be set
 * before the object is created.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Excel = Microsoft.Office.Interop.Excel;

namespace BriveVel
{
    public partial class UserMappings
    {
        #region Constants

        /// <summary>
        /// Composite-format query text that reads a whole worksheet. {0} takes the sheet name, and
        /// the trailing $ inside the brackets is how the Excel data providers name a sheet, so
        /// string.Format(SELECTQUERY, "Sheet1") gives SELECT * FROM [Sheet1$]. The brackets let a
        /// sheet name that contains spaces pass as one identifier.
        /// </summary>
        const string SELECTQUERY = @"SELECT * FROM [{0}$]";

        #endregion

        #region Public properties

        /// <summary>
        /// Name
        /// </summary>
        private System.String m_Name;

        private DefaultAccountSettings defaultAccountSettings;

        /// <summary>
        /// Column mapping list, with one key per target field of the selected import type. Every
        /// registration method adds each key with an empty string, so after construction the keys
        /// and their insertion order are fixed and every value is still blank. A default
        /// NameValueCollection matches keys without regard to case. Add on a key that is already
        /// present appends a value instead of replacing it, so adding "Memo" twice with empty
        /// values reads back as "," rather than as an empty string.
        /// </summary>
        private NameValueCollection m_Mappings = new NameValueCollection();
        /// <summary>
        /// Constant value list. In each registration method here, the keys added directly are the
        /// same names, in the same order, as those added to m_Mappings, so a key found in one list
        /// is found in the other.
        /// </summary>
        private NameValueCollection m_ConstantMappings = new NameValueCollection();
        /// <summary>
        /// List of XML-style names for the same fields. Each QuickBooks registration method adds
        /// these at the same positions as its other lists, renaming where the spellings differ: in
        /// addChargeTag the first key is CustomerFullName in m_Mappings but CustomerRefFullName
        /// here. In this file, position is the only link between the two spellings. The MYOB
        /// methods add nothing here, so for an MYOB import this list has zero keys.
        /// </summary>
        private NameValueCollection m_ConstantMappingsXML = new NameValueCollection();
        /// <summary>
        /// Both start as empty strings rather than null, so they can be compared or concatenated
        /// before anything assigns them.
        /// </summary>
        private string m_Type = string.Empty;
        private string m_MappingType = string.Empty;
        /// <summary>
        /// Function list, keyed with the same names as m_Mappings in every registration method
        /// here. Like the other lists, it holds only empty values after construction.
        /// </summary>
        private NameValueCollection m_FunctionMappings = new NameValueCollection();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the mapping entries for the selected import type
        /// </summary>
        public UserMappings()
        {
            // Exact, case-sensitive text match: a ConnectedSoft of null, "quickbooks" or any other
            // spelling skips this branch without error, because string == handles null. The
            // QuickBooks and MYOB checks are two separate if statements rather than if/else. As
            // long as ConnectedSoft reads the same both times, one value cannot equal both
            // strings, so at most one branch fills the lists. If neither matches, all four
            // collections stay empty.
            if ( TransactionImporter.Mappings.GetInstance().ConnectedSoft == "QuickBooks")
            {
                // The import type is read once, at construction. Changing SelectedImportType later
                // does not add, remove or reorder any key in this object, so a different selection
                // only shows up in an object built after it.
                ImportType oImportType = CommonUtilities.GetInstance().SelectedImportType;
                // Every case calls one registration method and then breaks. Those methods all
                // append to the same four collections and nothing clears them, so running two of
                // them on one instance would join both types' keys in one list.
                switch (oImportType)
                {
                    case ImportType.Journal:
                        AddJournalTag();
                        break;
                    case ImportType.Bill:
                        AddBillTag();
                        break;
                    case ImportType.BillPaymentCreditCard:
                        addBillPaymentCreditCardTag();
                        break;
                    case ImportType.BillPaymentCheck:
                        addBillPaymentCheckTag();
                        break;
                    case ImportType.Check:
                        addCheckTag();
                        break;
                    case ImportType.CreditCardCredit:
                        addCreditCardCreditTag();
                        break;
                    case ImportType.CreditCardCharge:
                        addCreditCardChargeTag();
                        break;
                    case ImportType.CreditMemo:
                        addCreditMemo();
                        break;
                    case ImportType.ReceivePayment:
                        addReceivePaymentTag();
                        break;
                    case ImportType.Deposit:
                        addDepositTag();
                        break;
                    case ImportType.Estimate:
                        addEstimateTag();
                        break;
                    case ImportType.Invoice:
                        addInvoiceTag();
                        break;
                    case ImportType.SalesOrder:
                        addSalesOrderTag();
                        break;
                    case ImportType.SalesReceipt:
                        addSalesReceiptTag();
                        break;
                    case ImportType.TimeTracking:
                        addTimeTracking();
                        break;
                    case ImportType.VendorCredits:
                        addVenderCredit();
                        break;
                    case ImportType.PriceLevel:
                        addPriceLevel();
                        break;
                    case ImportType.InventoryAdjustment:
                        AddInventoryAdjustmentTag();
                        break;
                    // The purchase order method fills its lists partly through three helper calls
                    // made from inside addPurchaseOrderTag, one for each list except the XML one.
                    // Each call sits at a fixed point in the key order.
                    case ImportType.PurchaseOrder:
                        addPurchaseOrderTag();
                        break;
                    case ImportType.TransferInventory:
                        addTransferInventoryTag();
                        break;
                    // CustomFieldList is routed to addDataExtTag, which registers five keys per
                    // list. The DataExtDef case further down calls the separate addDataExtDefTag
                    // instead.
                    case ImportType.CustomFieldList:
                        addDataExtTag();
                        break;
                    case ImportType.Account:
                        addAccountTag();
                        break;
                    case ImportType.BillingRate:
                        addBillingRateTag();
                        break;
                    case ImportType.BuildAssembly:
                        addBuildAssemblyTag();
                        break;
                    // Charge, Class and Currency each call the method of the same name. Their key
                    // lists are short: 14, 3 and 7 keys in each of the four collections.
                    case ImportType.Charge:
                        addChargeTag();
                        break;
                    case ImportType.Class:
                        addClassTag();
                        break;
                    case ImportType.Currency:
                        addCurrencyTag();
                        break;
                    // The customer method registers 62 keys in each of the four collections.
                    case ImportType.Customer:
                        addCustomerTag();
                        break;
                    case ImportType.CustomerMsg:
                        addCustomerMsgTag();
                        break;
                    case ImportType.CustomerType:
                        addCustomerTypeTag();
                        break;
                    case ImportType.DataExtDef:
                        addDataExtDefTag();
                        break;
                    case ImportType.DateDriventTerms:
                        addDateDrivenTermsTag();
                        break;
                    case ImportType.Employee:
                        addEmployeeTag();
                        break;
                    case ImportType.ItemDiscount:
                        addItemDiscountTag();
                        break;
                    case ImportType.ItemFixedAsset:
                        addItemFixedAssetTag();
                        break;
                    case ImportType.ItemGroup:
                        addItemGroupTag();
                        break;
                    case ImportType.ItemInventory:
                        addItemInventoryTag();
                        break;
                    case ImportType.ItemInventoryAssembly:
                        addItemInventoryAssemblyTag();
                        break;
                    case ImportType.ItemNonInventory:
                        addItemNonInventoryTag();
                        break;
                    case ImportType.ItemOtherCharge:
                        addItemOtherChargeTag();
                        break;
                    case ImportType.ItemPayment:
                        addItemPaymentTag();
                        break;
                    case ImportType.ItemReceipt:
                        addItemReceiptTag();
                        break;
                    case ImportType.ItemSalesTax:
                        addItemSalesTaxTag();
                        break;
                    case ImportType.ItemSalesTaxGroup:
                        addItemSalesTaxGroupTag();
                        break;
                    case ImportType.ItemService:
                        addItemServiceTag();
                        break;
                    case ImportType.ItemSubtotal:
                        addItemSubtotalTag();
                        break;
                    case ImportType.JobType:
                        addJobTypeTag();
                        break;
                    case ImportType.ListDisplay:
                        addListDisplayTag();
                        break;
                    case ImportType.OtherName:
                        addOtherNameTag();
                        break;
                    case ImportType.PaymentMethod:
                        addPaymentMethodTag();
                        break;
                    case ImportType.PayrollItemWage:
                        addPayrollItemWageTag();
                        break;
                    case ImportType.SalesRep:
                        addSalesRepTag();
                        break;
                    case ImportType.SalesTaxCode:
                        addSalesTaxCodeTag();
                        break;
                    case ImportType.ShipMethod:
                        addShipMethodTag();
                        break;
                    case ImportType.SpecialAccount:
                        addSpecialAccountTag();
                        break;
                    case ImportType.SpecialItem:
                        addSpecialItemTag();
                        break;
                    case ImportType.StandardTerms:
                        addStandardTermsTag();
                        break;
                    case ImportType.ToDo:
                        addToDoTag();
                        break;
                    case ImportType.TxnDisplay:
                        addTxnDisplayTag();
                        break;
                    case ImportType.UnitOfMeasureSet:
                        addUnitOfMeasureSetTag();
                        break;
                    case ImportType.Vehicle:
                        addVehicleTag();
                        break;
                    case ImportType.VehicleMileage:
                        addVehicleMileageTag();
                        break;
                    case ImportType.Vendor:
                        addVendorTag();
                        break;
                    case ImportType.VendorType:
                        addVendorTypeTag();
                        break;
                    case ImportType.WorkersCompCode:
                        addWorkersCompCodeTag();
                        break;
                    // Any ImportType value without a case lands here and leaves all four
                    // collections with zero keys. No error is raised, so the caller gets an object
                    // with nothing to map.
                    default:
                        break;
                }
            }
            // Checked independently of the QuickBooks branch above. A ConnectedSoft that matched
            // there cannot match here as well, provided the value reads the same both times.
            if (TransactionImporter.Mappings.GetInstance().ConnectedSoft == "MYOB")
            {
                // MYOB reads its own selection property, of the separate MYOBImportType enum;
                // SelectedImportType is not consulted in this branch.
                MYOBImportType oMYOBImportType = CommonUtilities.GetInstance().SelectedMYOBImportType;
                // Only three MYOB types register keys: invoice, order and quote.
                switch (oMYOBImportType)
                {
                    case MYOBImportType.MYOBInvoice:
                        addMYOBInvoiceTag();
                        break;
                    case MYOBImportType.MYOBOrder:
                        addMYOBOrderTag();
                        break;
                    case MYOBImportType.MYOBQuote:
                        addMYOBQuoteTag();
                        break;
                    // Other MYOB types leave every collection empty, as the QuickBooks default
                    // does.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Adds 61 keys to m_Mappings, m_ConstantMappings and m_FunctionMappings, with the same
        /// names in the same order in each, and nothing to m_ConstantMappingsXML. The key list
        /// matches addMYOBInvoiceTag entry for entry. Because the two methods hold separate copies,
        /// a key added to or removed from one must be changed in the other as well if the two
        /// imports are to offer the same fields.
        /// </summary>
        private void addMYOBOrderTag()
        {
            //Add Entries for UI 

            m_Mappings.Add("CoLastName", string.Empty);
            // The name and contact block runs from CoLastName through FirstName, the four
            // AddressLine keys, three phones, Fax and Email. That is eleven keys, and the other
            // two lists repeat them in the same order.
            m_Mappings.Add("FirstName", string.Empty);
            m_Mappings.Add("AddressLine1", string.Empty);
            m_Mappings.Add("AddressLine2", string.Empty);
            m_Mappings.Add("AddressLine3", string.Empty);
            m_Mappings.Add("AddressLine4", string.Empty);
            m_Mappings.Add("Phone1", string.Empty);
            m_Mappings.Add("Phone2", string.Empty);
            m_Mappings.Add("Phone3", string.Empty);
            m_Mappings.Add("Fax", string.Empty);
            m_Mappings.Add("Email", string.Empty);
            // Inclusive is key 12, counting CoLastName as key 1, and every list here keeps that
            // index. The sale fields follow it, up to RecordID as key 61, the last.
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
            m_Mappings.Add("NonGSTLCTAmount", string.Empty);
            m_Mappings.Add("GSTAmount", string.Empty);
            m_Mappings.Add("LCTAmount", string.Empty);
            // The six Freight keys mirror the item keys TaxCode, NonGSTLCTAmount, GSTAmount and
            // LCTAmount, plus ExTax and IncTax amounts, each with a Freight prefix. They are plain
            // keys with no grouping between them.
            m_Mappings.Add("FreightExTaxAmount", string.Empty);
            m_Mappings.Add("FreightIncTaxAmount", string.Empty);
            m_Mappings.Add("FreightTaxCode", string.Empty);
            m_Mappings.Add("FreightNonGSTLCTAmount", string.Empty);
            m_Mappings.Add("FreightGSTAmount", string.Empty);
            m_Mappings.Add("FreightLCTAmount", string.Empty);
            m_Mappings.Add("CurrencyCode", string.Empty);
            m_Mappings.Add("ExchangeRate", string.Empty);
            m_Mappings.Add("PaymentIsDue", string.Empty);
            m_Mappings.Add("DiscountDays", string.Empty);
            m_Mappings.Add("BalanceDueDays", string.Empty);
            m_Mappings.Add("PercentDiscount", string.Empty);
            m_Mappings.Add("PercentMonthlyCharge", string.Empty);
            // Ten keys from AmountPaid to DrawerChequeNumber follow. Each is stored like any other
            // column key, with an empty value.
            m_Mappings.Add("AmountPaid", string.Empty);
            m_Mappings.Add("PaymentMethod", string.Empty);
            m_Mappings.Add("PaymentNotes", string.Empty);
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
            m_Mappings.Add("RecordID", string.Empty);
            // The constant list repeats all 61 names in the same order, so every key of m_Mappings
            // also exists here.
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
            // The function list repeats the names a third time. For MYOB orders no entry goes to
            // m_ConstantMappingsXML.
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
            m_FunctionMappings.Add("RecordID", string.Empty);
        }


        /// <summary>
        /// Registers the MYOB invoice fields: the same 61 keys, in the same order, as
        /// addMYOBOrderTag. They go to the same three collections, and none go to
        /// m_ConstantMappingsXML. Since the two methods keep separate copies of the list, a key
        /// added to one is not picked up by the other.
        /// </summary>
        private void addMYOBInvoiceTag()
        {
            //Add Entries for UI 

            m_Mappings.Add("CoLastName", string.Empty);
            // As in the order list, Inclusive is key 12 and RecordID is key 61, counting
            // CoLastName as key 1.
            m_Mappings.Add("FirstName", string.Empty);
            m_Mappings.Add("AddressLine1", string.Empty);
            m_Mappings.Add("AddressLine2", string.Empty);
            m_Mappings.Add("AddressLine3", string.Empty);
            m_Mappings.Add("AddressLine4", string.Empty);
            m_Mappings.Add("Phone1", string.Empty);
            m_Mappings.Add("Phone2", string.Empty);
            m_Mappings.Add("Phone3", string.Empty);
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
            m_Mappings.Add("ExchangeRate", string.Empty);
            m_Mappings.Add("PaymentIsDue", string.Empty);
            m_Mappings.Add("DiscountDays", string.Empty);
            m_Mappings.Add("BalanceDueDays", string.Empty);
            m_Mappings.Add("PercentDiscount", string.Empty);
            m_Mappings.Add("PercentMonthlyCharge", string.Empty);
            m_Mappings.Add("AmountPaid", string.Empty);
            m_Mappings.Add("PaymentMethod", string.Empty);
            m_Mappings.Add("PaymentNotes", string.Empty);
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
            m_Mappings.Add("RecordID", string.Empty);
            // Constant list: the same 61 names in the same order as the m_Mappings entries above.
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
            // Function list: a third copy of the same 61 names, ending with CardID and RecordID.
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
            m_FunctionMappings.Add("RecordID", string.Empty);
        }

        /// <summary>
        /// Registers the customer fields, in the order the customer import reads them. The XML
        /// constant set names the addresses BillAddress.../ShipAddress... and each referenced
        /// record ...RefFullName.
        /// </summary>
        private void addCustomerTag()
        {
            // Each of the four lists below holds 62 keys in the same order. Counting Name as 1,
            // CustomerTypeFullName is key 35 in three lists, and CustomerTypeRefFullName is key 35
            // in the XML list.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);
            m_Mappings.Add("CompanyName", string.Empty);
            m_Mappings.Add("Salutation", string.Empty);
            m_Mappings.Add("FirstName", string.Empty);
            m_Mappings.Add("MiddleName", string.Empty);
            m_Mappings.Add("LastName", string.Empty);
            // Bill address takes ten keys: Addr1 to Addr5, City, State, PostalCode, Country and
            // Note. The ship address that follows uses the same ten suffixes with Ship, so the
            // Bill keys are 9 to 18 and the Ship keys are 19 to 28.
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
            // Phone, AltPhone, Fax, Email, Contact and AltContact keep the same names in all four
            // lists.
            m_Mappings.Add("Phone", string.Empty);
            m_Mappings.Add("AltPhone", string.Empty);
            m_Mappings.Add("Fax", string.Empty);
            m_Mappings.Add("Email", string.Empty);
            m_Mappings.Add("Contact", string.Empty);
            m_Mappings.Add("AltContact", string.Empty);
            m_Mappings.Add("CustomerTypeFullName", string.Empty);
            // In the XML list this slot holds TermsRefFullName, so the two spellings differ by
            // more than the inserted Ref. The neighbouring CustomerType and SalesRep keys only
            // gain Ref.
            m_Mappings.Add("TermFullName", string.Empty);
            m_Mappings.Add("SalesRepFullName", string.Empty);
            // OpenBalance, OpenBalanceDate, SalesTaxCountry, ReSaleNumber, AccountNumber and
            // CreditLimit keep one spelling in all four lists. From here to CurrencyFullName, only
            // the ...FullName keys gain Ref in the XML list.
            m_Mappings.Add("OpenBalance", string.Empty);
            m_Mappings.Add("OpenBalanceDate", string.Empty);
            m_Mappings.Add("SalesTaxCodeFullName", string.Empty);
            m_Mappings.Add("ItemSalesTaxFullName", string.Empty);
            m_Mappings.Add("SalesTaxCountry", string.Empty);
            m_Mappings.Add("ReSaleNumber", string.Empty);
            m_Mappings.Add("AccountNumber", string.Empty);
            m_Mappings.Add("CreditLimit", string.Empty);
            m_Mappings.Add("PreferredPaymentMethodFullName", string.Empty);
            // The six keys sharing the CreditCardInfo prefix are spelled the same in the XML list.
            // Each card detail is a separate key.
            m_Mappings.Add("CreditCardInfoCreditCardNumber", string.Empty);
            m_Mappings.Add("CreditCardInfoExpirationMonth", string.Empty);
            m_Mappings.Add("CreditCardInfoExpirationYear", string.Empty);
            m_Mappings.Add("CreditCardInfoNameOnCard", string.Empty);
            m_Mappings.Add("CreditCardInfoCreditCardAddress", string.Empty);
            m_Mappings.Add("CreditCardInfoCreditCardPostalCode", string.Empty);
            // Five job keys run from JobStatus to JobDesc, followed by JobTypeFullName. Only the
            // last of these is renamed in the XML list, to JobTypeRefFullName.
            m_Mappings.Add("JobStatus", string.Empty);
            m_Mappings.Add("JobStartDate", string.Empty);
            m_Mappings.Add("JobProjectedEndDate", string.Empty);
            m_Mappings.Add("JobEndDate", string.Empty);
            m_Mappings.Add("JobDesc", string.Empty);
            m_Mappings.Add("JobTypeFullName", string.Empty);
            m_Mappings.Add("Notes", string.Empty);
            m_Mappings.Add("PriceLevelFullName", string.Empty);
            // ExternalGUID is kept as it is in every list. CurrencyFullName after it is key 62,
            // the last, and becomes CurrencyRefFullName in the XML list.
            m_Mappings.Add("ExternalGUID", string.Empty);
            m_Mappings.Add("CurrencyFullName", string.Empty);

            // Constant list: the same 62 names as m_Mappings in the same order, so ParentFullName
            // is key 3 here as well.
            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);
            m_ConstantMappings.Add("CompanyName", string.Empty);
            m_ConstantMappings.Add("Salutation", string.Empty);
            m_ConstantMappings.Add("FirstName", string.Empty);
            m_ConstantMappings.Add("MiddleName", string.Empty);
            m_ConstantMappings.Add("LastName", string.Empty);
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
            m_ConstantMappings.Add("Phone", string.Empty);
            m_ConstantMappings.Add("AltPhone", string.Empty);
            m_ConstantMappings.Add("Fax", string.Empty);
            m_ConstantMappings.Add("Email", string.Empty);
            m_ConstantMappings.Add("Contact", string.Empty);
            m_ConstantMappings.Add("AltContact", string.Empty);
            m_ConstantMappings.Add("CustomerTypeFullName", string.Empty);
            m_ConstantMappings.Add("TermFullName", string.Empty);
            m_ConstantMappings.Add("SalesRepFullName", string.Empty);
            m_ConstantMappings.Add("OpenBalance", string.Empty);
            m_ConstantMappings.Add("OpenBalanceDate", string.Empty);
            m_ConstantMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_ConstantMappings.Add("ItemSalesTaxFullName", string.Empty);
            m_ConstantMappings.Add("SalesTaxCountry", string.Empty);
            m_ConstantMappings.Add("ReSaleNumber", string.Empty);
            m_ConstantMappings.Add("AccountNumber", string.Empty);
            m_ConstantMappings.Add("CreditLimit", string.Empty);
            m_ConstantMappings.Add("PreferredPaymentMethodFullName", string.Empty);
            m_ConstantMappings.Add("CreditCardInfoCreditCardNumber", string.Empty);
            m_ConstantMappings.Add("CreditCardInfoExpirationMonth", string.Empty);
            m_ConstantMappings.Add("CreditCardInfoExpirationYear", string.Empty);
            m_ConstantMappings.Add("CreditCardInfoNameOnCard", string.Empty);
            m_ConstantMappings.Add("CreditCardInfoCreditCardAddress", string.Empty);
            m_ConstantMappings.Add("CreditCardInfoCreditCardPostalCode", string.Empty);
            m_ConstantMappings.Add("JobStatus", string.Empty);
            m_ConstantMappings.Add("JobStartDate", string.Empty);
            m_ConstantMappings.Add("JobProjectedEndDate", string.Empty);
            m_ConstantMappings.Add("JobEndDate", string.Empty);
            m_ConstantMappings.Add("JobDesc", string.Empty);
            m_ConstantMappings.Add("JobTypeFullName", string.Empty);
            m_ConstantMappings.Add("Notes", string.Empty);
            m_ConstantMappings.Add("PriceLevelFullName", string.Empty);
            m_ConstantMappings.Add("ExternalGUID", string.Empty);
            m_ConstantMappings.Add("CurrencyFullName", string.Empty);

            // XML list: 62 keys at the same positions as the column lists. For example, key 3,
            // ParentRefFullName, pairs with ParentFullName, and key 9, BillAddressAddr1, pairs
            // with BillAddr1.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("CompanyName", string.Empty);
            m_ConstantMappingsXML.Add("Salutation", string.Empty);
            m_ConstantMappingsXML.Add("FirstName", string.Empty);
            m_ConstantMappingsXML.Add("MiddleName", string.Empty);
            m_ConstantMappingsXML.Add("LastName", string.Empty);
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
            m_ConstantMappingsXML.Add("Phone", string.Empty);
            m_ConstantMappingsXML.Add("AltPhone", string.Empty);
            m_ConstantMappingsXML.Add("Fax", string.Empty);
            m_ConstantMappingsXML.Add("Email", string.Empty);
            m_ConstantMappingsXML.Add("Contact", string.Empty);
            m_ConstantMappingsXML.Add("AltContact", string.Empty);
            m_ConstantMappingsXML.Add("CustomerTypeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TermsRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesRepRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("OpenBalance", string.Empty);
            m_ConstantMappingsXML.Add("OpenBalanceDate", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemSalesTaxRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCountry", string.Empty);
            m_ConstantMappingsXML.Add("ReSaleNumber", string.Empty);
            m_ConstantMappingsXML.Add("AccountNumber", string.Empty);
            m_ConstantMappingsXML.Add("CreditLimit", string.Empty);
            m_ConstantMappingsXML.Add("PreferredPaymentMethodRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("CreditCardInfoCreditCardNumber", string.Empty);
            m_ConstantMappingsXML.Add("CreditCardInfoExpirationMonth", string.Empty);
            m_ConstantMappingsXML.Add("CreditCardInfoExpirationYear", string.Empty);
            m_ConstantMappingsXML.Add("CreditCardInfoNameOnCard", string.Empty);
            m_ConstantMappingsXML.Add("CreditCardInfoCreditCardAddress", string.Empty);
            m_ConstantMappingsXML.Add("CreditCardInfoCreditCardPostalCode", string.Empty);
            m_ConstantMappingsXML.Add("JobStatus", string.Empty);
            m_ConstantMappingsXML.Add("JobStartDate", string.Empty);
            m_ConstantMappingsXML.Add("JobProjectedEndDate", string.Empty);
            m_ConstantMappingsXML.Add("JobEndDate", string.Empty);
            m_ConstantMappingsXML.Add("JobDesc", string.Empty);
            m_ConstantMappingsXML.Add("JobTypeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("Notes", string.Empty);
            m_ConstantMappingsXML.Add("PriceLevelRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ExternalGUID", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyRefFullName", string.Empty);

            // Function list, again using the column-style names of m_Mappings, so one key reads
            // from all three column-style lists.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);
            m_FunctionMappings.Add("CompanyName", string.Empty);
            m_FunctionMappings.Add("Salutation", string.Empty);
            m_FunctionMappings.Add("FirstName", string.Empty);
            m_FunctionMappings.Add("MiddleName", string.Empty);
            m_FunctionMappings.Add("LastName", string.Empty);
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
            m_FunctionMappings.Add("Phone", string.Empty);
            m_FunctionMappings.Add("AltPhone", string.Empty);
            m_FunctionMappings.Add("Fax", string.Empty);
            m_FunctionMappings.Add("Email", string.Empty);
            m_FunctionMappings.Add("Contact", string.Empty);
            m_FunctionMappings.Add("AltContact", string.Empty);
            m_FunctionMappings.Add("CustomerTypeFullName", string.Empty);
            m_FunctionMappings.Add("TermFullName", string.Empty);
            m_FunctionMappings.Add("SalesRepFullName", string.Empty);
            m_FunctionMappings.Add("OpenBalance", string.Empty);
            m_FunctionMappings.Add("OpenBalanceDate", string.Empty);
            m_FunctionMappings.Add("SalesTaxCodeFullName", string.Empty);
            m_FunctionMappings.Add("ItemSalesTaxFullName", string.Empty);
            m_FunctionMappings.Add("SalesTaxCountry", string.Empty);
            m_FunctionMappings.Add("ReSaleNumber", string.Empty);
            m_FunctionMappings.Add("AccountNumber", string.Empty);
            m_FunctionMappings.Add("CreditLimit", string.Empty);
            m_FunctionMappings.Add("PreferredPaymentMethodFullName", string.Empty);
            m_FunctionMappings.Add("CreditCardInfoCreditCardNumber", string.Empty);
            m_FunctionMappings.Add("CreditCardInfoExpirationMonth", string.Empty);
            m_FunctionMappings.Add("CreditCardInfoExpirationYear", string.Empty);
            m_FunctionMappings.Add("CreditCardInfoNameOnCard", string.Empty);
            m_FunctionMappings.Add("CreditCardInfoCreditCardAddress", string.Empty);
            m_FunctionMappings.Add("CreditCardInfoCreditCardPostalCode", string.Empty);
            m_FunctionMappings.Add("JobStatus", string.Empty);
            m_FunctionMappings.Add("JobStartDate", string.Empty);
            m_FunctionMappings.Add("JobProjectedEndDate", string.Empty);
            m_FunctionMappings.Add("JobEndDate", string.Empty);
            m_FunctionMappings.Add("JobDesc", string.Empty);
            m_FunctionMappings.Add("JobTypeFullName", string.Empty);
            m_FunctionMappings.Add("Notes", string.Empty);
            m_FunctionMappings.Add("PriceLevelFullName", string.Empty);
            m_FunctionMappings.Add("ExternalGUID", string.Empty);
            m_FunctionMappings.Add("CurrencyFullName", string.Empty);
        }

        /// <summary>
        /// Registers the purchase order header fields, the vendor and ship addresses with Phone,
        /// Fax and Email, and the line fields. The XML constant set gives the line fields the
        /// PurchaseOrderLineAdd prefix.
        /// </summary>
        private void addPurchaseOrderTag()
        {
            // The header starts with four reference keys and the date. These names are already in
            // ...RefFullName form, and the XML list uses them unchanged at the same positions.
            m_Mappings.Add("VendorRefFullName", string.Empty);
            m_Mappings.Add("ClassRefFullName", string.Empty);
            m_Mappings.Add("ShipToEntityRefFullName", string.Empty);
            m_Mappings.Add("TemplateRefFullName", string.Empty);
            m_Mappings.Add("TxnDate", string.Empty);
            // PurchaseOrderRefNumber is the column-style name. The XML list stores RefNumber at
            // the matching sixth position.
            m_Mappings.Add("PurchaseOrderRefNumber", string.Empty);
            // Whatever PurchaseOrderAddressTag appends lands between PurchaseOrderRefNumber and
            // TermsRefFullName, because it is called at this point. Moving the call moves those
            // keys in the order every caller sees. The constant and function lists call their own
            // helpers at the same point.
            PurchaseOrderAddressTag();
            m_Mappings.Add("TermsRefFullName", string.Empty);
            m_Mappings.Add("DueDate", string.Empty);
            m_Mappings.Add("ExpectedDate", string.Empty);
            m_Mappings.Add("ShipMethodRefFullName", string.Empty);
            m_Mappings.Add("FOB", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("VendorMsg", string.Empty);
            m_Mappings.Add("IsToBeEmailed", string.Empty);
            m_Mappings.Add("IsToBePrinted", string.Empty);
            m_Mappings.Add("IsTaxIncluded", string.Empty);
            m_Mappings.Add("SalesTaxCodeRefFullName", string.Empty);
            m_Mappings.Add("Other1", string.Empty);
            m_Mappings.Add("Other2", string.Empty);
            m_Mappings.Add("ExchangeRate", string.Empty);
            // Line keys start here and run from ItemRefFullName to POLineOther2. The custom field
            // keys OwnerID, DataExtName and DataExtValue follow them.
            m_Mappings.Add("ItemRefFullName", string.Empty);
            m_Mappings.Add("ManufacturerPartNumber", string.Empty);
            m_Mappings.Add("Description", string.Empty);
            m_Mappings.Add("Quantity", string.Empty);
            m_Mappings.Add("UnitOfMeasure", string.Empty);
            m_Mappings.Add("Rate", string.Empty);
            // PurchaseOrdLineClassName and, further down, PurchaseOrdLineSalesTaxCodeName keep
            // names distinct from the header keys ClassRefFullName and SalesTaxCodeRefFullName.
            // This matters because NameValueCollection appends on a repeated key, so a shared name
            // would merge two fields into one entry.
            m_Mappings.Add("PurchaseOrdLineClassName", string.Empty);
            m_Mappings.Add("Amount", string.Empty);
            m_Mappings.Add("CustomerRefFullName", string.Empty);
            m_Mappings.Add("ServiceDate", string.Empty);
            m_Mappings.Add("PurchaseOrdLineSalesTaxCodeName", string.Empty);
            m_Mappings.Add("OverrideItemAccountFullName", string.Empty);
            // POLineOther1 and POLineOther2 likewise stay apart from the header keys Other1 and
            // Other2. In the XML list they become PurchaseOrderLineAddOther1 and
            // PurchaseOrderLineAddOther2.
            m_Mappings.Add("POLineOther1", string.Empty);
            m_Mappings.Add("POLineOther2", string.Empty);
            m_Mappings.Add("OwnerID", string.Empty);
            m_Mappings.Add("DataExtName", string.Empty);
            m_Mappings.Add("DataExtValue", string.Empty);

            // Constant list, with the same direct keys as m_Mappings in the same order around its
            // helper call.
            m_ConstantMappings.Add("VendorRefFullName", string.Empty);
            m_ConstantMappings.Add("ClassRefFullName", string.Empty);
            m_ConstantMappings.Add("ShipToEntityRefFullName", string.Empty);
            m_ConstantMappings.Add("TemplateRefFullName", string.Empty);
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("PurchaseOrderRefNumber", string.Empty);
            // PurchaseOrderConstantAddressTag is called at the same point as the helper for
            // m_Mappings, so its keys also fall between PurchaseOrderRefNumber and
            // TermsRefFullName here.
            PurchaseOrderConstantAddressTag();
            m_ConstantMappings.Add("TermsRefFullName", string.Empty);
            m_ConstantMappings.Add("DueDate", string.Empty);
            m_ConstantMappings.Add("ExpectedDate", string.Empty);
            m_ConstantMappings.Add("ShipMethodRefFullName", string.Empty);
            m_ConstantMappings.Add("FOB", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("VendorMsg", string.Empty);
            m_ConstantMappings.Add("IsToBeEmailed", string.Empty);
            m_ConstantMappings.Add("IsToBePrinted", string.Empty);
            m_ConstantMappings.Add("IsTaxIncluded", string.Empty);
            m_ConstantMappings.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappings.Add("Other1", string.Empty);
            m_ConstantMappings.Add("Other2", string.Empty);
            m_ConstantMappings.Add("ExchangeRate", string.Empty);
            m_ConstantMappings.Add("ItemRefFullName", string.Empty);
            m_ConstantMappings.Add("ManufacturerPartNumber", string.Empty);
            m_ConstantMappings.Add("Description", string.Empty);
            m_ConstantMappings.Add("Quantity", string.Empty);
            m_ConstantMappings.Add("UnitOfMeasure", string.Empty);
            m_ConstantMappings.Add("Rate", string.Empty);
            m_ConstantMappings.Add("PurchaseOrdLineClassName", string.Empty);
            m_ConstantMappings.Add("Amount", string.Empty);
            m_ConstantMappings.Add("CustomerRefFullName", string.Empty);
            m_ConstantMappings.Add("ServiceDate", string.Empty);
            m_ConstantMappings.Add("PurchaseOrdLineSalesTaxCodeName", string.Empty);
            m_ConstantMappings.Add("OverrideItemAccountFullName", string.Empty);
            m_ConstantMappings.Add("POLineOther1", string.Empty);
            m_ConstantMappings.Add("POLineOther2", string.Empty);
            m_ConstantMappings.Add("OwnerID", string.Empty);
            m_ConstantMappings.Add("DataExtName", string.Empty);
            m_ConstantMappings.Add("DataExtValue", string.Empty);

            // The XML list is written out in full with no helper call. It has 60 keys, with the
            // address and contact block included inline.
            m_ConstantMappingsXML.Add("VendorRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ShipToEntityRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TemplateRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            // The vendor address takes ten VendorAddress... keys in the order Addr1 to Addr5,
            // City, State, PostalCode, Country, Note. Phone, Fax and Email follow, then ten
            // ShipAddress... keys. These 23 keys sit where the helper call sits in the other
            // lists.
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
            m_ConstantMappingsXML.Add("TermsRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("DueDate", string.Empty);
            m_ConstantMappingsXML.Add("ExpectedDate", string.Empty);
            m_ConstantMappingsXML.Add("ShipMethodRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("FOB", string.Empty);
            m_ConstantMappingsXML.Add("Memo", string.Empty);
            m_ConstantMappingsXML.Add("VendorMsg", string.Empty);
            m_ConstantMappingsXML.Add("IsToBeEmailed", string.Empty);
            m_ConstantMappingsXML.Add("IsToBePrinted", string.Empty);
            m_ConstantMappingsXML.Add("IsTaxIncluded", string.Empty);
            m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("Other1", string.Empty);
            m_ConstantMappingsXML.Add("Other2", string.Empty);
            m_ConstantMappingsXML.Add("ExchangeRate", string.Empty);
            // Line keys take the Ref form as well as the prefix. For example, ItemRefFullName
            // becomes PurchaseOrderLineAddItemRefFullName, and Description becomes
            // PurchaseOrderLineAddDesc.
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddItemRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddManufacturerPartNumber", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddDesc", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddQuantity", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddUnitOfMeasure", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddRate", string.Empty);
            // The line class and tax code slots appear here as
            // PurchaseOrderLineAddClassRefFullName and
            // PurchaseOrderLineAddSalesTaxCodeRefFullName. They sit at the same place among the
            // line keys as PurchaseOrdLineClassName and PurchaseOrdLineSalesTaxCodeName in the
            // column lists.
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddAmount", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddCustomerRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddServiceDate", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddSalesTaxCodeRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddOverrideItemAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddOther1", string.Empty);
            m_ConstantMappingsXML.Add("PurchaseOrderLineAddOther2", string.Empty);
            // The custom field keys OwnerID, DataExtName and DataExtValue close every purchase
            // order list and keep one spelling throughout.
            m_ConstantMappingsXML.Add("OwnerID", string.Empty);
            m_ConstantMappingsXML.Add("DataExtName", string.Empty);
            m_ConstantMappingsXML.Add("DataExtValue", string.Empty);

            // Function list, mirroring m_Mappings key for key, with its own helper call at the
            // same point.
            m_FunctionMappings.Add("VendorRefFullName", string.Empty);
            m_FunctionMappings.Add("ClassRefFullName", string.Empty);
            m_FunctionMappings.Add("ShipToEntityRefFullName", string.Empty);
            m_FunctionMappings.Add("TemplateRefFullName", string.Empty);
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("PurchaseOrderRefNumber", string.Empty);
            // PurchaseOrderFunctionAddressTag keeps the function list's extra keys between
            // PurchaseOrderRefNumber and TermsRefFullName, as in the other two column-style lists.
            PurchaseOrderFunctionAddressTag();
            m_FunctionMappings.Add("TermsRefFullName", string.Empty);
            m_FunctionMappings.Add("DueDate", string.Empty);
            m_FunctionMappings.Add("ExpectedDate", string.Empty);
            m_FunctionMappings.Add("ShipMethodRefFullName", string.Empty);
            m_FunctionMappings.Add("FOB", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("VendorMsg", string.Empty);
            m_FunctionMappings.Add("IsToBeEmailed", string.Empty);
            m_FunctionMappings.Add("IsToBePrinted", string.Empty);
            m_FunctionMappings.Add("IsTaxIncluded", string.Empty);
            m_FunctionMappings.Add("SalesTaxCodeRefFullName", string.Empty);
            m_FunctionMappings.Add("Other1", string.Empty);
            m_FunctionMappings.Add("Other2", string.Empty);
            m_FunctionMappings.Add("ExchangeRate", string.Empty);
            m_FunctionMappings.Add("ItemRefFullName", string.Empty);
            m_FunctionMappings.Add("ManufacturerPartNumber", string.Empty);
            m_FunctionMappings.Add("Description", string.Empty);
            m_FunctionMappings.Add("Quantity", string.Empty);
            m_FunctionMappings.Add("UnitOfMeasure", string.Empty);
            m_FunctionMappings.Add("Rate", string.Empty);
            m_FunctionMappings.Add("PurchaseOrdLineClassName", string.Empty);
            m_FunctionMappings.Add("Amount", string.Empty);
            m_FunctionMappings.Add("CustomerRefFullName", string.Empty);
            m_FunctionMappings.Add("ServiceDate", string.Empty);
            m_FunctionMappings.Add("PurchaseOrdLineSalesTaxCodeName", string.Empty);
            m_FunctionMappings.Add("OverrideItemAccountFullName", string.Empty);
            m_FunctionMappings.Add("POLineOther1", string.Empty);
            m_FunctionMappings.Add("POLineOther2", string.Empty);
            m_FunctionMappings.Add("OwnerID", string.Empty);
            m_FunctionMappings.Add("DataExtName", string.Empty);
            m_FunctionMappings.Add("DataExtValue", string.Empty);
        }

        /// <summary>
        /// Registers the inventory transfer fields, in the order the transfer import reads them,
        /// with the same keys in every set.
        /// </summary>
        private void addTransferInventoryTag()
        {
            // Nine keys, identical in all four lists. RefNumber is key 1, the two site keys are 4
            // and 5, and ItemRefFullName, QuantityToTransfer, Description and CustomPrice are 6 to
            // 9.
            m_Mappings.Add("RefNumber", string.Empty);
            m_Mappings.Add("TxnDate", string.Empty);
            m_Mappings.Add("Memo", string.Empty);
            m_Mappings.Add("FromInventorySiteRefFullName", string.Empty);
            m_Mappings.Add("ToInventorySiteRefFullName", string.Empty);
            m_Mappings.Add("ItemRefFullName", string.Empty);
            m_Mappings.Add("QuantityToTransfer", string.Empty);
            m_Mappings.Add("Description", string.Empty);
            m_Mappings.Add("CustomPrice", string.Empty);

            m_ConstantMappings.Add("RefNumber", string.Empty);
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("Memo", string.Empty);
            m_ConstantMappings.Add("FromInventorySiteRefFullName", string.Empty);
            m_ConstantMappings.Add("ToInventorySiteRefFullName", string.Empty);
            m_ConstantMappings.Add("ItemRefFullName", string.Empty);
            m_ConstantMappings.Add("QuantityToTransfer", string.Empty);
            m_ConstantMappings.Add("Description", string.Empty);
            m_ConstantMappings.Add("CustomPrice", string.Empty);

            // The XML list repeats the same nine names. No column key here is in the ...FullName
            // form that other methods rename to ...RefFullName.
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("Memo", string.Empty);
            m_ConstantMappingsXML.Add("FromInventorySiteRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ToInventorySiteRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ItemRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("QuantityToTransfer", string.Empty);
            m_ConstantMappingsXML.Add("Description", string.Empty);
            m_ConstantMappingsXML.Add("CustomPrice", string.Empty);

            // Function list, with the same nine names in the same order.
            m_FunctionMappings.Add("RefNumber", string.Empty);
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("Memo", string.Empty);
            m_FunctionMappings.Add("FromInventorySiteRefFullName", string.Empty);
            m_FunctionMappings.Add("ToInventorySiteRefFullName", string.Empty);
            m_FunctionMappings.Add("ItemRefFullName", string.Empty);
            m_FunctionMappings.Add("QuantityToTransfer", string.Empty);
            m_FunctionMappings.Add("Description", string.Empty);
            m_FunctionMappings.Add("CustomPrice", string.Empty);
        }

        /// <summary>
        /// Registers the custom field value fields: the owner, the field name, the list type and
        /// the full name of the record it belongs to (ListObjRefFullName in the XML set), and the
        /// value.
        /// </summary>
        private void addDataExtTag()
        {
            // Five keys in each list: OwnerID, DataExtName, ListDataExtType, FullName and
            // DataExtValue.
            m_Mappings.Add("OwnerID", string.Empty);
            m_Mappings.Add("DataExtName", string.Empty);
            m_Mappings.Add("ListDataExtType", string.Empty);
            // FullName is key 4. In the XML list this slot holds ListObjRefFullName, the only name
            // that differs among the four lists.
            m_Mappings.Add("FullName", string.Empty);
            m_Mappings.Add("DataExtValue", string.Empty);

            m_ConstantMappings.Add("OwnerID", string.Empty);
            m_ConstantMappings.Add("DataExtName", string.Empty);
            m_ConstantMappings.Add("ListDataExtType", string.Empty);
            m_ConstantMappings.Add("FullName", string.Empty);
            m_ConstantMappings.Add("DataExtValue", string.Empty);

            m_ConstantMappingsXML.Add("OwnerID", string.Empty);
            m_ConstantMappingsXML.Add("DataExtName", string.Empty);
            m_ConstantMappingsXML.Add("ListDataExtType", string.Empty);
            m_ConstantMappingsXML.Add("ListObjRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("DataExtValue", string.Empty);

            // Function list, using FullName as key 4 like the column and constant lists.
            m_FunctionMappings.Add("OwnerID", string.Empty);
            m_FunctionMappings.Add("DataExtName", string.Empty);
            m_FunctionMappings.Add("ListDataExtType", string.Empty);
            m_FunctionMappings.Add("FullName", string.Empty);
            m_FunctionMappings.Add("DataExtValue", string.Empty);
        }

        /// <summary>
        /// Registers the statement charge fields. The XML constant set names each referenced
        /// record ...RefFullName.
        /// </summary>
        private void addChargeTag()
        {
            // Fourteen keys per list. The column-style names have no Ref (CustomerFullName,
            // ItemFullName, ARAccountFullName, ClassFullName, OverrideItemAccountFullName), and
            // the XML list inserts it at the same positions, keys 1, 4, 10, 11 and 14.
            m_Mappings.Add("CustomerFullName", string.Empty);
            m_Mappings.Add("TxnDate", string.Empty);
            m_Mappings.Add("RefNumber", string.Empty);
            m_Mappings.Add("ItemFullName", string.Empty);
            m_Mappings.Add("Quantity", string.Empty);
            m_Mappings.Add("UnitOfMeasure", string.Empty);
            m_Mappings.Add("Rate", string.Empty);
            m_Mappings.Add("Amount", string.Empty);
            // Desc keeps this short spelling in all four lists, unlike the Description key used by
            // the transfer and purchase order column lists.
            m_Mappings.Add("Desc", string.Empty);
            m_Mappings.Add("ARAccountFullName", string.Empty);
            m_Mappings.Add("ClassFullName", string.Empty);
            // BilledDate and DueDate are plain keys, spelled the same everywhere.
            m_Mappings.Add("BilledDate", string.Empty);
            m_Mappings.Add("DueDate", string.Empty);
            m_Mappings.Add("OverrideItemAccountFullName", string.Empty);

            // Constant list, matching m_Mappings name for name.
            m_ConstantMappings.Add("CustomerFullName", string.Empty);
            m_ConstantMappings.Add("TxnDate", string.Empty);
            m_ConstantMappings.Add("RefNumber", string.Empty);
            m_ConstantMappings.Add("ItemFullName", string.Empty);
            m_ConstantMappings.Add("Quantity", string.Empty);
            m_ConstantMappings.Add("UnitOfMeasure", string.Empty);
            m_ConstantMappings.Add("Rate", string.Empty);
            m_ConstantMappings.Add("Amount", string.Empty);
            m_ConstantMappings.Add("Desc", string.Empty);
            m_ConstantMappings.Add("ARAccountFullName", string.Empty);
            m_ConstantMappings.Add("ClassFullName", string.Empty);
            m_ConstantMappings.Add("BilledDate", string.Empty);
            m_ConstantMappings.Add("DueDate", string.Empty);
            m_ConstantMappings.Add("OverrideItemAccountFullName", string.Empty);

            // XML list: the same 14 positions, with the five reference keys in RefFullName form.
            m_ConstantMappingsXML.Add("CustomerRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("TxnDate", string.Empty);
            m_ConstantMappingsXML.Add("RefNumber", string.Empty);
            m_ConstantMappingsXML.Add("ItemRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("Quantity", string.Empty);
            m_ConstantMappingsXML.Add("UnitOfMeasure", string.Empty);
            m_ConstantMappingsXML.Add("Rate", string.Empty);
            m_ConstantMappingsXML.Add("Amount", string.Empty);
            m_ConstantMappingsXML.Add("Desc", string.Empty);
            m_ConstantMappingsXML.Add("ARAccountRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("ClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("BilledDate", string.Empty);
            m_ConstantMappingsXML.Add("DueDate", string.Empty);
            m_ConstantMappingsXML.Add("OverrideItemAccountRefFullName", string.Empty);

            // Function list, with the column-style names again.
            m_FunctionMappings.Add("CustomerFullName", string.Empty);
            m_FunctionMappings.Add("TxnDate", string.Empty);
            m_FunctionMappings.Add("RefNumber", string.Empty);
            m_FunctionMappings.Add("ItemFullName", string.Empty);
            m_FunctionMappings.Add("Quantity", string.Empty);
            m_FunctionMappings.Add("UnitOfMeasure", string.Empty);
            m_FunctionMappings.Add("Rate", string.Empty);
            m_FunctionMappings.Add("Amount", string.Empty);
            m_FunctionMappings.Add("Desc", string.Empty);
            m_FunctionMappings.Add("ARAccountFullName", string.Empty);
            m_FunctionMappings.Add("ClassFullName", string.Empty);
            m_FunctionMappings.Add("BilledDate", string.Empty);
            m_FunctionMappings.Add("DueDate", string.Empty);
            m_FunctionMappings.Add("OverrideItemAccountFullName", string.Empty);
        }

        /// <summary>
        /// Registers the class fields. The key layout is the same as addJobTypeTag.
        /// </summary>
        private void addClassTag()
        {
            // Three keys per list. Only ParentFullName is renamed, to ParentRefFullName in the XML
            // list, as with key 3 in addCustomerTag.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("ParentFullName", string.Empty);

            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("ParentFullName", string.Empty);

            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("ParentRefFullName", string.Empty);

            // Function list, using ParentFullName like the column and constant lists.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("ParentFullName", string.Empty);
        }

        /// <summary>
        /// Registers the currency fields; the currency format parts are flattened into
        /// CurrencyFormat... keys, the same in every set.
        /// </summary>
        private void addCurrencyTag()
        {
            // Seven keys, identical in all four lists, since none of them refers to another record
            // by FullName.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("CurrencyCode", string.Empty);
            // The four CurrencyFormat keys are separate columns for the thousand separator, its
            // grouping, the decimal places and the decimal separator. Each is read as its own key.
            m_Mappings.Add("CurrencyFormatThousandSeparator", string.Empty);
            m_Mappings.Add("CurrencyFormatThousandSeparatorGrouping", string.Empty);
            m_Mappings.Add("CurrencyFormatDecimalPlaces", string.Empty);
            m_Mappings.Add("CurrencyFormatDecimalSeparator", string.Empty);

            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("CurrencyCode", string.Empty);
            m_ConstantMappings.Add("CurrencyFormatThousandSeparator", string.Empty);
            m_ConstantMappings.Add("CurrencyFormatThousandSeparatorGrouping", string.Empty);
            m_ConstantMappings.Add("CurrencyFormatDecimalPlaces", string.Empty);
            m_ConstantMappings.Add("CurrencyFormatDecimalSeparator", string.Empty);

            // XML list, with the same seven names and no renaming.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyCode", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyFormatThousandSeparator", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyFormatThousandSeparatorGrouping", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyFormatDecimalPlaces", string.Empty);
            m_ConstantMappingsXML.Add("CurrencyFormatDecimalSeparator", string.Empty);

            // Function list, completing the same seven keys in each collection.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("CurrencyCode", string.Empty);
            m_FunctionMappings.Add("CurrencyFormatThousandSeparator", string.Empty);
            m_FunctionMappings.Add("CurrencyFormatThousandSeparatorGrouping", string.Empty);
            m_FunctionMappings.Add("CurrencyFormatDecimalPlaces", string.Empty);
            m_FunctionMappings.Add("CurrencyFormatDecimalSeparator", string.Empty);
        }

        #endregion
    }
}

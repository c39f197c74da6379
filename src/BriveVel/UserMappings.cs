using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using Telerik.WinControls.Data;
using Excel = Microsoft.Office.Interop.Excel;

namespace BriveVel
{
    public partial class UserMappings
    {
        #region Constants

        /// <summary>
        /// Query template for reading one worksheet. {0} takes the sheet name, and the trailing $
        /// with the square brackets is how the Excel data provider addresses a whole worksheet. For
        /// example, a sheet "Sheet1" becomes SELECT * FROM [Sheet1$].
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
        /// Maps each target field name to the spreadsheet column chosen for it. An empty string
        /// means no column is chosen yet. NameValueCollection keys are matched case-insensitively
        /// and keep insertion order, so fields come out in the order the add methods list them.
        /// </summary>
        private NameValueCollection m_Mappings = new NameValueCollection();
        /// <summary>
        /// Holds a fixed value per field, used in place of a column. It is keyed by the same field
        /// names as m_Mappings, and every add method here fills both with the same keys.
        /// </summary>
        private NameValueCollection m_ConstantMappings = new NameValueCollection();
        /// <summary>
        /// This collection is created empty and no add method shown here writes to it.
        /// </summary>
        private NameValueCollection m_ConstantMappingsXML = new NameValueCollection();
        /// <summary>
        /// Starts as an empty string rather than null, so reads before assignment give "".
        /// </summary>
        private string m_Type = string.Empty;
        /// <summary>
        /// Starts as an empty string rather than null, for the same reason as m_Type.
        /// </summary>
        private string m_MappingType = string.Empty;
        /// <summary>
        /// Holds a per-field function entry. It uses the same keys and order as m_Mappings and
        /// m_ConstantMappings, so a field added to one list must be added to all three to keep them
        /// aligned.
        /// </summary>
        private NameValueCollection m_FunctionMappings = new NameValueCollection();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the mapping entries for the selected import type
        /// </summary>
        public UserMappings()
        {
            // The two checks on ConnectedSoft are separate ifs, not else-if, and compare by exact,
            // case-sensitive string equality. A value other than "QuickBooks" or "MYOB", including
            // different casing, leaves all mapping collections empty.
            if ( TransactionImporter.Mappings.GetInstance().ConnectedSoft == "QuickBooks")
            {
                // SelectedImportType is read once, here, so the user's choice must already be
                // stored before a UserMappings is created. Changing the choice later does not
                // reshape an existing instance.
                ImportType oImportType = CommonUtilities.GetInstance().SelectedImportType;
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
                    case ImportType.PurchaseOrder:
                        addPurchaseOrderTag();
                        break;
                    case ImportType.TransferInventory:
                        addTransferInventoryTag();
                        break;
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
                    case ImportType.Charge:
                        addChargeTag();
                        break;
                    case ImportType.Class:
                        addClassTag();
                        break;
                    case ImportType.Currency:
                        addCurrencyTag();
                        break;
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
                    // Import types without a case get no entries, so the mapping screen for them
                    // starts with no fields.
                    default:
                        break;
                }
            }
            if (TransactionImporter.Mappings.GetInstance().ConnectedSoft == "MYOB")
            {
                // This is a separate selection from SelectedImportType. Only this one decides the
                // field list when the connected package is MYOB.
                MYOBImportType oMYOBImportType = CommonUtilities.GetInstance().SelectedMYOBImportType;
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
                    // MYOB import types without a case leave the collections empty, as the
                    // QuickBooks default does.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the three mapping collections with the field list for a MYOB order, each field set
        /// to an empty value. The list matches addMYOBInvoiceTag key for key, so a field added to
        /// one should usually be added to the other. NameValueCollection.Add does not reject a
        /// repeated key: it appends a second value, so an existing empty entry would read back as
        /// ",". For that reason each add method must run at most once per instance.
        /// </summary>
        private void addMYOBOrderTag()
        {
            //Add Entries for UI 

            m_Mappings.Add("CoLastName", string.Empty);
            // Field order here sets the order the fields appear in for mapping. Reordering changes
            // what the user sees but not the keys.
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
            // This is the same key list as above, in the same order, so position-based pairing
            // between the collections holds.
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
            // Again the same keys in the same order. A key missing here but present above would
            // leave that field without a function slot.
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
        /// Fills the three mapping collections with the field list for a MYOB invoice. The keys and
        /// their order are the same as in addMYOBOrderTag. Calling this twice on one instance would
        /// append duplicate empty values, as described for the order list.
        /// </summary>
        private void addMYOBInvoiceTag()
        {
            //Add Entries for UI 

            m_Mappings.Add("CoLastName", string.Empty);
            // The order follows the order list exactly. Keeping both lists identical lets saved
            // mappings apply to either type.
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
            // This mirrors the m_Mappings keys above one for one.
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
            // This mirrors the m_Mappings keys above one for one. Keep the three blocks in step
            // when editing.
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

        #endregion
    }
}

/*
 * Holds one sales-invoice row as nullable strings and turns it into an INSERT INTO
 * IMPORT_ITEM_SALES statement, which it runs through MYOBConnection. ExportToMYOB reads the
 * company file name from the registry through GetConnectionValueFromReg. It picks a column
 * template with or without CurrencyCode, ExchangeRate and Location, depending on whether that name
 * contains "Premier19", and has GetMYOBInvoiceQuery fill the template from the header entry. When
 * InvoiceMultipleItems has entries, it first evens out null fields between the header and each
 * item, then appends one value tuple per item built by GetMYOBItemInvoiceQuery. The text returned
 * by the connection decides success, and that text is appended to the caller's status message
 * either way.
 */
using System;
using System.Collections.ObjectModel;

using Microsoft.Win32;

namespace MYOBEntities
{
    /// <summary>
    /// A flat set of string fields, each null until set. Null means "leave this column out of the
    /// INSERT". Any non-null value, even an empty string, is sent as a quoted literal. The same
    /// type serves as the invoice header when InvoiceMultipleItems holds line items, and the
    /// header's own values then form the first value tuple of the statement.
    /// </summary>
    public class MYOBInvoiceEntry
    {
        /// <summary>
        /// Quoted into [CoLastName]. It is the first column of both header templates and the first
        /// slot of every item tuple.
        /// </summary>
        private string m_CoLastName;
        /// <summary>
        /// Reconciled with each item's FirstName during a multi-item export, copying in whichever
        /// direction fills a null.
        /// </summary>
        private string m_FirstName;
        /// <summary>
        /// Sent as AddressLine1. When null, both the column and its token are removed, so the
        /// remaining columns close up with no empty slot.
        /// </summary>
        private string m_AddressLine1;
        /// <summary>
        /// Handled like AddressLine1. In multi-item mode, an item with no AddressLine2 inherits
        /// this one once the header holds a value.
        /// </summary>
        private string m_AddressLine2;
        /// <summary>
        /// Third address line. It is quoted and sent as AddressLine3 when non-null, and copied
        /// between header and items when only one side has it.
        /// </summary>
        private string m_AddressLine3;
        /// <summary>
        /// Fourth address line. It is sent as AddressLine4 and reconciled with items by copying.
        /// </summary>
        private string m_AddressLine4;
        private string m_Phone1;
        private string m_Phone2;
        private string m_Phone3;
        private string m_Fax;
        private string m_Email;
        /// <summary>
        /// Sent as the Inclusive column exactly as stored. Any text is accepted and quoted; nothing
        /// checks it against a fixed set of values.
        /// </summary>
        private string m_Inclusive;
        /// <summary>
        /// Sent as InvoiceNumber. ExportToMYOB also puts it in the failure text next to rowcount,
        /// so its value affects the error message as well as the row.
        /// </summary>
        private string m_InvoiceNumber;
        /// <summary>
        /// Date kept as text. This class neither parses nor reformats it before quoting it into
        /// SaleDate.
        /// </summary>
        private string m_SaleDate;
        /// <summary>
        /// Quoted into CustomersNumber. It is copied between header and items when only one side
        /// has it.
        /// </summary>
        private string m_CustomersNumber;
        /// <summary>
        /// Quoted into ShipVia. It is copied to or from items in multi-item mode, so one carrier
        /// given on either side fills the others.
        /// </summary>
        private string m_ShipVia;
        /// <summary>
        /// In multi-item mode the header's own ItemNumber still forms the first tuple, and each
        /// item supplies its own in the tuples after it.
        /// </summary>
        private string m_ItemNumber;
        /// <summary>
        /// Sent as DeliveryStatus. It is copied between header and items when one side is null.
        /// </summary>
        private string m_DeliveryStatus;
        /// <summary>
        /// Sent as Quantity and quoted like every other value, so 2 goes out as '2'. Reconciliation
        /// sets a missing side to an empty string instead of copying the other side's quantity.
        /// </summary>
        private string m_Quantity;
        /// <summary>
        /// Line description, sent as Description. Any single quotes inside it are deleted before it
        /// is wrapped in quotes.
        /// </summary>
        private string m_Description;
        /// <summary>
        /// Price before tax, sent as ExTaxPrice. During multi-item reconciliation a missing side
        /// becomes an empty string rather than a copy.
        /// </summary>
        private string m_ExTaxPrice;
        /// <summary>
        /// Price including tax, sent as IncTaxPrice. It follows the same blanking rule as
        /// ExTaxPrice.
        /// </summary>
        private string m_IncTaxPrice;
        /// <summary>
        /// The header templates carry this as the [Disc3ount] token and Disc3ount column.
        /// GetMYOBInvoiceQuery renames the column to Discount only after a value has been
        /// substituted.
        /// </summary>
        private string m_Discount;
        /// <summary>
        /// Line total before tax, sent as ExTaxTotal. It is blanked, not copied, when one side
        /// lacks it.
        /// </summary>
        private string m_ExTaxTotal;
        /// <summary>
        /// Line total including tax, sent as IncTaxTotal. It is blanked during reconciliation, like
        /// the other totals.
        /// </summary>
        private string m_IncTaxTotal;
        /// <summary>
        /// Free text sent as Comment. An item without its own comment receives the header's during
        /// reconciliation.
        /// </summary>
        private string m_Comment;
        /// <summary>
        /// Free text sent as Memo. It is copied during reconciliation, like Comment.
        /// </summary>
        private string m_Memo;
        /// <summary>
        /// Sent as SalespersonLastName. It is dropped or kept independently of
        /// SalespersonFirstName.
        /// </summary>
        private string m_SalespersonLastName;
        /// <summary>
        /// Sent as SalespersonFirstName. Removing it when null leaves SalespersonLastName
        /// untouched, because each removal matches its own full column name.
        /// </summary>
        private string m_SalespersonFirstName;
        /// <summary>
        /// Shipping date as text, sent as ShippingDate without conversion.
        /// </summary>
        private string m_ShippingDate;
        /// <summary>
        /// Copied during reconciliation. In the header templates its column is removed by plain
        /// text match, and the freight tax code column is spelt Freight2Tax2Code so that match
        /// cannot reach it.
        /// </summary>
        private string m_TaxCode;
        /// <summary>
        /// Sent as NonGSTLCTAmount. Its column name contains LCTAmount, which is why the plain LCT
        /// column uses a different token in the header templates.
        /// </summary>
        private string m_NonGSTLCTAmount;
        /// <summary>
        /// Sent as GSTAmount. It is blanked rather than copied during reconciliation.
        /// </summary>
        private string m_GSTAmount;
        /// <summary>
        /// Mapped through the LCT1Amount column and token in the header templates, and through
        /// plain [LCTAmount] in the item templates.
        /// </summary>
        private string m_LCTAmount;
        /// <summary>
        /// Freight before tax. The header templates carry it as Freight1Ex1Tax1Amount and rename it
        /// to FreightExTaxAmount once a value is set.
        /// </summary>
        private string m_FreightExTaxAmount;
        /// <summary>
        /// Freight including tax. Its header token is Freight2Inc2Tax2Amount, renamed to
        /// FreightIncTaxAmount after substitution.
        /// </summary>
        private string m_FreightIncTaxAmount;
        /// <summary>
        /// Freight tax code. The header token Freight2Tax2Code puts it out of reach of the plain
        /// "TaxCode," removal that runs earlier.
        /// </summary>
        private string m_FreightTaxCode;
        /// <summary>
        /// Its header token is Freight2Non2GSTLCT2Amount, so the earlier "NonGSTLCTAmount," match
        /// cannot hit it. It is renamed to FreightNonGSTLCTAmount after substitution.
        /// </summary>
        private string m_FreightNonGSTLCTAmount;
        /// <summary>
        /// Its header token is Freight2GST2Amount, which "GSTAmount," cannot match. It is renamed
        /// to FreightGSTAmount after substitution.
        /// </summary>
        private string m_FreightGSTAmount;
        /// <summary>
        /// Its header token is FreightLCT2Amount, renamed to FreightLCTAmount after substitution.
        /// </summary>
        private string m_FreightLCTAmount;
        /// <summary>
        /// Only the non-Premier19 templates contain a CurrencyCode slot. With the Premier19
        /// template there is no token for this value to replace, so it is not sent.
        /// </summary>
        private string m_CurrencyCode;
        /// <summary>
        /// Exchange rate as text. Like CurrencyCode, it has a slot only in the non-Premier19
        /// templates and is not touched by reconciliation.
        /// </summary>
        private string m_ExchangeRate;
        /// <summary>
        /// Feeds the PaymentIsDue column and the [PaymentIsDue] token in both header and item
        /// templates.
        /// </summary>
        private string m_PaymentlsDue;
        /// <summary>
        /// Sent as DiscountDays. It is copied during reconciliation, unlike the percentage and
        /// amount fields.
        /// </summary>
        private string m_DiscountDays;
        /// <summary>
        /// Sent as BalanceDueDays. It is blanked during reconciliation, so a missing side sends ''
        /// instead of the other side's day count.
        /// </summary>
        private string m_BalanceDueDays;
        /// <summary>
        /// Sent as PercentDiscount. Its column is removed by the plain text "PercentDiscount,",
        /// which the Discount handling is arranged not to disturb.
        /// </summary>
        private string m_PercentDiscount;
        /// <summary>
        /// Sent as PercentMonthlyCharge. It is blanked during reconciliation.
        /// </summary>
        private string m_PercentMonthlyCharge;
        /// <summary>
        /// Sent as AmountPaid. It is blanked during reconciliation, so a payment on the header is
        /// not repeated on items that leave it null.
        /// </summary>
        private string m_AmountPaid;
        /// <summary>
        /// Sent as PaymentMethod. It is copied during reconciliation.
        /// </summary>
        private string m_PaymentMethod;
        /// <summary>
        /// Sent as PaymentNotes. It is copied during reconciliation.
        /// </summary>
        private string m_PaymentNotes;
        /// <summary>
        /// Card number text, sent as CardNumber unchanged apart from quote removal.
        /// </summary>
        private string m_CardNumber;
        /// <summary>
        /// Card expiry as text, sent as ExpiryDate.
        /// </summary>
        private string m_ExpiryDate;
        /// <summary>
        /// Sent as AuthorisationCode. It is copied during reconciliation.
        /// </summary>
        private string m_AuthorisationCode;
        /// <summary>
        /// Sent as DrawerBSB. Each drawer field is dropped or kept on its own, not as a group.
        /// </summary>
        private string m_DrawerBSB;
        private string m_DrawerAccountNumber;
        private string m_DrawerAccountName;
        /// <summary>
        /// Sent as DrawerChequeNumber. It is copied during reconciliation.
        /// </summary>
        private string m_DrawerChequeNumber;
        private string m_Category;
        /// <summary>
        /// Only the non-Premier19 templates have a Location slot, placed between Category and
        /// CardID.
        /// </summary>
        private string m_Location;
        private string m_CardID;
        /// <summary>
        /// Sent as RecordID, the last optional column before the fixed SaleStatus.
        /// </summary>
        private string m_RecordID;
        /// <summary>
        /// Line items for a multi-line invoice. The collection starts empty, so ExportToMYOB can
        /// read Count without setup, and an empty collection selects the single-tuple INSERT.
        /// </summary>
        Collection<InvoiceMultipleItemAdd> m_InvoiceMultipleItemAdd = new Collection<InvoiceMultipleItemAdd>();

        /// <summary>
        /// Leaves every string null, which GetMYOBInvoiceQuery reads as "omit this column". Only
        /// the item collection starts non-null.
        /// </summary>
        public MYOBInvoiceEntry()
        {
        }

        public string CoLastName
        {
            get { return m_CoLastName; }
            set { m_CoLastName = value; }
        }

        public string FirstName
        {
            get { return m_FirstName; }
            set { m_FirstName = value; }
        }

        public string AddressLine1
        {
            get { return m_AddressLine1; }
            set { m_AddressLine1 = value; }
        }

        public string AddressLine2
        {
            get { return m_AddressLine2; }
            set { m_AddressLine2 = value; }
        }

        public string AddressLine3
        {
            get { return m_AddressLine3; }
            set { m_AddressLine3 = value; }
        }

        public string AddressLine4
        {
            get { return m_AddressLine4; }
            set { m_AddressLine4 = value; }
        }

        public string Phone1
        {
            get { return m_Phone1; }
            set { m_Phone1 = value; }
        }

        public string Phone2
        {
            get { return m_Phone2; }
            set { m_Phone2 = value; }
        }

        public string Phone3
        {
            get { return m_Phone3; }
            set { m_Phone3 = value; }
        }

        public string Fax
        {
            get { return m_Fax; }
            set { m_Fax = value; }
        }

        public string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }

        public string Inclusive
        {
            get { return m_Inclusive; }
            set { m_Inclusive = value; }
        }

        public string InvoiceNumber
        {
            get { return m_InvoiceNumber; }
            set { m_InvoiceNumber = value; }
        }

        public string SaleDate
        {
            get { return m_SaleDate; }
            set { m_SaleDate = value; }
        }

        public string CustomersNumber
        {
            get { return m_CustomersNumber; }
            set { m_CustomersNumber = value; }
        }

        public string ShipVia
        {
            get { return m_ShipVia; }
            set { m_ShipVia = value; }
        }

        public string ItemNumber
        {
            get { return m_ItemNumber; }
            set { m_ItemNumber = value; }
        }

        public string DeliveryStatus
        {
            get { return m_DeliveryStatus; }
            set { m_DeliveryStatus = value; }
        }

        public string Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public string ExTaxPrice
        {
            get { return m_ExTaxPrice; }
            set { m_ExTaxPrice = value; }
        }

        public string IncTaxPrice
        {
            get { return m_IncTaxPrice; }
            set { m_IncTaxPrice = value; }
        }

        public string Discount
        {
            get { return m_Discount; }
            set { m_Discount = value; }
        }

        public string ExTaxTotal
        {
            get { return m_ExTaxTotal; }
            set { m_ExTaxTotal = value; }
        }

        public string IncTaxTotal
        {
            get { return m_IncTaxTotal; }
            set { m_IncTaxTotal = value; }
        }

        public string Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public string SalespersonLastName
        {
            get { return m_SalespersonLastName; }
            set { m_SalespersonLastName = value; }
        }

        public string SalespersonFirstName
        {
            get { return m_SalespersonFirstName; }
            set { m_SalespersonFirstName = value; }
        }

        public string ShippingDate
        {
            get { return m_ShippingDate; }
            set { m_ShippingDate = value; }
        }

        public string TaxCode
        {
            get { return m_TaxCode; }
            set { m_TaxCode = value; }
        }

        public string NonGSTLCTAmount
        {
            get { return m_NonGSTLCTAmount; }
            set { m_NonGSTLCTAmount = value; }
        }

        public string GSTAmount
        {
            get { return m_GSTAmount; }
            set { m_GSTAmount = value; }
        }

        public string LCTAmount
        {
            get { return m_LCTAmount; }
            set { m_LCTAmount = value; }
        }

        public string FreightExTaxAmount
        {
            get { return m_FreightExTaxAmount; }
            set { m_FreightExTaxAmount = value; }
        }

        public string FreightIncTaxAmount
        {
            get { return m_FreightIncTaxAmount; }
            set { m_FreightIncTaxAmount = value; }
        }

        public string FreightTaxCode
        {
            get { return m_FreightTaxCode; }
            set { m_FreightTaxCode = value; }
        }

        public string FreightNonGSTLCTAmount
        {
            get { return m_FreightNonGSTLCTAmount; }
            set { m_FreightNonGSTLCTAmount = value; }
        }

        public string FreightGSTAmount
        {
            get { return m_FreightGSTAmount; }
            set { m_FreightGSTAmount = value; }
        }

        public string FreightLCTAmount
        {
            get { return m_FreightLCTAmount; }
            set { m_FreightLCTAmount = value; }
        }

        public string CurrencyCode
        {
            get { return m_CurrencyCode; }
            set { m_CurrencyCode = value; }
        }

        public string ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        public string PaymentlsDue
        {
            get { return m_PaymentlsDue; }
            set { m_PaymentlsDue = value; }
        }

        public string DiscountDays
        {
            get { return m_DiscountDays; }
            set { m_DiscountDays = value; }
        }

        public string BalanceDueDays
        {
            get { return m_BalanceDueDays; }
            set { m_BalanceDueDays = value; }
        }

        public string PercentDiscount
        {
            get { return m_PercentDiscount; }
            set { m_PercentDiscount = value; }
        }

        public string PercentMonthlyCharge
        {
            get { return m_PercentMonthlyCharge; }
            set { m_PercentMonthlyCharge = value; }
        }

        public string AmountPaid
        {
            get { return m_AmountPaid; }
            set { m_AmountPaid = value; }
        }

        public string PaymentMethod
        {
            get { return m_PaymentMethod; }
            set { m_PaymentMethod = value; }
        }

        public string PaymentNotes
        {
            get { return m_PaymentNotes; }
            set { m_PaymentNotes = value; }
        }

        public string CardNumber
        {
            get { return m_CardNumber; }
            set { m_CardNumber = value; }
        }

        public string ExpiryDate
        {
            get { return m_ExpiryDate; }
            set { m_ExpiryDate = value; }
        }

        public string AuthorisationCode
        {
            get { return m_AuthorisationCode; }
            set { m_AuthorisationCode = value; }
        }

        public string DrawerBSB
        {
            get { return m_DrawerBSB; }
            set { m_DrawerBSB = value; }
        }

        public string DrawerAccountNumber
        {
            get { return m_DrawerAccountNumber; }
            set { m_DrawerAccountNumber = value; }
        }

        public string DrawerAccountName
        {
            get { return m_DrawerAccountName; }
            set { m_DrawerAccountName = value; }
        }

        public string DrawerChequeNumber
        {
            get { return m_DrawerChequeNumber; }
            set { m_DrawerChequeNumber = value; }
        }

        public string Category
        {
            get { return m_Category; }
            set { m_Category = value; }
        }

        public string Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }

        public string CardID
        {
            get { return m_CardID; }
            set { m_CardID = value; }
        }

        public string RecordID
        {
            get { return m_RecordID; }
            set { m_RecordID = value; }
        }

        /// <summary>
        /// The setter swaps the whole list. ExportToMYOB reads Count through the backing field and
        /// indexes through this property; both reach whichever collection was set last.
        /// </summary>
        public Collection<InvoiceMultipleItemAdd> InvoiceMultipleItems
        {
            get { return m_InvoiceMultipleItemAdd; }
            set { m_InvoiceMultipleItemAdd = value; }
        }

        /// <summary>
        /// Looks up one named value under a fixed Connection subkey of HKEY_CURRENT_USER\SOFTWARE
        /// and returns it as text. It returns an empty string when the key or value is missing, or
        /// when reading throws. Exceptions are logged rather than passed up, so callers cannot tell
        /// a missing value from a failed read.
        /// </summary>
        public static string GetConnectionValueFromReg(string exportType)
        {
            // Default result. It stays empty unless a value with exactly this name is found, and
            // ExportToMYOB treats an empty name as a non-Premier19 file.
            string strValue = string.Empty;
            try
            {
                // Reads from the current user's hive, so each Windows account has its own
                // connection settings.
                RegistryKey rk = Registry.CurrentUser;
                // OpenSubKey with only a path opens the key read-only and returns null, rather
                // than throwing, when the key does not exist. The null check below covers that
                // case.
                RegistryKey sk1 = rk.OpenSubKey("SOFTWARE\\PririLor\\Connection");
                if (sk1 != null)
                {
                    // Scans the value names instead of reading one directly. The == test is
                    // ordinal and case-sensitive, so a stored name that differs only in letter
                    // case is not matched, even though the registry itself ignores case.
                    foreach (string name in sk1.GetValueNames())
                    {
                        if (name == exportType)
                        {
                            // ToString turns whatever type the value holds into text. A string
                            // value comes back unchanged and a DWORD comes back as its decimal
                            // digits.
                            strValue = sk1.GetValue(exportType).ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Writes the message and the stack trace as two separate log entries through
                // BriveVel.CommonUtilities. It then falls through to return strValue, which is
                // empty unless the value was already read before the throw.
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            return strValue;
        }

        /// <summary>
        /// Builds one INSERT for objInvoiceEntry, runs it, and reports through statusMessage; the
        /// instance it is called on is not read. rowcount appears only in the failure text. It
        /// returns true for an exact "true" result or one of the tolerated message texts, and false
        /// otherwise. In multi-item mode it changes fields on both the header and its items before
        /// building the statement, and those changes remain on the caller's objects after the call.
        /// </summary>
        public bool ExportToMYOB(ref  string statusMessage, int rowcount, MYOBInvoiceEntry objInvoiceEntry)
        {
            string strQuery = string.Empty;
            // No line items, so the statement has a single value tuple built from the header
            // alone.
            if (objInvoiceEntry.m_InvoiceMultipleItemAdd.Count == 0)
            {
                // Read again on every call, so a change to the stored company file name takes
                // effect on the next export without restarting.
                string strMYOBCompanyFileName = GetConnectionValueFromReg("MYOBCompanyFileName");
                // Contains is ordinal and case-sensitive. An empty name from a missing registry
                // value selects the longer template that includes CurrencyCode, ExchangeRate and
                // Location.
                if (strMYOBCompanyFileName.Contains("Premier19"))
                {
                    // Premier19 template: 52 optional columns followed by SaleStatus, fixed to the
                    // literal 'I'. Because SaleStatus and 'I' always come last, every optional
                    // column that GetMYOBInvoiceQuery removes is followed by a comma, so the
                    // "Name," removal pattern also works for RecordID.
                    strQuery = GetMYOBInvoiceQuery(@"INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,CardID,RecordID,SaleStatus) VALUES([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[CardID],[RecordID],'I')", objInvoiceEntry);
                }
                else
                {
                    // Same shape as the Premier19 template, plus CurrencyCode and ExchangeRate
                    // after the freight columns and Location before CardID, giving 55 optional
                    // columns before SaleStatus.
                    strQuery = GetMYOBInvoiceQuery(@"INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,CurrencyCode,ExchangeRate,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,Location,CardID,RecordID,SaleStatus) VALUES([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[CurrencyCode],[ExchangeRate],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[Location],[CardID],[RecordID],'I')", objInvoiceEntry);
                }
            }
            else if (objInvoiceEntry.m_InvoiceMultipleItemAdd.Count > 0)
            {
                // Reconciliation pass. The column list comes from the header alone, while each
                // item tuple is filled from that item's own fields, so a field that is null on one
                // side and set on the other would give tuples of different lengths. Each block
                // evens this out for item i. Changes made to the header in one iteration are seen
                // by every later item.
                for (int i = 0; i < objInvoiceEntry.InvoiceMultipleItems.Count; i++)
                {
                    // Copy-style rule: it acts only when the two values differ and exactly one is
                    // null; two different non-null addresses are both kept. Example: header null,
                    // item 0 "5 Bay Rd", item 1 null. At i=0 the header becomes "5 Bay Rd"; at i=1
                    // item 1 receives it, so all three end up equal.
                    if (objInvoiceEntry.AddressLine1 != objInvoiceEntry.InvoiceMultipleItems[i].AddressLine1)
                    {
                        // The header has no value yet, so it adopts the item's. From here on,
                        // later items are compared against this adopted text.
                        if (objInvoiceEntry.AddressLine1 == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].AddressLine1 != null)
                            {
                                objInvoiceEntry.AddressLine1 = objInvoiceEntry.InvoiceMultipleItems[i].AddressLine1;
                            }
                        }
                        else
                        {
                            // The header is already set, so the item's gap is filled from it and
                            // the item's tuple keeps the AddressLine1 slot.
                            if (objInvoiceEntry.InvoiceMultipleItems[i].AddressLine1 == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].AddressLine1 = objInvoiceEntry.AddressLine1;
                            }
                        }
                    }
                    // If both header and item lack AddressLine2, the != test is false and nothing
                    // is set. The column is then dropped from the list, and the item's template
                    // token is removed as well.
                    if (objInvoiceEntry.AddressLine2 != objInvoiceEntry.InvoiceMultipleItems[i].AddressLine2)
                    {
                        if (objInvoiceEntry.AddressLine2 == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].AddressLine2 != null)
                            {
                                objInvoiceEntry.AddressLine2 = objInvoiceEntry.InvoiceMultipleItems[i].AddressLine2;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].AddressLine2 == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].AddressLine2 = objInvoiceEntry.AddressLine2;
                            }
                        }
                    }
                    // The header adopts an item's AddressLine3 only while it is still null. With
                    // items "Suite 1" then "Suite 9", the header ends as "Suite 1" and each item
                    // keeps its own text.
                    if (objInvoiceEntry.AddressLine3 != objInvoiceEntry.InvoiceMultipleItems[i].AddressLine3)
                    {
                        if (objInvoiceEntry.AddressLine3 == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].AddressLine3 != null)
                            {
                                objInvoiceEntry.AddressLine3 = objInvoiceEntry.InvoiceMultipleItems[i].AddressLine3;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].AddressLine3 == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].AddressLine3 = objInvoiceEntry.AddressLine3;
                            }
                        }
                    }
                    // != on strings compares contents, so "Level 2" on the header and "Level 2" on
                    // an item count as equal and the block is skipped.
                    if (objInvoiceEntry.AddressLine4 != objInvoiceEntry.InvoiceMultipleItems[i].AddressLine4)
                    {
                        if (objInvoiceEntry.AddressLine4 == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].AddressLine4 != null)
                            {
                                objInvoiceEntry.AddressLine4 = objInvoiceEntry.InvoiceMultipleItems[i].AddressLine4;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].AddressLine4 == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].AddressLine4 = objInvoiceEntry.AddressLine4;
                            }
                        }
                    }
                    // Blanking-style rule: the null side is set to an empty string instead of
                    // copying the other side's amount. A header of "100.00" with the item null
                    // leaves the item at "". GetMYOBItemInvoiceQuery then sends '' and keeps the
                    // AmountPaid slot.
                    if (objInvoiceEntry.AmountPaid != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].AmountPaid == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].AmountPaid = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].AmountPaid != null)
                    {
                        // The header had no AmountPaid but the item does. The header gets "",
                        // which keeps the AmountPaid column in the list for the item's value, and
                        // the header's own tuple carries ''.
                        objInvoiceEntry.AmountPaid = string.Empty;
                    }
                    // Copied in whichever direction fills the null. An item with authorisation
                    // text and a header without hands the text to the header, which then passes it
                    // on to later items that lack one.
                    if (objInvoiceEntry.AuthorisationCode != objInvoiceEntry.InvoiceMultipleItems[i].AuthorisationCode)
                    {
                        if (objInvoiceEntry.AuthorisationCode == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].AuthorisationCode != null)
                            {
                                objInvoiceEntry.AuthorisationCode = objInvoiceEntry.InvoiceMultipleItems[i].AuthorisationCode;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].AuthorisationCode == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].AuthorisationCode = objInvoiceEntry.AuthorisationCode;
                            }
                        }
                    }
                    // Header BalanceDueDays "30" with an item that has none leaves the item at "",
                    // not 30, and that item's tuple sends ''.
                    if (objInvoiceEntry.BalanceDueDays != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].BalanceDueDays == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].BalanceDueDays = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].BalanceDueDays != null)
                    {
                        // The item has a value and the header has none. The header becomes "", so
                        // the column appears once in the list and the header tuple supplies an
                        // empty value.
                        objInvoiceEntry.BalanceDueDays = string.Empty;
                    }
                    // Card identifiers follow the copy rule, so a card ID given only on the header
                    // reaches every item that left it null.
                    if (objInvoiceEntry.CardID != objInvoiceEntry.InvoiceMultipleItems[i].CardID)
                    {
                        if (objInvoiceEntry.CardID == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].CardID != null)
                            {
                                objInvoiceEntry.CardID = objInvoiceEntry.InvoiceMultipleItems[i].CardID;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].CardID == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].CardID = objInvoiceEntry.CardID;
                            }
                        }
                    }
                    // Same copy rule for CardNumber. Two different non-null numbers on header and
                    // item are left as they are, each sent in its own tuple.
                    if (objInvoiceEntry.CardNumber != objInvoiceEntry.InvoiceMultipleItems[i].CardNumber)
                    {
                        if (objInvoiceEntry.CardNumber == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].CardNumber != null)
                            {
                                objInvoiceEntry.CardNumber = objInvoiceEntry.InvoiceMultipleItems[i].CardNumber;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].CardNumber == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].CardNumber = objInvoiceEntry.CardNumber;
                            }
                        }
                    }
                    // Category is copied here and sent near the end of every tuple, after
                    // DrawerChequeNumber and before Location or CardID.
                    if (objInvoiceEntry.Category != objInvoiceEntry.InvoiceMultipleItems[i].Category)
                    {
                        if (objInvoiceEntry.Category == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].Category != null)
                            {
                                objInvoiceEntry.Category = objInvoiceEntry.InvoiceMultipleItems[i].Category;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].Category == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].Category = objInvoiceEntry.Category;
                            }
                        }
                    }
                    // CoLastName is the first slot of every tuple. A header without it takes the
                    // value from the first item, in collection order, that has one.
                    if (objInvoiceEntry.CoLastName != objInvoiceEntry.InvoiceMultipleItems[i].CoLastName)
                    {
                        if (objInvoiceEntry.CoLastName == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].CoLastName != null)
                            {
                                objInvoiceEntry.CoLastName = objInvoiceEntry.InvoiceMultipleItems[i].CoLastName;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].CoLastName == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].CoLastName = objInvoiceEntry.CoLastName;
                            }
                        }
                    }
                    // Comment text is copied whole, so an item without a comment repeats the
                    // header's comment in its own row.
                    if (objInvoiceEntry.Comment != objInvoiceEntry.InvoiceMultipleItems[i].Comment)
                    {
                        if (objInvoiceEntry.Comment == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].Comment != null)
                            {
                                objInvoiceEntry.Comment = objInvoiceEntry.InvoiceMultipleItems[i].Comment;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].Comment == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].Comment = objInvoiceEntry.Comment;
                            }
                        }
                    }
                    // A customer order number given once, on either the header or an item, ends up
                    // in every later row that lacked it.
                    if (objInvoiceEntry.CustomersNumber != objInvoiceEntry.InvoiceMultipleItems[i].CustomersNumber)
                    {
                        if (objInvoiceEntry.CustomersNumber == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].CustomersNumber != null)
                            {
                                objInvoiceEntry.CustomersNumber = objInvoiceEntry.InvoiceMultipleItems[i].CustomersNumber;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].CustomersNumber == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].CustomersNumber = objInvoiceEntry.CustomersNumber;
                            }
                        }
                    }
                    // Status text is copied across rather than blanked, so an item with no status
                    // takes the header's, for example "O" on the header fills every null item.
                    if (objInvoiceEntry.DeliveryStatus != objInvoiceEntry.InvoiceMultipleItems[i].DeliveryStatus)
                    {
                        if (objInvoiceEntry.DeliveryStatus == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DeliveryStatus != null)
                            {
                                objInvoiceEntry.DeliveryStatus = objInvoiceEntry.InvoiceMultipleItems[i].DeliveryStatus;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DeliveryStatus == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].DeliveryStatus = objInvoiceEntry.DeliveryStatus;
                            }
                        }
                    }
                    // A header without a Description adopts the first item's text, which then also
                    // appears in the header's own tuple alongside that item's row.
                    if (objInvoiceEntry.Description != objInvoiceEntry.InvoiceMultipleItems[i].Description)
                    {
                        if (objInvoiceEntry.Description == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].Description != null)
                            {
                                objInvoiceEntry.Description = objInvoiceEntry.InvoiceMultipleItems[i].Description;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].Description == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].Description = objInvoiceEntry.Description;
                            }
                        }
                    }
                    // DiscountDays is copied, while BalanceDueDays above is blanked. An item
                    // missing DiscountDays therefore inherits the header's count, for example "7".
                    if (objInvoiceEntry.DiscountDays != objInvoiceEntry.InvoiceMultipleItems[i].DiscountDays)
                    {
                        if (objInvoiceEntry.DiscountDays == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DiscountDays != null)
                            {
                                objInvoiceEntry.DiscountDays = objInvoiceEntry.InvoiceMultipleItems[i].DiscountDays;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DiscountDays == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].DiscountDays = objInvoiceEntry.DiscountDays;
                            }
                        }
                    }
                    // Discount is blanked rather than copied. A header discount of "10" does not
                    // pass to an item without one; that item sends '' in the Discount slot.
                    if (objInvoiceEntry.Discount != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].Discount == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].Discount = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].Discount != null)
                    {
                        // The header has no Discount but the item has one. The header's "" keeps
                        // the Disc3ount column so the item's discount has a slot.
                        objInvoiceEntry.Discount = string.Empty;
                    }

                    if (objInvoiceEntry.DiscountDays != objInvoiceEntry.InvoiceMultipleItems[i].DiscountDays)
                    {
                        if (objInvoiceEntry.DiscountDays == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DiscountDays != null)
                            {
                                objInvoiceEntry.DiscountDays = objInvoiceEntry.InvoiceMultipleItems[i].DiscountDays;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DiscountDays == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].DiscountDays = objInvoiceEntry.DiscountDays;
                            }
                        }
                    }
                    // The drawer fields are reconciled one at a time rather than as a group. A
                    // header with only DrawerAccountName set can pick up a BSB or account number
                    // from an item in the blocks that follow.
                    if (objInvoiceEntry.DrawerAccountName != objInvoiceEntry.InvoiceMultipleItems[i].DrawerAccountName)
                    {
                        if (objInvoiceEntry.DrawerAccountName == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DrawerAccountName != null)
                            {
                                objInvoiceEntry.DrawerAccountName = objInvoiceEntry.InvoiceMultipleItems[i].DrawerAccountName;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DrawerAccountName == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].DrawerAccountName = objInvoiceEntry.DrawerAccountName;
                            }
                        }
                    }
                    // The account number is copied like the other drawer fields: header "123456"
                    // fills an item that has none, and an item's number fills a header that has
                    // none.
                    if (objInvoiceEntry.DrawerAccountNumber != objInvoiceEntry.InvoiceMultipleItems[i].DrawerAccountNumber)
                    {
                        if (objInvoiceEntry.DrawerAccountNumber == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DrawerAccountNumber != null)
                            {
                                objInvoiceEntry.DrawerAccountNumber = objInvoiceEntry.InvoiceMultipleItems[i].DrawerAccountNumber;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DrawerAccountNumber == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].DrawerAccountNumber = objInvoiceEntry.DrawerAccountNumber;
                            }
                        }
                    }
                    // DrawerBSB is copied between header and item. Two different non-null BSBs
                    // each stay on their own row.
                    if (objInvoiceEntry.DrawerBSB != objInvoiceEntry.InvoiceMultipleItems[i].DrawerBSB)
                    {
                        if (objInvoiceEntry.DrawerBSB == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DrawerBSB != null)
                            {
                                objInvoiceEntry.DrawerBSB = objInvoiceEntry.InvoiceMultipleItems[i].DrawerBSB;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DrawerBSB == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].DrawerBSB = objInvoiceEntry.DrawerBSB;
                            }
                        }
                    }
                    // The cheque number is copied, so a single cheque recorded on either side is
                    // repeated on every row that left it null.
                    if (objInvoiceEntry.DrawerChequeNumber != objInvoiceEntry.InvoiceMultipleItems[i].DrawerChequeNumber)
                    {
                        if (objInvoiceEntry.DrawerChequeNumber == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DrawerChequeNumber != null)
                            {
                                objInvoiceEntry.DrawerChequeNumber = objInvoiceEntry.InvoiceMultipleItems[i].DrawerChequeNumber;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].DrawerChequeNumber == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].DrawerChequeNumber = objInvoiceEntry.DrawerChequeNumber;
                            }
                        }
                    }
                    // Expiry text is copied like the other card fields. It is not parsed, so any
                    // format passes through unchanged.
                    if (objInvoiceEntry.ExpiryDate != objInvoiceEntry.InvoiceMultipleItems[i].ExpiryDate)
                    {
                        if (objInvoiceEntry.ExpiryDate == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].ExpiryDate != null)
                            {
                                objInvoiceEntry.ExpiryDate = objInvoiceEntry.InvoiceMultipleItems[i].ExpiryDate;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].ExpiryDate == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].ExpiryDate = objInvoiceEntry.ExpiryDate;
                            }
                        }
                    }
                    // A header price of "12.50" does not set an item's price. The item gets "" and
                    // sends '' in its ExTaxPrice slot.
                    if (objInvoiceEntry.ExTaxPrice != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].ExTaxPrice == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].ExTaxPrice = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].ExTaxPrice != null)
                    {
                        objInvoiceEntry.ExTaxPrice = string.Empty;
                    }
                    // Line totals are per row, so they are blanked rather than copied. An item
                    // without ExTaxTotal sends '' while the header keeps its own total.
                    if (objInvoiceEntry.ExTaxTotal != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].ExTaxTotal == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].ExTaxTotal = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].ExTaxTotal != null)
                    {
                        objInvoiceEntry.ExTaxTotal = string.Empty;
                    }
                    // Reconciled like the other name fields, copying between header and item when
                    // only one side is null.
                    if (objInvoiceEntry.FirstName != objInvoiceEntry.InvoiceMultipleItems[i].FirstName)
                    {
                        if (objInvoiceEntry.FirstName == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].FirstName != null)
                            {
                                objInvoiceEntry.FirstName = objInvoiceEntry.InvoiceMultipleItems[i].FirstName;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].FirstName == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].FirstName = objInvoiceEntry.FirstName;
                            }
                        }
                    }
                    // Freight amounts are blanked one field at a time. A header freight of "15.00"
                    // leaves an item without freight at "", not 15.00.
                    if (objInvoiceEntry.FreightExTaxAmount != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].FreightExTaxAmount == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].FreightExTaxAmount = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].FreightExTaxAmount != null)
                    {
                        objInvoiceEntry.FreightExTaxAmount = string.Empty;
                    }
                    // A header FreightGSTAmount of "1.50" with an item lacking one gives the item
                    // "". An item with one and a header without gives the header "".
                    if (objInvoiceEntry.FreightGSTAmount != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].FreightGSTAmount == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].FreightGSTAmount = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].FreightGSTAmount != null)
                    {
                        objInvoiceEntry.FreightGSTAmount = string.Empty;
                    }
                    // Blanked the same way as the other freight amounts, so FreightIncTaxAmount is
                    // present in every tuple or in none that were reconciled.
                    if (objInvoiceEntry.FreightIncTaxAmount != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].FreightIncTaxAmount == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].FreightIncTaxAmount = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].FreightIncTaxAmount != null)
                    {
                        objInvoiceEntry.FreightIncTaxAmount = string.Empty;
                    }
                    // FreightLCTAmount is blanked. The column keeps its FreightLCT2Amount token in
                    // the header template until GetMYOBInvoiceQuery renames it.
                    if (objInvoiceEntry.FreightLCTAmount != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].FreightLCTAmount == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].FreightLCTAmount = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].FreightLCTAmount != null)
                    {
                        objInvoiceEntry.FreightLCTAmount = string.Empty;
                    }
                    // Blanking keeps the Freight2Non2GSTLCT2Amount column in the list whenever any
                    // reconciled item carries this amount.
                    if (objInvoiceEntry.FreightNonGSTLCTAmount != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].FreightNonGSTLCTAmount == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].FreightNonGSTLCTAmount = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].FreightNonGSTLCTAmount != null)
                    {
                        objInvoiceEntry.FreightNonGSTLCTAmount = string.Empty;
                    }
                    // FreightTaxCode is blanked, unlike TaxCode further down, which is copied. An
                    // item with no freight code sends '' rather than the header's code.
                    if (objInvoiceEntry.FreightTaxCode != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].FreightTaxCode == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].FreightTaxCode = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].FreightTaxCode != null)
                    {
                        objInvoiceEntry.FreightTaxCode = string.Empty;
                    }
                    // GSTAmount is blanked, so tax on the header line is not repeated on items
                    // that omit it.
                    if (objInvoiceEntry.GSTAmount != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].GSTAmount == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].GSTAmount = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].GSTAmount != null)
                    {
                        objInvoiceEntry.GSTAmount = string.Empty;
                    }
                    // Inclusive is copied. The header's setting reaches items that leave it null,
                    // and a header without one takes the first item's.
                    if (objInvoiceEntry.Inclusive != objInvoiceEntry.InvoiceMultipleItems[i].Inclusive)
                    {
                        if (objInvoiceEntry.Inclusive == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].Inclusive != null)
                            {
                                objInvoiceEntry.Inclusive = objInvoiceEntry.InvoiceMultipleItems[i].Inclusive;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].Inclusive == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].Inclusive = objInvoiceEntry.Inclusive;
                            }
                        }
                    }
                    // Copying InvoiceNumber also affects the failure message. A header that was
                    // null picks up the item's number here, and that number is what the error text
                    // below reports.
                    if (objInvoiceEntry.InvoiceNumber != objInvoiceEntry.InvoiceMultipleItems[i].InvoiceNumber)
                    {
                        if (objInvoiceEntry.InvoiceNumber == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].InvoiceNumber != null)
                            {
                                objInvoiceEntry.InvoiceNumber = objInvoiceEntry.InvoiceMultipleItems[i].InvoiceNumber;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].InvoiceNumber == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].InvoiceNumber = objInvoiceEntry.InvoiceNumber;
                            }
                        }
                    }
                    // An item without an ItemNumber takes the header's code; a header without one
                    // takes the first item's, so the header tuple then repeats that code.
                    if (objInvoiceEntry.ItemNumber != objInvoiceEntry.InvoiceMultipleItems[i].ItemNumber)
                    {
                        if (objInvoiceEntry.ItemNumber == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].ItemNumber != null)
                            {
                                objInvoiceEntry.ItemNumber = objInvoiceEntry.InvoiceMultipleItems[i].ItemNumber;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].ItemNumber == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].ItemNumber = objInvoiceEntry.ItemNumber;
                            }
                        }
                    }
                    // IncTaxPrice is blanked, so a header price of "13.75" does not become an
                    // item's price.
                    if (objInvoiceEntry.IncTaxPrice != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].IncTaxPrice == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].IncTaxPrice = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].IncTaxPrice != null)
                    {
                        objInvoiceEntry.IncTaxPrice = string.Empty;
                    }
                    // IncTaxTotal is blanked on whichever side is null, keeping its column present
                    // for every row that was reconciled.
                    if (objInvoiceEntry.IncTaxTotal != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].IncTaxTotal == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].IncTaxTotal = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].IncTaxTotal != null)
                    {
                        objInvoiceEntry.IncTaxTotal = string.Empty;
                    }
                    // LCTAmount is blanked. On the header the column is carried as LCT1Amount
                    // until it is renamed during query building.
                    if (objInvoiceEntry.LCTAmount != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].LCTAmount == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].LCTAmount = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].LCTAmount != null)
                    {
                        objInvoiceEntry.LCTAmount = string.Empty;
                    }
                    // Memo is copied, so a memo set only on the first item ends up on the header
                    // as well.
                    if (objInvoiceEntry.Memo != objInvoiceEntry.InvoiceMultipleItems[i].Memo)
                    {
                        if (objInvoiceEntry.Memo == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].Memo != null)
                            {
                                objInvoiceEntry.Memo = objInvoiceEntry.InvoiceMultipleItems[i].Memo;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].Memo == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].Memo = objInvoiceEntry.Memo;
                            }
                        }
                    }
                    // NonGSTLCTAmount is blanked. An empty string keeps its column without
                    // inventing an amount.
                    if (objInvoiceEntry.NonGSTLCTAmount != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].NonGSTLCTAmount == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].NonGSTLCTAmount = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].NonGSTLCTAmount != null)
                    {
                        objInvoiceEntry.NonGSTLCTAmount = string.Empty;
                    }
                    // PaymentlsDue is copied. The value goes to the PaymentIsDue slot in both
                    // header and item templates.
                    if (objInvoiceEntry.PaymentlsDue != objInvoiceEntry.InvoiceMultipleItems[i].PaymentlsDue)
                    {
                        if (objInvoiceEntry.PaymentlsDue == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].PaymentlsDue != null)
                            {
                                objInvoiceEntry.PaymentlsDue = objInvoiceEntry.InvoiceMultipleItems[i].PaymentlsDue;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].PaymentlsDue == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].PaymentlsDue = objInvoiceEntry.PaymentlsDue;
                            }
                        }
                    }
                    // The payment method is copied, so one method given on the header applies to
                    // every item that has none.
                    if (objInvoiceEntry.PaymentMethod != objInvoiceEntry.InvoiceMultipleItems[i].PaymentMethod)
                    {
                        if (objInvoiceEntry.PaymentMethod == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].PaymentMethod != null)
                            {
                                objInvoiceEntry.PaymentMethod = objInvoiceEntry.InvoiceMultipleItems[i].PaymentMethod;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].PaymentMethod == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].PaymentMethod = objInvoiceEntry.PaymentMethod;
                            }
                        }
                    }
                    // Payment notes are copied. Different notes on header and item each stay on
                    // their own row.
                    if (objInvoiceEntry.PaymentNotes != objInvoiceEntry.InvoiceMultipleItems[i].PaymentNotes)
                    {
                        if (objInvoiceEntry.PaymentNotes == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].PaymentNotes != null)
                            {
                                objInvoiceEntry.PaymentNotes = objInvoiceEntry.InvoiceMultipleItems[i].PaymentNotes;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].PaymentNotes == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].PaymentNotes = objInvoiceEntry.PaymentNotes;
                            }
                        }
                    }
                    // RecordID is copied between header and items when only one side has it, so
                    // rows without their own ID reuse the header's.
                    if (objInvoiceEntry.RecordID != objInvoiceEntry.InvoiceMultipleItems[i].RecordID)
                    {
                        if (objInvoiceEntry.RecordID == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].RecordID != null)
                            {
                                objInvoiceEntry.RecordID = objInvoiceEntry.InvoiceMultipleItems[i].RecordID;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].RecordID == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].RecordID = objInvoiceEntry.RecordID;
                            }
                        }
                    }
                    // PercentDiscount is blanked. Its column removal in GetMYOBInvoiceQuery
                    // matches "PercentDiscount," exactly.
                    if (objInvoiceEntry.PercentDiscount != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].PercentDiscount == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].PercentDiscount = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].PercentDiscount != null)
                    {
                        objInvoiceEntry.PercentDiscount = string.Empty;
                    }
                    // PercentMonthlyCharge is blanked, so a header rate such as "2" is not applied
                    // to items that omit it.
                    if (objInvoiceEntry.PercentMonthlyCharge != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].PercentMonthlyCharge == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].PercentMonthlyCharge = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].PercentMonthlyCharge != null)
                    {
                        objInvoiceEntry.PercentMonthlyCharge = string.Empty;
                    }
                    // Quantity "3" on the header with none on an item sets the item to "", so that
                    // row sends an empty quantity rather than 3.
                    if (objInvoiceEntry.Quantity != null)
                    {
                        if (objInvoiceEntry.InvoiceMultipleItems[i].Quantity == null)
                        {
                            objInvoiceEntry.InvoiceMultipleItems[i].Quantity = string.Empty;
                        }
                    }
                    else if (objInvoiceEntry.InvoiceMultipleItems[i].Quantity != null)
                    {
                        objInvoiceEntry.Quantity = string.Empty;
                    }
                    // The sale date is copied. Items without a date share the header's, and a
                    // header without one takes the first dated item's.
                    if (objInvoiceEntry.SaleDate != objInvoiceEntry.InvoiceMultipleItems[i].SaleDate)
                    {
                        if (objInvoiceEntry.SaleDate == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].SaleDate != null)
                            {
                                objInvoiceEntry.SaleDate = objInvoiceEntry.InvoiceMultipleItems[i].SaleDate;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].SaleDate == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].SaleDate = objInvoiceEntry.SaleDate;
                            }
                        }
                    }
                    // The salesperson's first name is copied, independently of the last name in
                    // the next block.
                    if (objInvoiceEntry.SalespersonFirstName != objInvoiceEntry.InvoiceMultipleItems[i].SalespersonFirstName)
                    {
                        if (objInvoiceEntry.SalespersonFirstName == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].SalespersonFirstName != null)
                            {
                                objInvoiceEntry.SalespersonFirstName = objInvoiceEntry.InvoiceMultipleItems[i].SalespersonFirstName;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].SalespersonFirstName == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].SalespersonFirstName = objInvoiceEntry.SalespersonFirstName;
                            }
                        }
                    }
                    // The salesperson's last name is copied, so a salesperson named only on the
                    // header is carried onto every item.
                    if (objInvoiceEntry.SalespersonLastName != objInvoiceEntry.InvoiceMultipleItems[i].SalespersonLastName)
                    {
                        if (objInvoiceEntry.SalespersonLastName == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].SalespersonLastName != null)
                            {
                                objInvoiceEntry.SalespersonLastName = objInvoiceEntry.InvoiceMultipleItems[i].SalespersonLastName;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].SalespersonLastName == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].SalespersonLastName = objInvoiceEntry.SalespersonLastName;
                            }
                        }
                    }
                    // The shipping date is copied, like SaleDate, as plain text.
                    if (objInvoiceEntry.ShippingDate != objInvoiceEntry.InvoiceMultipleItems[i].ShippingDate)
                    {
                        if (objInvoiceEntry.ShippingDate == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].ShippingDate != null)
                            {
                                objInvoiceEntry.ShippingDate = objInvoiceEntry.InvoiceMultipleItems[i].ShippingDate;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].ShippingDate == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].ShippingDate = objInvoiceEntry.ShippingDate;
                            }
                        }
                    }
                    // The carrier text is copied, so one ShipVia on either side fills every null
                    // row that follows.
                    if (objInvoiceEntry.ShipVia != objInvoiceEntry.InvoiceMultipleItems[i].ShipVia)
                    {
                        if (objInvoiceEntry.ShipVia == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].ShipVia != null)
                            {
                                objInvoiceEntry.ShipVia = objInvoiceEntry.InvoiceMultipleItems[i].ShipVia;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].ShipVia == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].ShipVia = objInvoiceEntry.ShipVia;
                            }
                        }
                    }
                    // Last block of the pass. TaxCode is copied, so a header code such as "GST"
                    // fills every item that has none.
                    if (objInvoiceEntry.TaxCode != objInvoiceEntry.InvoiceMultipleItems[i].TaxCode)
                    {
                        if (objInvoiceEntry.TaxCode == null)
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].TaxCode != null)
                            {
                                objInvoiceEntry.TaxCode = objInvoiceEntry.InvoiceMultipleItems[i].TaxCode;
                            }
                        }
                        else
                        {
                            if (objInvoiceEntry.InvoiceMultipleItems[i].TaxCode == null)
                            {
                                objInvoiceEntry.InvoiceMultipleItems[i].TaxCode = objInvoiceEntry.TaxCode;
                            }
                        }
                    }
                }

                // Looked up again in this branch, with the same fallback to the longer template
                // when the result is empty.
                string strMYOBCompanyFileName = GetConnectionValueFromReg("MYOBCompanyFileName");
                if (strMYOBCompanyFileName.Contains("Premier19"))
                {
                    // Multi-row header template: VALUES is followed by an extra opening
                    // parenthesis and then the header's own tuple. GetMYOBInvoiceQuery runs before
                    // any item tuple is appended, so its replacements and removals touch only the
                    // column list and the header tuple.
                    strQuery = GetMYOBInvoiceQuery(@"INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,CardID,RecordID,SaleStatus) VALUES(([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[CardID],[RecordID],'I')", objInvoiceEntry);
                    // Iterates the reconciled items in collection order. Each contributes one
                    // tuple after a comma, so the header comes first and the items follow.
                    foreach (InvoiceMultipleItemAdd oInvoiceMultipleItemAdd in objInvoiceEntry.InvoiceMultipleItems)
                    {
                        // Item tuples use plain tokens such as [Discount] and [LCTAmount].
                        // GetMYOBItemInvoiceQuery removes only bracketed tokens, and brackets stop
                        // them from matching inside longer names.
                        strQuery = strQuery + "," + GetMYOBItemInvoiceQuery(@"([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Discount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCTAmount],[FreightExTaxAmount],[FreightIncTaxAmount],[FreightTaxCode],[FreightNonGSTLCTAmount],[FreightGSTAmount],[FreightLCTAmount],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[CardID],[RecordID],'I')", oInvoiceMultipleItemAdd);
                    }
                    // Closes the extra parenthesis opened right after VALUES in the header
                    // template.
                    strQuery = strQuery + ")";
                }
                else
                {
                    // Non-Premier19 multi-row form. Both the column list and every item tuple also
                    // carry CurrencyCode, ExchangeRate and Location.
                    strQuery = GetMYOBInvoiceQuery(@"INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,CurrencyCode,ExchangeRate,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,Location,CardID,RecordID,SaleStatus) VALUES(([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[CurrencyCode],[ExchangeRate],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[Location],[CardID],[RecordID],'I')", objInvoiceEntry);
                    foreach (InvoiceMultipleItemAdd oInvoiceMultipleItemAdd in objInvoiceEntry.InvoiceMultipleItems)
                    {
                        // Each item fills its own [CurrencyCode], [ExchangeRate] and [Location]
                        // tokens from its own fields.
                        strQuery = strQuery + "," + GetMYOBItemInvoiceQuery(@"([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Discount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCTAmount],[FreightExTaxAmount],[FreightIncTaxAmount],[FreightTaxCode],[FreightNonGSTLCTAmount],[FreightGSTAmount],[FreightLCTAmount],[CurrencyCode],[ExchangeRate],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[Location],[CardID],[RecordID],'I')", oInvoiceMultipleItemAdd);
                    }
                    strQuery = strQuery + ")";
                }
            }
            // Runs the finished statement on the shared MYOBConnection instance. The result is a
            // string that is inspected below, not a row count.
            string strResult = MYOBConnection.GetInstance().MYOBExecuteNonQuery(strQuery);
            // Success test: an exact "true", or text containing the message looked up under
            // "ZaldaBex MSG081", "default substituted" or "ignored.". Any of these counts as a
            // completed import. All the matches are case-sensitive.
            if (strResult == "true" || strResult.Contains(BriveVel.MessageCodes.GetValue("ZaldaBex MSG081")) || strResult.Contains("default substituted") || strResult.Contains("ignored."))
            {
                // Even on success the raw result is appended after a newline, so tolerated
                // warnings still reach the caller's status log.
                statusMessage = statusMessage + "\n";
                statusMessage = statusMessage + strResult;
                return true;

            }
            else
            {
                // The failure path opens with a newline and a space; location details and then the
                // raw result text follow.
                statusMessage = statusMessage + "\n ";
                // Null is not equal to string.Empty, so a missing invoice number still takes this
                // branch and prints nothing after the label. Only an explicitly empty number falls
                // through to the row-number-only text.
                if (objInvoiceEntry.InvoiceNumber != string.Empty)
                {
                    // Example: invoice "INV123" with rowcount 7 appends "The Error location is
                    // Invoice Number :INV123 Rownumber (By Invoice Number) : 7 " and then the
                    // result text.
                    statusMessage = statusMessage + "\n" + "The Error location is Invoice Number :" + objInvoiceEntry.InvoiceNumber + " Rownumber (By Invoice Number) : " + rowcount + " \n";
                    statusMessage = statusMessage + strResult;
                }
                else
                {
                    // Used when InvoiceNumber is exactly empty. Only rowcount identifies the
                    // failing row, for example "The Error location is Row Number : 7".
                    statusMessage = statusMessage + "\n" + "The Error location is Row Number : " + rowcount + "\n";
                    statusMessage = statusMessage + strResult;
                }
                return false;
            }
        }

        /// <summary>
        /// Fills a header template from objInvoiceEntry by plain text replacement, one field at a
        /// time in a fixed order. A non-null field replaces its [Name] token with the value in
        /// single quotes, after deleting any single quotes inside the value. A null field deletes
        /// both "Name," from the column list and "[Name]," from the values. A token that is not in
        /// the template, such as [Location] in the Premier19 text, is simply not found and nothing
        /// changes.
        /// </summary>
        public string GetMYOBInvoiceQuery(string strQuery, MYOBInvoiceEntry objInvoiceEntry)
        {
            // Works on a local string. Each Replace returns a new string, so the caller's template
            // literal is unchanged for the next call.
            string strMYOBInvoiceQuery = strQuery;
            strQuery = null;

            // Example: CoLastName "O'Neil Pty" becomes 'ONeil Pty' in the values; the apostrophe
            // is deleted, not escaped.
            if (objInvoiceEntry.CoLastName != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CoLastName]", ("'" + objInvoiceEntry.CoLastName.Replace("'", string.Empty) + "'"));
            }
            else
            {
                // Removal relies on the trailing comma. "CoLastName," appears once in the column
                // list and cannot match inside "[CoLastName],", because the closing bracket sits
                // between the name and the comma.
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("CoLastName,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CoLastName],", string.Empty);
            }
            // The address lines are independent. With AddressLine1 set and AddressLine2 null, the
            // list reads ...AddressLine1,AddressLine3... and the values shift the same way, so
            // they stay aligned.
            if (objInvoiceEntry.AddressLine1 != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine1]", ("'" + objInvoiceEntry.AddressLine1.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("AddressLine1,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine1],", string.Empty);
            }
            if (objInvoiceEntry.AddressLine2 != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine2]", ("'" + objInvoiceEntry.AddressLine2.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("AddressLine2,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine2],", string.Empty);
            }
            if (objInvoiceEntry.AddressLine3 != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine3]", ("'" + objInvoiceEntry.AddressLine3.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("AddressLine3,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine3],", string.Empty);
            }
            if (objInvoiceEntry.AddressLine4 != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine4]", ("'" + objInvoiceEntry.AddressLine4.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("AddressLine4,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine4],", string.Empty);
            }
            // Inclusive is quoted as text like every other field; a value such as "1" goes out as
            // '1'.
            if (objInvoiceEntry.Inclusive != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Inclusive]", ("'" + objInvoiceEntry.Inclusive.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Inclusive,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Inclusive],", string.Empty);
            }
            // An empty InvoiceNumber is still non-null, so it is sent as '' and the column is
            // kept.
            if (objInvoiceEntry.InvoiceNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[InvoiceNumber]", ("'" + objInvoiceEntry.InvoiceNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("InvoiceNumber,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[InvoiceNumber],", string.Empty);
            }
            // The date text is sent exactly as stored apart from quote removal; no conversion to a
            // date type happens.
            if (objInvoiceEntry.SaleDate != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SaleDate]", ("'" + objInvoiceEntry.SaleDate.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("SaleDate,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SaleDate],", string.Empty);
            }
            if (objInvoiceEntry.CustomersNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CustomersNumber]", ("'" + objInvoiceEntry.CustomersNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("CustomersNumber,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CustomersNumber],", string.Empty);
            }
            if (objInvoiceEntry.ShipVia != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ShipVia]", ("'" + objInvoiceEntry.ShipVia.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("ShipVia,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ShipVia],", string.Empty);
            }
            // In the multi-row form, this sets the ItemNumber of the header's own tuple only; item
            // tuples are filled later by GetMYOBItemInvoiceQuery.
            if (objInvoiceEntry.ItemNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ItemNumber]", ("'" + objInvoiceEntry.ItemNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("ItemNumber,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ItemNumber],", string.Empty);
            }
            if (objInvoiceEntry.DeliveryStatus != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DeliveryStatus]", ("'" + objInvoiceEntry.DeliveryStatus.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("DeliveryStatus,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DeliveryStatus],", string.Empty);
            }
            // Quantities are quoted like text, so 2 becomes '2'; every value in the statement is a
            // quoted string.
            if (objInvoiceEntry.Quantity != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Quantity]", ("'" + objInvoiceEntry.Quantity.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Quantity,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Quantity],", string.Empty);
            }
            // An empty Description counts as a value and becomes '' with the column kept. Only
            // null drops it.
            if (objInvoiceEntry.Description != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Description]", ("'" + objInvoiceEntry.Description.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Description,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Description],", string.Empty);
            }
            if (objInvoiceEntry.ExTaxPrice != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExTaxPrice]", ("'" + objInvoiceEntry.ExTaxPrice.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("ExTaxPrice,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExTaxPrice],", string.Empty);
            }
            if (objInvoiceEntry.IncTaxPrice != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[IncTaxPrice]", ("'" + objInvoiceEntry.IncTaxPrice.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("IncTaxPrice,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[IncTaxPrice],", string.Empty);
            }
            // Discount uses the separate token Disc3ount because removing a bare "Discount," would
            // also cut the end off "PercentDiscount," and leave a column named "Percent". The
            // header templates keep this distinct spelling for that reason.
            if (objInvoiceEntry.Discount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Disc3ount]", ("'" + objInvoiceEntry.Discount.Replace("'", string.Empty) + "'"));
                // Runs after the value substitution, so the only Disc3ount text left is the column
                // name, which becomes Discount.
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Disc3ount", "Discount");
            }
            else
            {
                // With Discount null, the bracketed token goes first and then the column name.
                // Neither pattern can touch PercentDiscount or DiscountDays.
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Disc3ount],", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Disc3ount,", string.Empty);
            }
            if (objInvoiceEntry.ExTaxTotal != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExTaxTotal]", ("'" + objInvoiceEntry.ExTaxTotal.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("ExTaxTotal,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExTaxTotal],", string.Empty);
            }
            if (objInvoiceEntry.IncTaxTotal != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[IncTaxTotal]", ("'" + objInvoiceEntry.IncTaxTotal.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("IncTaxTotal,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[IncTaxTotal],", string.Empty);
            }
            if (objInvoiceEntry.Comment != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Comment]", ("'" + objInvoiceEntry.Comment.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Comment,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Comment],", string.Empty);
            }
            if (objInvoiceEntry.Memo != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Memo]", ("'" + objInvoiceEntry.Memo.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Memo,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Memo],", string.Empty);
            }
            if (objInvoiceEntry.SalespersonLastName != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SalespersonLastName]", ("'" + objInvoiceEntry.SalespersonLastName.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("SalespersonLastName,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SalespersonLastName],", string.Empty);
            }
            if (objInvoiceEntry.SalespersonFirstName != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SalespersonFirstName]", ("'" + objInvoiceEntry.SalespersonFirstName.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("SalespersonFirstName,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SalespersonFirstName],", string.Empty);
            }
            if (objInvoiceEntry.ShippingDate != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ShippingDate]", ("'" + objInvoiceEntry.ShippingDate.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("ShippingDate,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ShippingDate],", string.Empty);
            }
            // When TaxCode is null, "TaxCode," is removed by plain match. The freight tax code
            // column is spelt Freight2Tax2Code in the template, which that match does not reach.
            if (objInvoiceEntry.TaxCode != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[TaxCode]", ("'" + objInvoiceEntry.TaxCode.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("TaxCode,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[TaxCode],", string.Empty);
            }
            // Processed before LCTAmount. Its column name contains "LCTAmount,", which is why the
            // plain LCT column uses the LCT1Amount token.
            if (objInvoiceEntry.NonGSTLCTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[NonGSTLCTAmount]", ("'" + objInvoiceEntry.NonGSTLCTAmount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("NonGSTLCTAmount,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[NonGSTLCTAmount],", string.Empty);
            }
            // The freight GST column is written Freight2GST2Amount, so neither "[GSTAmount]" nor
            // "GSTAmount," can match inside it.
            if (objInvoiceEntry.GSTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[GSTAmount]", ("'" + objInvoiceEntry.GSTAmount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("GSTAmount,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[GSTAmount],", string.Empty);
            }
            // Example: LCTAmount "0.00" turns [LCT1Amount] into '0.00', and the next line renames
            // the column LCT1Amount to LCTAmount.
            if (objInvoiceEntry.LCTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[LCT1Amount]", ("'" + objInvoiceEntry.LCTAmount.Replace("'", string.Empty) + "'"));
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("LCT1Amount", "LCTAmount");
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[LCT1Amount],", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("LCT1Amount,", string.Empty);
            }
            // Freight before tax. The token is replaced first and the column rename runs after, so
            // a value such as "15.00" lands under FreightExTaxAmount.
            if (objInvoiceEntry.FreightExTaxAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Freight1Ex1Tax1Amount]", ("'" + objInvoiceEntry.FreightExTaxAmount.Replace("'", string.Empty) + "'"));
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Freight1Ex1Tax1Amount", "FreightExTaxAmount");
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Freight1Ex1Tax1Amount],", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Freight1Ex1Tax1Amount,", string.Empty);
            }
            // Same two-step pattern for freight including tax: substitute the
            // Freight2Inc2Tax2Amount token, then rename the column.
            if (objInvoiceEntry.FreightIncTaxAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Freight2Inc2Tax2Amount]", ("'" + objInvoiceEntry.FreightIncTaxAmount.Replace("'", string.Empty) + "'"));
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Freight2Inc2Tax2Amount", "FreightIncTaxAmount");
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Freight2Inc2Tax2Amount],", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Freight2Inc2Tax2Amount,", string.Empty);
            }
            // A null FreightTaxCode removes "[Freight2Tax2Code]," and "Freight2Tax2Code,". By this
            // point the plain TaxCode handling has already run without touching either.
            if (objInvoiceEntry.FreightTaxCode != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Freight2Tax2Code]", ("'" + objInvoiceEntry.FreightTaxCode.Replace("'", string.Empty) + "'"));
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Freight2Tax2Code", "FreightTaxCode");
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Freight2Tax2Code],", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Freight2Tax2Code,", string.Empty);
            }
            // Its column name contains "NonGSTLCTAmount,", so the distinct spelling keeps the
            // earlier removal of that text from reaching it.
            if (objInvoiceEntry.FreightNonGSTLCTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Freight2Non2GSTLCT2Amount]", ("'" + objInvoiceEntry.FreightNonGSTLCTAmount.Replace("'", string.Empty) + "'"));
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Freight2Non2GSTLCT2Amount", "FreightNonGSTLCTAmount");
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Freight2Non2GSTLCT2Amount],", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Freight2Non2GSTLCT2Amount,", string.Empty);
            }
            // Freight GST follows the same pattern; renaming to FreightGSTAmount happens only when
            // a value was substituted.
            if (objInvoiceEntry.FreightGSTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Freight2GST2Amount]", ("'" + objInvoiceEntry.FreightGSTAmount.Replace("'", string.Empty) + "'"));
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Freight2GST2Amount", "FreightGSTAmount");
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Freight2GST2Amount],", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Freight2GST2Amount,", string.Empty);
            }
            // Token FreightLCT2Amount is renamed to FreightLCTAmount only after the value has
            // replaced the bracketed form.
            if (objInvoiceEntry.FreightLCTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightLCT2Amount]", ("'" + objInvoiceEntry.FreightLCTAmount.Replace("'", string.Empty) + "'"));
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("FreightLCT2Amount", "FreightLCTAmount");
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightLCT2Amount],", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("FreightLCT2Amount,", string.Empty);
            }
            // Present only in the non-Premier19 templates. In the Premier19 text both replacements
            // find nothing, and the value is not sent.
            if (objInvoiceEntry.CurrencyCode != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CurrencyCode]", ("'" + objInvoiceEntry.CurrencyCode.Replace("'", string.Empty) + "'"));
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("CurrencyCode", "CurrencyCode");
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CurrencyCode],", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("CurrencyCode,", string.Empty);
            }
            // Like CurrencyCode, ExchangeRate is substituted only where the template carries its
            // token; a rate such as "0.65" is sent as '0.65'.
            if (objInvoiceEntry.ExchangeRate != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExchangeRate]", ("'" + objInvoiceEntry.ExchangeRate.Replace("'", string.Empty) + "'"));
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("ExchangeRate", "ExchangeRate");
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExchangeRate],", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("ExchangeRate,", string.Empty);
            }
            // The property PaymentlsDue feeds the [PaymentIsDue] token and PaymentIsDue column.
            if (objInvoiceEntry.PaymentlsDue != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentIsDue]", ("'" + objInvoiceEntry.PaymentlsDue.Replace("'", string.Empty) + "'"));
            }
            else
            {
                // The column text here is followed by two spaces before DiscountDays. Removing
                // "PaymentIsDue," leaves those spaces, which do not change the list.
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("PaymentIsDue,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentIsDue],", string.Empty);
            }
            if (objInvoiceEntry.DiscountDays != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DiscountDays]", ("'" + objInvoiceEntry.DiscountDays.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("DiscountDays,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DiscountDays],", string.Empty);
            }
            if (objInvoiceEntry.BalanceDueDays != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[BalanceDueDays]", ("'" + objInvoiceEntry.BalanceDueDays.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("BalanceDueDays,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[BalanceDueDays],", string.Empty);
            }
            // Runs after the Discount block. That block only touched Disc3ount text, so
            // "PercentDiscount," is still intact here for this match.
            if (objInvoiceEntry.PercentDiscount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PercentDiscount]", ("'" + objInvoiceEntry.PercentDiscount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("PercentDiscount,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PercentDiscount],", string.Empty);
            }
            if (objInvoiceEntry.PercentMonthlyCharge != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PercentMonthlyCharge]", ("'" + objInvoiceEntry.PercentMonthlyCharge.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("PercentMonthlyCharge,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PercentMonthlyCharge],", string.Empty);
            }
            if (objInvoiceEntry.AmountPaid != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AmountPaid]", ("'" + objInvoiceEntry.AmountPaid.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("AmountPaid,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AmountPaid],", string.Empty);
            }
            if (objInvoiceEntry.PaymentMethod != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentMethod]", ("'" + objInvoiceEntry.PaymentMethod.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("PaymentMethod,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentMethod],", string.Empty);
            }
            if (objInvoiceEntry.PaymentNotes != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentNotes]", ("'" + objInvoiceEntry.PaymentNotes.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("PaymentNotes,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentNotes],", string.Empty);
            }
            // The card number goes out with any single quotes deleted and no other change to its
            // digits or spacing.
            if (objInvoiceEntry.CardNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CardNumber]", ("'" + objInvoiceEntry.CardNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("CardNumber,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CardNumber],", string.Empty);
            }
            if (objInvoiceEntry.ExpiryDate != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExpiryDate]", ("'" + objInvoiceEntry.ExpiryDate.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("ExpiryDate,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExpiryDate],", string.Empty);
            }
            if (objInvoiceEntry.AuthorisationCode != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AuthorisationCode]", ("'" + objInvoiceEntry.AuthorisationCode.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("AuthorisationCode,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AuthorisationCode],", string.Empty);
            }
            if (objInvoiceEntry.DrawerBSB != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerBSB]", ("'" + objInvoiceEntry.DrawerBSB.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("DrawerBSB,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerBSB],", string.Empty);
            }
            if (objInvoiceEntry.DrawerAccountNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerAccountNumber]", ("'" + objInvoiceEntry.DrawerAccountNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("DrawerAccountNumber,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerAccountNumber],", string.Empty);
            }
            if (objInvoiceEntry.DrawerAccountName != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerAccountName]", ("'" + objInvoiceEntry.DrawerAccountName.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("DrawerAccountName,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerAccountName],", string.Empty);
            }
            if (objInvoiceEntry.DrawerChequeNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerChequeNumber]", ("'" + objInvoiceEntry.DrawerChequeNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("DrawerChequeNumber,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerChequeNumber],", string.Empty);
            }
            if (objInvoiceEntry.Category != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Category]", ("'" + objInvoiceEntry.Category.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Category,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Category],", string.Empty);
            }
            // Location exists only in the non-Premier19 templates, between Category and CardID.
            if (objInvoiceEntry.Location != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Location]", ("'" + objInvoiceEntry.Location.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("Location,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Location],", string.Empty);
            }
            if (objInvoiceEntry.CardID != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CardID]", ("'" + objInvoiceEntry.CardID.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("CardID,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CardID],", string.Empty);
            }
            // RecordID is the last optional column. Its removal still finds "RecordID," because
            // SaleStatus follows it in the column list and 'I' follows "[RecordID]," in the
            // values.
            if (objInvoiceEntry.RecordID != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[RecordID]", ("'" + objInvoiceEntry.RecordID.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("RecordID,", string.Empty);
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[RecordID],", string.Empty);
            }
            return strMYOBInvoiceQuery;
        }

        /// <summary>
        /// Fills one item value tuple from an InvoiceMultipleItemAdd in the same way
        /// GetMYOBInvoiceQuery fills the header. The template has no column list, so a null field
        /// removes only its "[Name]," token. Plain names work as tokens because a bracketed token
        /// cannot be found inside a longer bracketed token.
        /// </summary>
        public string GetMYOBItemInvoiceQuery(string strQuery, InvoiceMultipleItemAdd objInvoiceEntry)
        {
            // Each call receives a fresh template literal from ExportToMYOB, so one item's values
            // never carry into the next tuple.
            string strMYOBInvoiceQuery = strQuery;
            strQuery = null;

            // Example: with item CoLastName null, "([CoLastName],[AddressLine1]," becomes
            // "([AddressLine1],"; there is no column name to remove here.
            if (objInvoiceEntry.CoLastName != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CoLastName]", ("'" + objInvoiceEntry.CoLastName.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CoLastName],", string.Empty);
            }
            if (objInvoiceEntry.AddressLine1 != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine1]", ("'" + objInvoiceEntry.AddressLine1.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine1],", string.Empty);
            }
            if (objInvoiceEntry.AddressLine2 != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine2]", ("'" + objInvoiceEntry.AddressLine2.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine2],", string.Empty);
            }
            if (objInvoiceEntry.AddressLine3 != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine3]", ("'" + objInvoiceEntry.AddressLine3.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine3],", string.Empty);
            }
            if (objInvoiceEntry.AddressLine4 != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine4]", ("'" + objInvoiceEntry.AddressLine4.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AddressLine4],", string.Empty);
            }
            if (objInvoiceEntry.Inclusive != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Inclusive]", ("'" + objInvoiceEntry.Inclusive.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Inclusive],", string.Empty);
            }
            // The item's own InvoiceNumber is used. After reconciliation it holds the header's
            // number when it was null before.
            if (objInvoiceEntry.InvoiceNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[InvoiceNumber]", ("'" + objInvoiceEntry.InvoiceNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[InvoiceNumber],", string.Empty);
            }
            if (objInvoiceEntry.SaleDate != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SaleDate]", ("'" + objInvoiceEntry.SaleDate.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SaleDate],", string.Empty);
            }
            if (objInvoiceEntry.CustomersNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CustomersNumber]", ("'" + objInvoiceEntry.CustomersNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CustomersNumber],", string.Empty);
            }
            if (objInvoiceEntry.ShipVia != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ShipVia]", ("'" + objInvoiceEntry.ShipVia.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ShipVia],", string.Empty);
            }
            if (objInvoiceEntry.ItemNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ItemNumber]", ("'" + objInvoiceEntry.ItemNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ItemNumber],", string.Empty);
            }
            if (objInvoiceEntry.DeliveryStatus != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DeliveryStatus]", ("'" + objInvoiceEntry.DeliveryStatus.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DeliveryStatus],", string.Empty);
            }
            if (objInvoiceEntry.Quantity != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Quantity]", ("'" + objInvoiceEntry.Quantity.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Quantity],", string.Empty);
            }
            if (objInvoiceEntry.Description != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Description]", ("'" + objInvoiceEntry.Description.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Description],", string.Empty);
            }
            if (objInvoiceEntry.ExTaxPrice != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExTaxPrice]", ("'" + objInvoiceEntry.ExTaxPrice.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExTaxPrice],", string.Empty);
            }
            if (objInvoiceEntry.IncTaxPrice != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[IncTaxPrice]", ("'" + objInvoiceEntry.IncTaxPrice.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[IncTaxPrice],", string.Empty);
            }
            // The plain [Discount] token is usable here because "[Discount]," cannot be found
            // inside "[PercentDiscount],".
            if (objInvoiceEntry.Discount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Discount]", ("'" + objInvoiceEntry.Discount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Discount],", string.Empty);
            }
            if (objInvoiceEntry.ExTaxTotal != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExTaxTotal]", ("'" + objInvoiceEntry.ExTaxTotal.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExTaxTotal],", string.Empty);
            }
            if (objInvoiceEntry.IncTaxTotal != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[IncTaxTotal]", ("'" + objInvoiceEntry.IncTaxTotal.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[IncTaxTotal],", string.Empty);
            }
            if (objInvoiceEntry.Comment != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Comment]", ("'" + objInvoiceEntry.Comment.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Comment],", string.Empty);
            }
            if (objInvoiceEntry.Memo != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Memo]", ("'" + objInvoiceEntry.Memo.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Memo],", string.Empty);
            }
            if (objInvoiceEntry.SalespersonLastName != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SalespersonLastName]", ("'" + objInvoiceEntry.SalespersonLastName.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SalespersonLastName],", string.Empty);
            }
            if (objInvoiceEntry.SalespersonFirstName != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SalespersonFirstName]", ("'" + objInvoiceEntry.SalespersonFirstName.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[SalespersonFirstName],", string.Empty);
            }
            if (objInvoiceEntry.ShippingDate != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ShippingDate]", ("'" + objInvoiceEntry.ShippingDate.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ShippingDate],", string.Empty);
            }
            if (objInvoiceEntry.TaxCode != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[TaxCode]", ("'" + objInvoiceEntry.TaxCode.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[TaxCode],", string.Empty);
            }
            if (objInvoiceEntry.NonGSTLCTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[NonGSTLCTAmount]", ("'" + objInvoiceEntry.NonGSTLCTAmount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[NonGSTLCTAmount],", string.Empty);
            }
            if (objInvoiceEntry.GSTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[GSTAmount]", ("'" + objInvoiceEntry.GSTAmount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[GSTAmount],", string.Empty);
            }
            // [LCTAmount] cannot match inside [NonGSTLCTAmount] or [FreightLCTAmount], because the
            // opening bracket must come directly before LCT.
            if (objInvoiceEntry.LCTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[LCTAmount]", ("'" + objInvoiceEntry.LCTAmount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[LCTAmount],", string.Empty);
            }
            if (objInvoiceEntry.FreightExTaxAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightExTaxAmount]", ("'" + objInvoiceEntry.FreightExTaxAmount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightExTaxAmount],", string.Empty);
            }
            if (objInvoiceEntry.FreightIncTaxAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightIncTaxAmount]", ("'" + objInvoiceEntry.FreightIncTaxAmount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightIncTaxAmount],", string.Empty);
            }
            if (objInvoiceEntry.FreightTaxCode != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightTaxCode]", ("'" + objInvoiceEntry.FreightTaxCode.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightTaxCode],", string.Empty);
            }
            if (objInvoiceEntry.FreightNonGSTLCTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightNonGSTLCTAmount]", ("'" + objInvoiceEntry.FreightNonGSTLCTAmount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightNonGSTLCTAmount],", string.Empty);
            }
            if (objInvoiceEntry.FreightGSTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightGSTAmount]", ("'" + objInvoiceEntry.FreightGSTAmount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightGSTAmount],", string.Empty);
            }
            if (objInvoiceEntry.FreightLCTAmount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightLCTAmount]", ("'" + objInvoiceEntry.FreightLCTAmount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[FreightLCTAmount],", string.Empty);
            }
            // Only the non-Premier19 item template has [CurrencyCode]; with the Premier19 template
            // this Replace finds nothing.
            if (objInvoiceEntry.CurrencyCode != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CurrencyCode]", ("'" + objInvoiceEntry.CurrencyCode.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CurrencyCode],", string.Empty);
            }
            if (objInvoiceEntry.ExchangeRate != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExchangeRate]", ("'" + objInvoiceEntry.ExchangeRate.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExchangeRate],", string.Empty);
            }
            // As in the header, the item's PaymentlsDue property feeds the [PaymentIsDue] token.
            if (objInvoiceEntry.PaymentlsDue != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentIsDue]", ("'" + objInvoiceEntry.PaymentlsDue.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentIsDue],", string.Empty);
            }
            if (objInvoiceEntry.DiscountDays != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DiscountDays]", ("'" + objInvoiceEntry.DiscountDays.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DiscountDays],", string.Empty);
            }
            if (objInvoiceEntry.BalanceDueDays != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[BalanceDueDays]", ("'" + objInvoiceEntry.BalanceDueDays.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[BalanceDueDays],", string.Empty);
            }
            if (objInvoiceEntry.PercentDiscount != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PercentDiscount]", ("'" + objInvoiceEntry.PercentDiscount.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PercentDiscount],", string.Empty);
            }
            if (objInvoiceEntry.PercentMonthlyCharge != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PercentMonthlyCharge]", ("'" + objInvoiceEntry.PercentMonthlyCharge.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PercentMonthlyCharge],", string.Empty);
            }
            if (objInvoiceEntry.AmountPaid != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AmountPaid]", ("'" + objInvoiceEntry.AmountPaid.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AmountPaid],", string.Empty);
            }
            if (objInvoiceEntry.PaymentMethod != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentMethod]", ("'" + objInvoiceEntry.PaymentMethod.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentMethod],", string.Empty);
            }
            if (objInvoiceEntry.PaymentNotes != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentNotes]", ("'" + objInvoiceEntry.PaymentNotes.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[PaymentNotes],", string.Empty);
            }
            if (objInvoiceEntry.CardNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CardNumber]", ("'" + objInvoiceEntry.CardNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CardNumber],", string.Empty);
            }
            if (objInvoiceEntry.ExpiryDate != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExpiryDate]", ("'" + objInvoiceEntry.ExpiryDate.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[ExpiryDate],", string.Empty);
            }
            if (objInvoiceEntry.AuthorisationCode != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AuthorisationCode]", ("'" + objInvoiceEntry.AuthorisationCode.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[AuthorisationCode],", string.Empty);
            }
            if (objInvoiceEntry.DrawerBSB != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerBSB]", ("'" + objInvoiceEntry.DrawerBSB.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerBSB],", string.Empty);
            }
            if (objInvoiceEntry.DrawerAccountNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerAccountNumber]", ("'" + objInvoiceEntry.DrawerAccountNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerAccountNumber],", string.Empty);
            }
            if (objInvoiceEntry.DrawerAccountName != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerAccountName]", ("'" + objInvoiceEntry.DrawerAccountName.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerAccountName],", string.Empty);
            }
            if (objInvoiceEntry.DrawerChequeNumber != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerChequeNumber]", ("'" + objInvoiceEntry.DrawerChequeNumber.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[DrawerChequeNumber],", string.Empty);
            }
            if (objInvoiceEntry.Category != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Category]", ("'" + objInvoiceEntry.Category.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Category],", string.Empty);
            }
            // [Location] appears only in the non-Premier19 item template; the item's own Location
            // is used, since reconciliation leaves it as it was.
            if (objInvoiceEntry.Location != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Location]", ("'" + objInvoiceEntry.Location.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[Location],", string.Empty);
            }
            if (objInvoiceEntry.CardID != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CardID]", ("'" + objInvoiceEntry.CardID.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[CardID],", string.Empty);
            }
            // The last optional token. 'I' follows it in every item template, so "[RecordID],"
            // always has its trailing comma to match.
            if (objInvoiceEntry.RecordID != null)
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[RecordID]", ("'" + objInvoiceEntry.RecordID.Replace("'", string.Empty) + "'"));
            }
            else
            {
                strMYOBInvoiceQuery = strMYOBInvoiceQuery.Replace("[RecordID],", string.Empty);
            }
            return strMYOBInvoiceQuery;
        }
    }
}

/*
 * Holds one sales record as flat string fields plus a collection of extra line items, and turns it
 * into a single INSERT into IMPORT_ITEM_SALES with SaleStatus 'Q', run through MYOBConnection.
 * ExportToMYOB reads the MYOBCompanyFileName value through GetConnectionValueFromReg and picks one
 * of two statement templates by whether that value contains "Premier19". It then passes the
 * template to GetMYOBQuoteQuery, which replaces each bracketed token with a quoted value, or
 * deletes the column and token when the field is null. When line items exist, ExportToMYOB first
 * reconciles nulls between the header object and each item, then appends one value tuple per item
 * built by GetMYOBItemQuoteQuery. The reply text from the connection decides success and is
 * appended to the caller's status message.
 */
using System;
using System.Collections.ObjectModel;
using CommonUtilities = BriveVel.CommonUtilities;
using Microsoft.Win32;

namespace MYOBEntities
{
    /// <summary>
    /// Every field is a string, so numbers, dates and codes travel as text and reach the statement
    /// wrapped in single quotes. Null, not empty, is what makes the query builders leave a field
    /// out. ExportToMYOB reads and writes the fields of the instance passed to it and of that
    /// instance's items, so after a multi-item export the caller's objects come back changed.
    /// </summary>
    public class MYOBQuoteEntry
    {
        /// <summary>
        /// Initializes a new instance of the MYOBQuoteEntry class.
        /// </summary>
        public MYOBQuoteEntry()
        {
        }
        #region Fields
        /// <summary>
        /// Bound to the [CoLastName] token in all four header templates and in both item templates.
        /// When it is null, the column and the token are both stripped. In a multi-item export a
        /// null here takes the value of the first item that has one, and items without one receive
        /// this value.
        /// </summary>
        private string m_CoLastName;
        private string m_FirstName;
        /// <summary>
        /// Feeds [AddressLine1]. It is reconciled with items by copying, so whichever side is null
        /// takes the other side's text, and a line with no first address line is sent with the
        /// header's.
        /// </summary>
        private string m_AddressLine1;
        private string m_AddressLine2;
        /// <summary>
        /// Feeds [AddressLine3]. It is substituted and reconciled by itself, so each of the four
        /// address lines can be present or absent whatever the others hold.
        /// </summary>
        private string m_AddressLine3;
        /// <summary>
        /// Feeds [AddressLine4]. As with every field here, an empty string counts as present and
        /// goes out as '', while only null removes the column.
        /// </summary>
        private string m_AddressLine4;
        private string m_Phone1;
        private string m_Phone2;
        private string m_Phone3;
        private string m_Fax;
        private string m_Email;
        /// <summary>
        /// Feeds [Inclusive] as quoted text. Nothing in this class checks the text against a fixed
        /// set of values; whatever is stored is sent.
        /// </summary>
        private string m_Inclusive;
        /// <summary>
        /// Feeds [InvoiceNumber]. ExportToMYOB also reads it to label a failure, where only
        /// string.Empty picks the row-number-only wording; null gets the invoice wording with an
        /// empty number.
        /// </summary>
        private string m_InvoiceNumber;
        /// <summary>
        /// Feeds [SaleDate] exactly as stored. No date parsing or formatting happens in this class,
        /// so whatever text format it holds is passed through.
        /// </summary>
        private string m_SaleDate;
        /// <summary>
        /// Feeds [CustomersNumber]. It is reconciled with items by copying, so a line lacking a
        /// customer number gets the header's number.
        /// </summary>
        private string m_CustomersNumber;
        /// <summary>
        /// Feeds [ShipVia] and is copied between the header and items when one side is null.
        /// </summary>
        private string m_ShipVia;
        /// <summary>
        /// Feeds [ItemNumber]. When the header has one and an item does not, the item receives the
        /// header's number during reconciliation.
        /// </summary>
        private string m_ItemNumber;
        /// <summary>
        /// Feeds [DeliveryStatus] and follows the copy rule of the multi-item reconciliation.
        /// </summary>
        private string m_DeliveryStatus;
        /// <summary>
        /// Feeds [Quantity]. In multi-item reconciliation a missing quantity becomes string.Empty
        /// rather than a copy, so a line never inherits the header's quantity and is sent ''
        /// instead.
        /// </summary>
        private string m_Quantity;
        /// <summary>
        /// Feeds [Description]. Reconciliation copies it, so an item without its own description is
        /// exported with the header's text.
        /// </summary>
        private string m_Description;
        /// <summary>
        /// Feeds [ExTaxPrice]. Reconciliation fills a missing side with string.Empty, not the other
        /// side's price, so prices never spread between header and lines.
        /// </summary>
        private string m_ExTaxPrice;
        /// <summary>
        /// Feeds [IncTaxPrice], with the same empty-string reconciliation as ExTaxPrice.
        /// </summary>
        private string m_IncTaxPrice;
        /// <summary>
        /// Feeds the header token [Disc3ount], which GetMYOBQuoteQuery maps back to a Discount
        /// column, and the plain [Discount] token in item tuples. A missing side is reconciled to
        /// string.Empty.
        /// </summary>
        private string m_Discount;
        /// <summary>
        /// Feeds [ExTaxTotal]. A missing side is set to string.Empty during reconciliation, so each
        /// tuple keeps its own total or sends ''.
        /// </summary>
        private string m_ExTaxTotal;
        /// <summary>
        /// Feeds [IncTaxTotal], reconciled to string.Empty like the other amounts.
        /// </summary>
        private string m_IncTaxTotal;
        /// <summary>
        /// Feeds [Comment]. It is copied between header and items when one side is null.
        /// </summary>
        private string m_Comment;
        /// <summary>
        /// Feeds [Memo]. It is copied between header and items when one side is null.
        /// </summary>
        private string m_Memo;
        /// <summary>
        /// Feeds [SalespersonLastName] and follows the copy rule, separately from the first name.
        /// </summary>
        private string m_SalespersonLastName;
        /// <summary>
        /// Feeds [SalespersonFirstName]. It is reconciled apart from the last name, so the two can
        /// come from different sources.
        /// </summary>
        private string m_SalespersonFirstName;
        /// <summary>
        /// Feeds [ShippingDate] as unparsed text and follows the copy rule.
        /// </summary>
        private string m_ShippingDate;
        /// <summary>
        /// Feeds [TaxCode] and follows the copy rule. In the header it is substituted while the
        /// freight tax column is still spelled Freight2Tax2Code, so removing "TaxCode," cannot
        /// touch that column.
        /// </summary>
        private string m_TaxCode;
        /// <summary>
        /// Feeds [NonGSTLCTAmount] and is reconciled to string.Empty when one side is missing.
        /// </summary>
        private string m_NonGSTLCTAmount;
        /// <summary>
        /// Feeds [GSTAmount] and is reconciled to string.Empty when one side is missing.
        /// </summary>
        private string m_GSTAmount;
        /// <summary>
        /// Feeds the header token [LCT1Amount], renamed to the LCTAmount column once substituted,
        /// and the item token [LCTAmount].
        /// </summary>
        private string m_LCTAmount;
        /// <summary>
        /// Feeds the header token [Freight1Ex1Tax1Amount], mapped to the FreightExTaxAmount column,
        /// and [FreightExTaxAmount] in items. It is reconciled to string.Empty.
        /// </summary>
        private string m_FreightExTaxAmount;
        /// <summary>
        /// Feeds [Freight2Inc2Tax2Amount] in the header, mapped to FreightIncTaxAmount, and
        /// [FreightIncTaxAmount] in items.
        /// </summary>
        private string m_FreightIncTaxAmount;
        /// <summary>
        /// Feeds [Freight2Tax2Code] in the header and [FreightTaxCode] in items. Although it holds
        /// a code, reconciliation fills a missing side with string.Empty rather than copying it.
        /// </summary>
        private string m_FreightTaxCode;
        /// <summary>
        /// Feeds [Freight2Non2GSTLCT2Amount] in the header and [FreightNonGSTLCTAmount] in items.
        /// </summary>
        private string m_FreightNonGSTLCTAmount;
        /// <summary>
        /// Feeds [Freight2GST2Amount] in the header and [FreightGSTAmount] in items.
        /// </summary>
        private string m_FreightGSTAmount;
        /// <summary>
        /// Feeds [CurrencyCode], which appears only in the non-Premier19 templates, so in the
        /// Premier19 path its value is set and reconciled but never reaches the statement.
        /// </summary>
        private string m_CurrencyCode;
        /// <summary>
        /// Feeds [ExchangeRate], found only in the non-Premier19 templates. It follows the copy
        /// rule in reconciliation, not the empty-string rule of the amounts.
        /// </summary>
        private string m_ExchangeRate;
        /// <summary>
        /// Feeds [FreightLCT2Amount] in the header, mapped to FreightLCTAmount, and
        /// [FreightLCTAmount] in items.
        /// </summary>
        private string m_FreightLCTAmount;
        /// <summary>
        /// Backs the PaymentlsDue property, spelled with a lowercase l. The query builders bind it
        /// to the token [PaymentIsDue], spelled with a capital I.
        /// </summary>
        private string m_PaymentlsDue;
        /// <summary>
        /// Feeds [DiscountDays] and is copied between header and items, unlike Discount, which is
        /// filled with an empty string.
        /// </summary>
        private string m_DiscountDays;
        /// <summary>
        /// Feeds [BalanceDueDays]. Reconciliation fills a missing side with string.Empty, so the
        /// column stays in the list but the tuple that lacked it sends ''.
        /// </summary>
        private string m_BalanceDueDays;
        /// <summary>
        /// Feeds [PercentDiscount], reconciled to string.Empty when one side is missing.
        /// </summary>
        private string m_PercentDiscount;
        /// <summary>
        /// Feeds [PercentMonthlyCharge], reconciled to string.Empty when one side is missing.
        /// </summary>
        private string m_PercentMonthlyCharge;
        /// <summary>
        /// Feeds [AmountPaid]. Reconciliation never copies a paid amount between header and lines;
        /// a missing side becomes ''.
        /// </summary>
        private string m_AmountPaid;
        /// <summary>
        /// Feeds [PaymentMethod] and follows the copy rule.
        /// </summary>
        private string m_PaymentMethod;
        /// <summary>
        /// Feeds [PaymentNotes] and follows the copy rule.
        /// </summary>
        private string m_PaymentNotes;
        /// <summary>
        /// Feeds [CardNumber]. It is held as a plain string and written into the statement text as
        /// a quoted literal; a null item receives the header's value during reconciliation.
        /// </summary>
        private string m_CardNumber;
        /// <summary>
        /// Feeds [ExpiryDate] as unparsed text and follows the copy rule.
        /// </summary>
        private string m_ExpiryDate;
        /// <summary>
        /// Feeds [AuthorisationCode] and follows the copy rule.
        /// </summary>
        private string m_AuthorisationCode;
        /// <summary>
        /// Feeds [DrawerBSB] and follows the copy rule.
        /// </summary>
        private string m_DrawerBSB;
        /// <summary>
        /// Feeds [DrawerAccountNumber] and follows the copy rule.
        /// </summary>
        private string m_DrawerAccountNumber;
        /// <summary>
        /// Feeds [DrawerAccountName] and follows the copy rule.
        /// </summary>
        private string m_DrawerAccountName;
        /// <summary>
        /// Feeds [DrawerChequeNumber] and follows the copy rule.
        /// </summary>
        private string m_DrawerChequeNumber;
        /// <summary>
        /// Feeds [Category] and follows the copy rule.
        /// </summary>
        private string m_Category;
        /// <summary>
        /// Feeds [Location], present only in the non-Premier19 templates. Reconciliation still runs
        /// on it in both paths.
        /// </summary>
        private string m_Location;
        /// <summary>
        /// Feeds [CardID]. Reconciliation gives a null header the first item's CardID, and a null
        /// item the header's CardID.
        /// </summary>
        private string m_CardID;
        /// <summary>
        /// Feeds [RecordID], the last field token in every template. It is followed by
        /// ",SaleStatus" and ",'Q'", which supply the trailing comma its removal needs.
        /// </summary>
        private string m_RecordID;
        /// <summary>
        /// Starts as an empty collection, so a new instance exports as a single-tuple INSERT.
        /// ExportToMYOB switches to the multi-tuple statement once Count is above zero.
        /// </summary>
        private Collection<QuoteMultipleItemAdd> m_QuoteMultipleItemAdd = new Collection<QuoteMultipleItemAdd>();
        #endregion
        #region Properties

        public string CoLastName
        {
            get
            {
                return m_CoLastName;
            }
            set
            {
                m_CoLastName = value;
            }
        }
        public string FirstName
        {
            get
            {
                return m_FirstName;
            }
            set
            {
                m_FirstName = value;
            }
        }
        public string AddressLine1
        {
            get
            {
                return m_AddressLine1;
            }
            set
            {
                m_AddressLine1 = value;
            }
        }
        public string AddressLine2
        {
            get
            {
                return m_AddressLine2;
            }
            set
            {
                m_AddressLine2 = value;
            }
        }
        public string AddressLine3
        {
            get
            {
                return m_AddressLine3;
            }
            set
            {
                m_AddressLine3 = value;
            }
        }
        public string AddressLine4
        {
            get
            {
                return m_AddressLine4;
            }
            set
            {
                m_AddressLine4 = value;
            }
        }
        public string Phone1
        {
            get
            {
                return m_Phone1;
            }
            set
            {
                m_Phone1 = value;
            }
        }
        public string Phone2
        {
            get
            {
                return m_Phone2;
            }
            set
            {
                m_Phone2 = value;
            }
        }
        public string Phone3
        {
            get
            {
                return m_Phone3;
            }
            set
            {
                m_Phone3 = value;
            }
        }
        public string Fax
        {
            get
            {
                return m_Fax;
            }
            set
            {
                m_Fax = value;
            }
        }
        public string Email
        {
            get
            {
                return m_Email;
            }
            set
            {
                m_Email = value;
            }
        }
        public string Inclusive
        {
            get
            {
                return m_Inclusive;
            }
            set
            {
                m_Inclusive = value;
            }
        }
        public string InvoiceNumber
        {
            get
            {
                return m_InvoiceNumber;
            }
            set
            {
                m_InvoiceNumber = value;
            }
        }
        public string SaleDate
        {
            get
            {
                return m_SaleDate;
            }
            set
            {
                m_SaleDate = value;
            }
        }
        public string CustomersNumber
        {
            get
            {
                return m_CustomersNumber;
            }
            set
            {
                m_CustomersNumber = value;
            }
        }
        public string ShipVia
        {
            get
            {
                return m_ShipVia;
            }
            set
            {
                m_ShipVia = value;
            }
        }
        public string ItemNumber
        {
            get
            {
                return m_ItemNumber;
            }
            set
            {
                m_ItemNumber = value;
            }
        }
        public string DeliveryStatus
        {
            get
            {
                return m_DeliveryStatus;
            }
            set
            {
                m_DeliveryStatus = value;
            }
        }
        public string Quantity
        {
            get
            {
                return m_Quantity;
            }
            set
            {
                m_Quantity = value;
            }
        }
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }
        public string ExTaxPrice
        {
            get
            {
                return m_ExTaxPrice;
            }
            set
            {
                m_ExTaxPrice = value;
            }
        }
        public string IncTaxPrice
        {
            get
            {
                return m_IncTaxPrice;
            }
            set
            {
                m_IncTaxPrice = value;
            }
        }
        public string Discount
        {
            get
            {
                return m_Discount;
            }
            set
            {
                m_Discount = value;
            }
        }
        public string ExTaxTotal
        {
            get
            {
                return m_ExTaxTotal;
            }
            set
            {
                m_ExTaxTotal = value;
            }
        }
        public string IncTaxTotal
        {
            get
            {
                return m_IncTaxTotal;
            }
            set
            {
                m_IncTaxTotal = value;
            }
        }
        public string Comment
        {
            get
            {
                return m_Comment;
            }
            set
            {
                m_Comment = value;
            }
        }
        public string Memo
        {
            get
            {
                return m_Memo;
            }
            set
            {
                m_Memo = value;
            }
        }
        public string SalespersonLastName
        {
            get
            {
                return m_SalespersonLastName;
            }
            set
            {
                m_SalespersonLastName = value;
            }
        }
        public string SalespersonFirstName
        {
            get
            {
                return m_SalespersonFirstName;
            }
            set
            {
                m_SalespersonFirstName = value;
            }
        }
        public string ShippingDate
        {
            get
            {
                return m_ShippingDate;
            }
            set
            {
                m_ShippingDate = value;
            }
        }
        public string TaxCode
        {
            get
            {
                return m_TaxCode;
            }
            set
            {
                m_TaxCode = value;
            }
        }
        public string NonGSTLCTAmount
        {
            get
            {
                return m_NonGSTLCTAmount;
            }
            set
            {
                m_NonGSTLCTAmount = value;
            }
        }
        public string GSTAmount
        {
            get
            {
                return m_GSTAmount;
            }
            set
            {
                m_GSTAmount = value;
            }
        }
        public string LCTAmount
        {
            get
            {
                return m_LCTAmount;
            }
            set
            {
                m_LCTAmount = value;
            }
        }
        public string FreightExTaxAmount
        {
            get
            {
                return m_FreightExTaxAmount;
            }
            set
            {
                m_FreightExTaxAmount = value;
            }
        }
        public string FreightIncTaxAmount
        {
            get
            {
                return m_FreightIncTaxAmount;
            }
            set
            {
                m_FreightIncTaxAmount = value;
            }
        }
        public string FreightTaxCode
        {
            get
            {
                return m_FreightTaxCode;
            }
            set
            {
                m_FreightTaxCode = value;
            }
        }
        public string FreightNonGSTLCTAmount
        {
            get
            {
                return m_FreightNonGSTLCTAmount;
            }
            set
            {
                m_FreightNonGSTLCTAmount = value;
            }
        }
        public string FreightGSTAmount
        {
            get
            {
                return m_FreightGSTAmount;
            }
            set
            {
                m_FreightGSTAmount = value;
            }
        }
        public string FreightLCTAmount
        {
            get
            {
                return m_FreightLCTAmount;
            }
            set
            {
                m_FreightLCTAmount = value;
            }
        }
        public string CurrencyCode
        {
            get
            {
                return m_CurrencyCode;
            }
            set
            {
                m_CurrencyCode = value;
            }
        }
        public string ExchangeRate
        {
            get
            {
                return m_ExchangeRate;
            }
            set
            {
                m_ExchangeRate = value;
            }
        }
        /// <summary>
        /// Spelled with a lowercase l, while the query builders fill the [PaymentIsDue] token from
        /// it, so a search for PaymentIsDue finds the token but not this property.
        /// </summary>
        public string PaymentlsDue
        {
            get
            {
                return m_PaymentlsDue;
            }
            set
            {
                m_PaymentlsDue = value;
            }
        }
        public string DiscountDays
        {
            get
            {
                return m_DiscountDays;
            }
            set
            {
                m_DiscountDays = value;
            }
        }
        public string BalanceDueDays
        {
            get
            {
                return m_BalanceDueDays;
            }
            set
            {
                m_BalanceDueDays = value;
            }
        }
        public string PercentDiscount
        {
            get
            {
                return m_PercentDiscount;
            }
            set
            {
                m_PercentDiscount = value;
            }
        }
        public string PercentMonthlyCharge
        {
            get
            {
                return m_PercentMonthlyCharge;
            }
            set
            {
                m_PercentMonthlyCharge = value;
            }
        }
        public string AmountPaid
        {
            get
            {
                return m_AmountPaid;
            }
            set
            {
                m_AmountPaid = value;
            }
        }
        public string PaymentMethod
        {
            get
            {
                return m_PaymentMethod;
            }
            set
            {
                m_PaymentMethod = value;
            }
        }
        public string PaymentNotes
        {
            get
            {
                return m_PaymentNotes;
            }
            set
            {
                m_PaymentNotes = value;
            }
        }
        public string CardNumber
        {
            get
            {
                return m_CardNumber;
            }
            set
            {
                m_CardNumber = value;
            }
        }
        public string ExpiryDate
        {
            get
            {
                return m_ExpiryDate;
            }
            set
            {
                m_ExpiryDate = value;
            }
        }
        public string AuthorisationCode
        {
            get
            {
                return m_AuthorisationCode;
            }
            set
            {
                m_AuthorisationCode = value;
            }
        }
        public string DrawerBSB
        {
            get
            {
                return m_DrawerBSB;
            }
            set
            {
                m_DrawerBSB = value;
            }
        }
        public string DrawerAccountNumber
        {
            get
            {
                return m_DrawerAccountNumber;
            }
            set
            {
                m_DrawerAccountNumber = value;
            }
        }
        public string DrawerAccountName
        {
            get
            {
                return m_DrawerAccountName;
            }
            set
            {
                m_DrawerAccountName = value;
            }
        }
        public string DrawerChequeNumber
        {
            get
            {
                return m_DrawerChequeNumber;
            }
            set
            {
                m_DrawerChequeNumber = value;
            }
        }
        public string Category
        {
            get
            {
                return m_Category;
            }
            set
            {
                m_Category = value;
            }
        }
        public string Location
        {
            get
            {
                return m_Location;
            }
            set
            {
                m_Location = value;
            }
        }
        public string CardID
        {
            get
            {
                return m_CardID;
            }
            set
            {
                m_CardID = value;
            }
        }
        public string RecordID
        {
            get
            {
                return m_RecordID;
            }
            set
            {
                m_RecordID = value;
            }
        }
        /// <summary>
        /// The getter returns the live collection, so items added through it are the ones exported.
        /// The setter replaces it outright; if it is set to null, the Count checks in ExportToMYOB
        /// throw NullReferenceException.
        /// </summary>
        public Collection<QuoteMultipleItemAdd> QuoteMultipleItems
        {
            get
            {
                return m_QuoteMultipleItemAdd;
            }
            set
            {
                m_QuoteMultipleItemAdd = value;
            }
        }
        #endregion

        /// <summary>
        /// Looks up one named value under the Connection subkey of the current user's SOFTWARE hive
        /// and returns it as text. It returns string.Empty when the key or value is absent or when
        /// any step throws. ExportToMYOB calls it with "MYOBCompanyFileName" to choose a template,
        /// so an empty result selects the non-Premier19 statement.
        /// </summary>
        public static string GetConnectionValueFromReg(string exportType)
        {
            // Starting from string.Empty means a missing key, a missing value or a caught
            // exception all return empty rather than null. Callers can then call Contains on the
            // result directly.
            string ExportValue = string.Empty;
            try
            {
                // Registry.CurrentUser is per Windows account, so two users on one machine can
                // export with different settings.
                RegistryKey rk = Registry.CurrentUser;
               
                // The one-argument OpenSubKey opens the key read-only and returns null rather than
                // throwing when the path does not exist; that null is tested next.
                RegistryKey sk1 = rk.OpenSubKey(@"SOFTWARE\PririLor\Connection");

                if (sk1 != null)
                {
                    // Walks every value name and compares with ==, which is ordinal and
                    // case-sensitive. "mycompanyfilename" would not match a value stored as
                    // "MYOBCompanyFileName", even though the registry itself ignores case in value
                    // names.
                    foreach (string sk1value in sk1.GetValueNames())
                    {
                        if (sk1value == exportType)
                        {
                            // ToString turns any registry value type into text; for example, a
                            // DWORD holding 5 comes back as "5". Value names in one key are
                            // unique, so at most one match assigns here.
                            ExportValue = sk1.GetValue(exportType).ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure such as a SecurityException from OpenSubKey is logged with its message
                // and stack trace, then swallowed. The caller sees only the empty string and
                // cannot tell a missing setting from an unreadable one.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            return ExportValue;
        }
        /// <summary>
        /// Builds one INSERT for objQuoteEntry, runs it, and returns true when the reply counts as
        /// success, appending detail to statusMessage either way. The instance it is called on only
        /// provides the helper methods; every field read or written belongs to objQuoteEntry or its
        /// items. rowcount appears only in the failure text.
        /// </summary>
        public bool ExportToMYOB(ref string statusMessage, int rowcount, MYOBQuoteEntry objQuoteEntry)
        {
            // Count is either zero or positive, so one of the two branches below always assigns
            // this before it is executed.
            string strQuery=string.Empty;
            // With no extra items the header object alone becomes the single value tuple. The
            // column list and that tuple are both pruned from the same object's nulls, so no
            // reconciliation is needed. Reading the private field works because the argument is of
            // this same class; it is the collection QuoteMultipleItems returns.
            if (objQuoteEntry.m_QuoteMultipleItemAdd.Count == 0)
            {
                // Read on every call rather than cached, so a registry change takes effect on the
                // next export. An empty result fails the Contains test below.
                string companyFilename = GetConnectionValueFromReg("MYOBCompanyFileName");
                // Contains here is ordinal and case-sensitive, so a file name holding "premier19"
                // in lower case would select the other template.
                if (companyFilename.Contains("Premier19"))
                {
                    // The Premier19 template has no CurrencyCode, ExchangeRate or Location column
                    // or token, so those regions in GetMYOBQuoteQuery find nothing to replace.
                    // SaleStatus is sent as the literal 'Q', which no replacement removes.
                    strQuery = this.GetMYOBQuoteQuery(@"INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,CardID,RecordID,SaleStatus) VALUES([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[CardID],[RecordID],'Q')", objQuoteEntry);
                }
                else
                {
                    // This template adds CurrencyCode, ExchangeRate and Location to the Premier19
                    // set. If all three are null they are stripped, and the statement carries the
                    // same columns as the Premier19 one.
                    strQuery = this.GetMYOBQuoteQuery(@"INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,CurrencyCode,ExchangeRate,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,Location,CardID,RecordID,SaleStatus) VALUES([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[CurrencyCode],[ExchangeRate],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[Location],[CardID],[RecordID],'Q')", objQuoteEntry);

                }
            }
            else if (objQuoteEntry.m_QuoteMultipleItemAdd.Count > 0)
            {
                    // Runs over all items before any SQL is built, and changes both the header and
                    // the items. GetMYOBItemQuoteQuery drops an item value whenever that item's
                    // field is null, but the shared column list is pruned only from the header's
                    // nulls. Each region below makes the header and item k agree on null versus
                    // non-null, so the value count of that tuple can match the columns.
                    for (int k = 0; k < objQuoteEntry.QuoteMultipleItems.Count; k++)
                    {
                        #region for address line 1
                        // The string != operator compares contents, so equal addresses or two
                        // nulls skip the block. If only the header is null, it takes the item's
                        // line; if only the item is null, it receives the header's. Two different
                        // non-null values are both kept. Example: header null, item 0 "L1" gives
                        // header "L1", and on the next pass a null item 1 receives "L1".
                        if (objQuoteEntry.AddressLine1 != objQuoteEntry.QuoteMultipleItems[k].AddressLine1)
                        {
                            if (objQuoteEntry.AddressLine1 == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].AddressLine1 != null)
                                {
                                    objQuoteEntry.AddressLine1 = objQuoteEntry.QuoteMultipleItems[k].AddressLine1;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].AddressLine1 == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].AddressLine1 = objQuoteEntry.AddressLine1;
                            }
                        }
                        #endregion
                        #region for address line 2
                        // Same copy rule for the second address line. Example: header "B", item
                        // null leaves the header as "B" and sets the item to "B", so both tuples
                        // carry 'B'.
                        if (objQuoteEntry.AddressLine2 != objQuoteEntry.QuoteMultipleItems[k].AddressLine2)
                        {
                            if (objQuoteEntry.AddressLine2 == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].AddressLine2 != null)
                                {
                                    objQuoteEntry.AddressLine2 = objQuoteEntry.QuoteMultipleItems[k].AddressLine2;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].AddressLine2 == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].AddressLine2 = objQuoteEntry.AddressLine2;
                            }
                        }
                        #endregion
                        #region for address line 3
                        if (objQuoteEntry.AddressLine3 != objQuoteEntry.QuoteMultipleItems[k].AddressLine3)
                        {
                            if (objQuoteEntry.AddressLine3 == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].AddressLine3 != null)
                                {
                                    objQuoteEntry.AddressLine3 = objQuoteEntry.QuoteMultipleItems[k].AddressLine3;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].AddressLine3 == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].AddressLine3 = objQuoteEntry.AddressLine3;
                            }
                        }
                        #endregion
                        #region for address line 4
                        if (objQuoteEntry.AddressLine4 != objQuoteEntry.QuoteMultipleItems[k].AddressLine4)
                        {
                            if (objQuoteEntry.AddressLine4 == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].AddressLine4 != null)
                                {
                                    objQuoteEntry.AddressLine4 = objQuoteEntry.QuoteMultipleItems[k].AddressLine4;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].AddressLine4 == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].AddressLine4 = objQuoteEntry.AddressLine4;
                            }
                        }
                        #endregion
                        #region for AmountPaid
                        // Unlike the address lines, a missing side is set to string.Empty rather
                        // than given the other side's value, so a paid amount is never copied.
                        // Example: header "100", item null gives item "", so the item tuple sends
                        // '' while the header keeps '100'. No != test is needed, because equal
                        // values or two nulls fall through unchanged.
                        if (objQuoteEntry.AmountPaid != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].AmountPaid == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].AmountPaid = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].AmountPaid != null)
                        {
                            // The header had no AmountPaid but this item does. Setting the header
                            // to "" keeps the AmountPaid column in the list while the header tuple
                            // sends ''.
                            objQuoteEntry.AmountPaid = string.Empty;
                        }
                        #endregion
                        #region for AuthorisationCode 
                        // Copy rule: a header without an authorisation code takes the first item's
                        // code, and later items lacking one then receive it.
                        if (objQuoteEntry.AuthorisationCode != objQuoteEntry.QuoteMultipleItems[k].AuthorisationCode)
                        {

                            if (objQuoteEntry.AuthorisationCode == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].AuthorisationCode != null)
                                {
                                    objQuoteEntry.AuthorisationCode = objQuoteEntry.QuoteMultipleItems[k].AuthorisationCode;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].AuthorisationCode == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].AuthorisationCode = objQuoteEntry.AuthorisationCode;
                            }
                        }
                        #endregion
                        #region for BalanceDueDays
                        // Empty-string rule. Example: header null, item "30" gives header "", so
                        // the BalanceDueDays column stays and the header tuple sends '' rather
                        // than 30.
                        if (objQuoteEntry.BalanceDueDays != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].BalanceDueDays == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].BalanceDueDays = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].BalanceDueDays != null)
                        {
                            objQuoteEntry.BalanceDueDays = string.Empty;
                        }
                        #endregion
                        #region for Loaction
                        // Copy rule for Location. It reaches the statement only in the
                        // non-Premier19 path, because only those templates hold the [Location]
                        // token.
                        if (objQuoteEntry.Location != objQuoteEntry.QuoteMultipleItems[k].Location)
                        {

                            if (objQuoteEntry.Location == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].Location != null)
                                {
                                    objQuoteEntry.Location = objQuoteEntry.QuoteMultipleItems[k].Location;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].Location == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].Location = objQuoteEntry.Location;
                            }
                        }
                        #endregion
                        #region for CardID 
                        // Copy rule. Example: header null, item 0 "C01", item 1 "C02" gives header
                        // "C01", and item 1 keeps "C02" because both sides are non-null.
                        if (objQuoteEntry.CardID != objQuoteEntry.QuoteMultipleItems[k].CardID)
                        {

                            if (objQuoteEntry.CardID == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].CardID != null)
                                {
                                    objQuoteEntry.CardID = objQuoteEntry.QuoteMultipleItems[k].CardID;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].CardID == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].CardID = objQuoteEntry.CardID;
                            }
                        }
                        #endregion
                        #region for CardNumber
                        // Copy rule, so a card number on the header spreads to every item
                        // processed while it is non-null and the item has none.
                        if (objQuoteEntry.CardNumber != objQuoteEntry.QuoteMultipleItems[k].CardNumber)
                        {

                            if (objQuoteEntry.CardNumber == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].CardNumber != null)
                                {
                                    objQuoteEntry.CardNumber = objQuoteEntry.QuoteMultipleItems[k].CardNumber;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].CardNumber == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].CardNumber = objQuoteEntry.CardNumber;
                            }
                        }
                        #endregion
                        #region for Category
                        // Copy rule for Category.
                        if (objQuoteEntry.Category != objQuoteEntry.QuoteMultipleItems[k].Category)
                        {

                            if (objQuoteEntry.Category == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].Category != null)
                                {
                                    objQuoteEntry.Category = objQuoteEntry.QuoteMultipleItems[k].Category;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].Category == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].Category = objQuoteEntry.Category;
                            }
                        }
                        #endregion
                        #region for CoLastName
                        // Copy rule for CoLastName. The header gains a name from the first item
                        // that has one, which also decides that the CoLastName column stays in the
                        // list.
                        if (objQuoteEntry.CoLastName != objQuoteEntry.QuoteMultipleItems[k].CoLastName)
                        {

                            if (objQuoteEntry.CoLastName == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].CoLastName != null)
                                {
                                    objQuoteEntry.CoLastName = objQuoteEntry.QuoteMultipleItems[k].CoLastName;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].CoLastName == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].CoLastName = objQuoteEntry.CoLastName;
                            }
                        }
                        #endregion
                        #region for Comment
                        // Copy rule for Comment.
                        if (objQuoteEntry.Comment != objQuoteEntry.QuoteMultipleItems[k].Comment)
                        {

                            if (objQuoteEntry.Comment == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].Comment != null)
                                {
                                    objQuoteEntry.Comment = objQuoteEntry.QuoteMultipleItems[k].Comment;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].Comment == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].Comment = objQuoteEntry.Comment;
                            }
                        }
                        #endregion
                        #region for CustomersNumber 
                        // Copy rule for CustomersNumber.
                        if (objQuoteEntry.CustomersNumber != objQuoteEntry.QuoteMultipleItems[k].CustomersNumber)
                        {

                            if (objQuoteEntry.CustomersNumber == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].CustomersNumber != null)
                                {
                                    objQuoteEntry.CustomersNumber = objQuoteEntry.QuoteMultipleItems[k].CustomersNumber;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].CustomersNumber == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].CustomersNumber = objQuoteEntry.CustomersNumber;
                            }
                        }
                        #endregion
                        #region for DeliveryStatus
                        // Copy rule for DeliveryStatus.
                        if (objQuoteEntry.DeliveryStatus != objQuoteEntry.QuoteMultipleItems[k].DeliveryStatus)
                        {

                            if (objQuoteEntry.DeliveryStatus == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].DeliveryStatus != null)
                                {
                                    objQuoteEntry.DeliveryStatus = objQuoteEntry.QuoteMultipleItems[k].DeliveryStatus;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].DeliveryStatus == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].DeliveryStatus = objQuoteEntry.DeliveryStatus;
                            }
                        }
                        #endregion
                        #region for Description
                        // Copy rule. A line with a null description is exported with the header's
                        // description text.
                        if (objQuoteEntry.Description != objQuoteEntry.QuoteMultipleItems[k].Description)
                        {

                            if (objQuoteEntry.Description == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].Description != null)
                                {
                                    objQuoteEntry.Description = objQuoteEntry.QuoteMultipleItems[k].Description;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].Description == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].Description = objQuoteEntry.Description;
                            }
                        }
                        #endregion
                        #region for DiscountDays
                        // Copy rule for DiscountDays, which is handled differently from Discount
                        // below.
                        if (objQuoteEntry.DiscountDays != objQuoteEntry.QuoteMultipleItems[k].DiscountDays)
                        {

                            if (objQuoteEntry.DiscountDays == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].DiscountDays != null)
                                {
                                    objQuoteEntry.DiscountDays = objQuoteEntry.QuoteMultipleItems[k].DiscountDays;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].DiscountDays == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].DiscountDays = objQuoteEntry.DiscountDays;
                            }
                        }
                        #endregion
                        #region for Discount 
                        // Empty-string rule. The header's value fills the [Disc3ount] token and
                        // the item's value fills [Discount], but both are driven by the same
                        // Discount property, so reconciling it covers both templates.
                        if (objQuoteEntry.Discount != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].Discount == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].Discount = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].Discount != null)
                        {
                            objQuoteEntry.Discount = string.Empty;
                        }
                        #endregion
                        #region for DiscountDays
                        if (objQuoteEntry.DiscountDays != objQuoteEntry.QuoteMultipleItems[k].DiscountDays)
                        {

                            if (objQuoteEntry.DiscountDays == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].DiscountDays != null)
                                {
                                    objQuoteEntry.DiscountDays = objQuoteEntry.QuoteMultipleItems[k].DiscountDays;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].DiscountDays == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].DiscountDays = objQuoteEntry.DiscountDays;
                            }
                        }
                        #endregion
                        #region for DrawerAccountName
                        // Copy rule for DrawerAccountName.
                        if (objQuoteEntry.DrawerAccountName != objQuoteEntry.QuoteMultipleItems[k].DrawerAccountName)
                        {

                            if (objQuoteEntry.DrawerAccountName == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].DrawerAccountName != null)
                                {
                                    objQuoteEntry.DrawerAccountName = objQuoteEntry.QuoteMultipleItems[k].DrawerAccountName;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].DrawerAccountName == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].DrawerAccountName = objQuoteEntry.DrawerAccountName;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.DrawerAccountNumber 
                        // Copy rule for DrawerAccountNumber.
                        if (objQuoteEntry.DrawerAccountNumber != objQuoteEntry.QuoteMultipleItems[k].DrawerAccountNumber)
                        {

                            if (objQuoteEntry.DrawerAccountNumber == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].DrawerAccountNumber != null)
                                {
                                    objQuoteEntry.DrawerAccountNumber = objQuoteEntry.QuoteMultipleItems[k].DrawerAccountNumber;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].DrawerAccountNumber == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].DrawerAccountNumber = objQuoteEntry.DrawerAccountNumber;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.DrawerBSB 
                        // Copy rule for DrawerBSB.
                        if (objQuoteEntry.DrawerBSB != objQuoteEntry.QuoteMultipleItems[k].DrawerBSB)
                        {

                            if (objQuoteEntry.DrawerBSB == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].DrawerBSB != null)
                                {
                                    objQuoteEntry.DrawerBSB = objQuoteEntry.QuoteMultipleItems[k].DrawerBSB;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].DrawerBSB == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].DrawerBSB = objQuoteEntry.DrawerBSB;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.DrawerChequeNumber 
                        // Copy rule for DrawerChequeNumber.
                        if (objQuoteEntry.DrawerChequeNumber != objQuoteEntry.QuoteMultipleItems[k].DrawerChequeNumber)
                        {

                            if (objQuoteEntry.DrawerChequeNumber == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].DrawerChequeNumber != null)
                                {
                                    objQuoteEntry.DrawerChequeNumber = objQuoteEntry.QuoteMultipleItems[k].DrawerChequeNumber;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].DrawerChequeNumber == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].DrawerChequeNumber = objQuoteEntry.DrawerChequeNumber;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.ExpiryDate 
                        // Copy rule for ExpiryDate.
                        if (objQuoteEntry.ExpiryDate != objQuoteEntry.QuoteMultipleItems[k].ExpiryDate)
                        {

                            if (objQuoteEntry.ExpiryDate == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].ExpiryDate != null)
                                {
                                    objQuoteEntry.ExpiryDate = objQuoteEntry.QuoteMultipleItems[k].ExpiryDate;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].ExpiryDate == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].ExpiryDate = objQuoteEntry.ExpiryDate;
                            }
                        }
                        #endregion
                        #region for ExTaxPrice
                        // Empty-string rule. Example: header "9.50", item null gives item "", so
                        // the item tuple sends '' for ExTaxPrice instead of repeating 9.50.
                        if (objQuoteEntry.ExTaxPrice != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].ExTaxPrice == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].ExTaxPrice = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].ExTaxPrice != null)
                        {
                            objQuoteEntry.ExTaxPrice = string.Empty;
                        }
                        #endregion
                        #region for ExTaxTotal
                        // Empty-string rule for ExTaxTotal.
                        if (objQuoteEntry.ExTaxTotal != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].ExTaxTotal == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].ExTaxTotal = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].ExTaxTotal != null)
                        {
                            objQuoteEntry.ExTaxTotal = string.Empty;
                        }
                        #endregion 
                        #region for FirstName
                        if (objQuoteEntry.FirstName != objQuoteEntry.QuoteMultipleItems[k].FirstName)
                        {

                            if (objQuoteEntry.FirstName == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].FirstName != null)
                                {
                                    objQuoteEntry.FirstName = objQuoteEntry.QuoteMultipleItems[k].FirstName;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].FirstName == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].FirstName = objQuoteEntry.FirstName;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.FreightExTaxAmount 
                        // Empty-string rule for FreightExTaxAmount. The header's value fills
                        // [Freight1Ex1Tax1Amount] and the item's value fills [FreightExTaxAmount].
                        if (objQuoteEntry.FreightExTaxAmount != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].FreightExTaxAmount == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].FreightExTaxAmount = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].FreightExTaxAmount != null)
                        {
                            objQuoteEntry.FreightExTaxAmount = string.Empty;
                        }
                        #endregion
                        #region for FreightGSTAmount 
                        // Empty-string rule for FreightGSTAmount.
                        if (objQuoteEntry.FreightGSTAmount != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].FreightGSTAmount == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].FreightGSTAmount = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].FreightGSTAmount != null)
                        {
                            objQuoteEntry.FreightGSTAmount = string.Empty;
                        }
                        #endregion
                        #region for FreightIncTaxAmount 
                        // Empty-string rule for FreightIncTaxAmount.
                        if (objQuoteEntry.FreightIncTaxAmount != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].FreightIncTaxAmount == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].FreightIncTaxAmount = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].FreightIncTaxAmount != null)
                        {
                            objQuoteEntry.FreightIncTaxAmount = string.Empty;
                        }
                        #endregion
                        #region for FreightLCTAmount 
                        // Empty-string rule for FreightLCTAmount.
                        if (objQuoteEntry.FreightLCTAmount != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].FreightLCTAmount == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].FreightLCTAmount = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].FreightLCTAmount != null)
                        {
                            objQuoteEntry.FreightLCTAmount = string.Empty;
                        }
                        #endregion
                        #region for FreightNonGSTLCTAmount 
                        // Empty-string rule for FreightNonGSTLCTAmount.
                        if (objQuoteEntry.FreightNonGSTLCTAmount != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].FreightNonGSTLCTAmount == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].FreightNonGSTLCTAmount = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].FreightNonGSTLCTAmount != null)
                        {
                            objQuoteEntry.FreightNonGSTLCTAmount = string.Empty;
                        }
                        #endregion
                        #region for FreightTaxCode 
                        // FreightTaxCode follows the empty-string rule like the freight amounts,
                        // although TaxCode itself is copied.
                        if (objQuoteEntry.FreightTaxCode != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].FreightTaxCode == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].FreightTaxCode = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].FreightTaxCode != null)
                        {
                            objQuoteEntry.FreightTaxCode = string.Empty;
                        }
                        #endregion
                        #region for Quote.GSTAmount 
                        // Empty-string rule for GSTAmount.
                        if (objQuoteEntry.GSTAmount != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].GSTAmount == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].GSTAmount = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].GSTAmount != null)
                        {
                            objQuoteEntry.GSTAmount = string.Empty;
                        }
                        #endregion
                        #region For Inclusive 
                        // Copy rule for Inclusive.
                        if (objQuoteEntry.Inclusive != objQuoteEntry.QuoteMultipleItems[k].Inclusive)
                        {

                            if (objQuoteEntry.Inclusive == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].Inclusive != null)
                                {
                                    objQuoteEntry.Inclusive = objQuoteEntry.QuoteMultipleItems[k].Inclusive;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].Inclusive == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].Inclusive = objQuoteEntry.Inclusive;
                            }
                        }
                        #endregion
                        #region for InvoiceNumber 
                        // Copy rule. A header InvoiceNumber gained from an item here is also what
                        // the failure message prints.
                        if (objQuoteEntry.InvoiceNumber != objQuoteEntry.QuoteMultipleItems[k].InvoiceNumber)
                        {

                            if (objQuoteEntry.InvoiceNumber == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].InvoiceNumber != null)
                                {
                                    objQuoteEntry.InvoiceNumber = objQuoteEntry.QuoteMultipleItems[k].InvoiceNumber;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].InvoiceNumber == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].InvoiceNumber = objQuoteEntry.InvoiceNumber;
                            }
                        }
                        #endregion
                        #region for ItemNumber 
                        // Copy rule for ItemNumber.
                        if (objQuoteEntry.ItemNumber != objQuoteEntry.QuoteMultipleItems[k].ItemNumber)
                        {

                            if (objQuoteEntry.ItemNumber == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].ItemNumber != null)
                                {
                                    objQuoteEntry.ItemNumber = objQuoteEntry.QuoteMultipleItems[k].ItemNumber;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].ItemNumber == null)
                            {

                                objQuoteEntry.QuoteMultipleItems[k].ItemNumber = objQuoteEntry.ItemNumber;
                            }
                        }
                        #endregion
                        #region for  IncTaxPrice
                        // Empty-string rule for IncTaxPrice.
                        if (objQuoteEntry.IncTaxPrice != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].IncTaxPrice == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].IncTaxPrice = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].IncTaxPrice != null)
                        {
                            objQuoteEntry.IncTaxPrice = string.Empty;
                        }
                        #endregion
                        #region for QuoteEntry.IncTaxTotal 
                        // Empty-string rule for IncTaxTotal.
                        if (objQuoteEntry.IncTaxTotal != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].IncTaxTotal == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].IncTaxTotal = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].IncTaxTotal != null)
                        {
                            objQuoteEntry.IncTaxTotal = string.Empty;
                        }
                        #endregion
                        #region for QuoteEntry.LCTAmount 
                        // Empty-string rule for LCTAmount. The header fills [LCT1Amount] and items
                        // fill [LCTAmount].
                        if (objQuoteEntry.LCTAmount != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].LCTAmount == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].LCTAmount = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].LCTAmount != null)
                        {
                            objQuoteEntry.LCTAmount = string.Empty;
                        }
                        #endregion
                        #region for QuoteEntry.Memo 
                        // Copy rule for Memo.
                        if (objQuoteEntry.Memo != objQuoteEntry.QuoteMultipleItems[k].Memo)
                        {

                            if (objQuoteEntry.Memo == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].Memo != null)
                                {
                                    objQuoteEntry.Memo = objQuoteEntry.QuoteMultipleItems[k].Memo;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].Memo == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].Memo = objQuoteEntry.Memo;
                            }
                        }
                        #endregion
                        #region for NonGSTLCTAmount
                        // Empty-string rule for NonGSTLCTAmount.
                        if (objQuoteEntry.NonGSTLCTAmount != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].NonGSTLCTAmount == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].NonGSTLCTAmount = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].NonGSTLCTAmount != null)
                        {
                            objQuoteEntry.NonGSTLCTAmount = string.Empty;
                        }
                        #endregion
                        #region for QuoteEntry.CurrencyCode 
                        // Copy rule. CurrencyCode only reaches the statement in the non-Premier19
                        // path.
                        if (objQuoteEntry.CurrencyCode != objQuoteEntry.QuoteMultipleItems[k].CurrencyCode)
                        {

                            if (objQuoteEntry.CurrencyCode == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].CurrencyCode != null)
                                {
                                    objQuoteEntry.CurrencyCode = objQuoteEntry.QuoteMultipleItems[k].CurrencyCode;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].CurrencyCode == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].CurrencyCode = objQuoteEntry.CurrencyCode;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.ExchangeRate 
                        // Copy rule. ExchangeRate only reaches the statement in the non-Premier19
                        // path.
                        if (objQuoteEntry.ExchangeRate != objQuoteEntry.QuoteMultipleItems[k].ExchangeRate)
                        {

                            if (objQuoteEntry.ExchangeRate == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].ExchangeRate != null)
                                {
                                    objQuoteEntry.ExchangeRate = objQuoteEntry.QuoteMultipleItems[k].ExchangeRate;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].ExchangeRate == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].ExchangeRate = objQuoteEntry.ExchangeRate;
                            }
                        }
                        #endregion
                        #region for PaymentlsDue 
                        // Copy rule, working on the PaymentlsDue property that later fills
                        // [PaymentIsDue].
                        if (objQuoteEntry.PaymentlsDue != objQuoteEntry.QuoteMultipleItems[k].PaymentlsDue)
                        {

                            if (objQuoteEntry.PaymentlsDue == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].PaymentlsDue != null)
                                {
                                    objQuoteEntry.PaymentlsDue = objQuoteEntry.QuoteMultipleItems[k].PaymentlsDue;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].PaymentlsDue == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].PaymentlsDue = objQuoteEntry.PaymentlsDue;
                            }
                        }
                        #endregion
                        #region for PaymentMethod 
                        // Copy rule for PaymentMethod.
                        if (objQuoteEntry.PaymentMethod != objQuoteEntry.QuoteMultipleItems[k].PaymentMethod)
                        {

                            if (objQuoteEntry.PaymentMethod == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].PaymentMethod != null)
                                {
                                    objQuoteEntry.PaymentMethod = objQuoteEntry.QuoteMultipleItems[k].PaymentMethod;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].PaymentMethod == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].PaymentMethod = objQuoteEntry.PaymentMethod;
                            }
                        }
                        #endregion
                        #region for PaymentNotes 
                        // Copy rule for PaymentNotes.
                        if (objQuoteEntry.PaymentNotes != objQuoteEntry.QuoteMultipleItems[k].PaymentNotes)
                        {

                            if (objQuoteEntry.PaymentNotes == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].PaymentNotes != null)
                                {
                                    objQuoteEntry.PaymentNotes = objQuoteEntry.QuoteMultipleItems[k].PaymentNotes;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].PaymentNotes == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].PaymentNotes = objQuoteEntry.PaymentNotes;
                            }
                        }
                        #endregion
                        #region for RecordID 
                        // Copy rule for RecordID.
                        if (objQuoteEntry.RecordID != objQuoteEntry.QuoteMultipleItems[k].RecordID)
                        {

                            if (objQuoteEntry.RecordID == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].RecordID != null)
                                {
                                    objQuoteEntry.RecordID = objQuoteEntry.QuoteMultipleItems[k].RecordID;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].RecordID == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].RecordID = objQuoteEntry.RecordID;
                            }
                        }
                        #endregion  
                        #region for PercentDiscount
                        // Empty-string rule for PercentDiscount.
                        if (objQuoteEntry.PercentDiscount != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].PercentDiscount == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].PercentDiscount = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].PercentDiscount != null)
                        {
                            objQuoteEntry.PercentDiscount = string.Empty;
                        }
                        #endregion
                        #region for PercentMonthlyCharge
                        // Empty-string rule for PercentMonthlyCharge.
                        if (objQuoteEntry.PercentMonthlyCharge != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].PercentMonthlyCharge == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].PercentMonthlyCharge = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].PercentMonthlyCharge != null)
                        {
                            objQuoteEntry.PercentMonthlyCharge = string.Empty;
                        }
                        #endregion
                        #region for QuoteEntry.Quantity 
                        // Empty-string rule. Example: header "2", item null gives item "", so the
                        // item tuple sends '' and never inherits the header's quantity of 2.
                        if (objQuoteEntry.Quantity != null)
                        {
                            if (objQuoteEntry.QuoteMultipleItems[k].Quantity == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].Quantity = string.Empty;
                            }
                        }
                        else if (objQuoteEntry.QuoteMultipleItems[k].Quantity != null)
                        {
                            objQuoteEntry.Quantity = string.Empty;
                        }
                        #endregion
                        #region for QuoteEntry.SaleDate
                        // Copy rule for SaleDate.
                        if (objQuoteEntry.SaleDate != objQuoteEntry.QuoteMultipleItems[k].SaleDate)
                        {

                            if (objQuoteEntry.SaleDate == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].SaleDate != null)
                                {
                                    objQuoteEntry.SaleDate = objQuoteEntry.QuoteMultipleItems[k].SaleDate;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].SaleDate == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].SaleDate = objQuoteEntry.SaleDate;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.SalespersonFirstName 
                        // Copy rule for SalespersonFirstName.
                        if (objQuoteEntry.SalespersonFirstName != objQuoteEntry.QuoteMultipleItems[k].SalespersonFirstName)
                        {

                            if (objQuoteEntry.SalespersonFirstName == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].SalespersonFirstName != null)
                                {
                                    objQuoteEntry.SalespersonFirstName = objQuoteEntry.QuoteMultipleItems[k].SalespersonFirstName;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].SalespersonFirstName == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].SalespersonFirstName = objQuoteEntry.SalespersonFirstName;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.SalespersonLastName 
                        // Copy rule for SalespersonLastName.
                        if (objQuoteEntry.SalespersonLastName != objQuoteEntry.QuoteMultipleItems[k].SalespersonLastName)
                        {

                            if (objQuoteEntry.SalespersonLastName == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].SalespersonLastName != null)
                                {
                                    objQuoteEntry.SalespersonLastName = objQuoteEntry.QuoteMultipleItems[k].SalespersonLastName;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].SalespersonLastName == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].SalespersonLastName = objQuoteEntry.SalespersonLastName;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.ShippingDate 
                        // Copy rule for ShippingDate.
                        if (objQuoteEntry.ShippingDate != objQuoteEntry.QuoteMultipleItems[k].ShippingDate)
                        {

                            if (objQuoteEntry.ShippingDate == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].ShippingDate != null)
                                {
                                    objQuoteEntry.ShippingDate = objQuoteEntry.QuoteMultipleItems[k].ShippingDate;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].ShippingDate == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].ShippingDate = objQuoteEntry.ShippingDate;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.ShipVia 
                        // Copy rule for ShipVia.
                        if (objQuoteEntry.ShipVia != objQuoteEntry.QuoteMultipleItems[k].ShipVia)
                        {

                            if (objQuoteEntry.ShipVia == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].ShipVia != null)
                                {
                                    objQuoteEntry.ShipVia = objQuoteEntry.QuoteMultipleItems[k].ShipVia;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].ShipVia == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].ShipVia = objQuoteEntry.ShipVia;
                            }
                        }
                        #endregion
                        #region for QuoteEntry.TaxCode
                        // Copy rule for TaxCode; this is the last reconciliation step for item k.
                        if (objQuoteEntry.TaxCode != objQuoteEntry.QuoteMultipleItems[k].TaxCode)
                        {

                            if (objQuoteEntry.TaxCode == null)
                            {
                                if (objQuoteEntry.QuoteMultipleItems[k].TaxCode != null)
                                {
                                    objQuoteEntry.TaxCode = objQuoteEntry.QuoteMultipleItems[k].TaxCode;
                                }
                            }
                            else if (objQuoteEntry.QuoteMultipleItems[k].TaxCode == null)
                            {
                                objQuoteEntry.QuoteMultipleItems[k].TaxCode = objQuoteEntry.TaxCode;
                            }
                        }
                        #endregion
                    }
                    //insert header
                    string companyFilename = GetConnectionValueFromReg("MYOBCompanyFileName");
                    // Same case-sensitive substring test as the single-tuple path, using a fresh
                    // registry read.
                    if (companyFilename.Contains("Premier19"))
                    {
                        // This header template opens with "VALUES((". The loop then appends ",("
                        // item tuples, and the line after the loop adds the final ")". With two
                        // items the result ends "VALUES((h…,'Q'),(i1…,'Q'),(i2…,'Q'))".
                        strQuery = this.GetMYOBQuoteQuery(@"INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,CardID,RecordID,SaleStatus) VALUES(([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[CardID],[RecordID],'Q')", objQuoteEntry);

                        // Indexes the items in collection order, so tuple order in the statement
                        // matches insertion order into QuoteMultipleItems.
                        for (int i = 0; i < objQuoteEntry.QuoteMultipleItems.Count; i++)
                        {

                            // The item template has no column list, and its tokens carry plain
                            // names such as [Discount] and [LCTAmount], because
                            // GetMYOBItemQuoteQuery never rewrites column names. Like the
                            // Premier19 header, it has no CurrencyCode, ExchangeRate or Location.
                            strQuery = strQuery + "," + this.GetMYOBItemQuoteQuery(@"([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Discount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCTAmount],[FreightExTaxAmount],[FreightIncTaxAmount],[FreightTaxCode],[FreightNonGSTLCTAmount],[FreightGSTAmount],[FreightLCTAmount],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[CardID],[RecordID],'Q')", objQuoteEntry.QuoteMultipleItems[i]);
                        }
                        // Closes the outer parenthesis opened by "VALUES((" in the header
                        // template.
                        strQuery += ")";
                    }
                    else
                    {
                        // The non-Premier19 header template, with the same "VALUES((" opening as
                        // the Premier19 one.
                        strQuery = GetMYOBQuoteQuery(@"INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,CurrencyCode,ExchangeRate,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,Location,CardID,RecordID,SaleStatus) VALUES(([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[CurrencyCode],[ExchangeRate],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[Location],[CardID],[RecordID],'Q')", objQuoteEntry);
                        // foreach only reads the items here; the reconciliation that changed them
                        // has already run.
                        foreach (QuoteMultipleItemAdd qM in objQuoteEntry.QuoteMultipleItems)
                        {

                            // This item template includes [CurrencyCode], [ExchangeRate] and
                            // [Location], in the same positions as the non-Premier19 header
                            // columns.
                            strQuery = strQuery + "," + this.GetMYOBItemQuoteQuery(@"([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Discount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCTAmount],[FreightExTaxAmount],[FreightIncTaxAmount],[FreightTaxCode],[FreightNonGSTLCTAmount],[FreightGSTAmount],[FreightLCTAmount],[CurrencyCode],[ExchangeRate],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[Location],[CardID],[RecordID],'Q')", qM);
                        }
                        // Closes the outer parenthesis, as in the Premier19 branch.
                        strQuery += ")";
                    }
            }
            //Execute INSERT Statement to MYOB			    
            string myobOutPutStatus = MYOBConnection.GetInstance().MYOBExecuteNonQuery(strQuery);
            // The connection replies with a string: "true" on plain success, otherwise text.
            // Replies containing the MessageCodes entry, "default substituted" or "ignored." also
            // count as success, so such warnings are reported without failing the row. These
            // Contains tests are case-sensitive, so "Ignored." would count as a failure. A null
            // reply would throw at the first Contains.
            if (myobOutPutStatus == "true" || myobOutPutStatus.Contains(BriveVel.MessageCodes.GetValue("ZaldaBex MSG081")) || myobOutPutStatus.Contains("default substituted") || myobOutPutStatus.Contains("ignored."))
            {
                // Even a plain "true" reply is appended, so on success the caller's message grows
                // by "\ntrue".
                statusMessage = statusMessage + "\n";
                statusMessage = statusMessage + myobOutPutStatus;
                return true;
            }
            else
            {
                // The failure text starts with a newline and a space, then one of the two location
                // lines below, then the reply itself.
                statusMessage = statusMessage + "\n ";
                // Compares with string.Empty only, so a null InvoiceNumber also takes this branch
                // and prints "Invoice Number :" with nothing after it.
                if (objQuoteEntry.InvoiceNumber != string.Empty)
                {
                    // Example: InvoiceNumber "INV7" and rowcount 12 give "\nThe Error location is
                    // Invoice Number :INV7 Rownumber (By Invoice Number) : 12 \n" followed by the
                    // reply.
                    statusMessage = statusMessage + "\n" + "The Error location is Invoice Number :" + objQuoteEntry.InvoiceNumber + " Rownumber (By Invoice Number) : " + rowcount + " \n";
                    statusMessage = statusMessage + myobOutPutStatus;
                }
                else
                {
                    // Reached only when InvoiceNumber is exactly the empty string, so only the row
                    // number locates the error.
                    statusMessage = statusMessage + "\n" + "The Error location is Row Number : " + rowcount + "\n";
                    statusMessage = statusMessage + myobOutPutStatus;
                }
                // The statement has already been executed once; nothing here undoes any partial
                // effect, and the reply text is the caller's only detail.
                return false;
            }
        }
        /// <summary>
        /// Fills a header template from objQuoteEntry by plain text replacement, one field at a
        /// time in a fixed order, and returns the result. For a non-null value the bracketed token
        /// becomes the value in single quotes, with every ' removed from the value first. For null,
        /// both "Name," in the column list and "[Name]," in the value list are deleted. That works
        /// because SaleStatus and 'Q' follow the last field, so every token has a comma after it.
        /// Tokens missing from a template are no-ops.
        /// </summary>
        public string GetMYOBQuoteQuery(string strQuery,MYOBQuoteEntry objQuoteEntry)
        {
            // Strings are immutable, so each Replace returns a new string that is reassigned here,
            // and the caller's template text is left as it was.
            string returnValue = strQuery;
            strQuery = null;
            #region For CoLastName
            // Example: CoLastName "A'B Co" becomes "'AB Co'" in place of [CoLastName], and the
            // CoLastName column name stays.
            if (objQuoteEntry.CoLastName != null)
            {
                returnValue = returnValue.Replace("[CoLastName]", "'" + objQuoteEntry.CoLastName.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Removes the column name, then the token. "CoLastName," cannot match inside
                // "[CoLastName],", because there a ']' comes before the comma. With CoLastName
                // null, "(CoLastName,AddressLine1," becomes "(AddressLine1," and
                // "VALUES([CoLastName],[AddressLine1]," becomes "VALUES([AddressLine1],".
                returnValue = returnValue.Replace("CoLastName,", string.Empty);
                returnValue = returnValue.Replace("[CoLastName],", string.Empty);
            }
            #endregion
            #region For AddressLine1
            // The trailing digit keeps "AddressLine1," from matching any other address line, so
            // each address line is removed independently.
            if (objQuoteEntry.AddressLine1 != null)
            {
                returnValue = returnValue.Replace("[AddressLine1]", "'" + objQuoteEntry.AddressLine1.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("AddressLine1,", string.Empty);
                returnValue = returnValue.Replace("[AddressLine1],", string.Empty);
            }
            #endregion

            
            #region For AddressLine2
            if (objQuoteEntry.AddressLine2 != null)
            {
                returnValue = returnValue.Replace("[AddressLine2]", "'" + objQuoteEntry.AddressLine2.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("AddressLine2,", string.Empty);
                returnValue = returnValue.Replace("[AddressLine2],", string.Empty);
            }
            #endregion
            #region For AddressLine3
            if (objQuoteEntry.AddressLine3 != null)
            {
                returnValue = returnValue.Replace("[AddressLine3]", "'" + objQuoteEntry.AddressLine3.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("AddressLine3,", string.Empty);
                returnValue = returnValue.Replace("[AddressLine3],", string.Empty);
            }
            #endregion
            #region For AddressLine4
            if (objQuoteEntry.AddressLine4 != null)
            {
                returnValue = returnValue.Replace("[AddressLine4]", "'" + objQuoteEntry.AddressLine4.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("AddressLine4,", string.Empty);
                returnValue = returnValue.Replace("[AddressLine4],", string.Empty);
            }
            #endregion
            #region For Inclusive
            // Inclusive is quoted like every other field, so a value of "1" is sent as '1', not as
            // a bare number.
            if (objQuoteEntry.Inclusive != null)
            {
                returnValue = returnValue.Replace("[Inclusive]", "'" + objQuoteEntry.Inclusive.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("Inclusive,", string.Empty);
                returnValue = returnValue.Replace("[Inclusive],", string.Empty);
            }
            #endregion
            #region For InvoiceNumber
            // InvoiceNumber substitution. Removing ' means "INV'9" goes out as 'INV9'.
            if (objQuoteEntry.InvoiceNumber != null)
            {
                returnValue = returnValue.Replace("[InvoiceNumber]", "'" + objQuoteEntry.InvoiceNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("InvoiceNumber,", string.Empty);
                returnValue = returnValue.Replace("[InvoiceNumber],", string.Empty);
            }
            #endregion
            #region For SaleDate
            // SaleDate is inserted as stored text. Example: "01/02/2020" becomes "'01/02/2020'".
            if (objQuoteEntry.SaleDate != null)
            {
                returnValue = returnValue.Replace("[SaleDate]", "'" + objQuoteEntry.SaleDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("SaleDate,", string.Empty);
                returnValue = returnValue.Replace("[SaleDate],", string.Empty);
            }
            #endregion
            #region For CustomersNumber
            // CustomersNumber substitution.
            if (objQuoteEntry.CustomersNumber != null)
            {
                returnValue = returnValue.Replace("[CustomersNumber]", "'" + objQuoteEntry.CustomersNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("CustomersNumber,", string.Empty);
                returnValue = returnValue.Replace("[CustomersNumber],", string.Empty);
            }
            #endregion
            #region For ShipVia
            // ShipVia substitution.
            if (objQuoteEntry.ShipVia != null)
            {
                returnValue = returnValue.Replace("[ShipVia]", "'" + objQuoteEntry.ShipVia.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("ShipVia,", string.Empty);
                returnValue = returnValue.Replace("[ShipVia],", string.Empty);
            }
            #endregion
            #region For ItemNumber
            // ItemNumber substitution. In the multi-item path this fills only the header tuple;
            // items fill theirs in GetMYOBItemQuoteQuery.
            if (objQuoteEntry.ItemNumber != null)
            {
                returnValue = returnValue.Replace("[ItemNumber]", "'" + objQuoteEntry.ItemNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("ItemNumber,", string.Empty);
                returnValue = returnValue.Replace("[ItemNumber],", string.Empty);
            }
            #endregion
            #region For DeliveryStatus
            // DeliveryStatus substitution.
            if (objQuoteEntry.DeliveryStatus != null)
            {
                returnValue = returnValue.Replace("[DeliveryStatus]", "'" + objQuoteEntry.DeliveryStatus.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("DeliveryStatus,", string.Empty);
                returnValue = returnValue.Replace("[DeliveryStatus],", string.Empty);
            }
            #endregion
            #region For Quantity
            // Quantity goes in as quoted text. Example: "3" becomes '3', and an empty string after
            // reconciliation becomes ''.
            if (objQuoteEntry.Quantity != null)
            {
                returnValue = returnValue.Replace("[Quantity]", "'" + objQuoteEntry.Quantity.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("Quantity,", string.Empty);
                returnValue = returnValue.Replace("[Quantity],", string.Empty);
            }
            #endregion
            #region For Description
            // Description substitution. An apostrophe inside the text is dropped rather than
            // escaped.
            if (objQuoteEntry.Description != null)
            {
                returnValue = returnValue.Replace("[Description]", "'" + objQuoteEntry.Description.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("Description,", string.Empty);
                returnValue = returnValue.Replace("[Description],", string.Empty);
            }
            #endregion
            #region For ExTaxPrice
            // ExTaxPrice substitution. "ExTaxPrice," does not occur in any other column name, so
            // no renamed token is needed.
            if (objQuoteEntry.ExTaxPrice != null)
            {
                returnValue = returnValue.Replace("[ExTaxPrice]", "'" + objQuoteEntry.ExTaxPrice.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("ExTaxPrice,", string.Empty);
                returnValue = returnValue.Replace("[ExTaxPrice],", string.Empty);
            }
            #endregion
            #region For IncTaxPrice
            // IncTaxPrice substitution.
            if (objQuoteEntry.IncTaxPrice != null)
            {
                returnValue = returnValue.Replace("[IncTaxPrice]", "'" + objQuoteEntry.IncTaxPrice.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("IncTaxPrice,", string.Empty);
                returnValue = returnValue.Replace("[IncTaxPrice],", string.Empty);
            }
            #endregion
            #region For QuoteEntry.Discount
            // The template spells this column and token Disc3ount. If the removal below used
            // "Discount,", it would also cut the end off "PercentDiscount,", leaving "Percent" in
            // the column list.
            if (objQuoteEntry.Discount != null)
            {
                returnValue = returnValue.Replace("[Disc3ount]", "'" + objQuoteEntry.Discount.Replace("'", string.Empty) + "'");
                // Runs after the token is filled, so only the column name is left to rename. In
                // the reverse order "[Disc3ount]" would first become "[Discount]", the
                // substitution above would find nothing, and the literal "[Discount]" would remain
                // in the values.
                returnValue = returnValue.Replace("Disc3ount", "Discount");
            }
            else
            {
                // Removes the token, then the column name. "Disc3ount," matches only this column,
                // so PercentDiscount and DiscountDays are left intact.
                returnValue = returnValue.Replace("[Disc3ount],", string.Empty);
                returnValue = returnValue.Replace("Disc3ount,", string.Empty);
            }
            #endregion
            #region For ExTaxTotal
            // ExTaxTotal substitution.
            if (objQuoteEntry.ExTaxTotal != null)
            {
                returnValue = returnValue.Replace("[ExTaxTotal]", "'" + objQuoteEntry.ExTaxTotal.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("ExTaxTotal,", string.Empty);
                returnValue = returnValue.Replace("[ExTaxTotal],", string.Empty);
            }
            #endregion
            #region For IncTaxTotal
            // IncTaxTotal substitution.
            if (objQuoteEntry.IncTaxTotal != null)
            {
                returnValue = returnValue.Replace("[IncTaxTotal]", "'" + objQuoteEntry.IncTaxTotal.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("IncTaxTotal,", string.Empty);
                returnValue = returnValue.Replace("[IncTaxTotal],", string.Empty);
            }
            #endregion
            #region For Comment
            // Comment substitution.
            if (objQuoteEntry.Comment != null)
            {
                returnValue = returnValue.Replace("[Comment]", "'" + objQuoteEntry.Comment.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("Comment,", string.Empty);
                returnValue = returnValue.Replace("[Comment],", string.Empty);
            }
            #endregion
            #region For Memo
            // Memo substitution.
            if (objQuoteEntry.Memo != null)
            {
                returnValue = returnValue.Replace("[Memo]", "'" + objQuoteEntry.Memo.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("Memo,", string.Empty);
                returnValue = returnValue.Replace("[Memo],", string.Empty);
            }
            #endregion
            #region For SalespersonLastName
            // SalespersonLastName substitution. "SalespersonLastName," does not contain
            // "CoLastName,", so the earlier CoLastName removal does not touch it.
            if (objQuoteEntry.SalespersonLastName != null)
            {
                returnValue = returnValue.Replace("[SalespersonLastName]", "'" + objQuoteEntry.SalespersonLastName.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("SalespersonLastName,", string.Empty);
                returnValue = returnValue.Replace("[SalespersonLastName],", string.Empty);
            }
            #endregion
            #region For SalespersonFirstName
            // SalespersonFirstName substitution.
            if (objQuoteEntry.SalespersonFirstName != null)
            {
                returnValue = returnValue.Replace("[SalespersonFirstName]", "'" + objQuoteEntry.SalespersonFirstName.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("SalespersonFirstName,", string.Empty);
                returnValue = returnValue.Replace("[SalespersonFirstName],", string.Empty);
            }
            #endregion
            #region For ShippingDate
            // ShippingDate substitution. "ShippingDate," and "SaleDate," share no full match, so
            // each removal stays on its own column.
            if (objQuoteEntry.ShippingDate != null)
            {
                returnValue = returnValue.Replace("[ShippingDate]", "'" + objQuoteEntry.ShippingDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("ShippingDate,", string.Empty);
                returnValue = returnValue.Replace("[ShippingDate],", string.Empty);
            }
            #endregion
            #region For TaxCode
            // At this point the freight column is still spelled Freight2Tax2Code, so removing
            // "TaxCode," cannot also strip the tail of a FreightTaxCode column.
            if (objQuoteEntry.TaxCode != null)
            {
                returnValue = returnValue.Replace("[TaxCode]", "'" + objQuoteEntry.TaxCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("TaxCode,", string.Empty);
                returnValue = returnValue.Replace("[TaxCode],", string.Empty);
            }
            #endregion
            #region For NonGSTLCTAmount
            // The freight counterpart is still spelled Freight2Non2GSTLCT2Amount here, so removing
            // "NonGSTLCTAmount," hits only this column.
            if (objQuoteEntry.NonGSTLCTAmount != null)
            {
                returnValue = returnValue.Replace("[NonGSTLCTAmount]", "'" + objQuoteEntry.NonGSTLCTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("NonGSTLCTAmount,", string.Empty);
                returnValue = returnValue.Replace("[NonGSTLCTAmount],", string.Empty);
            }
            #endregion
            #region For GSTAmount
            // "GSTAmount," would match inside "FreightGSTAmount,", but that column is still
            // Freight2GST2Amount until a later region. It also does not occur in
            // "NonGSTLCTAmount,", where "LCT" sits between GST and Amount.
            if (objQuoteEntry.GSTAmount != null)
            {
                returnValue = returnValue.Replace("[GSTAmount]", "'" + objQuoteEntry.GSTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("GSTAmount,", string.Empty);
                returnValue = returnValue.Replace("[GSTAmount],", string.Empty);
            }
            #endregion
            #region For QuoteEntry.LCTAmount
            // Spelled LCT1Amount because removing a plain "LCTAmount," would also cut the tail
            // from "NonGSTLCTAmount,", leaving "NonGST" in the list.
            if (objQuoteEntry.LCTAmount != null)
            {
                returnValue = returnValue.Replace("[LCT1Amount]", "'" + objQuoteEntry.LCTAmount.Replace("'", string.Empty) + "'");
                // Renames the column only after the token is filled, as with Discount. No later
                // region searches for "LCTAmount,", so the restored name is not disturbed.
                returnValue = returnValue.Replace("LCT1Amount", "LCTAmount");
            }
            else
            {
                returnValue = returnValue.Replace("[LCT1Amount],", string.Empty);
                returnValue = returnValue.Replace("LCT1Amount,", string.Empty);
            }
            #endregion
            #region For FreightExTaxAmount
            // Fills [Freight1Ex1Tax1Amount] from FreightExTaxAmount, then restores the column name
            // FreightExTaxAmount. When the value is null, both spellings are removed with their
            // commas.
            if (objQuoteEntry.FreightExTaxAmount != null)
            {
                returnValue = returnValue.Replace("[Freight1Ex1Tax1Amount]", "'" + objQuoteEntry.FreightExTaxAmount.Replace("'", string.Empty) + "'");
                returnValue = returnValue.Replace("Freight1Ex1Tax1Amount", "FreightExTaxAmount");
            }
            else
            {
                returnValue = returnValue.Replace("[Freight1Ex1Tax1Amount],", string.Empty);
                returnValue = returnValue.Replace("Freight1Ex1Tax1Amount,", string.Empty);
            }
            #endregion
            #region For FreightIncTaxAmount
            // Same fill-then-rename pattern, ending with the column FreightIncTaxAmount.
            if (objQuoteEntry.FreightIncTaxAmount != null)
            {
                returnValue = returnValue.Replace("[Freight2Inc2Tax2Amount]", "'" + objQuoteEntry.FreightIncTaxAmount.Replace("'", string.Empty) + "'");
                returnValue = returnValue.Replace("Freight2Inc2Tax2Amount", "FreightIncTaxAmount");
            }
            else
            {
                returnValue = returnValue.Replace("[Freight2Inc2Tax2Amount],", string.Empty);
                returnValue = returnValue.Replace("Freight2Inc2Tax2Amount,", string.Empty);
            }
            #endregion
            #region For FreightTaxCode
            // Restores the column FreightTaxCode. This is safe from the TaxCode removal, because
            // that region has already run and no later region searches for "TaxCode,".
            if (objQuoteEntry.FreightTaxCode != null)
            {
                returnValue = returnValue.Replace("[Freight2Tax2Code]", "'" + objQuoteEntry.FreightTaxCode.Replace("'", string.Empty) + "'");
                returnValue = returnValue.Replace("Freight2Tax2Code", "FreightTaxCode");
            }
            else
            {
                returnValue = returnValue.Replace("[Freight2Tax2Code],", string.Empty);
                returnValue = returnValue.Replace("Freight2Tax2Code,", string.Empty);
            }
            #endregion
            #region For FreightNonGSTLCTAmount
            // Restores FreightNonGSTLCTAmount after the NonGSTLCTAmount region has already run.
            if (objQuoteEntry.FreightNonGSTLCTAmount != null)
            {
                returnValue = returnValue.Replace("[Freight2Non2GSTLCT2Amount]", "'" + objQuoteEntry.FreightNonGSTLCTAmount.Replace("'", string.Empty) + "'");
                returnValue = returnValue.Replace("Freight2Non2GSTLCT2Amount", "FreightNonGSTLCTAmount");
            }
            else
            {
                returnValue = returnValue.Replace("[Freight2Non2GSTLCT2Amount],", string.Empty);
                returnValue = returnValue.Replace("Freight2Non2GSTLCT2Amount,", string.Empty);
            }
            #endregion
            #region For FreightGSTAmount
            // Restores FreightGSTAmount after the GSTAmount region, which keeps the earlier
            // "GSTAmount," removal away from it.
            if (objQuoteEntry.FreightGSTAmount != null)
            {
                returnValue = returnValue.Replace("[Freight2GST2Amount]", "'" + objQuoteEntry.FreightGSTAmount.Replace("'", string.Empty) + "'");
                returnValue = returnValue.Replace("Freight2GST2Amount", "FreightGSTAmount");
            }
            else
            {
                returnValue = returnValue.Replace("[Freight2GST2Amount],", string.Empty);
                returnValue = returnValue.Replace("Freight2GST2Amount,", string.Empty);
            }
            #endregion
            #region For FreightLCTAmount
            // Fills [FreightLCT2Amount] and restores FreightLCTAmount, after the LCT1Amount
            // handling has already run.
            if (objQuoteEntry.FreightLCTAmount != null)
            {
                returnValue = returnValue.Replace("[FreightLCT2Amount]", "'" + objQuoteEntry.FreightLCTAmount.Replace("'", string.Empty) + "'");
                returnValue = returnValue.Replace("FreightLCT2Amount", "FreightLCTAmount");
            }
            else
            {
                returnValue = returnValue.Replace("[FreightLCT2Amount],", string.Empty);
                returnValue = returnValue.Replace("FreightLCT2Amount,", string.Empty);
            }
            #endregion
            #region For CurrencyCode
            // Only the non-Premier19 template holds CurrencyCode. On the Premier19 template both
            // branches find nothing to replace.
            if (objQuoteEntry.CurrencyCode != null)
            {
                returnValue = returnValue.Replace("[CurrencyCode]", "'" + objQuoteEntry.CurrencyCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("CurrencyCode,", string.Empty);
                returnValue = returnValue.Replace("[CurrencyCode],", string.Empty);
            }
            #endregion
            #region For ExchangeRate
            // ExchangeRate is also found only in the non-Premier19 template; a rate of "1.25"
            // becomes '1.25'.
            if (objQuoteEntry.ExchangeRate != null)
            {
                returnValue = returnValue.Replace("[ExchangeRate]", "'" + objQuoteEntry.ExchangeRate.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("ExchangeRate,", string.Empty);
                returnValue = returnValue.Replace("[ExchangeRate],", string.Empty);
            }
            #endregion
            #region For PaymentlsDue
            // Reads the PaymentlsDue property (lowercase l) but searches for the token
            // [PaymentIsDue] (capital I). The null branch removes "PaymentIsDue," and
            // "[PaymentIsDue],", both followed in the template by a space before the next name.
            if (objQuoteEntry.PaymentlsDue != null)
            {
                returnValue = returnValue.Replace("[PaymentIsDue]", "'" + objQuoteEntry.PaymentlsDue.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("PaymentIsDue,", string.Empty);
                returnValue = returnValue.Replace("[PaymentIsDue],", string.Empty);
            }
            #endregion
            #region For DiscountDays
            // "DiscountDays," does not clash with the Discount column, which is still spelled
            // Disc3ount or already handled by this point.
            if (objQuoteEntry.DiscountDays != null)
            {
                returnValue = returnValue.Replace("[DiscountDays]", "'" + objQuoteEntry.DiscountDays.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("DiscountDays,", string.Empty);
                returnValue = returnValue.Replace("[DiscountDays],", string.Empty);
            }
            #endregion
            #region For BalanceDueDays
            // BalanceDueDays substitution.
            if (objQuoteEntry.BalanceDueDays != null)
            {
                returnValue = returnValue.Replace("[BalanceDueDays]", "'" + objQuoteEntry.BalanceDueDays.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("BalanceDueDays,", string.Empty);
                returnValue = returnValue.Replace("[BalanceDueDays],", string.Empty);
            }
            #endregion
            #region For PercentDiscount
            // PercentDiscount substitution. Its removal, "PercentDiscount,", is the longer name,
            // so it cannot affect the Discount column.
            if (objQuoteEntry.PercentDiscount != null)
            {
                returnValue = returnValue.Replace("[PercentDiscount]", "'" + objQuoteEntry.PercentDiscount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("PercentDiscount,", string.Empty);
                returnValue = returnValue.Replace("[PercentDiscount],", string.Empty);
            }
            #endregion
            #region For PercentMonthlyCharge
            // PercentMonthlyCharge substitution.
            if (objQuoteEntry.PercentMonthlyCharge != null)
            {
                returnValue = returnValue.Replace("[PercentMonthlyCharge]", "'" + objQuoteEntry.PercentMonthlyCharge.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("PercentMonthlyCharge,", string.Empty);
                returnValue = returnValue.Replace("[PercentMonthlyCharge],", string.Empty);
            }
            #endregion
            #region For AmountPaid
            // AmountPaid substitution. Reconciliation may have set it to "", which sends ''.
            if (objQuoteEntry.AmountPaid != null)
            {
                returnValue = returnValue.Replace("[AmountPaid]", "'" + objQuoteEntry.AmountPaid.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("AmountPaid,", string.Empty);
                returnValue = returnValue.Replace("[AmountPaid],", string.Empty);
            }
            #endregion
            #region For PaymentMethod
            // PaymentMethod substitution.
            if (objQuoteEntry.PaymentMethod != null)
            {
                returnValue = returnValue.Replace("[PaymentMethod]", "'" + objQuoteEntry.PaymentMethod.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("PaymentMethod,", string.Empty);
                returnValue = returnValue.Replace("[PaymentMethod],", string.Empty);
            }
            #endregion
            #region For PaymentNotes
            // PaymentNotes substitution. Any ' in free text is dropped.
            if (objQuoteEntry.PaymentNotes != null)
            {
                returnValue = returnValue.Replace("[PaymentNotes]", "'" + objQuoteEntry.PaymentNotes.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("PaymentNotes,", string.Empty);
                returnValue = returnValue.Replace("[PaymentNotes],", string.Empty);
            }
            #endregion
            #region For CardNumber
            // CardNumber substitution. The number is written directly into the statement text
            // between quotes.
            if (objQuoteEntry.CardNumber != null)
            {
                returnValue = returnValue.Replace("[CardNumber]", "'" + objQuoteEntry.CardNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("CardNumber,", string.Empty);
                returnValue = returnValue.Replace("[CardNumber],", string.Empty);
            }
            #endregion
            #region For ExpiryDate
            // ExpiryDate substitution.
            if (objQuoteEntry.ExpiryDate != null)
            {
                returnValue = returnValue.Replace("[ExpiryDate]", "'" + objQuoteEntry.ExpiryDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("ExpiryDate,", string.Empty);
                returnValue = returnValue.Replace("[ExpiryDate],", string.Empty);
            }
            #endregion
            #region For AuthorisationCode
            // AuthorisationCode substitution.
            if (objQuoteEntry.AuthorisationCode != null)
            {
                returnValue = returnValue.Replace("[AuthorisationCode]", "'" + objQuoteEntry.AuthorisationCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("AuthorisationCode,", string.Empty);
                returnValue = returnValue.Replace("[AuthorisationCode],", string.Empty);
            }
            #endregion
            #region For DrawerBSB
            // DrawerBSB substitution.
            if (objQuoteEntry.DrawerBSB != null)
            {
                returnValue = returnValue.Replace("[DrawerBSB]", "'" + objQuoteEntry.DrawerBSB.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("DrawerBSB,", string.Empty);
                returnValue = returnValue.Replace("[DrawerBSB],", string.Empty);
            }
            #endregion
            #region For DrawerAccountNumber
            // DrawerAccountNumber substitution.
            if (objQuoteEntry.DrawerAccountNumber != null)
            {
                returnValue = returnValue.Replace("[DrawerAccountNumber]", "'" + objQuoteEntry.DrawerAccountNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("DrawerAccountNumber,", string.Empty);
                returnValue = returnValue.Replace("[DrawerAccountNumber],", string.Empty);
            }
            #endregion
            #region For DrawerAccountName
            // DrawerAccountName substitution.
            if (objQuoteEntry.DrawerAccountName != null)
            {
                returnValue = returnValue.Replace("[DrawerAccountName]", "'" + objQuoteEntry.DrawerAccountName.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("DrawerAccountName,", string.Empty);
                returnValue = returnValue.Replace("[DrawerAccountName],", string.Empty);
            }
            #endregion
            #region For DrawerChequeNumber
            // DrawerChequeNumber substitution.
            if (objQuoteEntry.DrawerChequeNumber != null)
            {
                returnValue = returnValue.Replace("[DrawerChequeNumber]", "'" + objQuoteEntry.DrawerChequeNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("DrawerChequeNumber,", string.Empty);
                returnValue = returnValue.Replace("[DrawerChequeNumber],", string.Empty);
            }
            #endregion
            #region For Category
            // Category substitution.
            if (objQuoteEntry.Category != null)
            {
                returnValue = returnValue.Replace("[Category]", "'" + objQuoteEntry.Category.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("Category,", string.Empty);
                returnValue = returnValue.Replace("[Category],", string.Empty);
            }
            #endregion
            #region For Location
            // Location is found only in the non-Premier19 template.
            if (objQuoteEntry.Location != null)
            {
                returnValue = returnValue.Replace("[Location]", "'" + objQuoteEntry.Location.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("Location,", string.Empty);
                returnValue = returnValue.Replace("[Location],", string.Empty);
            }
            #endregion
            #region For  CardID
            // CardID substitution. "CardID," does not occur inside "RecordID,", because "rdID"
            // differs from "CardID".
            if (objQuoteEntry.CardID != null)
            {
                returnValue = returnValue.Replace("[CardID]", "'" + objQuoteEntry.CardID.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("CardID,", string.Empty);
                returnValue = returnValue.Replace("[CardID],", string.Empty);
            }
            #endregion
            #region For QuoteEntry.RecordID
            // RecordID is the last field token. The ",SaleStatus" and ",'Q'" after it supply the
            // commas its removal relies on.
            if (objQuoteEntry.RecordID != null)
            {
                returnValue = returnValue.Replace("[RecordID]", "'" + objQuoteEntry.RecordID.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("RecordID,", string.Empty);
                returnValue = returnValue.Replace("[RecordID],", string.Empty);
            }
            #endregion
            // Any token whose field had a value is now quoted text. In the multi-item path the
            // caller appends item tuples and the closing parenthesis to this result.
            return returnValue;
        }
        /// <summary>
        /// Fills one item value tuple the way GetMYOBQuoteQuery fills the header, but this template
        /// has no column list, so a null field removes only "[Name],". The tokens use the plain
        /// property names, such as [Discount] and [FreightTaxCode], because no column-name
        /// rewriting happens here and the brackets already keep each match exact. For example,
        /// "[Discount]" does not occur in "[PercentDiscount]". ExportToMYOB reconciles nulls with
        /// the header before calling this.
        /// </summary>
        public string GetMYOBItemQuoteQuery(string strQuery, QuoteMultipleItemAdd objQuoteEntry)
        {
            // Works on a new string, so the template passed in by the caller is unchanged and can
            // be reused for the next item.
            string returnValue = strQuery;
            strQuery = null;
            #region For CoLastName
            // Example: item CoLastName "X'Y" becomes "'XY'" in place of [CoLastName].
            if (objQuoteEntry.CoLastName != null)
            {
                returnValue = returnValue.Replace("[CoLastName]", "'" + objQuoteEntry.CoLastName.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Only the token is removed. Example: "([CoLastName],[AddressLine1]," becomes
                // "([AddressLine1],".
                returnValue = returnValue.Replace("[CoLastName],", string.Empty);
            }
            #endregion
            #region For AddressLine1
            if (objQuoteEntry.AddressLine1 != null)
            {
                // AddressLine1 for the item tuple. After reconciliation it is non-null whenever
                // the header's is.
                returnValue = returnValue.Replace("[AddressLine1]", "'" + objQuoteEntry.AddressLine1.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[AddressLine1],", string.Empty);
            }
            #endregion
            #region For AddressLine2
            if (objQuoteEntry.AddressLine2 != null)
            {
                returnValue = returnValue.Replace("[AddressLine2]", "'" + objQuoteEntry.AddressLine2.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[AddressLine2],", string.Empty);
            }
            #endregion
            #region For AddressLine3
            if (objQuoteEntry.AddressLine3 != null)
            {
                returnValue = returnValue.Replace("[AddressLine3]", "'" + objQuoteEntry.AddressLine3.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[AddressLine3],", string.Empty);
            }
            #endregion
            #region For AddressLine4
            if (objQuoteEntry.AddressLine4 != null)
            {
                returnValue = returnValue.Replace("[AddressLine4]", "'" + objQuoteEntry.AddressLine4.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[AddressLine4],", string.Empty);
            }
            #endregion
            #region For Inclusive
            if (objQuoteEntry.Inclusive != null)
            {
                returnValue = returnValue.Replace("[Inclusive]", "'" + objQuoteEntry.Inclusive.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[Inclusive],", string.Empty);
            }
            #endregion
            #region For InvoiceNumber
            if (objQuoteEntry.InvoiceNumber != null)
            {
                // InvoiceNumber for the item tuple, often copied from the header during
                // reconciliation.
                returnValue = returnValue.Replace("[InvoiceNumber]", "'" + objQuoteEntry.InvoiceNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[InvoiceNumber],", string.Empty);
            }
            #endregion
            #region For SaleDate
            if (objQuoteEntry.SaleDate != null)
            {
                returnValue = returnValue.Replace("[SaleDate]", "'" + objQuoteEntry.SaleDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[SaleDate],", string.Empty);
            }
            #endregion
            #region For CustomersNumber
            if (objQuoteEntry.CustomersNumber != null)
            {
                returnValue = returnValue.Replace("[CustomersNumber]", "'" + objQuoteEntry.CustomersNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[CustomersNumber],", string.Empty);
            }
            #endregion
            #region For ShipVia
            if (objQuoteEntry.ShipVia != null)
            {
                returnValue = returnValue.Replace("[ShipVia]", "'" + objQuoteEntry.ShipVia.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[ShipVia],", string.Empty);
            }
            #endregion
            #region For ItemNumber
            if (objQuoteEntry.ItemNumber != null)
            {
                // ItemNumber for the item tuple.
                returnValue = returnValue.Replace("[ItemNumber]", "'" + objQuoteEntry.ItemNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[ItemNumber],", string.Empty);
            }
            #endregion
            #region For DeliveryStatus
            if (objQuoteEntry.DeliveryStatus != null)
            {
                returnValue = returnValue.Replace("[DeliveryStatus]", "'" + objQuoteEntry.DeliveryStatus.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[DeliveryStatus],", string.Empty);
            }
            #endregion
            #region For Quantity
            if (objQuoteEntry.Quantity != null)
            {
                // Quantity for the item tuple. A line with no quantity of its own was set to ""
                // during reconciliation, so it is sent as ''.
                returnValue = returnValue.Replace("[Quantity]", "'" + objQuoteEntry.Quantity.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[Quantity],", string.Empty);
            }
            #endregion
            #region For Description
            if (objQuoteEntry.Description != null)
            {
                // Description for the item tuple.
                returnValue = returnValue.Replace("[Description]", "'" + objQuoteEntry.Description.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[Description],", string.Empty);
            }
            #endregion
            #region For ExTaxPrice
            if (objQuoteEntry.ExTaxPrice != null)
            {
                returnValue = returnValue.Replace("[ExTaxPrice]", "'" + objQuoteEntry.ExTaxPrice.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[ExTaxPrice],", string.Empty);
            }
            #endregion
            #region For IncTaxPrice
            if (objQuoteEntry.IncTaxPrice != null)
            {
                returnValue = returnValue.Replace("[IncTaxPrice]", "'" + objQuoteEntry.IncTaxPrice.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[IncTaxPrice],", string.Empty);
            }
            #endregion
            #region For QuoteEntry.Discount
            if (objQuoteEntry.Discount != null)
            {
                // Uses the plain [Discount] token. A bracketed search cannot touch
                // [PercentDiscount] or [DiscountDays], so no renamed spelling is needed here.
                returnValue = returnValue.Replace("[Discount]", "'" + objQuoteEntry.Discount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[Discount],", string.Empty);
            }
            #endregion
            #region For ExTaxTotal
            if (objQuoteEntry.ExTaxTotal != null)
            {
                returnValue = returnValue.Replace("[ExTaxTotal]", "'" + objQuoteEntry.ExTaxTotal.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[ExTaxTotal],", string.Empty);
            }
            #endregion
            #region For IncTaxTotal
            if (objQuoteEntry.IncTaxTotal != null)
            {
                returnValue = returnValue.Replace("[IncTaxTotal]", "'" + objQuoteEntry.IncTaxTotal.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[IncTaxTotal],", string.Empty);
            }
            #endregion
            #region For Comment
            if (objQuoteEntry.Comment != null)
            {
                returnValue = returnValue.Replace("[Comment]", "'" + objQuoteEntry.Comment.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[Comment],", string.Empty);
            }
            #endregion
            #region For Memo
            if (objQuoteEntry.Memo != null)
            {
                returnValue = returnValue.Replace("[Memo]", "'" + objQuoteEntry.Memo.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[Memo],", string.Empty);
            }
            #endregion
            #region For SalespersonLastName
            if (objQuoteEntry.SalespersonLastName != null)
            {
                returnValue = returnValue.Replace("[SalespersonLastName]", "'" + objQuoteEntry.SalespersonLastName.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[SalespersonLastName],", string.Empty);
            }
            #endregion
            #region For SalespersonFirstName
            if (objQuoteEntry.SalespersonFirstName != null)
            {
                returnValue = returnValue.Replace("[SalespersonFirstName]", "'" + objQuoteEntry.SalespersonFirstName.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[SalespersonFirstName],", string.Empty);
            }
            #endregion
            #region For ShippingDate
            if (objQuoteEntry.ShippingDate != null)
            {
                returnValue = returnValue.Replace("[ShippingDate]", "'" + objQuoteEntry.ShippingDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[ShippingDate],", string.Empty);
            }
            #endregion
            #region For TaxCode
            if (objQuoteEntry.TaxCode != null)
            {
                returnValue = returnValue.Replace("[TaxCode]", "'" + objQuoteEntry.TaxCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[TaxCode],", string.Empty);
            }
            #endregion
            #region For NonGSTLCTAmount
            if (objQuoteEntry.NonGSTLCTAmount != null)
            {
                returnValue = returnValue.Replace("[NonGSTLCTAmount]", "'" + objQuoteEntry.NonGSTLCTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[NonGSTLCTAmount],", string.Empty);
            }
            #endregion
            #region For QuoteEntry.GSTAmount
            if (objQuoteEntry.GSTAmount != null)
            {
                returnValue = returnValue.Replace("[GSTAmount]", "'" + objQuoteEntry.GSTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[GSTAmount],", string.Empty);
            }
            #endregion
            #region For QuoteEntry.LCTAmount
            if (objQuoteEntry.LCTAmount != null)
            {
                // Plain [LCTAmount]. "[LCTAmount]" does not occur in "[NonGSTLCTAmount]" or
                // "[FreightLCTAmount]", because the opening bracket must come directly before LCT.
                returnValue = returnValue.Replace("[LCTAmount]", "'" + objQuoteEntry.LCTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[LCTAmount],", string.Empty);
            }
            #endregion
            #region For FreightExTaxAmount
            if (objQuoteEntry.FreightExTaxAmount != null)
            {
                returnValue = returnValue.Replace("[FreightExTaxAmount]", "'" + objQuoteEntry.FreightExTaxAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[FreightExTaxAmount],", string.Empty);
            }
            #endregion
            #region For FreightIncTaxAmount
            if (objQuoteEntry.FreightIncTaxAmount != null)
            {
                returnValue = returnValue.Replace("[FreightIncTaxAmount]", "'" + objQuoteEntry.FreightIncTaxAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[FreightIncTaxAmount],", string.Empty);
            }
            #endregion
            #region For FreightTaxCode
            if (objQuoteEntry.FreightTaxCode != null)
            {
                // Plain [FreightTaxCode]. The bracket keeps this apart from [TaxCode], filled
                // earlier.
                returnValue = returnValue.Replace("[FreightTaxCode]", "'" + objQuoteEntry.FreightTaxCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[FreightTaxCode],", string.Empty);
            }
            #endregion
            #region For FreightNonGSTLCTAmount
            if (objQuoteEntry.FreightNonGSTLCTAmount != null)
            {
                returnValue = returnValue.Replace("[FreightNonGSTLCTAmount]", "'" + objQuoteEntry.FreightNonGSTLCTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[FreightNonGSTLCTAmount],", string.Empty);
            }
            #endregion
            #region For FreightGSTAmount
            if (objQuoteEntry.FreightGSTAmount != null)
            {
                returnValue = returnValue.Replace("[FreightGSTAmount]", "'" + objQuoteEntry.FreightGSTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[FreightGSTAmount],", string.Empty);
            }
            #endregion
            #region For FreightLCTAmount
            if (objQuoteEntry.FreightLCTAmount != null)
            {
                returnValue = returnValue.Replace("[FreightLCTAmount]", "'" + objQuoteEntry.FreightLCTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[FreightLCTAmount],", string.Empty);
            }
            #endregion
            #region For CurrencyCode
            // [CurrencyCode] exists only in the non-Premier19 item template; on the Premier19 one,
            // both branches do nothing.
            if (objQuoteEntry.CurrencyCode != null)
            {
                returnValue = returnValue.Replace("[CurrencyCode]", "'" + objQuoteEntry.CurrencyCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[CurrencyCode],", string.Empty);
            }
            #endregion
            #region For ExchangeRate
            if (objQuoteEntry.ExchangeRate != null)
            {
                returnValue = returnValue.Replace("[ExchangeRate]", "'" + objQuoteEntry.ExchangeRate.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[ExchangeRate],", string.Empty);
            }
            #endregion
            #region For PaymentlsDue
            if (objQuoteEntry.PaymentlsDue != null)
            {
                // Fills [PaymentIsDue] (capital I) from the PaymentlsDue property (lowercase l),
                // as the header builder does.
                returnValue = returnValue.Replace("[PaymentIsDue]", "'" + objQuoteEntry.PaymentlsDue.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[PaymentIsDue],", string.Empty);
            }
            #endregion
            #region For DiscountDays
            if (objQuoteEntry.DiscountDays != null)
            {
                returnValue = returnValue.Replace("[DiscountDays]", "'" + objQuoteEntry.DiscountDays.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[DiscountDays],", string.Empty);
            }
            #endregion
            #region For BalanceDueDays
            if (objQuoteEntry.BalanceDueDays != null)
            {
                returnValue = returnValue.Replace("[BalanceDueDays]", "'" + objQuoteEntry.BalanceDueDays.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[BalanceDueDays],", string.Empty);
            }
            #endregion
            #region For PercentDiscount
            if (objQuoteEntry.PercentDiscount != null)
            {
                returnValue = returnValue.Replace("[PercentDiscount]", "'" + objQuoteEntry.PercentDiscount.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[PercentDiscount],", string.Empty);
            }
            #endregion
            #region For PercentMonthlyCharge
            if (objQuoteEntry.PercentMonthlyCharge != null)
            {
                returnValue = returnValue.Replace("[PercentMonthlyCharge]", "'" + objQuoteEntry.PercentMonthlyCharge.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[PercentMonthlyCharge],", string.Empty);
            }
            #endregion
            #region For AmountPaid
            if (objQuoteEntry.AmountPaid != null)
            {
                returnValue = returnValue.Replace("[AmountPaid]", "'" + objQuoteEntry.AmountPaid.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[AmountPaid],", string.Empty);
            }
            #endregion
            #region For PaymentMethod
            if (objQuoteEntry.PaymentMethod != null)
            {
                returnValue = returnValue.Replace("[PaymentMethod]", "'" + objQuoteEntry.PaymentMethod.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[PaymentMethod],", string.Empty);
            }
            #endregion
            #region For PaymentNotes
            if (objQuoteEntry.PaymentNotes != null)
            {
                returnValue = returnValue.Replace("[PaymentNotes]", "'" + objQuoteEntry.PaymentNotes.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[PaymentNotes],", string.Empty);
            }
            #endregion
            #region For CardNumber
            if (objQuoteEntry.CardNumber != null)
            {
                // CardNumber for the item tuple.
                returnValue = returnValue.Replace("[CardNumber]", "'" + objQuoteEntry.CardNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[CardNumber],", string.Empty);
            }
            #endregion
            #region For ExpiryDate
            if (objQuoteEntry.ExpiryDate != null)
            {
                returnValue = returnValue.Replace("[ExpiryDate]", "'" + objQuoteEntry.ExpiryDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[ExpiryDate],", string.Empty);
            }
            #endregion
            #region For AuthorisationCode
            if (objQuoteEntry.AuthorisationCode != null)
            {
                returnValue = returnValue.Replace("[AuthorisationCode]", "'" + objQuoteEntry.AuthorisationCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[AuthorisationCode],", string.Empty);
            }
            #endregion
            #region For DrawerBSB
            if (objQuoteEntry.DrawerBSB != null)
            {
                returnValue = returnValue.Replace("[DrawerBSB]", "'" + objQuoteEntry.DrawerBSB.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[DrawerBSB],", string.Empty);
            }
            #endregion
            #region For  DrawerAccountNumber
            if (objQuoteEntry.DrawerAccountNumber != null)
            {
                returnValue = returnValue.Replace("[DrawerAccountNumber]", "'" + objQuoteEntry.DrawerAccountNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[DrawerAccountNumber],", string.Empty);
            }
            #endregion
            #region For DrawerAccountName
            if (objQuoteEntry.DrawerAccountName != null)
            {
                returnValue = returnValue.Replace("[DrawerAccountName]", "'" + objQuoteEntry.DrawerAccountName.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[DrawerAccountName],", string.Empty);
            }
            #endregion
            #region For DrawerChequeNumber
            if (objQuoteEntry.DrawerChequeNumber != null)
            {
                returnValue = returnValue.Replace("[DrawerChequeNumber]", "'" + objQuoteEntry.DrawerChequeNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[DrawerChequeNumber],", string.Empty);
            }
            #endregion
            #region For Category
            if (objQuoteEntry.Category != null)
            {
                returnValue = returnValue.Replace("[Category]", "'" + objQuoteEntry.Category.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[Category],", string.Empty);
            }
            #endregion
            #region For Location
            if (objQuoteEntry.Location != null)
            {
                // [Location] exists only in the non-Premier19 item template.
                returnValue = returnValue.Replace("[Location]", "'" + objQuoteEntry.Location.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[Location],", string.Empty);
            }
            #endregion
            #region For  CardID
            if (objQuoteEntry.CardID != null)
            {
                returnValue = returnValue.Replace("[CardID]", "'" + objQuoteEntry.CardID.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[CardID],", string.Empty);
            }
            #endregion
            #region For RecordID
            if (objQuoteEntry.RecordID != null)
            {
                // RecordID is the last token. The ",'Q'" after it gives the removal its comma.
                returnValue = returnValue.Replace("[RecordID]", "'" + objQuoteEntry.RecordID.Replace("'", string.Empty) + "'");
            }
            else
            {
                returnValue = returnValue.Replace("[RecordID],", string.Empty);
            }
            #endregion
            // Returns one parenthesised tuple. The caller joins it to the header with a comma.
            return returnValue;
        }
    }
}

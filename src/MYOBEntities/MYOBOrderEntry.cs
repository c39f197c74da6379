/*
 * Builds and runs an INSERT into the IMPORT_ITEM_SALES table from one sales order whose fields are
 * all held as strings, optionally followed by extra line items held in OrderMultipleItems. A
 * caller fills the properties and items, then calls ExportToMYOB. That method reads the company
 * file name through GetConnectionValueFromReg to choose between two column templates, makes the
 * header and each item agree on which fields are null, and fills the templates' bracketed
 * placeholders through GetMYOBOrderQuery and GetMYOBItemOrderQuery. A null field is never sent as
 * NULL: its column and placeholder are cut from the statement, while a non-null field becomes a
 * quoted literal with its single quotes removed. The finished text goes to MYOBConnection, and the
 * returned string decides the boolean result and is appended to the caller's status message.
 */
using System;
using BriveVel;
using System.Data;
using Microsoft.Win32;
using System.Windows.Forms;

namespace MYOBEntities
{
    /// <summary>
    /// Every field is a string, so numbers, dates and flags reach the statement exactly as the
    /// caller formatted them; nothing here parses them or checks a range. Null and string.Empty
    /// have different effects: null removes the column from the INSERT, while string.Empty stays in
    /// and is written as ''. ExportToMYOB works on the entry passed to it rather than on the
    /// instance it is called on.
    /// </summary>
    public class MYOBOrderEntry
    {
        /// <summary>
        /// Backing fields start as null, which GetMYOBOrderQuery reads as "not supplied" and
        /// answers by dropping the matching column name and placeholder. Each property below reads
        /// and writes its own field with no conversion or validation, so a value set here reaches
        /// the query builders unchanged.
        /// </summary>
        private string m_CoLastName, m_FirstName, m_AddressLine1, m_AddressLine2, m_AddressLine3, m_AddressLine4;
        private string m_Phone1, m_Phone2, m_Phone3, m_Fax, m_Email, m_Inclusive, m_InvoiceNumber, m_SaleDate;
        private string m_CustomersNumber, m_ShipVia, m_ItemNumber, m_DeliveryStatus, m_Quantity, m_Description;
        private string m_ExTaxPrice, m_IncTaxPrice, m_Discount, m_ExTaxTotal, m_IncTaxTotal, m_Comment, m_Memo, m_SalespersonLastName;
        private string m_SalespersonFirstName, m_ShippingDate, m_TaxCode, m_NonGSTLCTAmount, m_GSTAmount, m_LCTAmount;
        private string m_FreightExTaxAmount, m_FreightIncTaxAmount, m_FreightTaxCode, m_FreightNonGSTLCTAmount, m_FreightGSTAmount, m_FreightLCTAmount;
        private string m_CurrencyCode, m_ExchangeRate, m_PaymentlsDue, m_DiscountDays, m_BalanceDueDays, m_PercentDiscount, m_PercentMonthlyCharge;
        private string m_AmountPaid, m_PaymentMethod, m_PaymentNotes, m_CardNumber, m_ExpiryDate, m_AuthorisationCode, m_DrawerBSB;
        private string m_DrawerAccountNumber, m_DrawerAccountName, m_DrawerChequeNumber, m_Category, m_Location, m_CardID, m_RecordID;
        /// <summary>
        /// Starts as an empty collection, so a new entry takes the single-row path in ExportToMYOB
        /// until items are added. ExportToMYOB reads this field directly and writes reconciled
        /// values into the item objects it holds, so those caller-owned items are changed by an
        /// export.
        /// </summary>
        private System.Collections.ObjectModel.Collection<OrderMultipleItemAdd> m_OrderMultipleItemAdd = new System.Collections.ObjectModel.Collection<OrderMultipleItemAdd>();
        /// <summary>
        /// Written as the first column of every template. In a multi-item export, when only one of
        /// header and item has a value, that value is copied to the other side, so the header can
        /// take its company name from an item.
        /// </summary>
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

        /// <summary>
        /// In a multi-item export this is reconciled with each item's FirstName by copying
        /// whichever side is non-null onto the side that is null.
        /// </summary>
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
        /// <summary>
        /// Sent as the AddressLine1 column. A null value removes both the column name and the
        /// [AddressLine1] placeholder; an empty string keeps the column and sends ''. The other
        /// three address lines follow the same rule and the same copy-across reconciliation with
        /// items.
        /// </summary>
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
        /// <summary>
        /// When the header's own value is null, it takes the value of the first item, in loop
        /// order, that has one. Later items with a null value then receive that copied value.
        /// </summary>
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
        /// <summary>
        /// Like the other address lines, only null drops the column; whitespace or an empty string
        /// is kept and sent as a quoted literal.
        /// </summary>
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
        /// <summary>
        /// Last of the four address columns. Its reconciliation touches only this field, so the
        /// order of the four address blocks in the item loop does not change their results.
        /// </summary>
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
        /// <summary>
        /// Sent with its single quotes removed and no other check of its content, so whatever text
        /// the caller stores here is what the Inclusive column receives.
        /// </summary>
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
        /// <summary>
        /// Besides filling [InvoiceNumber], this value labels the failure message built by
        /// ExportToMYOB. Only a value equal to string.Empty switches that message to the
        /// row-number-only form. With items present, a null header number is filled from the first
        /// item that has one.
        /// </summary>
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
        /// <summary>
        /// A plain string: no date parsing or formatting happens in this class, so the text given
        /// here, minus any single quotes, is what the SaleDate column carries.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items in the same way as the address lines; a null on both
        /// sides drops the CustomersNumber column from every tuple.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled. If the header and an item both hold different non-null values,
        /// neither is changed, and each tuple keeps its own value.
        /// </summary>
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
        /// <summary>
        /// Written into the header's own VALUES tuple, so the header is itself one sale line. Extra
        /// items add further tuples after it rather than replacing it.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items; a null value on every row drops the DeliveryStatus
        /// column from the statement.
        /// </summary>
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
        /// <summary>
        /// Reconciled by blank fill rather than by copying: when only one side is null, that side
        /// becomes string.Empty. The column then stays in the statement and the row that had no
        /// value sends '', so the header's quantity is never copied onto an item.
        /// </summary>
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
        /// <summary>
        /// Sent as a quoted literal with every single quote removed; for example, the text can't
        /// becomes cant.
        /// </summary>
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
        /// <summary>
        /// Blank-fill reconciled with items, so an item that has no price gets '' rather than
        /// inheriting the header's price.
        /// </summary>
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
        /// <summary>
        /// Blank-fill reconciled in the same way as ExTaxPrice.
        /// </summary>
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
        /// <summary>
        /// In the header templates this value fills the [Disc3ount] token rather than [Discount],
        /// and that column name is then renamed to Discount. Item tuples use the plain [Discount]
        /// placeholder. Blank-fill reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Blank-fill reconciled, so the header's total is never copied onto an item that lacks
        /// one.
        /// </summary>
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
        /// <summary>
        /// Blank-fill reconciled in the same way as ExTaxTotal.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled, so a header comment is written into every later item that has
        /// none, and a header with none takes the first item's comment.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items in the same way as Comment.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items; the first and last names are reconciled independently
        /// of each other.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items, independently of SalespersonLastName.
        /// </summary>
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
        /// <summary>
        /// Stored and sent as plain text with no date handling, like SaleDate; copy-across
        /// reconciled with items.
        /// </summary>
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
        /// <summary>
        /// When null, its column name is removed by matching the text "TaxCode,". The header
        /// templates write the freight tax code under a different token, so this removal cannot
        /// also cut into that column's name.
        /// </summary>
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
        /// <summary>
        /// Blank-fill reconciled with items. Its column name is a suffix of the freight equivalent,
        /// which is why the header templates spell the freight column with a different token.
        /// </summary>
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
        /// <summary>
        /// Handled in GetMYOBOrderQuery before the freight GST column name is restored from its
        /// token, so removing "GSTAmount," for a null value cannot also cut into FreightGSTAmount.
        /// Blank-fill reconciled.
        /// </summary>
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
        /// <summary>
        /// Filled through the LCT1Amount token in the header templates, because LCTAmount is a
        /// suffix of two other column names. Blank-fill reconciled.
        /// </summary>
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
        /// <summary>
        /// Filled through the Freight1Ex1Tax1Amount token in the header templates and plain
        /// [FreightExTaxAmount] in item tuples. Blank-fill reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Filled through the Freight2Inc2Tax2Amount token in the header templates; blank-fill
        /// reconciled.
        /// </summary>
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
        /// <summary>
        /// Filled through the Freight2Tax2Code token, keeping it apart from the plain TaxCode
        /// column during removal. Blank-fill reconciled.
        /// </summary>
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
        /// <summary>
        /// Filled through the Freight2Non2GSTLCT2Amount token in the header templates; blank-fill
        /// reconciled.
        /// </summary>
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
        /// <summary>
        /// Filled through the Freight2GST2Amount token; blank-fill reconciled.
        /// </summary>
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
        /// <summary>
        /// Filled through the FreightLCT2Amount token in the header templates; blank-fill
        /// reconciled.
        /// </summary>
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
        /// <summary>
        /// Appears only in the second pair of templates. When the registry file name selects the
        /// first template, the placeholder is absent, so the Replace calls for this field change
        /// nothing and the value is not sent.
        /// </summary>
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
        /// <summary>
        /// Like CurrencyCode, written only by the second pair of templates and ignored by the
        /// first.
        /// </summary>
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
        /// Fills the placeholder and column spelled PaymentIsDue in the templates, not the spelling
        /// of this property. Copy-across reconciled with items.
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
        /// <summary>
        /// Copy-across reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Blank-fill reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Blank-fill reconciled. Removing "PercentDiscount," for a null value leaves a separate
        /// Discount column intact, because that shorter name appears on its own elsewhere in the
        /// list.
        /// </summary>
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
        /// <summary>
        /// Blank-fill reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Blank-fill reconciled, so a payment amount on the header is never repeated onto items.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled, so a header payment method reaches every later item that has
        /// none.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items and sent as ordinary quoted text, with no masking or
        /// format check here.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items; plain text with no date handling.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items, like the other Drawer fields that follow.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Written only by the second pair of templates; the first template has no Location
        /// placeholder.
        /// </summary>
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
        /// <summary>
        /// Copy-across reconciled with items.
        /// </summary>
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
        /// <summary>
        /// Last substituted column in every template; it is followed only by the fixed SaleStatus
        /// value.
        /// </summary>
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
        /// The setter replaces the whole list. Assigning an empty collection sends the next export
        /// down the single-row path.
        /// </summary>
        public System.Collections.ObjectModel.Collection<OrderMultipleItemAdd> OrderMultipleItems
        {
            get
            {
                return m_OrderMultipleItemAdd;
            }
            set
            {
                m_OrderMultipleItemAdd = value;
            }
        }
        /// <summary>
        /// To Get Configuration Value From Registry
        /// </summary>
        /// <param name="exportType"></param>
        /// <returns></returns>
        public static string GetConnectionValueFromReg(string exportType)
        {
            // Stays string.Empty when the key is missing, the value name is absent, or any
            // exception is caught. Callers therefore get an empty string rather than an error, and
            // ExportToMYOB then takes its second template.
            string value = string.Empty;
            try
            {
                // The setting is read from the current user's hive, so it follows the logged-on
                // Windows user.
                Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.CurrentUser;
                // OpenSubKey opens the key read-only and returns null when it does not exist; that
                // case falls through to the empty default.
                Microsoft.Win32.RegistryKey rkf = rKey.OpenSubKey("SOFTWARE\\PririLor\\Connection");
                if (rkf != null)
                {
                    // The comparison uses == on strings, which is ordinal and case-sensitive, so
                    // the stored value name must match exportType exactly, including case.
                    // Registry value names are unique within a key, so at most one match is read.
                    foreach (string keyVal in rkf.GetValueNames())
                    {
                        if (keyVal == exportType)
                        {
                            // ToString turns any registry value type into text; for example, a
                            // DWORD value comes back as its decimal digits.
                            value = rkf.GetValue(exportType).ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message and stack trace go to the error log and the exception is swallowed,
                // so a failure here reaches callers only as the empty default.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            return value;
        }
        /// <summary>
        /// To Export Order Details to MYOB
        /// </summary>
        /// <param name="statusMessage"></param>
        /// <param name="rowcount"></param>
        /// <param name="objOrderEntry"></param>
        /// <returns></returns>
        public bool ExportToMYOB(ref string statusMessage, int rowcount, MYOBOrderEntry objOrderEntry)
        {
            // Stays empty only if neither branch below runs, which cannot happen because Count is
            // never negative.
            string strInsert = string.Empty;
            // With no extra items the order becomes a single VALUES tuple and no reconciliation is
            // needed, because one row cannot disagree with itself.
            if (objOrderEntry.m_OrderMultipleItemAdd.Count == 0)
            {
                // The file name is read from the registry on each export. If it is missing, the
                // empty string fails the Contains test and the second template is used.
                string filename = GetConnectionValueFromReg("MYOBCompanyFileName");
                // The first template omits CurrencyCode, ExchangeRate and Location from both the
                // column list and the values. The second template includes them.
                if ((filename.Contains("Premier19")))
                {
                    // Every substitutable column is followed by a comma because SaleStatus, with
                    // the literal 'O', always comes last. That is what lets GetMYOBOrderQuery drop
                    // a null field by deleting "Name," and "[Name],". The tokens Disc3ount,
                    // LCT1Amount and the Freight tokens stand for column names that are suffixes
                    // of other names and are renamed after substitution.
                    strInsert = GetMYOBOrderQuery("INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,CardID,RecordID,SaleStatus) VALUES([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[CardID],[RecordID],'O')", objOrderEntry);
                }
                else
                {
                    // Same shape as the first template, with CurrencyCode and ExchangeRate after
                    // the freight columns and Location before CardID.
                    strInsert = GetMYOBOrderQuery("INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,CurrencyCode,ExchangeRate,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,Location,CardID,RecordID,SaleStatus) VALUES([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[CurrencyCode],[ExchangeRate],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[Location],[CardID],[RecordID],'O')", objOrderEntry);

                }
            }
            else if (objOrderEntry.m_OrderMultipleItemAdd.Count > 0)
            {
                // One column list serves the header tuple and every item tuple, yet
                // GetMYOBOrderQuery drops a column when the header field is null while
                // GetMYOBItemOrderQuery drops only the item's value. Each pass therefore makes the
                // header and the current item agree on which fields are null. It does this either
                // by copying the non-null value across or, for amounts and similar fields, by
                // turning the null side into string.Empty. Header changes carry into later passes.
                for (int intCount = 0; intCount < objOrderEntry.OrderMultipleItems.Count; intCount++)
                {
                    // Copy-across step, run only when the values differ. Example: header null,
                    // item 0 holds "A", item 1 null. Pass 0 copies "A" into the header; pass 1
                    // sees a non-null header and a null item and copies "A" into item 1. When both
                    // hold different non-null values, nothing changes.
                    if (objOrderEntry.AddressLine1 != objOrderEntry.OrderMultipleItems[intCount].AddressLine1)
                    {
                        if (objOrderEntry.AddressLine1 == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].AddressLine1 != null)
                            {
                                objOrderEntry.AddressLine1 = objOrderEntry.OrderMultipleItems[intCount].AddressLine1;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].AddressLine1 == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].AddressLine1 = objOrderEntry.AddressLine1;
                        }
                    }
                    // Same copy-across rule for the second address line.
                    if (objOrderEntry.AddressLine2 != objOrderEntry.OrderMultipleItems[intCount].AddressLine2)
                    {
                        if (objOrderEntry.AddressLine2 == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].AddressLine2 != null)
                            {
                                objOrderEntry.AddressLine2 = objOrderEntry.OrderMultipleItems[intCount].AddressLine2;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].AddressLine2 == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].AddressLine2 = objOrderEntry.AddressLine2;
                        }
                    }
                    // Same copy-across rule for the third address line.
                    if (objOrderEntry.AddressLine3 != objOrderEntry.OrderMultipleItems[intCount].AddressLine3)
                    {
                        if (objOrderEntry.AddressLine3 == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].AddressLine3 != null)
                            {
                                objOrderEntry.AddressLine3 = objOrderEntry.OrderMultipleItems[intCount].AddressLine3;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].AddressLine3 == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].AddressLine3 = objOrderEntry.AddressLine3;
                        }
                    }
                    // Same copy-across rule for the fourth address line.
                    if (objOrderEntry.AddressLine4 != objOrderEntry.OrderMultipleItems[intCount].AddressLine4)
                    {
                        if (objOrderEntry.AddressLine4 == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].AddressLine4 != null)
                            {
                                objOrderEntry.AddressLine4 = objOrderEntry.OrderMultipleItems[intCount].AddressLine4;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].AddressLine4 == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].AddressLine4 = objOrderEntry.AddressLine4;
                        }
                    }
                    // Blank-fill step: the non-null side is left alone and the null side becomes
                    // string.Empty. Example: header AmountPaid "50" and item null gives item ''.
                    // Header null and item "20" gives the header '' in its own tuple, while the
                    // item keeps "20".
                    if (objOrderEntry.AmountPaid != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].AmountPaid == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].AmountPaid = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].AmountPaid != null)
                    {
                        objOrderEntry.AmountPaid = string.Empty;
                    }
                    // Copy-across rule; once the header holds a code, every later item without one
                    // receives it.
                    if (objOrderEntry.AuthorisationCode != objOrderEntry.OrderMultipleItems[intCount].AuthorisationCode)
                    {
                        if (objOrderEntry.AuthorisationCode == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].AuthorisationCode != null)
                            {
                                objOrderEntry.AuthorisationCode = objOrderEntry.OrderMultipleItems[intCount].AuthorisationCode;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].AuthorisationCode == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].AuthorisationCode = objOrderEntry.AuthorisationCode;
                        }
                    }
                    // Blank-fill rule, so day counts are never copied between rows.
                    if (objOrderEntry.BalanceDueDays != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].BalanceDueDays == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].BalanceDueDays = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].BalanceDueDays != null)
                    {
                        objOrderEntry.BalanceDueDays = string.Empty;
                    }
                    // Copy-across rule; a header without a CardID takes the first item's value,
                    // which then fills any later item that lacks one.
                    if (objOrderEntry.CardID != objOrderEntry.OrderMultipleItems[intCount].CardID)
                    {
                        if (objOrderEntry.CardID == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].CardID != null)
                            {
                                objOrderEntry.CardID = objOrderEntry.OrderMultipleItems[intCount].CardID;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].CardID == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].CardID = objOrderEntry.CardID;
                        }
                    }
                    // Copy-across rule for the card number.
                    if (objOrderEntry.CardNumber != objOrderEntry.OrderMultipleItems[intCount].CardNumber)
                    {
                        if (objOrderEntry.CardNumber == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].CardNumber != null)
                            {
                                objOrderEntry.CardNumber = objOrderEntry.OrderMultipleItems[intCount].CardNumber;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].CardNumber == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].CardNumber = objOrderEntry.CardNumber;
                        }
                    }
                    // Copy-across rule for Category.
                    if (objOrderEntry.Category != objOrderEntry.OrderMultipleItems[intCount].Category)
                    {
                        if (objOrderEntry.Category == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].Category != null)
                            {
                                objOrderEntry.Category = objOrderEntry.OrderMultipleItems[intCount].Category;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].Category == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].Category = objOrderEntry.Category;
                        }
                    }
                    // Copy-across rule for the company or last name, the first column of the
                    // statement.
                    if (objOrderEntry.CoLastName != objOrderEntry.OrderMultipleItems[intCount].CoLastName)
                    {
                        if (objOrderEntry.CoLastName == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].CoLastName != null)
                            {
                                objOrderEntry.CoLastName = objOrderEntry.OrderMultipleItems[intCount].CoLastName;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].CoLastName == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].CoLastName = objOrderEntry.CoLastName;
                        }
                    }
                    // Copy-across rule for Comment.
                    if (objOrderEntry.Comment != objOrderEntry.OrderMultipleItems[intCount].Comment)
                    {
                        if (objOrderEntry.Comment == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].Comment != null)
                            {
                                objOrderEntry.Comment = objOrderEntry.OrderMultipleItems[intCount].Comment;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].Comment == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].Comment = objOrderEntry.Comment;
                        }
                    }
                    // Copy-across rule for the customer's number.
                    if (objOrderEntry.CustomersNumber != objOrderEntry.OrderMultipleItems[intCount].CustomersNumber)
                    {
                        if (objOrderEntry.CustomersNumber == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].CustomersNumber != null)
                            {
                                objOrderEntry.CustomersNumber = objOrderEntry.OrderMultipleItems[intCount].CustomersNumber;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].CustomersNumber == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].CustomersNumber = objOrderEntry.CustomersNumber;
                        }
                    }
                    // Copy-across rule for DeliveryStatus.
                    if (objOrderEntry.DeliveryStatus != objOrderEntry.OrderMultipleItems[intCount].DeliveryStatus)
                    {
                        if (objOrderEntry.DeliveryStatus == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].DeliveryStatus != null)
                            {
                                objOrderEntry.DeliveryStatus = objOrderEntry.OrderMultipleItems[intCount].DeliveryStatus;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].DeliveryStatus == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].DeliveryStatus = objOrderEntry.DeliveryStatus;
                        }
                    }
                    // Copy-across rule; a header description can fill items that have none, and
                    // the reverse.
                    if (objOrderEntry.Description != objOrderEntry.OrderMultipleItems[intCount].Description)
                    {
                        if (objOrderEntry.Description == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].Description != null)
                            {
                                objOrderEntry.Description = objOrderEntry.OrderMultipleItems[intCount].Description;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].Description == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].Description = objOrderEntry.Description;
                        }
                    }
                    // Copy-across rule for DiscountDays.
                    if (objOrderEntry.DiscountDays != objOrderEntry.OrderMultipleItems[intCount].DiscountDays)
                    {
                        if (objOrderEntry.DiscountDays == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].DiscountDays != null)
                            {
                                objOrderEntry.DiscountDays = objOrderEntry.OrderMultipleItems[intCount].DiscountDays;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].DiscountDays == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].DiscountDays = objOrderEntry.DiscountDays;
                        }
                    }
                    // Blank-fill rule. The item's Discount later fills the plain [Discount]
                    // placeholder, while the header's fills the [Disc3ount] token.
                    if (objOrderEntry.Discount != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].Discount == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].Discount = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].Discount != null)
                    {
                        objOrderEntry.Discount = string.Empty;
                    }
                    if (objOrderEntry.DiscountDays != objOrderEntry.OrderMultipleItems[intCount].DiscountDays)
                    {
                        if (objOrderEntry.DiscountDays == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].DiscountDays != null)
                            {
                                objOrderEntry.DiscountDays = objOrderEntry.OrderMultipleItems[intCount].DiscountDays;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].DiscountDays == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].DiscountDays = objOrderEntry.DiscountDays;
                        }
                    }
                    // Copy-across rule for the drawer account name.
                    if (objOrderEntry.DrawerAccountName != objOrderEntry.OrderMultipleItems[intCount].DrawerAccountName)
                    {
                        if (objOrderEntry.DrawerAccountName == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].DrawerAccountName != null)
                            {
                                objOrderEntry.DrawerAccountName = objOrderEntry.OrderMultipleItems[intCount].DrawerAccountName;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].DrawerAccountName == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].DrawerAccountName = objOrderEntry.DrawerAccountName;
                        }
                    }
                    // Copy-across rule for the drawer account number.
                    if (objOrderEntry.DrawerAccountNumber != objOrderEntry.OrderMultipleItems[intCount].DrawerAccountNumber)
                    {
                        if (objOrderEntry.DrawerAccountNumber == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].DrawerAccountNumber != null)
                            {
                                objOrderEntry.DrawerAccountNumber = objOrderEntry.OrderMultipleItems[intCount].DrawerAccountNumber;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].DrawerAccountNumber == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].DrawerAccountNumber = objOrderEntry.DrawerAccountNumber;
                        }
                    }
                    // Copy-across rule for DrawerBSB.
                    if (objOrderEntry.DrawerBSB != objOrderEntry.OrderMultipleItems[intCount].DrawerBSB)
                    {
                        if (objOrderEntry.DrawerBSB == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].DrawerBSB != null)
                            {
                                objOrderEntry.DrawerBSB = objOrderEntry.OrderMultipleItems[intCount].DrawerBSB;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].DrawerBSB == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].DrawerBSB = objOrderEntry.DrawerBSB;
                        }
                    }
                    // Copy-across rule for the drawer cheque number.
                    if (objOrderEntry.DrawerChequeNumber != objOrderEntry.OrderMultipleItems[intCount].DrawerChequeNumber)
                    {
                        if (objOrderEntry.DrawerChequeNumber == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].DrawerChequeNumber != null)
                            {
                                objOrderEntry.DrawerChequeNumber = objOrderEntry.OrderMultipleItems[intCount].DrawerChequeNumber;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].DrawerChequeNumber == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].DrawerChequeNumber = objOrderEntry.DrawerChequeNumber;
                        }
                    }

                    // Copy-across rule for ExpiryDate.
                    if (objOrderEntry.ExpiryDate != objOrderEntry.OrderMultipleItems[intCount].ExpiryDate)
                    {
                        if (objOrderEntry.ExpiryDate == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].ExpiryDate != null)
                            {
                                objOrderEntry.ExpiryDate = objOrderEntry.OrderMultipleItems[intCount].ExpiryDate;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].ExpiryDate == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].ExpiryDate = objOrderEntry.ExpiryDate;
                        }
                    }

                    // Blank-fill rule, so prices stay specific to each row.
                    if (objOrderEntry.ExTaxPrice != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].ExTaxPrice == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].ExTaxPrice = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].ExTaxPrice != null)
                    {
                        objOrderEntry.ExTaxPrice = string.Empty;
                    }
                    // Blank-fill rule for the ex-tax total.
                    if (objOrderEntry.ExTaxTotal != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].ExTaxTotal == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].ExTaxTotal = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].ExTaxTotal != null)
                    {
                        objOrderEntry.ExTaxTotal = string.Empty;
                    }
                    // Copy-across rule applied to FirstName in the same way as the other name
                    // fields.
                    if (objOrderEntry.FirstName != objOrderEntry.OrderMultipleItems[intCount].FirstName)
                    {
                        if (objOrderEntry.FirstName == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].FirstName != null)
                            {
                                objOrderEntry.FirstName = objOrderEntry.OrderMultipleItems[intCount].FirstName;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].FirstName == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].FirstName = objOrderEntry.FirstName;
                        }
                    }
                    // Blank-fill rule for the freight ex-tax amount.
                    if (objOrderEntry.FreightExTaxAmount != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].FreightExTaxAmount == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].FreightExTaxAmount = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].FreightExTaxAmount != null)
                    {
                        objOrderEntry.FreightExTaxAmount = string.Empty;
                    }
                    // Blank-fill rule for the freight GST amount.
                    if (objOrderEntry.FreightGSTAmount != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].FreightGSTAmount == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].FreightGSTAmount = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].FreightGSTAmount != null)
                    {
                        objOrderEntry.FreightGSTAmount = string.Empty;
                    }
                    // Blank-fill rule for the freight inc-tax amount.
                    if (objOrderEntry.FreightIncTaxAmount != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].FreightIncTaxAmount == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].FreightIncTaxAmount = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].FreightIncTaxAmount != null)
                    {
                        objOrderEntry.FreightIncTaxAmount = string.Empty;
                    }
                    // Blank-fill rule for the freight LCT amount.
                    if (objOrderEntry.FreightLCTAmount != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].FreightLCTAmount == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].FreightLCTAmount = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].FreightLCTAmount != null)
                    {
                        objOrderEntry.FreightLCTAmount = string.Empty;
                    }
                    // Blank-fill rule for the freight non-GST/LCT amount.
                    if (objOrderEntry.FreightNonGSTLCTAmount != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].FreightNonGSTLCTAmount == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].FreightNonGSTLCTAmount = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].FreightNonGSTLCTAmount != null)
                    {
                        objOrderEntry.FreightNonGSTLCTAmount = string.Empty;
                    }
                    // Blank-fill rule; the freight tax code is treated like an amount here, not
                    // copied across.
                    if (objOrderEntry.FreightTaxCode != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].FreightTaxCode == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].FreightTaxCode = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].FreightTaxCode != null)
                    {
                        objOrderEntry.FreightTaxCode = string.Empty;
                    }
                    // Blank-fill rule for GSTAmount.
                    if (objOrderEntry.GSTAmount != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].GSTAmount == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].GSTAmount = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].GSTAmount != null)
                    {
                        objOrderEntry.GSTAmount = string.Empty;
                    }
                    // Copy-across rule for Inclusive.
                    if (objOrderEntry.Inclusive != objOrderEntry.OrderMultipleItems[intCount].Inclusive)
                    {
                        if (objOrderEntry.Inclusive == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].Inclusive != null)
                            {
                                objOrderEntry.Inclusive = objOrderEntry.OrderMultipleItems[intCount].Inclusive;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].Inclusive == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].Inclusive = objOrderEntry.Inclusive;
                        }
                    }
                    // Copy-across rule. A header without an invoice number takes the first item's
                    // number, which then also labels a failure message below.
                    if (objOrderEntry.InvoiceNumber != objOrderEntry.OrderMultipleItems[intCount].InvoiceNumber)
                    {
                        if (objOrderEntry.InvoiceNumber == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].InvoiceNumber != null)
                            {
                                objOrderEntry.InvoiceNumber = objOrderEntry.OrderMultipleItems[intCount].InvoiceNumber;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].InvoiceNumber == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].InvoiceNumber = objOrderEntry.InvoiceNumber;
                        }
                    }
                    // Copy-across rule; an item without its own item number receives the header's.
                    if (objOrderEntry.ItemNumber != objOrderEntry.OrderMultipleItems[intCount].ItemNumber)
                    {
                        if (objOrderEntry.ItemNumber == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].ItemNumber != null)
                            {
                                objOrderEntry.ItemNumber = objOrderEntry.OrderMultipleItems[intCount].ItemNumber;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].ItemNumber == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].ItemNumber = objOrderEntry.ItemNumber;
                        }
                    }
                    // Blank-fill rule for the inc-tax price.
                    if (objOrderEntry.IncTaxPrice != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].IncTaxPrice == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].IncTaxPrice = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].IncTaxPrice != null)
                    {
                        objOrderEntry.IncTaxPrice = string.Empty;
                    }
                    // Blank-fill rule for the inc-tax total.
                    if (objOrderEntry.IncTaxTotal != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].IncTaxTotal == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].IncTaxTotal = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].IncTaxTotal != null)
                    {
                        objOrderEntry.IncTaxTotal = string.Empty;
                    }
                    // Blank-fill rule for LCTAmount.
                    if (objOrderEntry.LCTAmount != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].LCTAmount == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].LCTAmount = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].LCTAmount != null)
                    {
                        objOrderEntry.LCTAmount = string.Empty;
                    }
                    // Copy-across rule for Memo.
                    if (objOrderEntry.Memo != objOrderEntry.OrderMultipleItems[intCount].Memo)
                    {
                        if (objOrderEntry.Memo == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].Memo != null)
                            {
                                objOrderEntry.Memo = objOrderEntry.OrderMultipleItems[intCount].Memo;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].Memo == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].Memo = objOrderEntry.Memo;
                        }
                    }
                    // Blank-fill rule for NonGSTLCTAmount.
                    if (objOrderEntry.NonGSTLCTAmount != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].NonGSTLCTAmount == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].NonGSTLCTAmount = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].NonGSTLCTAmount != null)
                    {
                        objOrderEntry.NonGSTLCTAmount = string.Empty;
                    }
                    // Copy-across rule for PaymentlsDue.
                    if (objOrderEntry.PaymentlsDue != objOrderEntry.OrderMultipleItems[intCount].PaymentlsDue)
                    {
                        if (objOrderEntry.PaymentlsDue == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].PaymentlsDue != null)
                            {
                                objOrderEntry.PaymentlsDue = objOrderEntry.OrderMultipleItems[intCount].PaymentlsDue;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].PaymentlsDue == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].PaymentlsDue = objOrderEntry.PaymentlsDue;
                        }
                    }
                    // Copy-across rule for PaymentMethod.
                    if (objOrderEntry.PaymentMethod != objOrderEntry.OrderMultipleItems[intCount].PaymentMethod)
                    {
                        if (objOrderEntry.PaymentMethod == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].PaymentMethod != null)
                            {
                                objOrderEntry.PaymentMethod = objOrderEntry.OrderMultipleItems[intCount].PaymentMethod;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].PaymentMethod == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].PaymentMethod = objOrderEntry.PaymentMethod;
                        }
                    }
                    // Copy-across rule for PaymentNotes.
                    if (objOrderEntry.PaymentNotes != objOrderEntry.OrderMultipleItems[intCount].PaymentNotes)
                    {
                        if (objOrderEntry.PaymentNotes == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].PaymentNotes != null)
                            {
                                objOrderEntry.PaymentNotes = objOrderEntry.OrderMultipleItems[intCount].PaymentNotes;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].PaymentNotes == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].PaymentNotes = objOrderEntry.PaymentNotes;
                        }
                    }
                    // Copy-across rule for RecordID.
                    if (objOrderEntry.RecordID != objOrderEntry.OrderMultipleItems[intCount].RecordID)
                    {
                        if (objOrderEntry.RecordID == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].RecordID != null)
                            {
                                objOrderEntry.RecordID = objOrderEntry.OrderMultipleItems[intCount].RecordID;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].RecordID == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].RecordID = objOrderEntry.RecordID;
                        }
                    }
                    // Blank-fill rule for PercentDiscount.
                    if (objOrderEntry.PercentDiscount != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].PercentDiscount == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].PercentDiscount = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].PercentDiscount != null)
                    {
                        objOrderEntry.PercentDiscount = string.Empty;
                    }
                    // Blank-fill rule for PercentMonthlyCharge.
                    if (objOrderEntry.PercentMonthlyCharge != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].PercentMonthlyCharge == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].PercentMonthlyCharge = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].PercentMonthlyCharge != null)
                    {
                        objOrderEntry.PercentMonthlyCharge = string.Empty;
                    }
                    // Blank-fill rule; an item without a quantity sends '' rather than the
                    // header's quantity.
                    if (objOrderEntry.Quantity != null)
                    {
                        if (objOrderEntry.OrderMultipleItems[intCount].Quantity == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].Quantity = string.Empty;
                        }
                    }
                    else if (objOrderEntry.OrderMultipleItems[intCount].Quantity != null)
                    {
                        objOrderEntry.Quantity = string.Empty;
                    }
                    // Copy-across rule, so every row can share the header's sale date.
                    if (objOrderEntry.SaleDate != objOrderEntry.OrderMultipleItems[intCount].SaleDate)
                    {
                        if (objOrderEntry.SaleDate == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].SaleDate != null)
                            {
                                objOrderEntry.SaleDate = objOrderEntry.OrderMultipleItems[intCount].SaleDate;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].SaleDate == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].SaleDate = objOrderEntry.SaleDate;
                        }
                    }
                    // Copy-across rule for the salesperson's first name.
                    if (objOrderEntry.SalespersonFirstName != objOrderEntry.OrderMultipleItems[intCount].SalespersonFirstName)
                    {
                        if (objOrderEntry.SalespersonFirstName == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].SalespersonFirstName != null)
                            {
                                objOrderEntry.SalespersonFirstName = objOrderEntry.OrderMultipleItems[intCount].SalespersonFirstName;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].SalespersonFirstName == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].SalespersonFirstName = objOrderEntry.SalespersonFirstName;
                        }
                    }
                    // Copy-across rule for the salesperson's last name.
                    if (objOrderEntry.SalespersonLastName != objOrderEntry.OrderMultipleItems[intCount].SalespersonLastName)
                    {
                        if (objOrderEntry.SalespersonLastName == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].SalespersonLastName != null)
                            {
                                objOrderEntry.SalespersonLastName = objOrderEntry.OrderMultipleItems[intCount].SalespersonLastName;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].SalespersonLastName == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].SalespersonLastName = objOrderEntry.SalespersonLastName;
                        }
                    }
                    // Copy-across rule for ShippingDate.
                    if (objOrderEntry.ShippingDate != objOrderEntry.OrderMultipleItems[intCount].ShippingDate)
                    {
                        if (objOrderEntry.ShippingDate == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].ShippingDate != null)
                            {
                                objOrderEntry.ShippingDate = objOrderEntry.OrderMultipleItems[intCount].ShippingDate;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].ShippingDate == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].ShippingDate = objOrderEntry.ShippingDate;
                        }
                    }
                    // Copy-across rule for ShipVia.
                    if (objOrderEntry.ShipVia != objOrderEntry.OrderMultipleItems[intCount].ShipVia)
                    {
                        if (objOrderEntry.ShipVia == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].ShipVia != null)
                            {
                                objOrderEntry.ShipVia = objOrderEntry.OrderMultipleItems[intCount].ShipVia;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].ShipVia == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].ShipVia = objOrderEntry.ShipVia;
                        }
                    }
                    // Copy-across rule, the last reconciled field of each pass.
                    if (objOrderEntry.TaxCode != objOrderEntry.OrderMultipleItems[intCount].TaxCode)
                    {
                        if (objOrderEntry.TaxCode == null)
                        {
                            if (objOrderEntry.OrderMultipleItems[intCount].TaxCode != null)
                            {
                                objOrderEntry.TaxCode = objOrderEntry.OrderMultipleItems[intCount].TaxCode;
                            }
                        }
                        else if (objOrderEntry.OrderMultipleItems[intCount].TaxCode == null)
                        {
                            objOrderEntry.OrderMultipleItems[intCount].TaxCode = objOrderEntry.TaxCode;
                        }
                    }
                }
                // The template is chosen after reconciliation, using the same registry test as the
                // single-row branch.
                string filename = GetConnectionValueFromReg("MYOBCompanyFileName");
                if ((filename.Contains("Premier19")))
                {
                    // This header template opens with "VALUES((". The extra parenthesis wraps the
                    // header tuple and all item tuples together and is closed after the loop.
                    // GetMYOBOrderQuery also decides here, from the reconciled header, which
                    // columns the whole statement keeps.
                    strInsert = GetMYOBOrderQuery("INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,CardID,RecordID,SaleStatus) VALUES(([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[CardID],[RecordID],'O')", objOrderEntry);
                    // Items are appended in collection order, so item tuples follow the header
                    // tuple in that order.
                    foreach (OrderMultipleItemAdd objNewItemOrder in objOrderEntry.OrderMultipleItems)
                    {
                        // Item placeholders use plain names. Inside a values tuple each name sits
                        // between brackets, so a match such as [LCTAmount] cannot touch
                        // [FreightLCTAmount]. Only the header's column list needs the renamed
                        // tokens. This tuple matches the first template's column order.
                        strInsert += "," + GetMYOBItemOrderQuery("([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Discount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCTAmount],[FreightExTaxAmount],[FreightIncTaxAmount],[FreightTaxCode],[FreightNonGSTLCTAmount],[FreightGSTAmount],[FreightLCTAmount],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[CardID],[RecordID],'O')", objNewItemOrder);
                    }
                    // Closes the outer parenthesis. With two items the values part reads
                    // VALUES((header),(item 1),(item 2)).
                    strInsert += ")";
                }
                else
                {
                    // Same as the first multi-row header but built on the second template, so
                    // CurrencyCode, ExchangeRate and Location columns are kept when the header has
                    // them.
                    strInsert = GetMYOBOrderQuery("INSERT INTO IMPORT_ITEM_SALES(CoLastName,AddressLine1,AddressLine2,AddressLine3,AddressLine4,Inclusive,InvoiceNumber,SaleDate,CustomersNumber,ShipVia,ItemNumber,DeliveryStatus,Quantity,Description,ExTaxPrice,IncTaxPrice,Disc3ount,ExTaxTotal,IncTaxTotal,Comment,Memo,SalespersonLastName,SalespersonFirstName,ShippingDate,TaxCode,NonGSTLCTAmount,GSTAmount,LCT1Amount,Freight1Ex1Tax1Amount,Freight2Inc2Tax2Amount,Freight2Tax2Code,Freight2Non2GSTLCT2Amount,Freight2GST2Amount,FreightLCT2Amount,CurrencyCode,ExchangeRate,PaymentIsDue,  DiscountDays,BalanceDueDays,PercentDiscount,PercentMonthlyCharge,AmountPaid,PaymentMethod,PaymentNotes,CardNumber,ExpiryDate,AuthorisationCode,DrawerBSB,DrawerAccountNumber,DrawerAccountName,DrawerChequeNumber,Category,Location,CardID,RecordID,SaleStatus) VALUES(([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Disc3ount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCT1Amount],[Freight1Ex1Tax1Amount],[Freight2Inc2Tax2Amount],[Freight2Tax2Code],[Freight2Non2GSTLCT2Amount],[Freight2GST2Amount],[FreightLCT2Amount],[CurrencyCode],[ExchangeRate],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[Location],[CardID],[RecordID],'O')", objOrderEntry);
                    // Appends one tuple per item in collection order, as in the first branch.
                    foreach (OrderMultipleItemAdd objNewItemOrder in objOrderEntry.OrderMultipleItems)
                    {
                        // Item tuple in the second template's order, including [CurrencyCode],
                        // [ExchangeRate] and [Location] at the same positions as the header
                        // columns.
                        strInsert += "," + GetMYOBItemOrderQuery("([CoLastName],[AddressLine1],[AddressLine2],[AddressLine3],[AddressLine4],[Inclusive],[InvoiceNumber],[SaleDate],[CustomersNumber],[ShipVia],[ItemNumber],[DeliveryStatus],[Quantity],[Description],[ExTaxPrice],[IncTaxPrice],[Discount],[ExTaxTotal],[IncTaxTotal],[Comment],[Memo],[SalespersonLastName],[SalespersonFirstName],[ShippingDate],[TaxCode],[NonGSTLCTAmount],[GSTAmount],[LCTAmount],[FreightExTaxAmount],[FreightIncTaxAmount],[FreightTaxCode],[FreightNonGSTLCTAmount],[FreightGSTAmount],[FreightLCTAmount],[CurrencyCode],[ExchangeRate],[PaymentIsDue], [DiscountDays],[BalanceDueDays],[PercentDiscount],[PercentMonthlyCharge],[AmountPaid],[PaymentMethod],[PaymentNotes],[CardNumber],[ExpiryDate],[AuthorisationCode],[DrawerBSB],[DrawerAccountNumber],[DrawerAccountName],[DrawerChequeNumber],[Category],[Location],[CardID],[RecordID],'O')", objNewItemOrder);
                    }
                    // Closes the outer parenthesis opened by "VALUES((".
                    strInsert += ")";
                }
            }
            // One statement is executed for the header and all items together, so they succeed or
            // fail as a single call.
            string strResult = MYOBConnection.GetInstance().MYOBExecuteNonQuery(strInsert);
            // MYOBExecuteNonQuery reports through a string. "true", or text containing a message
            // looked up from MessageCodes, "default substituted" or "ignored.", counts as success,
            // so a result carrying one of those notices still returns true.
            if (strResult == "true" || strResult.Contains(MessageCodes.GetValue("Zed Axis MSG081")) || strResult.Contains("default substituted") || strResult.Contains("ignored."))
            {
                // The result text is appended even on success, so any notices from the call are
                // kept in the caller's running message.
                statusMessage = statusMessage + "\n";
                statusMessage = statusMessage + strResult;
                // statusMessage is passed by ref and accumulates across calls; nothing here clears
                // it.
                return true;
            }
            else
            {
                // On failure the raw result is appended after a location line so the caller can
                // find the failing input row.
                statusMessage = statusMessage + "\n ";
                // Only an invoice number equal to string.Empty switches to the row-only message in
                // the else branch.
                if (objOrderEntry.InvoiceNumber != string.Empty)
                {
                    // rowcount is used only in this text; the caller decides what it counts.
                    statusMessage = statusMessage + "\nThe Error location is Invoice Number :" + objOrderEntry.InvoiceNumber + " Rownumber (By Invoice Number) : " + rowcount + " \n";
                    statusMessage = statusMessage + strResult;
                }
                else
                {
                    // Row-number-only form, used when the invoice number is the empty string.
                    statusMessage = statusMessage + "\nThe Error location is Row Number : " + rowcount + "\n";
                    statusMessage = statusMessage + strResult;
                }
                // Returns false only after the failing result has been added to statusMessage.
                return false;
            }
        }
        /// <summary>
        /// To Query The Values Based on Order
        /// </summary>
        /// <param name="strQuery"></param>
        /// <param name="objOrderEntry"></param>
        /// <returns></returns>
        public string GetMYOBOrderQuery(string strQuery, MYOBOrderEntry objOrderEntry)
        {
            // Works on a local copy and returns it. Setting strQuery to null afterwards changes
            // only the local parameter, not the caller's string.
            string strInsert = strQuery;
            strQuery = null;
            // Each field follows one rule. If non-null, its placeholder becomes the value in
            // single quotes with any quotes removed; if null, "Name," leaves the column list and
            // "[Name]," leaves the values. Example: "T(CoLastName,Memo,SaleStatus)
            // VALUES([CoLastName],[Memo],'O')" with CoLastName "X'Y" and Memo null becomes
            // "T(CoLastName,SaleStatus) VALUES('XY','O')".
            if (objOrderEntry.CoLastName != null)
            {
                // Removing rather than doubling single quotes keeps the literal closed; the sent
                // value loses its apostrophes.
                strInsert = strInsert.Replace("[CoLastName]", "'" + objOrderEntry.CoLastName.Replace("'", string.Empty) + "'");
            }
            else
            {
                // "CoLastName," cannot match inside "[CoLastName]," because the closing bracket
                // sits before that comma, so the two removals do not overlap.
                strInsert = strInsert.Replace("CoLastName,", string.Empty);
                strInsert = strInsert.Replace("[CoLastName],", string.Empty);
            }
            // Same rule for AddressLine1.
            if (objOrderEntry.AddressLine1 != null)
            {
                strInsert = strInsert.Replace("[AddressLine1]", "'" + objOrderEntry.AddressLine1.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("AddressLine1,", string.Empty);
                strInsert = strInsert.Replace("[AddressLine1],", string.Empty);
            }
            // Same rule for AddressLine2.
            if (objOrderEntry.AddressLine2 != null)
            {
                strInsert = strInsert.Replace("[AddressLine2]", "'" + objOrderEntry.AddressLine2.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("AddressLine2,", string.Empty);
                strInsert = strInsert.Replace("[AddressLine2],", string.Empty);
            }
            // Same rule for AddressLine3.
            if (objOrderEntry.AddressLine3 != null)
            {
                strInsert = strInsert.Replace("[AddressLine3]", "'" + objOrderEntry.AddressLine3.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("AddressLine3,", string.Empty);
                strInsert = strInsert.Replace("[AddressLine3],", string.Empty);
            }
            // Same rule for AddressLine4.
            if (objOrderEntry.AddressLine4 != null)
            {
                strInsert = strInsert.Replace("[AddressLine4]", "'" + objOrderEntry.AddressLine4.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("AddressLine4,", string.Empty);
                strInsert = strInsert.Replace("[AddressLine4],", string.Empty);
            }
            // Same rule for Inclusive.
            if (objOrderEntry.Inclusive != null)
            {
                strInsert = strInsert.Replace("[Inclusive]", "'" + objOrderEntry.Inclusive.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("Inclusive,", string.Empty);
                strInsert = strInsert.Replace("[Inclusive],", string.Empty);
            }
            // Same rule for InvoiceNumber.
            if (objOrderEntry.InvoiceNumber != null)
            {
                strInsert = strInsert.Replace("[InvoiceNumber]", "'" + objOrderEntry.InvoiceNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("InvoiceNumber,", string.Empty);
                strInsert = strInsert.Replace("[InvoiceNumber],", string.Empty);
            }
            // Same rule for SaleDate.
            if (objOrderEntry.SaleDate != null)
            {
                strInsert = strInsert.Replace("[SaleDate]", "'" + objOrderEntry.SaleDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("SaleDate,", string.Empty);
                strInsert = strInsert.Replace("[SaleDate],", string.Empty);
            }
            // Same rule for CustomersNumber.
            if (objOrderEntry.CustomersNumber != null)
            {
                strInsert = strInsert.Replace("[CustomersNumber]", "'" + objOrderEntry.CustomersNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("CustomersNumber,", string.Empty);
                strInsert = strInsert.Replace("[CustomersNumber],", string.Empty);
            }
            // Same rule for ShipVia.
            if (objOrderEntry.ShipVia != null)
            {
                strInsert = strInsert.Replace("[ShipVia]", "'" + objOrderEntry.ShipVia.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("ShipVia,", string.Empty);
                strInsert = strInsert.Replace("[ShipVia],", string.Empty);
            }
            // Same rule for ItemNumber.
            if (objOrderEntry.ItemNumber != null)
            {
                strInsert = strInsert.Replace("[ItemNumber]", "'" + objOrderEntry.ItemNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("ItemNumber,", string.Empty);
                strInsert = strInsert.Replace("[ItemNumber],", string.Empty);
            }
            // Same rule for DeliveryStatus.
            if (objOrderEntry.DeliveryStatus != null)
            {
                strInsert = strInsert.Replace("[DeliveryStatus]", "'" + objOrderEntry.DeliveryStatus.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("DeliveryStatus,", string.Empty);
                strInsert = strInsert.Replace("[DeliveryStatus],", string.Empty);
            }
            // Same rule. After blank fill in a multi-item export, string.Empty arrives here and
            // becomes '', keeping the column.
            if (objOrderEntry.Quantity != null)
            {
                strInsert = strInsert.Replace("[Quantity]", "'" + objOrderEntry.Quantity.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("Quantity,", string.Empty);
                strInsert = strInsert.Replace("[Quantity],", string.Empty);
            }
            // Same rule for Description.
            if (objOrderEntry.Description != null)
            {
                strInsert = strInsert.Replace("[Description]", "'" + objOrderEntry.Description.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("Description,", string.Empty);
                strInsert = strInsert.Replace("[Description],", string.Empty);
            }
            // Same rule for ExTaxPrice.
            if (objOrderEntry.ExTaxPrice != null)
            {
                strInsert = strInsert.Replace("[ExTaxPrice]", "'" + objOrderEntry.ExTaxPrice.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("ExTaxPrice,", string.Empty);
                strInsert = strInsert.Replace("[ExTaxPrice],", string.Empty);
            }
            // Same rule for IncTaxPrice.
            if (objOrderEntry.IncTaxPrice != null)
            {
                strInsert = strInsert.Replace("[IncTaxPrice]", "'" + objOrderEntry.IncTaxPrice.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("IncTaxPrice,", string.Empty);
                strInsert = strInsert.Replace("[IncTaxPrice],", string.Empty);
            }
            // Discount is handled through the Disc3ount token because "Discount," also occurs
            // inside "PercentDiscount,". Removing the plain name would leave "Percent" behind in
            // the column list.
            if (objOrderEntry.Discount != null)
            {
                // The bracketed token must be replaced before the rename below. Renaming first
                // would turn it into [Discount], which nothing here replaces.
                strInsert = strInsert.Replace("[Disc3ount]", "'" + objOrderEntry.Discount.Replace("'", string.Empty) + "'");
                // Only the column-list token is left by now, so this restores the real column
                // name.
                strInsert = strInsert.Replace("Disc3ount", "Discount");
            }
            else
            {
                // The removal order does not matter here, because neither text occurs inside the
                // other.
                strInsert = strInsert.Replace("[Disc3ount],", string.Empty);
                strInsert = strInsert.Replace("Disc3ount,", string.Empty);
            }
            // Same rule for ExTaxTotal.
            if (objOrderEntry.ExTaxTotal != null)
            {
                strInsert = strInsert.Replace("[ExTaxTotal]", "'" + objOrderEntry.ExTaxTotal.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("ExTaxTotal,", string.Empty);
                strInsert = strInsert.Replace("[ExTaxTotal],", string.Empty);
            }
            // Same rule for IncTaxTotal.
            if (objOrderEntry.IncTaxTotal != null)
            {
                strInsert = strInsert.Replace("[IncTaxTotal]", "'" + objOrderEntry.IncTaxTotal.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("IncTaxTotal,", string.Empty);
                strInsert = strInsert.Replace("[IncTaxTotal],", string.Empty);
            }
            // Same rule for Comment.
            if (objOrderEntry.Comment != null)
            {
                strInsert = strInsert.Replace("[Comment]", "'" + objOrderEntry.Comment.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("Comment,", string.Empty);
                strInsert = strInsert.Replace("[Comment],", string.Empty);
            }
            // Same rule for Memo.
            if (objOrderEntry.Memo != null)
            {
                strInsert = strInsert.Replace("[Memo]", "'" + objOrderEntry.Memo.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("Memo,", string.Empty);
                strInsert = strInsert.Replace("[Memo],", string.Empty);
            }
            // Same rule for SalespersonLastName.
            if (objOrderEntry.SalespersonLastName != null)
            {
                strInsert = strInsert.Replace("[SalespersonLastName]", "'" + objOrderEntry.SalespersonLastName.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("SalespersonLastName,", string.Empty);
                strInsert = strInsert.Replace("[SalespersonLastName],", string.Empty);
            }
            // Same rule for SalespersonFirstName.
            if (objOrderEntry.SalespersonFirstName != null)
            {
                strInsert = strInsert.Replace("[SalespersonFirstName]", "'" + objOrderEntry.SalespersonFirstName.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("SalespersonFirstName,", string.Empty);
                strInsert = strInsert.Replace("[SalespersonFirstName],", string.Empty);
            }
            // Same rule for ShippingDate.
            if (objOrderEntry.ShippingDate != null)
            {
                strInsert = strInsert.Replace("[ShippingDate]", "'" + objOrderEntry.ShippingDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("ShippingDate,", string.Empty);
                strInsert = strInsert.Replace("[ShippingDate],", string.Empty);
            }
            // The plain "TaxCode," removal runs while the freight tax code is still spelled
            // Freight2Tax2Code, which does not contain it. If this block moved after that rename,
            // a null TaxCode would cut into "FreightTaxCode,".
            if (objOrderEntry.TaxCode != null)
            {
                strInsert = strInsert.Replace("[TaxCode]", "'" + objOrderEntry.TaxCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("TaxCode,", string.Empty);
                strInsert = strInsert.Replace("[TaxCode],", string.Empty);
            }
            // Handled while the freight non-GST/LCT column still carries its token, so removing
            // "NonGSTLCTAmount," cannot cut into it.
            if (objOrderEntry.NonGSTLCTAmount != null)
            {
                strInsert = strInsert.Replace("[NonGSTLCTAmount]", "'" + objOrderEntry.NonGSTLCTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("NonGSTLCTAmount,", string.Empty);
                strInsert = strInsert.Replace("[NonGSTLCTAmount],", string.Empty);
            }
            // Runs before Freight2GST2Amount is renamed to FreightGSTAmount, so removing
            // "GSTAmount," for a null value cannot damage that column's name.
            if (objOrderEntry.GSTAmount != null)
            {
                strInsert = strInsert.Replace("[GSTAmount]", "'" + objOrderEntry.GSTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("GSTAmount,", string.Empty);
                strInsert = strInsert.Replace("[GSTAmount],", string.Empty);
            }
            // LCTAmount is a suffix of NonGSTLCTAmount and FreightLCTAmount, so the template
            // spells it LCT1Amount until its value is in place.
            if (objOrderEntry.LCTAmount != null)
            {
                // Value first, then the rename, for the same reason as with the discount token.
                strInsert = strInsert.Replace("[LCT1Amount]", "'" + objOrderEntry.LCTAmount.Replace("'", string.Empty) + "'");
                // Restores the real column name once no removal below looks for "LCTAmount,".
                strInsert = strInsert.Replace("LCT1Amount", "LCTAmount");
            }
            else
            {
                strInsert = strInsert.Replace("[LCT1Amount],", string.Empty);
                strInsert = strInsert.Replace("LCT1Amount,", string.Empty);
            }
            // Each freight column carries a token whose name does not contain any shorter column
            // name, so the earlier removals cannot reach it. The token is renamed to the real name
            // once its value is in.
            if (objOrderEntry.FreightExTaxAmount != null)
            {
                strInsert = strInsert.Replace("[Freight1Ex1Tax1Amount]", "'" + objOrderEntry.FreightExTaxAmount.Replace("'", string.Empty) + "'");
                // Rename after substitution, matching the order used for the discount and LCT
                // tokens.
                strInsert = strInsert.Replace("Freight1Ex1Tax1Amount", "FreightExTaxAmount");
            }
            else
            {
                strInsert = strInsert.Replace("[Freight1Ex1Tax1Amount],", string.Empty);
                strInsert = strInsert.Replace("Freight1Ex1Tax1Amount,", string.Empty);
            }
            // Same token handling for the freight inc-tax amount.
            if (objOrderEntry.FreightIncTaxAmount != null)
            {
                strInsert = strInsert.Replace("[Freight2Inc2Tax2Amount]", "'" + objOrderEntry.FreightIncTaxAmount.Replace("'", string.Empty) + "'");
                strInsert = strInsert.Replace("Freight2Inc2Tax2Amount", "FreightIncTaxAmount");
            }
            else
            {
                strInsert = strInsert.Replace("[Freight2Inc2Tax2Amount],", string.Empty);
                strInsert = strInsert.Replace("Freight2Inc2Tax2Amount,", string.Empty);
            }
            // Same token handling for the freight tax code.
            if (objOrderEntry.FreightTaxCode != null)
            {
                strInsert = strInsert.Replace("[Freight2Tax2Code]", "'" + objOrderEntry.FreightTaxCode.Replace("'", string.Empty) + "'");
                strInsert = strInsert.Replace("Freight2Tax2Code", "FreightTaxCode");
            }
            else
            {
                strInsert = strInsert.Replace("[Freight2Tax2Code],", string.Empty);
                strInsert = strInsert.Replace("Freight2Tax2Code,", string.Empty);
            }
            // Same token handling for the freight non-GST/LCT amount.
            if (objOrderEntry.FreightNonGSTLCTAmount != null)
            {
                strInsert = strInsert.Replace("[Freight2Non2GSTLCT2Amount]", "'" + objOrderEntry.FreightNonGSTLCTAmount.Replace("'", string.Empty) + "'");
                strInsert = strInsert.Replace("Freight2Non2GSTLCT2Amount", "FreightNonGSTLCTAmount");
            }
            else
            {
                strInsert = strInsert.Replace("[Freight2Non2GSTLCT2Amount],", string.Empty);
                strInsert = strInsert.Replace("Freight2Non2GSTLCT2Amount,", string.Empty);
            }
            // Same token handling for the freight GST amount.
            if (objOrderEntry.FreightGSTAmount != null)
            {
                strInsert = strInsert.Replace("[Freight2GST2Amount]", "'" + objOrderEntry.FreightGSTAmount.Replace("'", string.Empty) + "'");
                strInsert = strInsert.Replace("Freight2GST2Amount", "FreightGSTAmount");
            }
            else
            {
                strInsert = strInsert.Replace("[Freight2GST2Amount],", string.Empty);
                strInsert = strInsert.Replace("Freight2GST2Amount,", string.Empty);
            }
            // Same token handling for the freight LCT amount.
            if (objOrderEntry.FreightLCTAmount != null)
            {
                strInsert = strInsert.Replace("[FreightLCT2Amount]", "'" + objOrderEntry.FreightLCTAmount.Replace("'", string.Empty) + "'");
                strInsert = strInsert.Replace("FreightLCT2Amount", "FreightLCTAmount");
            }
            else
            {
                strInsert = strInsert.Replace("[FreightLCT2Amount],", string.Empty);
                strInsert = strInsert.Replace("FreightLCT2Amount,", string.Empty);
            }
            // In the first template these placeholders and column names are absent, so both
            // branches leave the string unchanged.
            if (objOrderEntry.CurrencyCode != null)
            {
                strInsert = strInsert.Replace("[CurrencyCode]", "'" + objOrderEntry.CurrencyCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("CurrencyCode,", string.Empty);
                strInsert = strInsert.Replace("[CurrencyCode],", string.Empty);
            }
            // Same rule for ExchangeRate; it has an effect only on the second template.
            if (objOrderEntry.ExchangeRate != null)
            {
                strInsert = strInsert.Replace("[ExchangeRate]", "'" + objOrderEntry.ExchangeRate.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("ExchangeRate,", string.Empty);
                strInsert = strInsert.Replace("[ExchangeRate],", string.Empty);
            }
            // The property PaymentlsDue fills the placeholder and column spelled PaymentIsDue.
            if (objOrderEntry.PaymentlsDue != null)
            {
                strInsert = strInsert.Replace("[PaymentIsDue]", "'" + objOrderEntry.PaymentlsDue.Replace("'", string.Empty) + "'");
            }
            else
            {
                // The removed column text has two spaces before DiscountDays in the templates;
                // leaving those spaces in the list is harmless.
                strInsert = strInsert.Replace("PaymentIsDue,", string.Empty);
                strInsert = strInsert.Replace("[PaymentIsDue],", string.Empty);
            }
            // "DiscountDays," has no overlap with the restored Discount column, so the plain name
            // works here.
            if (objOrderEntry.DiscountDays != null)
            {
                strInsert = strInsert.Replace("[DiscountDays]", "'" + objOrderEntry.DiscountDays.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("DiscountDays,", string.Empty);
                strInsert = strInsert.Replace("[DiscountDays],", string.Empty);
            }
            // Same rule for BalanceDueDays.
            if (objOrderEntry.BalanceDueDays != null)
            {
                strInsert = strInsert.Replace("[BalanceDueDays]", "'" + objOrderEntry.BalanceDueDays.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("BalanceDueDays,", string.Empty);
                strInsert = strInsert.Replace("[BalanceDueDays],", string.Empty);
            }
            // Same rule for PercentDiscount.
            if (objOrderEntry.PercentDiscount != null)
            {
                strInsert = strInsert.Replace("[PercentDiscount]", "'" + objOrderEntry.PercentDiscount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("PercentDiscount,", string.Empty);
                strInsert = strInsert.Replace("[PercentDiscount],", string.Empty);
            }
            // Same rule for PercentMonthlyCharge.
            if (objOrderEntry.PercentMonthlyCharge != null)
            {
                strInsert = strInsert.Replace("[PercentMonthlyCharge]", "'" + objOrderEntry.PercentMonthlyCharge.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("PercentMonthlyCharge,", string.Empty);
                strInsert = strInsert.Replace("[PercentMonthlyCharge],", string.Empty);
            }
            // Same rule for AmountPaid.
            if (objOrderEntry.AmountPaid != null)
            {
                strInsert = strInsert.Replace("[AmountPaid]", "'" + objOrderEntry.AmountPaid.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("AmountPaid,", string.Empty);
                strInsert = strInsert.Replace("[AmountPaid],", string.Empty);
            }
            // Same rule for PaymentMethod.
            if (objOrderEntry.PaymentMethod != null)
            {
                strInsert = strInsert.Replace("[PaymentMethod]", "'" + objOrderEntry.PaymentMethod.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("PaymentMethod,", string.Empty);
                strInsert = strInsert.Replace("[PaymentMethod],", string.Empty);
            }
            // Same rule for PaymentNotes.
            if (objOrderEntry.PaymentNotes != null)
            {
                strInsert = strInsert.Replace("[PaymentNotes]", "'" + objOrderEntry.PaymentNotes.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("PaymentNotes,", string.Empty);
                strInsert = strInsert.Replace("[PaymentNotes],", string.Empty);
            }
            // Same rule for CardNumber.
            if (objOrderEntry.CardNumber != null)
            {
                strInsert = strInsert.Replace("[CardNumber]", "'" + objOrderEntry.CardNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("CardNumber,", string.Empty);
                strInsert = strInsert.Replace("[CardNumber],", string.Empty);
            }
            // Same rule for ExpiryDate.
            if (objOrderEntry.ExpiryDate != null)
            {
                strInsert = strInsert.Replace("[ExpiryDate]", "'" + objOrderEntry.ExpiryDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("ExpiryDate,", string.Empty);
                strInsert = strInsert.Replace("[ExpiryDate],", string.Empty);
            }
            // Same rule for AuthorisationCode.
            if (objOrderEntry.AuthorisationCode != null)
            {
                strInsert = strInsert.Replace("[AuthorisationCode]", "'" + objOrderEntry.AuthorisationCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("AuthorisationCode,", string.Empty);
                strInsert = strInsert.Replace("[AuthorisationCode],", string.Empty);
            }
            // Same rule for DrawerBSB.
            if (objOrderEntry.DrawerBSB != null)
            {
                strInsert = strInsert.Replace("[DrawerBSB]", "'" + objOrderEntry.DrawerBSB.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("DrawerBSB,", string.Empty);
                strInsert = strInsert.Replace("[DrawerBSB],", string.Empty);
            }
            // Same rule for DrawerAccountNumber.
            if (objOrderEntry.DrawerAccountNumber != null)
            {
                strInsert = strInsert.Replace("[DrawerAccountNumber]", "'" + objOrderEntry.DrawerAccountNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("DrawerAccountNumber,", string.Empty);
                strInsert = strInsert.Replace("[DrawerAccountNumber],", string.Empty);
            }
            // Same rule for DrawerAccountName.
            if (objOrderEntry.DrawerAccountName != null)
            {
                strInsert = strInsert.Replace("[DrawerAccountName]", "'" + objOrderEntry.DrawerAccountName.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("DrawerAccountName,", string.Empty);
                strInsert = strInsert.Replace("[DrawerAccountName],", string.Empty);
            }
            // Same rule for DrawerChequeNumber.
            if (objOrderEntry.DrawerChequeNumber != null)
            {
                strInsert = strInsert.Replace("[DrawerChequeNumber]", "'" + objOrderEntry.DrawerChequeNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("DrawerChequeNumber,", string.Empty);
                strInsert = strInsert.Replace("[DrawerChequeNumber],", string.Empty);
            }
            // Same rule for Category.
            if (objOrderEntry.Category != null)
            {
                strInsert = strInsert.Replace("[Category]", "'" + objOrderEntry.Category.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("Category,", string.Empty);
                strInsert = strInsert.Replace("[Category],", string.Empty);
            }
            // Takes effect only on the second template; in the first, neither Location text
            // exists.
            if (objOrderEntry.Location != null)
            {
                strInsert = strInsert.Replace("[Location]", "'" + objOrderEntry.Location.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("Location,", string.Empty);
                strInsert = strInsert.Replace("[Location],", string.Empty);
            }
            // Same rule for CardID.
            if (objOrderEntry.CardID != null)
            {
                strInsert = strInsert.Replace("[CardID]", "'" + objOrderEntry.CardID.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("CardID,", string.Empty);
                strInsert = strInsert.Replace("[CardID],", string.Empty);
            }
            // Last field; its trailing comma always exists because the fixed SaleStatus value
            // follows it.
            if (objOrderEntry.RecordID != null)
            {
                strInsert = strInsert.Replace("[RecordID]", "'" + objOrderEntry.RecordID.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("RecordID,", string.Empty);
                strInsert = strInsert.Replace("[RecordID],", string.Empty);
            }
            // Any placeholder the template contains but this method does not handle would be left
            // as bracketed text.
            return strInsert;
        }
        /// <summary>
        /// To Get Query of Order Item
        /// </summary>
        /// <param name="strQuery"></param>
        /// <param name="objOrderEntry"></param>
        /// <returns></returns>
        public string GetMYOBItemOrderQuery(string strQuery, OrderMultipleItemAdd objOrderEntry)
        {
            // Fills one item tuple. Because the column list belongs to the header, only values are
            // removed here, never column names.
            string strInsert = strQuery;
            // Clears the local parameter only.
            strQuery = null;
            // A null field removes "[Name]," from the tuple. ExportToMYOB reconciles nulls first
            // so that the removals here mirror the columns the header query dropped.
            if (objOrderEntry.CoLastName != null)
            {
                strInsert = strInsert.Replace("[CoLastName]", "'" + objOrderEntry.CoLastName.Replace("'", string.Empty) + "'");
            }
            else
            {
                // The column name stays untouched because this tuple has no column list.
                strInsert = strInsert.Replace("[CoLastName],", string.Empty);
            }
            if (objOrderEntry.AddressLine1 != null)
            {
                strInsert = strInsert.Replace("[AddressLine1]", "'" + objOrderEntry.AddressLine1.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for AddressLine1.
                strInsert = strInsert.Replace("[AddressLine1],", string.Empty);
            }
            if (objOrderEntry.AddressLine2 != null)
            {
                strInsert = strInsert.Replace("[AddressLine2]", "'" + objOrderEntry.AddressLine2.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for AddressLine2.
                strInsert = strInsert.Replace("[AddressLine2],", string.Empty);
            }
            if (objOrderEntry.AddressLine3 != null)
            {
                strInsert = strInsert.Replace("[AddressLine3]", "'" + objOrderEntry.AddressLine3.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for AddressLine3.
                strInsert = strInsert.Replace("[AddressLine3],", string.Empty);
            }
            if (objOrderEntry.AddressLine4 != null)
            {
                strInsert = strInsert.Replace("[AddressLine4]", "'" + objOrderEntry.AddressLine4.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for AddressLine4.
                strInsert = strInsert.Replace("[AddressLine4],", string.Empty);
            }
            if (objOrderEntry.Inclusive != null)
            {
                strInsert = strInsert.Replace("[Inclusive]", "'" + objOrderEntry.Inclusive.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for Inclusive.
                strInsert = strInsert.Replace("[Inclusive],", string.Empty);
            }
            if (objOrderEntry.InvoiceNumber != null)
            {
                strInsert = strInsert.Replace("[InvoiceNumber]", "'" + objOrderEntry.InvoiceNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for InvoiceNumber.
                strInsert = strInsert.Replace("[InvoiceNumber],", string.Empty);
            }
            if (objOrderEntry.SaleDate != null)
            {
                strInsert = strInsert.Replace("[SaleDate]", "'" + objOrderEntry.SaleDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for SaleDate.
                strInsert = strInsert.Replace("[SaleDate],", string.Empty);
            }
            if (objOrderEntry.CustomersNumber != null)
            {
                strInsert = strInsert.Replace("[CustomersNumber]", "'" + objOrderEntry.CustomersNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for CustomersNumber.
                strInsert = strInsert.Replace("[CustomersNumber],", string.Empty);
            }
            if (objOrderEntry.ShipVia != null)
            {
                strInsert = strInsert.Replace("[ShipVia]", "'" + objOrderEntry.ShipVia.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for ShipVia.
                strInsert = strInsert.Replace("[ShipVia],", string.Empty);
            }
            if (objOrderEntry.ItemNumber != null)
            {
                strInsert = strInsert.Replace("[ItemNumber]", "'" + objOrderEntry.ItemNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for ItemNumber.
                strInsert = strInsert.Replace("[ItemNumber],", string.Empty);
            }
            if (objOrderEntry.DeliveryStatus != null)
            {
                strInsert = strInsert.Replace("[DeliveryStatus]", "'" + objOrderEntry.DeliveryStatus.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for DeliveryStatus.
                strInsert = strInsert.Replace("[DeliveryStatus],", string.Empty);
            }
            if (objOrderEntry.Quantity != null)
            {
                strInsert = strInsert.Replace("[Quantity]", "'" + objOrderEntry.Quantity.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for Quantity.
                strInsert = strInsert.Replace("[Quantity],", string.Empty);
            }
            if (objOrderEntry.Description != null)
            {
                strInsert = strInsert.Replace("[Description]", "'" + objOrderEntry.Description.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for Description.
                strInsert = strInsert.Replace("[Description],", string.Empty);
            }
            if (objOrderEntry.ExTaxPrice != null)
            {
                strInsert = strInsert.Replace("[ExTaxPrice]", "'" + objOrderEntry.ExTaxPrice.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for ExTaxPrice.
                strInsert = strInsert.Replace("[ExTaxPrice],", string.Empty);
            }
            if (objOrderEntry.IncTaxPrice != null)
            {
                strInsert = strInsert.Replace("[IncTaxPrice]", "'" + objOrderEntry.IncTaxPrice.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for IncTaxPrice.
                strInsert = strInsert.Replace("[IncTaxPrice],", string.Empty);
            }
            // The plain [Discount] placeholder is enough here: the brackets keep it from matching
            // inside [PercentDiscount], so no renamed token is needed.
            if (objOrderEntry.Discount != null)
            {
                strInsert = strInsert.Replace("[Discount]", "'" + objOrderEntry.Discount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[Discount],", string.Empty);
            }
            if (objOrderEntry.ExTaxTotal != null)
            {
                strInsert = strInsert.Replace("[ExTaxTotal]", "'" + objOrderEntry.ExTaxTotal.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for ExTaxTotal.
                strInsert = strInsert.Replace("[ExTaxTotal],", string.Empty);
            }
            if (objOrderEntry.IncTaxTotal != null)
            {
                strInsert = strInsert.Replace("[IncTaxTotal]", "'" + objOrderEntry.IncTaxTotal.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for IncTaxTotal.
                strInsert = strInsert.Replace("[IncTaxTotal],", string.Empty);
            }
            if (objOrderEntry.Comment != null)
            {
                strInsert = strInsert.Replace("[Comment]", "'" + objOrderEntry.Comment.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for Comment.
                strInsert = strInsert.Replace("[Comment],", string.Empty);
            }
            if (objOrderEntry.Memo != null)
            {
                strInsert = strInsert.Replace("[Memo]", "'" + objOrderEntry.Memo.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for Memo.
                strInsert = strInsert.Replace("[Memo],", string.Empty);
            }
            if (objOrderEntry.SalespersonLastName != null)
            {
                strInsert = strInsert.Replace("[SalespersonLastName]", "'" + objOrderEntry.SalespersonLastName.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for SalespersonLastName.
                strInsert = strInsert.Replace("[SalespersonLastName],", string.Empty);
            }
            if (objOrderEntry.SalespersonFirstName != null)
            {
                strInsert = strInsert.Replace("[SalespersonFirstName]", "'" + objOrderEntry.SalespersonFirstName.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for SalespersonFirstName.
                strInsert = strInsert.Replace("[SalespersonFirstName],", string.Empty);
            }
            if (objOrderEntry.ShippingDate != null)
            {
                strInsert = strInsert.Replace("[ShippingDate]", "'" + objOrderEntry.ShippingDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for ShippingDate.
                strInsert = strInsert.Replace("[ShippingDate],", string.Empty);
            }
            if (objOrderEntry.TaxCode != null)
            {
                strInsert = strInsert.Replace("[TaxCode]", "'" + objOrderEntry.TaxCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for TaxCode.
                strInsert = strInsert.Replace("[TaxCode],", string.Empty);
            }
            if (objOrderEntry.NonGSTLCTAmount != null)
            {
                strInsert = strInsert.Replace("[NonGSTLCTAmount]", "'" + objOrderEntry.NonGSTLCTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for NonGSTLCTAmount.
                strInsert = strInsert.Replace("[NonGSTLCTAmount],", string.Empty);
            }
            if (objOrderEntry.GSTAmount != null)
            {
                strInsert = strInsert.Replace("[GSTAmount]", "'" + objOrderEntry.GSTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for GSTAmount.
                strInsert = strInsert.Replace("[GSTAmount],", string.Empty);
            }
            // Bracketed [LCTAmount] cannot match inside [FreightLCTAmount] or [NonGSTLCTAmount],
            // since an opening bracket must sit right before L.
            if (objOrderEntry.LCTAmount != null)
            {
                strInsert = strInsert.Replace("[LCTAmount]", "'" + objOrderEntry.LCTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[LCTAmount],", string.Empty);
            }
            // The freight fields use their real names in item tuples, with no renamed tokens.
            if (objOrderEntry.FreightExTaxAmount != null)
            {
                strInsert = strInsert.Replace("[FreightExTaxAmount]", "'" + objOrderEntry.FreightExTaxAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[FreightExTaxAmount],", string.Empty);
            }
            if (objOrderEntry.FreightIncTaxAmount != null)
            {
                strInsert = strInsert.Replace("[FreightIncTaxAmount]", "'" + objOrderEntry.FreightIncTaxAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[FreightIncTaxAmount],", string.Empty);
            }
            if (objOrderEntry.FreightTaxCode != null)
            {
                strInsert = strInsert.Replace("[FreightTaxCode]", "'" + objOrderEntry.FreightTaxCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[FreightTaxCode],", string.Empty);
            }
            if (objOrderEntry.FreightNonGSTLCTAmount != null)
            {
                strInsert = strInsert.Replace("[FreightNonGSTLCTAmount]", "'" + objOrderEntry.FreightNonGSTLCTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[FreightNonGSTLCTAmount],", string.Empty);
            }
            if (objOrderEntry.FreightGSTAmount != null)
            {
                strInsert = strInsert.Replace("[FreightGSTAmount]", "'" + objOrderEntry.FreightGSTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[FreightGSTAmount],", string.Empty);
            }
            if (objOrderEntry.FreightLCTAmount != null)
            {
                strInsert = strInsert.Replace("[FreightLCTAmount]", "'" + objOrderEntry.FreightLCTAmount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[FreightLCTAmount],", string.Empty);
            }
            // Present only in the second item template; for the first, both branches leave the
            // tuple unchanged.
            if (objOrderEntry.CurrencyCode != null)
            {
                strInsert = strInsert.Replace("[CurrencyCode]", "'" + objOrderEntry.CurrencyCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[CurrencyCode],", string.Empty);
            }
            // Takes effect only on the second item template.
            if (objOrderEntry.ExchangeRate != null)
            {
                strInsert = strInsert.Replace("[ExchangeRate]", "'" + objOrderEntry.ExchangeRate.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[ExchangeRate],", string.Empty);
            }
            // The property PaymentlsDue fills the placeholder spelled PaymentIsDue, as in the
            // header query.
            if (objOrderEntry.PaymentlsDue != null)
            {
                strInsert = strInsert.Replace("[PaymentIsDue]", "'" + objOrderEntry.PaymentlsDue.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[PaymentIsDue],", string.Empty);
            }
            if (objOrderEntry.DiscountDays != null)
            {
                strInsert = strInsert.Replace("[DiscountDays]", "'" + objOrderEntry.DiscountDays.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[DiscountDays],", string.Empty);
            }
            if (objOrderEntry.BalanceDueDays != null)
            {
                strInsert = strInsert.Replace("[BalanceDueDays]", "'" + objOrderEntry.BalanceDueDays.Replace("'", string.Empty) + "'");
            }
            else
            {
                // Value-only removal for BalanceDueDays.
                strInsert = strInsert.Replace("[BalanceDueDays],", string.Empty);
            }
            if (objOrderEntry.PercentDiscount != null)
            {
                strInsert = strInsert.Replace("[PercentDiscount]", "'" + objOrderEntry.PercentDiscount.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[PercentDiscount],", string.Empty);
            }
            if (objOrderEntry.PercentMonthlyCharge != null)
            {
                strInsert = strInsert.Replace("[PercentMonthlyCharge]", "'" + objOrderEntry.PercentMonthlyCharge.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[PercentMonthlyCharge],", string.Empty);
            }
            // After blank fill, a row with no payment sends '' here rather than losing its
            // position in the tuple.
            if (objOrderEntry.AmountPaid != null)
            {
                strInsert = strInsert.Replace("[AmountPaid]", "'" + objOrderEntry.AmountPaid.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[AmountPaid],", string.Empty);
            }
            if (objOrderEntry.PaymentMethod != null)
            {
                strInsert = strInsert.Replace("[PaymentMethod]", "'" + objOrderEntry.PaymentMethod.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[PaymentMethod],", string.Empty);
            }
            if (objOrderEntry.PaymentNotes != null)
            {
                strInsert = strInsert.Replace("[PaymentNotes]", "'" + objOrderEntry.PaymentNotes.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[PaymentNotes],", string.Empty);
            }
            // Value-only removal for CardNumber.
            if (objOrderEntry.CardNumber != null)
            {
                strInsert = strInsert.Replace("[CardNumber]", "'" + objOrderEntry.CardNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[CardNumber],", string.Empty);
            }
            if (objOrderEntry.ExpiryDate != null)
            {
                strInsert = strInsert.Replace("[ExpiryDate]", "'" + objOrderEntry.ExpiryDate.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[ExpiryDate],", string.Empty);
            }
            if (objOrderEntry.AuthorisationCode != null)
            {
                strInsert = strInsert.Replace("[AuthorisationCode]", "'" + objOrderEntry.AuthorisationCode.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[AuthorisationCode],", string.Empty);
            }
            // Value-only removal for DrawerBSB.
            if (objOrderEntry.DrawerBSB != null)
            {
                strInsert = strInsert.Replace("[DrawerBSB]", "'" + objOrderEntry.DrawerBSB.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[DrawerBSB],", string.Empty);
            }
            if (objOrderEntry.DrawerAccountNumber != null)
            {
                strInsert = strInsert.Replace("[DrawerAccountNumber]", "'" + objOrderEntry.DrawerAccountNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[DrawerAccountNumber],", string.Empty);
            }
            if (objOrderEntry.DrawerAccountName != null)
            {
                strInsert = strInsert.Replace("[DrawerAccountName]", "'" + objOrderEntry.DrawerAccountName.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[DrawerAccountName],", string.Empty);
            }
            if (objOrderEntry.DrawerChequeNumber != null)
            {
                strInsert = strInsert.Replace("[DrawerChequeNumber]", "'" + objOrderEntry.DrawerChequeNumber.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[DrawerChequeNumber],", string.Empty);
            }
            if (objOrderEntry.Category != null)
            {
                strInsert = strInsert.Replace("[Category]", "'" + objOrderEntry.Category.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[Category],", string.Empty);
            }
            // Takes effect only on the second item template, which places [Location] before
            // [CardID].
            if (objOrderEntry.Location != null)
            {
                strInsert = strInsert.Replace("[Location]", "'" + objOrderEntry.Location.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[Location],", string.Empty);
            }
            if (objOrderEntry.CardID != null)
            {
                strInsert = strInsert.Replace("[CardID]", "'" + objOrderEntry.CardID.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[CardID],", string.Empty);
            }
            // Last substituted value; the fixed 'O' after it keeps its trailing comma in place.
            if (objOrderEntry.RecordID != null)
            {
                strInsert = strInsert.Replace("[RecordID]", "'" + objOrderEntry.RecordID.Replace("'", string.Empty) + "'");
            }
            else
            {
                strInsert = strInsert.Replace("[RecordID],", string.Empty);
            }
            // The result is one parenthesised tuple, which ExportToMYOB appends after a comma.
            return strInsert;
        }
    }
}

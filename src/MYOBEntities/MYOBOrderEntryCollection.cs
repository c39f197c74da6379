/*
 * Holds order data as plain in-memory objects: a collection of MYOBOrderEntry values that can be
 * searched by invoice number, and a flat record of string values for one order row. The collection
 * scans from front to back and returns the first entry whose invoice number matches exactly. The
 * record class keeps every value as a string behind a get/set property pair, with no parsing,
 * checks or links between fields. Any formatting or arithmetic is left to the code that fills or
 * reads it.
 */
using System.ComponentModel;
using System.Web;
using System.Windows.Forms;
using Microsoft.Office.Interop;

namespace MYOBEntities
{
    /// <summary>
    /// Inherits Collection&lt;T&gt; unchanged apart from the lookup, so it keeps insertion order
    /// and accepts duplicates and null elements; nothing here keeps invoice numbers unique.
    /// </summary>
    public class MYOBOrderEntryCollection : System.Collections.ObjectModel.Collection<MYOBOrderEntry>
    {
        /// <summary>
        /// Runs in linear time over the entries and compares with the string == operator, which is
        /// ordinal and case-sensitive with no trimming. With entries "100", "101", "100" in that
        /// order, a search for "100" returns the first of the two, while "100 " or a differently
        /// cased value returns null. Passing null matches an entry whose InvoiceNumber is null.
        /// Every element must be non-null, since the property is read on each one without a check.
        /// </summary>
        public MYOBOrderEntry FindMYOBOrderEntry(string invoiceNumber)
        {
            foreach (MYOBOrderEntry m in this)
            {
                if (m.InvoiceNumber == invoiceNumber)
                {
                    return m;
                }
            }
            // Null, not an exception, signals no match, so callers must check the result before
            // using it; an empty collection always ends here.
            return null;
        }
    }
    /// <summary>
    /// Each instance carries one ItemNumber, Quantity, Description and price set alongside
    /// customer, sale, tax, freight and payment values, so it holds a single item's row together
    /// with those shared values.
    /// </summary>
    public class OrderMultipleItemAdd
    {
        /// <summary>
        /// Every backing field starts as null and stays null until its property is set; no
        /// constructor fills defaults.
        /// </summary>
        private string m_CoLastName;
        private string m_FirstName;
        private string m_AddressLine1;
        private string m_AddressLine2;
        private string m_AddressLine3;
        private string m_AddressLine4;
        private string m_Phone1;
        private string m_Phone2;
        private string m_Phone3;
        private string m_Fax;
        private string m_Email;
        private string m_Inclusive;
        private string m_InvoiceNumber;
        private string m_SaleDate;
        private string m_CustomersNumber;
        private string m_ShipVia;
        private string m_ItemNumber;
        private string m_DeliveryStatus;
        private string m_Quantity;
        private string m_Description;
        private string m_ExTaxPrice;
        private string m_IncTaxPrice;
        private string m_Discount;
        private string m_ExTaxTotal;
        private string m_IncTaxTotal;
        private string m_Comment;
        private string m_Memo;
        private string m_SalespersonLastName;
        private string m_SalespersonFirstName;
        private string m_ShippingDate;
        private string m_TaxCode;
        private string m_NonGSTLCTAmount;
        private string m_GSTAmount;
        private string m_LCTAmount;
        private string m_FreightExTaxAmount;
        private string m_FreightIncTaxAmount;
        private string m_FreightTaxCode;
        private string m_FreightNonGSTLCTAmount;
        private string m_FreightGSTAmount;
        private string m_FreightLCTAmount;
        private string m_CurrencyCode;
        private string m_ExchangeRate;
        private string m_PaymentlsDue;
        private string m_DiscountDays;
        private string m_BalanceDueDays;
        private string m_PercentDiscount;
        private string m_PercentMonthlyCharge;
        private string m_AmountPaid;
        private string m_PaymentMethod;
        private string m_PaymentNotes;
        private string m_CardNumber;
        private string m_ExpiryDate;
        private string m_AuthorisationCode;
        private string m_DrawerBSB;
        private string m_DrawerAccountNumber;
        private string m_DrawerAccountName;
        private string m_DrawerChequeNumber;
        private string m_Category;
        private string m_Location;
        private string m_CardID;
        private string m_RecordID;

        /// <summary>
        /// Each property reads and writes its own backing field directly, so a value that is set
        /// comes back unchanged; empty strings, whitespace and null are all stored as given.
        /// </summary>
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

        /// <summary>
        /// Stored as free text; nothing here limits it to particular flag values or relates it to
        /// the price or total fields.
        /// </summary>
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

        /// <summary>
        /// Dates are kept as strings, so their format depends wholly on whoever sets them; no
        /// culture or parsing is applied.
        /// </summary>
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

        /// <summary>
        /// Quantity and the amount properties that follow are also strings. Arithmetic such as
        /// quantity times price must parse them first, and nothing keeps ExTaxTotal or IncTaxTotal
        /// consistent with the prices, Discount or Quantity.
        /// </summary>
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

        /// <summary>
        /// The tax code and tax amount values are independent strings; setting TaxCode does not
        /// recompute GSTAmount, LCTAmount or NonGSTLCTAmount.
        /// </summary>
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

        /// <summary>
        /// Freight has its own parallel set of ex-tax, inc-tax, code and amount values, kept apart
        /// from the item's tax fields and likewise never derived from them.
        /// </summary>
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

        /// <summary>
        /// ExchangeRate is not applied to any amount here; converting values into CurrencyCode is
        /// left to the caller.
        /// </summary>
        public string ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        /// <summary>
        /// PaymentlsDue, the day counts and the percentages below are stored verbatim with no range
        /// enforced, so negative or non-numeric text is accepted.
        /// </summary>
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

        /// <summary>
        /// AmountPaid is not compared with any total, so an overpaid or partly paid value is held
        /// as is.
        /// </summary>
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

        /// <summary>
        /// CardNumber, ExpiryDate and AuthorisationCode are plain strings with no masking or format
        /// check, so the getter returns exactly the text that was set.
        /// </summary>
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

        /// <summary>
        /// The drawer values are stored independently of PaymentMethod; nothing clears them when
        /// PaymentMethod changes.
        /// </summary>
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

        /// <summary>
        /// CardID and RecordID are strings like the rest; no uniqueness or numeric check applies to
        /// them.
        /// </summary>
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
    }
}

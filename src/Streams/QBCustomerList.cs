/*
 * Carries one customer as plain text fields plus two arrays for custom fields, and has no logic of
 * its own: every property reads or writes its backing field directly. Whatever fills an instance
 * sets the properties it has values for, and the rest stay null. Slot i of DataExtName and slot i
 * of DataExtValue belong to the same custom field, so the two arrays have to be written and
 * replaced together.
 */
namespace Streams
{
    /// <summary>
    /// One customer read from a CustomerRet, with its custom fields (DataExtRet) as parallel name and value arrays.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class QBCustomerList
    {
        #region Private Members
        /// <summary>
        /// Identifier kept as received; nothing here checks that it is present or unique.
        /// </summary>
        private string m_ListId;
        private string m_Name;
        private string m_FullName;
        /// <summary>
        /// Backs the public ComapanyName property, and the spelling is part of that public name, so
        /// renaming it changes what other code binds to.
        /// </summary>
        private string m_ComapanyName;
        private string m_Contact;
        private string m_Phone;
        /// <summary>
        /// Active flag held as text, not bool, so a missing value stays null rather than defaulting
        /// to false.
        /// </summary>
        private string m_CustomerIsActive;
        private string m_Sublevel;
        private string m_Salutation;
        private string m_FirstName;
        private string m_MiddleName;
        private string m_LastName;
        /// <summary>
        /// Balance, TotalBalance and CreditLimit are strings, so sums or comparisons need parsing
        /// first, and an absent amount is null, not zero.
        /// </summary>
        private string m_Balance;
        private string m_TotalBalance;
        private string m_JobStatus;
        /// <summary>
        /// Job dates are kept as text in whatever format they were read; no DateTime conversion
        /// happens here.
        /// </summary>
        private string m_JobStartDate;
        private string m_JobProjectedEndDate;
        private string m_JobEndDate;
        /// <summary>
        /// Notes and Note (m_Note, below) are separate fields; setting one does not touch the
        /// other.
        /// </summary>
        private string m_Notes;
        /// <summary>
        /// Each *RefFullName field holds only the full name of the referenced record, not its
        /// ListID.
        /// </summary>
        private string m_ParentRefFullName;
        private string m_CustomerTypeRefFullName;
        private string m_TermsRefFullName;
        private string m_SalesRepRefFullName;
        private string m_SalesTaxCodeRefFullName;
        private string m_ItemSalesTaxRefFullName;
        private string m_JobTypeRefFullName;
        private string m_PriceLevelRefFullName;
        private string m_CurrencyRefFullName;
        private string m_BillAddr1;
        private string m_BillAddr2;
        private string m_AddressLine3;
        private string m_City;
        private string m_State;
        private string m_PostalCode;
        private string m_Country;
        /// <summary>
        /// The shipping fields are independent of the billing ones; nothing here copies one set
        /// into the other.
        /// </summary>
        private string m_ShipAddr1;
        private string m_ShipAddr2;
        private string m_ShipCity;
        private string m_ShipState;
        private string m_ShipPostalCode;
        private string m_ShipCountry;
        private string m_AltPhone;
        private string m_Fax;
        private string m_Email;
        private string m_AltContact;
        private string m_ResaleNumber;
        private string m_AccountNumber;
        private string m_CreditLimit;
        private string m_PreferredPaymentMethodRefFullName;
        /// <summary>
        /// 200 slots, so indexes 0 to 199 are valid until the setter swaps in another array; slots
        /// never written stay null.
        /// </summary>
        private string[] m_DataExtName = new string[200];
        /// <summary>
        /// Has to stay the same length as m_DataExtName, so that any index valid for a name is also
        /// valid for its value.
        /// </summary>
        private string[] m_DataExtValue = new string[200];
        private string m_Note;
        #endregion

        #region Public Properties

        public string ListId
        {
            get { return m_ListId; }
            set { m_ListId = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }

        public string ComapanyName
        {
            get { return m_ComapanyName; }
            set { m_ComapanyName = value; }
        }

        public string Contact
        {
            get { return m_Contact; }
            set { m_Contact = value; }
        }

        public string Phone
        {
            get { return m_Phone; }
            set { m_Phone = value; }
        }

        public string CustomerIsActive
        {
            get { return m_CustomerIsActive; }
            set { m_CustomerIsActive = value; }
        }

        public string Sublevel
        {
            get { return m_Sublevel; }
            set { m_Sublevel = value; }
        }

        public string Salutation
        {
            get { return m_Salutation; }
            set { m_Salutation = value; }
        }

        public string FirstName
        {
            get { return m_FirstName; }
            set { m_FirstName = value; }
        }

        public string MiddleName
        {
            get { return m_MiddleName; }
            set { m_MiddleName = value; }
        }

        public string LastName
        {
            get { return m_LastName; }
            set { m_LastName = value; }
        }

        public string Balance
        {
            get { return m_Balance; }
            set { m_Balance = value; }
        }

        public string TotalBalance
        {
            get { return m_TotalBalance; }
            set { m_TotalBalance = value; }
        }

        public string JobStatus
        {
            get { return m_JobStatus; }
            set { m_JobStatus = value; }
        }

        public string JobStartDate
        {
            get { return m_JobStartDate; }
            set { m_JobStartDate = value; }
        }

        public string JobProjectedEndDate
        {
            get { return m_JobProjectedEndDate; }
            set { m_JobProjectedEndDate = value; }
        }

        public string JobEndDate
        {
            get { return m_JobEndDate; }
            set { m_JobEndDate = value; }
        }

        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }

        public string ParentRefFullName
        {
            get { return m_ParentRefFullName; }
            set { m_ParentRefFullName = value; }
        }

        public string CustomerTypeRefFullName
        {
            get { return m_CustomerTypeRefFullName; }
            set { m_CustomerTypeRefFullName = value; }
        }

        public string TermsRefFullName
        {
            get { return m_TermsRefFullName; }
            set { m_TermsRefFullName = value; }
        }

        public string SalesRepRefFullName
        {
            get { return m_SalesRepRefFullName; }
            set { m_SalesRepRefFullName = value; }
        }

        public string SalesTaxCodeRefFullName
        {
            get { return m_SalesTaxCodeRefFullName; }
            set { m_SalesTaxCodeRefFullName = value; }
        }

        public string ItemSalesTaxRefFullName
        {
            get { return m_ItemSalesTaxRefFullName; }
            set { m_ItemSalesTaxRefFullName = value; }
        }

        public string JobTypeRefFullName
        {
            get { return m_JobTypeRefFullName; }
            set { m_JobTypeRefFullName = value; }
        }

        public string PriceLevelRefFullName
        {
            get { return m_PriceLevelRefFullName; }
            set { m_PriceLevelRefFullName = value; }
        }

        public string CurrencyRefFullName
        {
            get { return m_CurrencyRefFullName; }
            set { m_CurrencyRefFullName = value; }
        }

        public string BillAddr1
        {
            get { return m_BillAddr1; }
            set { m_BillAddr1 = value; }
        }

        public string BillAddr2
        {
            get { return m_BillAddr2; }
            set { m_BillAddr2 = value; }
        }

        public string AddressLine3
        {
            get { return m_AddressLine3; }
            set { m_AddressLine3 = value; }
        }

        public string City
        {
            get { return m_City; }
            set { m_City = value; }
        }

        public string State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public string PostalCode
        {
            get { return m_PostalCode; }
            set { m_PostalCode = value; }
        }

        public string Country
        {
            get { return m_Country; }
            set { m_Country = value; }
        }

        public string ShipAddr1
        {
            get { return m_ShipAddr1; }
            set { m_ShipAddr1 = value; }
        }

        public string ShipAddr2
        {
            get { return m_ShipAddr2; }
            set { m_ShipAddr2 = value; }
        }

        public string ShipCity
        {
            get { return m_ShipCity; }
            set { m_ShipCity = value; }
        }

        public string ShipState
        {
            get { return m_ShipState; }
            set { m_ShipState = value; }
        }

        public string ShipPostalCode
        {
            get { return m_ShipPostalCode; }
            set { m_ShipPostalCode = value; }
        }

        public string ShipCountry
        {
            get { return m_ShipCountry; }
            set { m_ShipCountry = value; }
        }

        public string AltPhone
        {
            get { return m_AltPhone; }
            set { m_AltPhone = value; }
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

        public string AltContact
        {
            get { return m_AltContact; }
            set { m_AltContact = value; }
        }

        public string ResaleNumber
        {
            get { return m_ResaleNumber; }
            set { m_ResaleNumber = value; }
        }

        public string AccountNumber
        {
            get { return m_AccountNumber; }
            set { m_AccountNumber = value; }
        }

        public string CreditLimit
        {
            get { return m_CreditLimit; }
            set { m_CreditLimit = value; }
        }

        public string PreferredPaymentMethodRefFullName
        {
            get { return m_PreferredPaymentMethodRefFullName; }
            set { m_PreferredPaymentMethodRefFullName = value; }
        }

        /// <summary>
        /// Returns the live array, not a copy, so writes through it change this customer. The
        /// setter replaces it without resizing DataExtValue.
        /// </summary>
        public string[] DataExtName
        {
            get { return m_DataExtName; }
            set { m_DataExtName = value; }
        }

        /// <summary>
        /// Read with the same index as DataExtName. A slot can be null even where the name is set,
        /// since the two arrays are written separately.
        /// </summary>
        public string[] DataExtValue
        {
            get { return m_DataExtValue; }
            set { m_DataExtValue = value; }
        }

        public string Note
        {
            get { return m_Note; }
            set { m_Note = value; }
        }
        #endregion
    }
}

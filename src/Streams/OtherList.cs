/*
 * A flat holder for one other name, where most values are single strings that start null and three
 * are string arrays created at construction. Every property reads or writes its field directly,
 * with no check, conversion or copy. The object keeps whatever the caller gives it, null arrays
 * included.
 */
namespace Streams
{
    /// <summary>
    /// One other name read from an OtherNameRet, with its custom fields (DataExtRet) as parallel name and value arrays.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class OtherList
    {
        #region Private Members
        /// <summary>
        /// ListID is an array, unlike the other identifying fields. With 200 slots its valid
        /// indexes run from 0 to 199, and writing at 200 throws IndexOutOfRangeException unless a
        /// longer array has first been set.
        /// </summary>
        private string[] m_ListID = new string[200];
        private string m_Name;
        /// <summary>
        /// IsActive is kept as text rather than a bool. Nothing here parses it, so its value is
        /// whatever string the caller stored.
        /// </summary>
        private string m_IsActive;
        private string m_CompanyName;
        private string m_Salutation;
        private string m_FirstName;
        private string m_MiddleName;
        private string m_LastName;
        private string m_Addr1;
        private string m_Addr2;
        private string m_Addr3;
        private string m_Addr4;
        private string m_Addr5;
        private string m_City;
        private string m_State;
        private string m_PostalCode;
        private string m_Country;
        /// <summary>
        /// Note and Notes are separate fields, and setting one leaves the other as it was.
        /// </summary>
        private string m_Note;
        private string m_Phone;
        private string m_AltPhone;
        private string m_Fax;
        private string m_Email;
        private string m_Contact;
        private string m_AltContact;
        private string m_AccountNumber;
        private string m_Notes;
        private string m_ExternalGUID;
        /// <summary>
        /// The name and value of one custom field share an index, so both arrays must be written at
        /// the same index. With 200 slots each, indexes 0 to 199 are usable.
        /// </summary>
        private string[] m_DataExtName = new string[200];
        private string[] m_DataExtValue = new string[200];
        private string m_OwnerID;
        #endregion

        #region Public Properties

        /// <summary>
        /// The getter returns the array itself, so ListID[0] = id writes into this object. The
        /// setter swaps in the whole array, after which the new array's Length sets the index
        /// range.
        /// </summary>
        public string[] ListID
        {
            get { return m_ListID; }
            set { m_ListID = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }

        public string CompanyName
        {
            get { return m_CompanyName; }
            set { m_CompanyName = value; }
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

        public string Addr1
        {
            get { return m_Addr1; }
            set { m_Addr1 = value; }
        }

        public string Addr2
        {
            get { return m_Addr2; }
            set { m_Addr2 = value; }
        }

        public string Addr3
        {
            get { return m_Addr3; }
            set { m_Addr3 = value; }
        }

        public string Addr4
        {
            get { return m_Addr4; }
            set { m_Addr4 = value; }
        }

        public string Addr5
        {
            get { return m_Addr5; }
            set { m_Addr5 = value; }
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

        public string Note
        {
            get { return m_Note; }
            set { m_Note = value; }
        }

        public string Phone
        {
            get { return m_Phone; }
            set { m_Phone = value; }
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

        public string Contact
        {
            get { return m_Contact; }
            set { m_Contact = value; }
        }

        public string AltContact
        {
            get { return m_AltContact; }
            set { m_AltContact = value; }
        }

        public string AccountNumber
        {
            get { return m_AccountNumber; }
            set { m_AccountNumber = value; }
        }

        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }

        /// <summary>
        /// ExternalGUID is held as a string, and nothing here checks that it has GUID form.
        /// </summary>
        public string ExternalGUID
        {
            get { return m_ExternalGUID; }
            set { m_ExternalGUID = value; }
        }

        /// <summary>
        /// Replacing only one of DataExtName and DataExtValue can leave them with different
        /// lengths, so a loop over both should stop at the shorter Length.
        /// </summary>
        public string[] DataExtName
        {
            get { return m_DataExtName; }
            set { m_DataExtName = value; }
        }

        public string[] DataExtValue
        {
            get { return m_DataExtValue; }
            set { m_DataExtValue = value; }
        }

        /// <summary>
        /// OwnerID is a single string, not one of the per-field arrays.
        /// </summary>
        public string OwnerID
        {
            get { return m_OwnerID; }
            set { m_OwnerID = value; }
        }
        #endregion
    }
}

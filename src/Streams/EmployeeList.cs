/*
 * Holds the values of one employee for other code to fill and read, with no methods of its own:
 * each property hands back or replaces its field directly, with no parsing, trimming or checks.
 * Most values stay as strings, dates and hour counts included, so whatever text was stored is
 * returned unchanged; only Rate is numeric. Three members are arrays: ListID, and the pair
 * DataExtName and DataExtValue, where the same index in both describes one custom field.
 */
namespace Streams
{
    /// <summary>
    /// One employee read from an EmployeeRet, with its custom fields (DataExtRet) as parallel name and value arrays.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class EmployeeList
    {
        #region Private Members
        /// <summary>
        /// ListID is an array where every other identity field is a single value, so it starts as
        /// 200 null slots; a caller reading the id has to pick an index, and writes at index 200 or
        /// above throw IndexOutOfRangeException unless a larger array was assigned.
        /// </summary>
        private string[] m_ListID = new string[200];
        /// <summary>
        /// Name, FirstName, MiddleName and LastName are kept separately; nothing here builds Name
        /// from the parts or keeps them in step.
        /// </summary>
        private string m_Name;
        /// <summary>
        /// IsActive is text, not a bool, so it holds whatever value was stored and is null when not
        /// set.
        /// </summary>
        private string m_IsActive;
        private string m_Salutation;
        private string m_FirstName;
        private string m_MiddleName;
        private string m_LastName;
        /// <summary>
        /// The address has two lines, City, State and PostalCode, and no Country field, unlike the
        /// bill payment by check.
        /// </summary>
        private string m_Addr1;
        private string m_Addr2;
        private string m_City;
        private string m_State;
        private string m_PostalCode;
        private string m_PrintAs;
        private string m_Phone;
        private string m_Mobile;
        private string m_Pager;
        private string m_PagerPin;
        private string m_AltPhone;
        private string m_Fax;
        private string m_SSN;
        private string m_Email;
        private string m_EmployeeType;
        private string m_Gender;
        /// <summary>
        /// HiredDate, ReleasedDate and BirthDate are strings, so no date parsing or validation
        /// happens here and an unset date is null rather than a default DateTime.
        /// </summary>
        private string m_HiredDate;
        private string m_ReleasedDate;
        private string m_BirthDate;
        private string m_AccountNumber;
        private string m_Notes;
        private string m_BillingRateFullName;
        private string m_ClassFullName;
        private string m_PayPeriod;
        private string m_PayrollItemWageFullName;
        private string m_ClearEarnings;
        /// <summary>
        /// Rate is a nullable decimal, so null marks a missing rate while 0 is a real value of
        /// zero.
        /// </summary>
        private decimal? m_Rate;
        /// <summary>
        /// IsUsingTimeDataToCreatePaychecks and UseTimeDataToCreatePaychecks are two independent
        /// fields; setting one leaves the other as it was.
        /// </summary>
        private string m_IsUsingTimeDataToCreatePaychecks;
        private string m_UseTimeDataToCreatePaychecks;
        /// <summary>
        /// The seven sick-time fields match the seven vacation-time fields one for one; hours,
        /// periods, flags and start dates are all text, so relations such as accrued against
        /// maximum hours are not checked here.
        /// </summary>
        private string m_SickHoursAvailable;
        private string m_SickAccrualPeriod;
        private string m_SickHoursAccrued;
        private string m_SickMaximumHours;
        /// <summary>
        /// SickIsResettingHoursEachNewYear and its vacation twin are strings as well; nothing in
        /// this class reads them to reset the hour fields.
        /// </summary>
        private string m_SickIsResettingHoursEachNewYear;
        private string m_SickHoursUsed;
        private string m_SickAccrualStartDate;
        private string m_VacationHoursAvailable;
        private string m_VacationAccrualPeriod;
        private string m_VacationHoursAccrued;
        private string m_VacationMaximumHours;
        private string m_VacationIsResettingHoursEachNewYear;
        private string m_VacationHoursUsed;
        private string m_VacationAccrualStartDate;
        /// <summary>
        /// ExternalGUID is stored as text, so its format is not checked and it is not converted to
        /// a Guid.
        /// </summary>
        private string m_ExternalGUID;
        /// <summary>
        /// DataExtName and DataExtValue line up by index, so the name in slot 3 belongs to the
        /// value in slot 3; unused slots stay null, so a reader walking the arrays has to skip or
        /// stop at nulls itself.
        /// </summary>
        private string[] m_DataExtName = new string[200];
        private string[] m_DataExtValue = new string[200];
        /// <summary>
        /// OwnerID is one string for the whole object, not an array, so it cannot differ per
        /// custom-field slot.
        /// </summary>
        private string m_OwnerID;
        #endregion

        #region Public Properties

        /// <summary>
        /// The getter returns the array itself, not a copy, so writing into it changes this
        /// object's ids; the setter likewise keeps the caller's array reference.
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

        public string PrintAs
        {
            get { return m_PrintAs; }
            set { m_PrintAs = value; }
        }

        public string Phone
        {
            get { return m_Phone; }
            set { m_Phone = value; }
        }

        public string Mobile
        {
            get { return m_Mobile; }
            set { m_Mobile = value; }
        }

        public string Pager
        {
            get { return m_Pager; }
            set { m_Pager = value; }
        }

        public string PagerPin
        {
            get { return m_PagerPin; }
            set { m_PagerPin = value; }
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

        public string SSN
        {
            get { return m_SSN; }
            set { m_SSN = value; }
        }

        public string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }

        public string EmployeeType
        {
            get { return m_EmployeeType; }
            set { m_EmployeeType = value; }
        }

        public string Gender
        {
            get { return m_Gender; }
            set { m_Gender = value; }
        }

        public string HiredDate
        {
            get { return m_HiredDate; }
            set { m_HiredDate = value; }
        }

        public string ReleasedDate
        {
            get { return m_ReleasedDate; }
            set { m_ReleasedDate = value; }
        }

        public string BirthDate
        {
            get { return m_BirthDate; }
            set { m_BirthDate = value; }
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

        public string BillingRateFullName
        {
            get { return m_BillingRateFullName; }
            set { m_BillingRateFullName = value; }
        }

        public string ClassFullName
        {
            get { return m_ClassFullName; }
            set { m_ClassFullName = value; }
        }

        public string PayPeriod
        {
            get { return m_PayPeriod; }
            set { m_PayPeriod = value; }
        }

        public string PayrollItemWageFullName
        {
            get { return m_PayrollItemWageFullName; }
            set { m_PayrollItemWageFullName = value; }
        }

        public string ClearEarnings
        {
            get { return m_ClearEarnings; }
            set { m_ClearEarnings = value; }
        }

        /// <summary>
        /// Assigning null clears the rate; the getter returns decimal?, so callers must check
        /// HasValue before using it as a number.
        /// </summary>
        public decimal? Rate
        {
            get { return m_Rate; }
            set { m_Rate = value; }
        }

        public string IsUsingTimeDataToCreatePaychecks
        {
            get { return m_IsUsingTimeDataToCreatePaychecks; }
            set { m_IsUsingTimeDataToCreatePaychecks = value; }
        }

        public string UseTimeDataToCreatePaychecks
        {
            get { return m_UseTimeDataToCreatePaychecks; }
            set { m_UseTimeDataToCreatePaychecks = value; }
        }

        public string SickHoursAvailable
        {
            get { return m_SickHoursAvailable; }
            set { m_SickHoursAvailable = value; }
        }

        public string SickAccrualPeriod
        {
            get { return m_SickAccrualPeriod; }
            set { m_SickAccrualPeriod = value; }
        }

        public string SickHoursAccrued
        {
            get { return m_SickHoursAccrued; }
            set { m_SickHoursAccrued = value; }
        }

        public string SickMaximumHours
        {
            get { return m_SickMaximumHours; }
            set { m_SickMaximumHours = value; }
        }

        public string SickIsResettingHoursEachNewYear
        {
            get { return m_SickIsResettingHoursEachNewYear; }
            set { m_SickIsResettingHoursEachNewYear = value; }
        }

        public string SickHoursUsed
        {
            get { return m_SickHoursUsed; }
            set { m_SickHoursUsed = value; }
        }

        public string SickAccrualStartDate
        {
            get { return m_SickAccrualStartDate; }
            set { m_SickAccrualStartDate = value; }
        }

        public string VacationHoursAvailable
        {
            get { return m_VacationHoursAvailable; }
            set { m_VacationHoursAvailable = value; }
        }

        public string VacationAccrualPeriod
        {
            get { return m_VacationAccrualPeriod; }
            set { m_VacationAccrualPeriod = value; }
        }

        public string VacationHoursAccrued
        {
            get { return m_VacationHoursAccrued; }
            set { m_VacationHoursAccrued = value; }
        }

        public string VacationMaximumHours
        {
            get { return m_VacationMaximumHours; }
            set { m_VacationMaximumHours = value; }
        }

        public string VacationIsResettingHoursEachNewYear
        {
            get { return m_VacationIsResettingHoursEachNewYear; }
            set { m_VacationIsResettingHoursEachNewYear = value; }
        }

        public string VacationHoursUsed
        {
            get { return m_VacationHoursUsed; }
            set { m_VacationHoursUsed = value; }
        }

        public string VacationAccrualStartDate
        {
            get { return m_VacationAccrualStartDate; }
            set { m_VacationAccrualStartDate = value; }
        }

        public string ExternalGUID
        {
            get { return m_ExternalGUID; }
            set { m_ExternalGUID = value; }
        }

        /// <summary>
        /// Assigning a new DataExtName array does not resize DataExtValue; if the two end up with
        /// different lengths, a loop must stop at the shorter one to keep index pairs valid.
        /// </summary>
        public string[] DataExtName
        {
            get { return m_DataExtName; }
            set { m_DataExtName = value; }
        }

        /// <summary>
        /// Like DataExtName, the setter keeps the given array itself, so changes made later through
        /// the caller's reference show up here.
        /// </summary>
        public string[] DataExtValue
        {
            get { return m_DataExtValue; }
            set { m_DataExtValue = value; }
        }

        public string OwnerID
        {
            get { return m_OwnerID; }
            set { m_OwnerID = value; }
        }
        #endregion
    }
}

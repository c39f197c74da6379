/*
 * Holds one spend-money record as a flat set of string fields, each exposed through a plain
 * get/set property with no validation, parsing or defaulting. Dates, flags, amounts and rates all
 * stay as the text the caller assigns, so any format checks or numeric conversion happen outside
 * this class. Nothing links the fields to one another, and properties can be set in any order.
 */
namespace MYOBEntities
{
    public class MoneySpendMultipleItemAdd
    {
        /// <summary>
        /// Leaves every field null; callers fill the record through the setters afterwards.
        /// </summary>
        public MoneySpendMultipleItemAdd() 
        {
        }

        /// <summary>
        /// Backing fields for the properties below, one per property; each starts null and changes
        /// only through its matching setter.
        /// </summary>
        private string m_ChequeAccount;
        private string m_ChequeNumber;
        private string m_PaymentDate;
        private string m_Inclusive;
        private string m_CoLastName;
        private string m_FirstName;
        private string m_PayeeLine1;
        private string m_PayeeLine2;
        private string m_PayeeLine3;
        private string m_PayeeLine4;
        private string m_Memo;
        private string m_AllocationAccount;
        private string m_ExTaxAmount;
        private string m_IncTaxAmount;
        private string m_Job;
        private string m_TaxCode;
        private string m_NonGSTImportAmount;
        private string m_GSTAmount;
        private string m_ImportDutyAmount;
        private string m_AlreadyPrinted;
        private string m_CurrencyCode;
        private string m_ExchangeRate;
        private string m_StatementText;
        private string m_AllocationMemo;
        private string m_Category;
        private string m_CardID;
        private string m_RecordID;
        private string m_DeliveryStatus;

        /// <summary>
        /// ChequeAccount and ChequeNumber are free text; nothing here ties the number to the
        /// account or enforces a digit format.
        /// </summary>
        public string ChequeAccount
        {
            get { return m_ChequeAccount; }
            set { m_ChequeAccount = value; }
        }
        public string ChequeNumber
        {
            get { return m_ChequeNumber; }
            set { m_ChequeNumber = value; }
        }
        /// <summary>
        /// Stored as given with no date parsing, so an invalid or oddly formatted date is kept
        /// unchanged.
        /// </summary>
        public string PaymentDate
        {
            get { return m_PaymentDate; }
            set { m_PaymentDate = value; }
        }
        /// <summary>
        /// Kept as text rather than bool, so whatever the caller supplies is stored without
        /// conversion to a true or false value.
        /// </summary>
        public string Inclusive
        {
            get { return m_Inclusive; }
            set { m_Inclusive = value; }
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
        public string PayeeLine1
        {
            get { return m_PayeeLine1; }
            set { m_PayeeLine1 = value; }
        }
        public string PayeeLine2
        {
            get { return m_PayeeLine2; }
            set { m_PayeeLine2 = value; }
        }
        public string PayeeLine3
        {
            get { return m_PayeeLine3; }
            set { m_PayeeLine3 = value; }
        }
        public string PayeeLine4
        {
            get { return m_PayeeLine4; }
            set { m_PayeeLine4 = value; }
        }
        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }
        public string AllocationAccount
        {
            get { return m_AllocationAccount; }
            set { m_AllocationAccount = value; }
        }
        /// <summary>
        /// Amounts are strings, so no rounding or arithmetic is done here, and ExTaxAmount is never
        /// checked against IncTaxAmount or TaxCode.
        /// </summary>
        public string ExTaxAmount
        {
            get { return m_ExTaxAmount; }
            set { m_ExTaxAmount = value; }
        }
        public string IncTaxAmount
        {
            get { return m_IncTaxAmount; }
            set { m_IncTaxAmount = value; }
        }
        public string Job
        {
            get { return m_Job; }
            set { m_Job = value; }
        }
        public string TaxCode
        {
            get { return m_TaxCode; }
            set { m_TaxCode = value; }
        }
        public string NonGSTImportAmount
        {
            get { return m_NonGSTImportAmount; }
            set { m_NonGSTImportAmount = value; }
        }
        /// <summary>
        /// Not derived from the other amounts; it holds only what the caller sets.
        /// </summary>
        public string GSTAmount
        {
            get { return m_GSTAmount; }
            set { m_GSTAmount = value; }
        }
        public string ImportDutyAmount
        {
            get { return m_ImportDutyAmount; }
            set { m_ImportDutyAmount = value; }
        }
        public string AlreadyPrinted
        {
            get { return m_AlreadyPrinted; }
            set { m_AlreadyPrinted = value; }
        }
        public string CurrencyCode
        {
            get { return m_CurrencyCode; }
            set { m_CurrencyCode = value; }
        }
        /// <summary>
        /// Kept as text and never applied to any amount in this class.
        /// </summary>
        public string ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }
        public string StatementText
        {
            get { return m_StatementText; }
            set { m_StatementText = value; }
        }
        public string AllocationMemo
        {
            get { return m_AllocationMemo; }
            set { m_AllocationMemo = value; }
        }
        public string Category
        {
            get { return m_Category; }
            set { m_Category = value; }
        }
        /// <summary>
        /// Identifier fields are plain strings with no uniqueness or format check.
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
        /// <summary>
        /// Any text is accepted here; this class does not restrict it to a fixed set of statuses.
        /// </summary>
        public string DeliveryStatus
        {
            get { return m_DeliveryStatus; }
            set { m_DeliveryStatus = value; }
        }
    }
}

/*
 * Holds one spend-money record as plain string properties and writes it out through
 * MYOBConnection. ExportToMYOB lines up a fixed list of column names with the property values at
 * the same positions. It passes both arrays to ImportEntry with the spend-money table name, the
 * caller's row number and a by-ref status message. The entry exported is the objEntry argument,
 * not the instance the method is called on.
 */
namespace MYOBEntities
{
    /// <summary>
    /// One spend-money transaction (a cheque) read from a sheet row, named after the fields of MYOB's
    /// spend money import. Every field is text, kept as the import wrote it.
    /// </summary>
    public class MYOBMoneySpendEntry
    {
        /// <summary>
        /// Leaves every field null until the caller sets it; unset fields are exported as null.
        /// </summary>
        public MYOBMoneySpendEntry()
        {
        }

        /// <summary>
        /// Backing fields store whatever string they are given, null or empty included, with no
        /// parsing or validation.
        /// </summary>
        private string m_ChequeAccount;
        public string ChequeAccount
        {
            get { return m_ChequeAccount; }
            set { m_ChequeAccount = value; }
        }

        private string m_ChequeNumber;
        public string ChequeNumber
        {
            get { return m_ChequeNumber; }
            set { m_ChequeNumber = value; }
        }

        private string m_PaymentDate;
        public string PaymentDate
        {
            get { return m_PaymentDate; }
            set { m_PaymentDate = value; }
        }

        private string m_Inclusive;
        public string Inclusive
        {
            get { return m_Inclusive; }
            set { m_Inclusive = value; }
        }

        private string m_CoLastName;
        public string CoLastName
        {
            get { return m_CoLastName; }
            set { m_CoLastName = value; }
        }

        private string m_FirstName;
        public string FirstName
        {
            get { return m_FirstName; }
            set { m_FirstName = value; }
        }

        private string m_PayeeLine1;
        public string PayeeLine1
        {
            get { return m_PayeeLine1; }
            set { m_PayeeLine1 = value; }
        }

        private string m_PayeeLine2;
        public string PayeeLine2
        {
            get { return m_PayeeLine2; }
            set { m_PayeeLine2 = value; }
        }

        private string m_PayeeLine3;
        public string PayeeLine3
        {
            get { return m_PayeeLine3; }
            set { m_PayeeLine3 = value; }
        }

        private string m_PayeeLine4;
        public string PayeeLine4
        {
            get { return m_PayeeLine4; }
            set { m_PayeeLine4 = value; }
        }

        private string m_Memo;
        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        private string m_AllocationAccount;
        public string AllocationAccount
        {
            get { return m_AllocationAccount; }
            set { m_AllocationAccount = value; }
        }

        private string m_ExTaxAmount;
        public string ExTaxAmount
        {
            get { return m_ExTaxAmount; }
            set { m_ExTaxAmount = value; }
        }

        private string m_IncTaxAmount;
        public string IncTaxAmount
        {
            get { return m_IncTaxAmount; }
            set { m_IncTaxAmount = value; }
        }

        private string m_Job;
        public string Job
        {
            get { return m_Job; }
            set { m_Job = value; }
        }

        private string m_TaxCode;
        public string TaxCode
        {
            get { return m_TaxCode; }
            set { m_TaxCode = value; }
        }

        private string m_NonGSTImportAmount;
        public string NonGSTImportAmount
        {
            get { return m_NonGSTImportAmount; }
            set { m_NonGSTImportAmount = value; }
        }

        private string m_ImportDutyAmount;
        public string ImportDutyAmount
        {
            get { return m_ImportDutyAmount; }
            set { m_ImportDutyAmount = value; }
        }

        private string m_AlreadyPrinted;
        public string AlreadyPrinted
        {
            get { return m_AlreadyPrinted; }
            set { m_AlreadyPrinted = value; }
        }

        private string m_CurrencyCode;
        public string CurrencyCode
        {
            get { return m_CurrencyCode; }
            set { m_CurrencyCode = value; }
        }

        private string m_ExchangeRate;
        public string ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        private string m_StatementText;
        public string StatementText
        {
            get { return m_StatementText; }
            set { m_StatementText = value; }
        }

        private string m_AllocationMemo;
        public string AllocationMemo
        {
            get { return m_AllocationMemo; }
            set { m_AllocationMemo = value; }
        }

        private string m_Category;
        public string Category
        {
            get { return m_Category; }
            set { m_Category = value; }
        }

        private string m_CardID;
        public string CardID
        {
            get { return m_CardID; }
            set { m_CardID = value; }
        }

        private string m_RecordID;
        public string RecordID
        {
            get { return m_RecordID; }
            set { m_RecordID = value; }
        }

        private string m_DeliveryStatus;
        public string DeliveryStatus
        {
            get { return m_DeliveryStatus; }
            set { m_DeliveryStatus = value; }
        }

        /// <summary>
        /// Writes the entry as one row of MYOB's spend money import table, IMPORT_SPEND_MONEY, as an
        /// invoice goes into IMPORT_ITEM_SALES (see MYOBConnection.ImportEntry).
        /// </summary>
        public bool ExportToMYOB(ref string statusMessage, int rowcount, MYOBMoneySpendEntry objEntry)
        {
            // 27 column names, each matched by index to the value at the same position below. The
            // order differs from the receive-money entry; Inclusive, for example, is fourth here.
            // Any change must update both arrays at the same index.
            string[] columns = new string[] { "ChequeAccount", "ChequeNumber", "PaymentDate", "Inclusive", "CoLastName", "FirstName", "PayeeLine1", "PayeeLine2", "PayeeLine3", "PayeeLine4", "Memo", "AllocationAccount", "ExTaxAmount", "IncTaxAmount", "Job", "TaxCode", "NonGSTImportAmount", "ImportDutyAmount", "AlreadyPrinted", "CurrencyCode", "ExchangeRate", "StatementText", "AllocationMemo", "Category", "CardID", "RecordID", "DeliveryStatus" };
            // Reads every value from objEntry, so a null argument throws NullReferenceException
            // before the import starts.
            string[] values = new string[] { objEntry.ChequeAccount, objEntry.ChequeNumber, objEntry.PaymentDate, objEntry.Inclusive, objEntry.CoLastName, objEntry.FirstName, objEntry.PayeeLine1, objEntry.PayeeLine2, objEntry.PayeeLine3, objEntry.PayeeLine4, objEntry.Memo, objEntry.AllocationAccount, objEntry.ExTaxAmount, objEntry.IncTaxAmount, objEntry.Job, objEntry.TaxCode, objEntry.NonGSTImportAmount, objEntry.ImportDutyAmount, objEntry.AlreadyPrinted, objEntry.CurrencyCode, objEntry.ExchangeRate, objEntry.StatementText, objEntry.AllocationMemo, objEntry.Category, objEntry.CardID, objEntry.RecordID, objEntry.DeliveryStatus };
            // Whatever ImportEntry returns, and anything it writes to statusMessage, passes
            // straight back to the caller.
            return MYOBConnection.GetInstance().ImportEntry("IMPORT_SPEND_MONEY", columns, values, ref statusMessage, rowcount);
        }
    }
}

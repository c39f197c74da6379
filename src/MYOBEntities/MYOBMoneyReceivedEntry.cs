/*
 * Holds one receive-money record as plain string properties and writes it out through
 * MYOBConnection. ExportToMYOB pairs a fixed list of column names with the matching property
 * values, position by position. It hands both arrays to ImportEntry together with the table name,
 * the caller's row number and a by-ref status message. The method reads the entry passed as
 * objEntry rather than this, so the instance it is called on need not be the one that is exported.
 */
namespace MYOBEntities
{
    /// <summary>
    /// One receive-money transaction read from a sheet row, named after the fields of MYOB's receive
    /// money import. Every field is text, kept as the import wrote it.
    /// </summary>
    public class MYOBMoneyReceivedEntry
    {
        /// <summary>
        /// Leaves every field null; callers fill the properties they need before exporting, and any
        /// they skip go out as null.
        /// </summary>
        public MYOBMoneyReceivedEntry()
        {
        }

        /// <summary>
        /// Backing fields with no checks or conversion: any string, including null or empty, is
        /// stored and later exported exactly as set.
        /// </summary>
        private string m_DepositAccount;
        public string DepositAccount
        {
            get { return m_DepositAccount; }
            set { m_DepositAccount = value; }
        }

        private string m_TransactionID;
        public string TransactionID
        {
            get { return m_TransactionID; }
            set { m_TransactionID = value; }
        }

        private string m_ReceiptDate;
        public string ReceiptDate
        {
            get { return m_ReceiptDate; }
            set { m_ReceiptDate = value; }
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

        private string m_Memo;
        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        private string m_Inclusive;
        public string Inclusive
        {
            get { return m_Inclusive; }
            set { m_Inclusive = value; }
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

        private string m_PaymentMethod;
        public string PaymentMethod
        {
            get { return m_PaymentMethod; }
            set { m_PaymentMethod = value; }
        }

        private string m_DrawerAccountName;
        public string DrawerAccountName
        {
            get { return m_DrawerAccountName; }
            set { m_DrawerAccountName = value; }
        }

        private string m_DrawerBSB;
        public string DrawerBSB
        {
            get { return m_DrawerBSB; }
            set { m_DrawerBSB = value; }
        }

        private string m_DrawerAccountNumber;
        public string DrawerAccountNumber
        {
            get { return m_DrawerAccountNumber; }
            set { m_DrawerAccountNumber = value; }
        }

        private string m_DrawerChequeNumber;
        public string DrawerChequeNumber
        {
            get { return m_DrawerChequeNumber; }
            set { m_DrawerChequeNumber = value; }
        }

        private string m_CardNumber;
        public string CardNumber
        {
            get { return m_CardNumber; }
            set { m_CardNumber = value; }
        }

        private string m_NameOnCard;
        public string NameOnCard
        {
            get { return m_NameOnCard; }
            set { m_NameOnCard = value; }
        }

        private string m_ExpiryDate;
        public string ExpiryDate
        {
            get { return m_ExpiryDate; }
            set { m_ExpiryDate = value; }
        }

        private string m_AuthorisationCode;
        public string AuthorisationCode
        {
            get { return m_AuthorisationCode; }
            set { m_AuthorisationCode = value; }
        }

        private string m_PaymentNotes;
        public string PaymentNotes
        {
            get { return m_PaymentNotes; }
            set { m_PaymentNotes = value; }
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

        /// <summary>
        /// Writes the entry as one row of MYOB's receive money import table, IMPORT_RECEIVE_MONEY, as an
        /// invoice goes into IMPORT_ITEM_SALES (see MYOBConnection.ImportEntry).
        /// </summary>
        public bool ExportToMYOB(ref string statusMessage, int rowcount, MYOBMoneyReceivedEntry objEntry)
        {
            // Names and values are matched by index, 28 of each, in the same order. A new field
            // needs its name and its property inserted at the same position in both arrays, or
            // every later column receives the wrong value.
            string[] columns = new string[] { "DepositAccount", "TransactionID", "ReceiptDate", "CoLastName", "FirstName", "Memo", "Inclusive", "AllocationAccount", "ExTaxAmount", "IncTaxAmount", "Job", "TaxCode", "CurrencyCode", "ExchangeRate", "PaymentMethod", "DrawerAccountName", "DrawerBSB", "DrawerAccountNumber", "DrawerChequeNumber", "CardNumber", "NameOnCard", "ExpiryDate", "AuthorisationCode", "PaymentNotes", "AllocationMemo", "Category", "CardID", "RecordID" };
            // Values come from objEntry; a null objEntry throws NullReferenceException here,
            // before anything reaches the connection.
            string[] values = new string[] { objEntry.DepositAccount, objEntry.TransactionID, objEntry.ReceiptDate, objEntry.CoLastName, objEntry.FirstName, objEntry.Memo, objEntry.Inclusive, objEntry.AllocationAccount, objEntry.ExTaxAmount, objEntry.IncTaxAmount, objEntry.Job, objEntry.TaxCode, objEntry.CurrencyCode, objEntry.ExchangeRate, objEntry.PaymentMethod, objEntry.DrawerAccountName, objEntry.DrawerBSB, objEntry.DrawerAccountNumber, objEntry.DrawerChequeNumber, objEntry.CardNumber, objEntry.NameOnCard, objEntry.ExpiryDate, objEntry.AuthorisationCode, objEntry.PaymentNotes, objEntry.AllocationMemo, objEntry.Category, objEntry.CardID, objEntry.RecordID };
            // The result of ImportEntry is returned unchanged. rowcount is passed straight
            // through, and because statusMessage is by ref, anything ImportEntry writes to it
            // reaches the caller.
            return MYOBConnection.GetInstance().ImportEntry("IMPORT_RECEIVE_MONEY", columns, values, ref statusMessage, rowcount);
        }
    }
}

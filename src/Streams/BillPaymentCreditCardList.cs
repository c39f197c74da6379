/*
 * Holds the values of one credit-card bill payment for other code to fill and read; it has no
 * methods, and each property returns or replaces its field directly with no checks.
 */
namespace Streams
{
    /// <summary>
    /// One bill payment by credit card read from a BillPaymentCreditCardRet, with the bills it pays (AppliedToTxnRet) as parallel arrays.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class BillPaymentCreditCardList
    {
        #region Private Members
        /// <summary>
        /// Slot i of ATRRefNumber and slot i of ATRTxnID describe the same applied bill; writing at
        /// index 200 or above throws IndexOutOfRangeException unless a larger array was assigned
        /// first.
        /// </summary>
        private string[] m_ATRRefNumber = new string[200];
        private string[] m_ATRTxnID = new string[200];
        private string m_TxnId;
        private string m_TxnNumber;
        private string m_PayEntRefFullName;
        private string m_AccountRefFullName;
        /// <summary>
        /// TxnDate is a string, so no date parsing happens here and an unset date reads as null.
        /// </summary>
        private string m_TxnDate;
        private string m_CreditCardAccountRefFullName;
        /// <summary>
        /// Amount is kept as text while ExchangeRate and AmountHomeCurrency below are nullable
        /// decimals, so only those two tell an unset null apart from a real 0.
        /// </summary>
        private string m_Amount;
        private string m_CurrencyRefFullName;
        private decimal? m_ExchangeRate;
        private decimal? m_AmountHomeCurrency;
        private string m_RefNumber;
        private string m_Memo;
        #endregion

        #region Public Properties

        /// <summary>
        /// The getter and setter pass the array itself, not a copy, so changes through the caller's
        /// reference show in this object; replacing one array of the pair leaves the other at its
        /// old length.
        /// </summary>
        public string[] ATRRefNumber
        {
            get { return m_ATRRefNumber; }
            set { m_ATRRefNumber = value; }
        }

        public string[] ATRTxnID
        {
            get { return m_ATRTxnID; }
            set { m_ATRTxnID = value; }
        }

        public string TxnId
        {
            get { return m_TxnId; }
            set { m_TxnId = value; }
        }

        public string TxnNumber
        {
            get { return m_TxnNumber; }
            set { m_TxnNumber = value; }
        }

        public string PayEntRefFullName
        {
            get { return m_PayEntRefFullName; }
            set { m_PayEntRefFullName = value; }
        }

        public string AccountRefFullName
        {
            get { return m_AccountRefFullName; }
            set { m_AccountRefFullName = value; }
        }

        public string TxnDate
        {
            get { return m_TxnDate; }
            set { m_TxnDate = value; }
        }

        public string CreditCardAccountRefFullName
        {
            get { return m_CreditCardAccountRefFullName; }
            set { m_CreditCardAccountRefFullName = value; }
        }

        public string Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

        public string CurrencyRefFullName
        {
            get { return m_CurrencyRefFullName; }
            set { m_CurrencyRefFullName = value; }
        }

        public decimal? ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        public decimal? AmountHomeCurrency
        {
            get { return m_AmountHomeCurrency; }
            set { m_AmountHomeCurrency = value; }
        }

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }
        #endregion
    }
}

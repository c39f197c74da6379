/*
 * Holds one received payment: its totals and exchange rate as nullable decimals, its references
 * and memo as strings, and five applied-transaction arrays that line up by index. Nullable
 * decimals let a missing amount stay null instead of reading as 0, both for the payment and for
 * each applied entry. Nothing here sums the applied amounts or checks them against TotalAmount.
 */
namespace Streams
{
    /// <summary>
    /// One received payment read from a ReceivePaymentRet, with the transactions it pays (AppliedToTxnRet) as parallel arrays.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class ReceivedPaymentsList
    {
        #region Private Members
        /// <summary>
        /// Each slot starts as null, not 0, so summing needs a null check or GetValueOrDefault; for
        /// example, slots holding 40, null and 60 give 100 when null counts as zero.
        /// </summary>
        private decimal?[] m_ATRAmount = new decimal?[200];
        private decimal?[] m_ATRDiscountAmount = new decimal?[200];
        /// <summary>
        /// The name at index i belongs to the discount whose amount sits at index i of
        /// m_ATRDiscountAmount.
        /// </summary>
        private string[] m_ATRDiscountAmountName = new string[200];
        private string[] m_ATRRefNumber = new string[200];
        private string[] m_ATRTxnID = new string[200];
        private string m_TxnID;
        private string m_CustomerRefFullName;
        private string m_ARAccountRefFullName;
        private string m_TxnDate;
        private string m_RefNumber;
        /// <summary>
        /// Null means never set, which is different from a payment of 0.
        /// </summary>
        private decimal? m_TotalAmount;
        private string m_CurrencyRefFullName;
        private decimal? m_ExchangeRate;
        private decimal? m_TotalAmountInHomeCurrency;
        private string m_PaymentMethodRefFullName;
        private string m_Memo;
        private string m_DepositToAccountRefFullName;
        /// <summary>
        /// UnusedCredits and UnusedPayment are strings while the other amounts are decimal?, so
        /// they need parsing before any arithmetic with the totals.
        /// </summary>
        private string m_UnusedCredits;
        private string m_UnusedPayment;
        #endregion

        #region Public Properties

        /// <summary>
        /// The setter replaces only this array, and the other four applied-transaction arrays keep
        /// their old length, so an index valid here may run past the end of one of them.
        /// </summary>
        public decimal?[] ATRAmount
        {
            get { return m_ATRAmount; }
            set { m_ATRAmount = value; }
        }

        public decimal?[] ATRDiscountAmount
        {
            get { return m_ATRDiscountAmount; }
            set { m_ATRDiscountAmount = value; }
        }

        public string[] ATRDiscountAmountName
        {
            get { return m_ATRDiscountAmountName; }
            set { m_ATRDiscountAmountName = value; }
        }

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

        public string TxnID
        {
            get { return m_TxnID; }
            set { m_TxnID = value; }
        }

        public string CustomerRefFullName
        {
            get { return m_CustomerRefFullName; }
            set { m_CustomerRefFullName = value; }
        }

        public string ARAccountRefFullName
        {
            get { return m_ARAccountRefFullName; }
            set { m_ARAccountRefFullName = value; }
        }

        public string TxnDate
        {
            get { return m_TxnDate; }
            set { m_TxnDate = value; }
        }

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public decimal? TotalAmount
        {
            get { return m_TotalAmount; }
            set { m_TotalAmount = value; }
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

        public decimal? TotalAmountInHomeCurrency
        {
            get { return m_TotalAmountInHomeCurrency; }
            set { m_TotalAmountInHomeCurrency = value; }
        }

        public string PaymentMethodRefFullName
        {
            get { return m_PaymentMethodRefFullName; }
            set { m_PaymentMethodRefFullName = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public string DepositToAccountRefFullName
        {
            get { return m_DepositToAccountRefFullName; }
            set { m_DepositToAccountRefFullName = value; }
        }

        public string UnusedCredits
        {
            get { return m_UnusedCredits; }
            set { m_UnusedCredits = value; }
        }

        public string UnusedPayment
        {
            get { return m_UnusedPayment; }
            set { m_UnusedPayment = value; }
        }
        #endregion
    }
}

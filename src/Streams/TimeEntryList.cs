/*
 * Exposes one time entry through public properties over fields declared in BaseTimeEntry, so this
 * class adds no storage of its own. Each property is a bare get and set with no check or
 * conversion.
 */
namespace Streams
{
    /// <summary>
    /// One time entry read from a TimeTrackingRet.
    /// </summary>
    public class TimeEntryList : BaseTimeEntry
    {
        #region Public Properties

        public string TxnID
        {
            get { return m_TxnID; }
            set { m_TxnID = value; }
        }

        public string TxnNumber
        {
            get { return m_TxnNumber; }
            set { m_TxnNumber = value; }
        }

        public string TxnDate
        {
            get { return m_TxnDate; }
            set { m_TxnDate = value; }
        }

        public string EntityFullName
        {
            get { return m_EntityFullName; }
            set { m_EntityFullName = value; }
        }

        public string CustomerFullName
        {
            get { return m_CustomerFullName; }
            set { m_CustomerFullName = value; }
        }

        public string ItemServiceFullName
        {
            get { return m_ItemServiceFullName; }
            set { m_ItemServiceFullName = value; }
        }

        /// <summary>
        /// Duration is text and is kept in whatever format it was given; nothing here converts it
        /// to hours or minutes.
        /// </summary>
        public string Duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public string ClassFullName
        {
            get { return m_ClassFullName; }
            set { m_ClassFullName = value; }
        }

        public string PayrollItemWageFullName
        {
            get { return m_PayrollItemWageFullName; }
            set { m_PayrollItemWageFullName = value; }
        }

        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }

        /// <summary>
        /// Billable status is stored as free text, so a check must compare strings, and null means
        /// never set.
        /// </summary>
        public string BillableStatus
        {
            get { return m_BillableStatus; }
            set { m_BillableStatus = value; }
        }

        /// <summary>
        /// The only numeric property; null means no price was set, which is distinct from a price
        /// of 0.
        /// </summary>
        public decimal? ServiceItemPrice
        {
            get { return m_ServiceItemPrice; }
            set { m_ServiceItemPrice = value; }
        }
        #endregion
    }
}

/*
 * Holds one inventory transfer. The header (number, date, reference, memo, and the source and
 * destination sites by ListID and full name) is kept as single strings, while TxnID and
 * ItemRefFullName are arrays. Entry i of one array pairs with entry i of the other only by
 * position, and either setter replaces its array alone, so callers keep the lengths in step.
 */
namespace Streams
{
    /// <summary>
    /// One inventory transfer read from a TransferInventoryRet, with its lines as parallel arrays.
    /// Every array starts with 200 empty slots, which the collections fill by line index or
    /// replace with arrays of their own size; an unused slot stays null.
    /// </summary>
    public class QBTransferInventoryList
    {
        #region Private Members
        /// <summary>
        /// With 200 slots, indexes run from 0 to 199; writing slot 200 throws
        /// IndexOutOfRangeException unless the array was first replaced with a longer one.
        /// </summary>
        private string[] m_TxnID = new string[200];
        private string m_TxnNumber;
        private string m_TxnDate;
        private string m_RefNumber;
        /// <summary>
        /// Each site is kept twice, by ListID and by full name, and the two are never checked
        /// against each other here.
        /// </summary>
        private string m_FromInventorySiteRefListID;
        private string m_FromInventorySiteRefFullName;
        private string m_ToInventorySiteRefListID;
        private string m_ToInventorySiteRefFullName;
        private string[] m_ItemRefFullName = new string[200];
        private string m_Memo;
        #endregion

        #region Public Properties

        public string[] TxnID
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

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public string FromInventorySiteRefListID
        {
            get { return m_FromInventorySiteRefListID; }
            set { m_FromInventorySiteRefListID = value; }
        }

        public string FromInventorySiteRefFullName
        {
            get { return m_FromInventorySiteRefFullName; }
            set { m_FromInventorySiteRefFullName = value; }
        }

        public string ToInventorySiteRefListID
        {
            get { return m_ToInventorySiteRefListID; }
            set { m_ToInventorySiteRefListID = value; }
        }

        public string ToInventorySiteRefFullName
        {
            get { return m_ToInventorySiteRefFullName; }
            set { m_ToInventorySiteRefFullName = value; }
        }

        /// <summary>
        /// Returns the stored array itself, so element writes through the getter land directly in
        /// this transfer without calling the setter.
        /// </summary>
        public string[] ItemRefFullName
        {
            get { return m_ItemRefFullName; }
            set { m_ItemRefFullName = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }
        #endregion
    }
}

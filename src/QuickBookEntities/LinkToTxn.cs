using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// Links a line to a transaction, or to one line of it, in the qbXML element order.
    /// </summary>
    [XmlRootAttribute("LinkToTxn", Namespace = "", IsNullable = false)]
    public class LinkToTxn
    {
        #region Private Members
        private string m_TxnID;
        private string m_TxnLineID;
        #endregion

        #region Constructors
        public LinkToTxn()
        {
        }

        /// <summary>
        /// Each argument is checked on its own: an empty one leaves its field null, so the
        /// serializer omits that element.
        /// </summary>
        public LinkToTxn(string txnID, string txnLineID)
        {
            if (txnID != string.Empty)
            {
                m_TxnID = txnID;
            }
            if (txnLineID != string.Empty)
            {
                m_TxnLineID = txnLineID;
            }
        }
        #endregion

        #region Public Properties
        public string TxnID
        {
            get { return m_TxnID; }
            set { m_TxnID = value; }
        }

        public string TxnLineID
        {
            get { return m_TxnLineID; }
            set { m_TxnLineID = value; }
        }
        #endregion
    }
}

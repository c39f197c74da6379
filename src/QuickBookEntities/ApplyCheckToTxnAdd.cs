using System.Xml.Serialization;
namespace QuickBookEntities
{
    /// <summary>
    /// Represents the check payment to apply to a transaction.
    /// </summary>
    [XmlRootAttribute("ApplyCheckToTxnAdd", Namespace = "", IsNullable = false)]
    public class ApplyCheckToTxnAdd
    {
        /// <summary>
        /// Represents the member variable for TxnID.
        /// </summary>
        private string m_TxnID;

        /// <summary>
        /// Represents the member variable for Amount.
        /// </summary>
        private string m_Amount;

        /// <summary>
        /// Represents the constructor for ApplyCheckToTxnAdd without Paramater.
        /// </summary>
        public ApplyCheckToTxnAdd()
        {
        }

        /// <summary>
        /// Leaves TxnID null when given an empty string, so the XML serializer omits the element
        /// rather than writing an empty one.
        /// </summary>
        public ApplyCheckToTxnAdd(string TxnID)
        {
            if (TxnID != string.Empty)
            {
                m_TxnID = TxnID;
            }
        }

        /// <summary>
        /// Each argument is checked on its own: an empty Amount still allows TxnID to be set, and
        /// the other way round.
        /// </summary>
        public ApplyCheckToTxnAdd(string TxnID,string Amount)
        {
            if (TxnID != string.Empty)
            {
                m_TxnID = TxnID;
            }

            if (Amount != string.Empty)
            {
                m_Amount = Amount;
            }
        }

        /// <summary>
        /// Gets or sets the TxnID.
        /// </summary>
        public string TxnID
        {
            get { return m_TxnID; }
            set { m_TxnID = value; }
        }

        /// <summary>
        /// Gets or sets the Payment Amount.
        /// </summary>
        public string Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }
    }
}

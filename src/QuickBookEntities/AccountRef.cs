using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// An account reference given by list id, by full name, or both.
    /// </summary>
    [XmlRootAttribute("AccountRef", Namespace = "", IsNullable = false)]
    public class AccountRef
    {
        #region Private Members
        private string m_ListID;
        private string m_FullName;
        #endregion

        #region Constructors
        public AccountRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public AccountRef(string fullName)
        {
            if (fullName != string.Empty)
            {
                m_FullName = fullName;
            }
        }

        /// <summary>
        /// Each argument is checked on its own: an empty one leaves its field null.
        /// </summary>
        public AccountRef(string listID, string fullName)
        {
            if (listID != string.Empty)
            {
                m_ListID = listID;
            }
            if (fullName != string.Empty)
            {
                m_FullName = fullName;
            }
        }
        #endregion

        #region Public Properties
        public string ListID
        {
            get { return m_ListID; }
            set { m_ListID = value; }
        }

        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
        #endregion
    }
}

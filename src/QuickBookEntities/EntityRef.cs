using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A customer, vendor, employee or other-name reference given by list id, by full name, or both.
    /// </summary>
    [XmlRootAttribute("EntityRef", Namespace = "", IsNullable = false)]
    public class EntityRef
    {
        #region Private Members
        private string m_ListID;
        private string m_FullName;
        #endregion

        #region Constructors
        public EntityRef() { }

        /// <summary>
        /// Each argument is checked on its own: an empty one leaves its field null.
        /// </summary>
        public EntityRef(string listID, string fullName)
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

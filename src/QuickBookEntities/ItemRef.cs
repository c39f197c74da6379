using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// An item reference given by list id, by full name, or both.
    /// </summary>
    [XmlRootAttribute("ItemRef", Namespace = "", IsNullable = false)]
    public class ItemRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public ItemRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public ItemRef(string fullName)
        {
            if (fullName != string.Empty)
            {
                m_FullName = fullName;
            }
        }
        #endregion

        #region Public Properties
        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
        #endregion
    }
}

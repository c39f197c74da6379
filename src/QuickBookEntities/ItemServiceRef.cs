using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A service item reference.
    /// </summary>
    [XmlRootAttribute("ItemServiceRef", Namespace = "", IsNullable = false)]
    public class ItemServiceRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public ItemServiceRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public ItemServiceRef(string fullName)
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

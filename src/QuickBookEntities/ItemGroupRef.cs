using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A group item reference.
    /// </summary>
    [XmlRootAttribute("ItemGroupRef", Namespace = "", IsNullable = false)]
    public class ItemGroupRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public ItemGroupRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public ItemGroupRef(string fullName)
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

using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// An inventory site reference.
    /// </summary>
    [XmlRootAttribute("InventorySiteRef", Namespace = "", IsNullable = false)]
    public class InventorySiteRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public InventorySiteRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public InventorySiteRef(string fullName)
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

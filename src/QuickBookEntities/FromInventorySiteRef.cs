using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The inventory site a transfer takes the items from.
    /// </summary>
    [XmlRootAttribute("FromInventorySiteRef", Namespace = "", IsNullable = false)]
    public class FromInventorySiteRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public FromInventorySiteRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public FromInventorySiteRef(string fullName)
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

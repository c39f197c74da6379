using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The inventory site a transfer brings the items to.
    /// </summary>
    [XmlRootAttribute("ToInventorySiteRef", Namespace = "", IsNullable = false)]
    public class ToInventorySiteRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public ToInventorySiteRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public ToInventorySiteRef(string fullName)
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

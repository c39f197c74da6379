using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A cost of goods sold account reference.
    /// </summary>
    [XmlRootAttribute("COGSAccountRef", Namespace = "", IsNullable = false)]
    public class COGSAccountRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public COGSAccountRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public COGSAccountRef(string fullName)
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

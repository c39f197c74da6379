using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// An accounts receivable account reference.
    /// </summary>
    [XmlRootAttribute("ARAccountRef", Namespace = "", IsNullable = false)]
    public class ARAccountRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public ARAccountRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public ARAccountRef(string fullName)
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

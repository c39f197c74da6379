using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A sales rep reference.
    /// </summary>
    [XmlRootAttribute("SalesRepRef", Namespace = "", IsNullable = false)]
    public class SalesRepRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public SalesRepRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public SalesRepRef(string fullName)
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

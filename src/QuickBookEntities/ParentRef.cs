using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The parent of a list entry (customer:job, sub-item, sub-account).
    /// </summary>
    [XmlRootAttribute("ParentRef", Namespace = "", IsNullable = false)]
    public class ParentRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public ParentRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public ParentRef(string fullName)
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

using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A job type reference.
    /// </summary>
    [XmlRootAttribute("JobTypeRef", Namespace = "", IsNullable = false)]
    public class JobTypeRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public JobTypeRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public JobTypeRef(string fullName)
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

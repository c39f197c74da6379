using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A preferred vendor reference.
    /// </summary>
    [XmlRootAttribute("PrefVendorRef", Namespace = "", IsNullable = false)]
    public class PrefVendorRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public PrefVendorRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public PrefVendorRef(string fullName)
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

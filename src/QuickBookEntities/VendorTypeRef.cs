using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A vendor type reference.
    /// </summary>
    [XmlRootAttribute("VendorTypeRef", Namespace = "", IsNullable = false)]
    public class VendorTypeRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public VendorTypeRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public VendorTypeRef(string fullName)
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

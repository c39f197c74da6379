using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A currency reference (multi-currency company files).
    /// </summary>
    [XmlRootAttribute("CurrencyRef", Namespace = "", IsNullable = false)]
    public class CurrencyRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public CurrencyRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public CurrencyRef(string fullName)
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

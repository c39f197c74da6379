using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A credit card account reference.
    /// </summary>
    [XmlRootAttribute("CreditCardAccountRef", Namespace = "", IsNullable = false)]
    public class CreditCardAccountRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public CreditCardAccountRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public CreditCardAccountRef(string fullName)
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

using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A purchase tax code reference.
    /// </summary>
    [XmlRootAttribute("PurchaseTaxCodeRef", Namespace = "", IsNullable = false)]
    public class PurchaseTaxCodeRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public PurchaseTaxCodeRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public PurchaseTaxCodeRef(string fullName)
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

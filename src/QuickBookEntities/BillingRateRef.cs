using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A billing rate reference.
    /// </summary>
    [XmlRootAttribute("BillingRateRef", Namespace = "", IsNullable = false)]
    public class BillingRateRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public BillingRateRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public BillingRateRef(string fullName)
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

using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A payment method reference.
    /// </summary>
    [XmlRootAttribute("PaymentMethodRef", Namespace = "", IsNullable = false)]
    public class PaymentMethodRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public PaymentMethodRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public PaymentMethodRef(string fullName)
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

/*
 * Wraps one full name for XmlSerializer, which reads and writes it as a TaxOnPurchasesAccountRef
 * root element with no namespace.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    [XmlRootAttribute("TaxOnPurchasesAccountRef", Namespace = "", IsNullable = false)]
    public class TaxOnPurchasesAccountRef
    {
        #region Private Members
        private string m_FullName;

        #endregion

        #region Constructors
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object before it
        /// assigns FullName.
        /// </summary>
        public TaxOnPurchasesAccountRef() { }

        public TaxOnPurchasesAccountRef(string fullName)
        {
            // Passing an empty string keeps FullName null rather than empty.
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

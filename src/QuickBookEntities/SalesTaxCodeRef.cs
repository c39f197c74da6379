/*
 * Models a sales tax code reference as one full name, which XmlSerializer reads and writes as a
 * SalesTaxCodeRef root element with no namespace.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    [XmlRootAttribute("SalesTaxCodeRef", Namespace = "", IsNullable = false)]
    public class SalesTaxCodeRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public SalesTaxCodeRef() { }

        public SalesTaxCodeRef(string fullName)
        {
            // An empty name leaves FullName null, not empty; the setter below skips this check.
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

/*
 * Holds one full-name reference, which XmlSerializer reads and writes as a SalesTaxReturnRef root
 * element with no namespace.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    [XmlRootAttribute("SalesTaxReturnRef", Namespace = "", IsNullable = false)]
    public class SalesTaxReturnRef
    {
        private string m_FullName;
        public SalesTaxReturnRef()
        {

        }
        public SalesTaxReturnRef(string fullName)
        {
            // An empty argument is not stored, so FullName stays null rather than empty.
            if (fullName != string.Empty)
            {

                m_FullName = fullName;
            }
        }

        public string FullName
        {
            get { return m_FullName; }
            set
            {
                m_FullName = value;
            }

        }
    }
}

/*
 * Names a sales tax account by full name only, serialized as a root TaxOnSalesAccountRef element
 * with no namespace.
 */
using System;
using System.Xml.Serialization;
namespace QuickBookEntities
{

    [System.Xml.Serialization.XmlRootAttribute("TaxOnSalesAccountRef", Namespace = "", IsNullable = false)]
    public class TaxOnSalesAccountRef
    {
        public TaxOnSalesAccountRef()
        {
        }
        /// <summary>
        /// An empty fullName leaves FullName null, so no FullName element is written.
        /// </summary>
        public TaxOnSalesAccountRef(string fullName)
        {
            if (fullName != String.Empty)
            {
                m_FullName = fullName;
            }
        }

        private String m_FullName;

        public String FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }


    }

}

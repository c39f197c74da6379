/*
 * Carries the customer's sales tax code name as a CustomerSalesTaxCodeRef element with no
 * namespace; the name is set only through FullName, as no constructor takes it.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The customer's sales tax code reference.
    /// </summary>
    [XmlRootAttribute("CustomerSalesTaxCodeRef", Namespace = "", IsNullable = false)]
    public class CustomerSalesTaxCodeRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object.
        /// </summary>
        public CustomerSalesTaxCodeRef() { }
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

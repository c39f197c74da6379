/*
 * Holds one ship method name, written as a ShipMethodRef element with no namespace; the name is
 * set through FullName, since no constructor takes it.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A ship method reference.
    /// </summary>
    [XmlRootAttribute("ShipMethodRef", Namespace = "", IsNullable = false)]
    public class ShipMethodRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public ShipMethodRef() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Left null, the element is omitted.
        /// </summary>
        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
        #endregion
    }
}

/*
 * Carries one customer message name that XmlSerializer writes as a CustomerMsgRef element with no
 * namespace; no constructor takes the name, so callers set FullName.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A customer message reference.
    /// </summary>
    [XmlRootAttribute("CustomerMsgRef", Namespace = "", IsNullable = false)]
    public class CustomerMsgRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to build the object when
        /// reading XML back.
        /// </summary>
        public CustomerMsgRef() { }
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

/*
 * Holds the owner id, name and value of one custom field, which XmlSerializer writes as child
 * elements of a DataExt root in the order the properties are declared.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A custom field on a transaction line, in the qbXML element order.
    /// </summary>
    [XmlRootAttribute("DataExt", Namespace = "", IsNullable = false)]
    public class DataExt
    {
        #region Private Members
        /// <summary>
        /// All three values are kept as plain strings, so nothing here checks their format or that
        /// they are set.
        /// </summary>
        private string m_OwnerID;
        private string m_DataExtName;
        private string m_DataExtValue;
        #endregion

        #region Constructors
        public DataExt()
        {
        }
        #endregion

        #region Public Properties
        public string OwnerID
        {
            get { return m_OwnerID; }
            set { m_OwnerID = value; }
        }

        public string DataExtName
        {
            get { return m_DataExtName; }
            set { m_DataExtName = value; }
        }

        public string DataExtValue
        {
            get { return m_DataExtValue; }
            set { m_DataExtValue = value; }
        }
        #endregion
    }
}

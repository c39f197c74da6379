/*
 * Holds a customer reference, a full name and a list ID, serialized as a CustomerRef XML element
 * with no namespace.
 */
using System.Xml.Serialization;
using EDI.Constant;

namespace QuickBookEntities
{
    [XmlRoot("CustomerRef", Namespace = "", IsNullable = false)]
    /// <summary>
    /// class cust ref
    /// </summary>
    public class CustomerRef
    {
        #region private Member Varibales

        private string m_FullName;
        private string m_ListID;

        #endregion

        #region Public Properties

        public string FullName
        {
            get { return this.m_FullName; }
            set { this.m_FullName = value; }
        }

        public string ListID
        {
            get
            {
                return this.m_ListID;
            }
            set
            {
                this.m_ListID = value;
            }
        }
        #endregion

        #region Constructor

        public CustomerRef()
        {
        }
       
        /// <summary>
        /// An empty name is not stored, so FullName stays null and the serializer leaves its
        /// element out; a null name passes the check and is stored as null.
        /// </summary>
        public CustomerRef(string fullName)
        {
            if (fullName != string.Empty)
            {
                this.m_FullName = fullName;
            }
        }
        #endregion
    }
}

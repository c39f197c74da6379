/*
 * Holds a vendor's list ID and full name for XmlSerializer, which writes the object as a VendorRef
 * root element with no namespace.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    [XmlRootAttribute("VendorRef", Namespace = "", IsNullable = false)]
    public class VendorRef
    {
        private string m_ListID;
        private string m_FullName;

        public VendorRef()
        {
        }

        public VendorRef(string fullName)
        {
            if (fullName != string.Empty)
                this.m_FullName = fullName;
        }

        public VendorRef(string listID, string fullName)
        {
            // An empty listID or fullName leaves its field null rather than empty, so
            // XmlSerializer writes no element for it; a null argument is stored as null.
            if (listID != string.Empty)
                this.m_ListID = listID;
            if (fullName != string.Empty)
                this.m_FullName = fullName;
        }

        public string ListID
        {
            get { return m_ListID; }
            set { m_ListID = value; }
        }
        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
    }
}

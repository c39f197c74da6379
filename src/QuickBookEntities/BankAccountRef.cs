/*
 * Holds a reference to a bank account by list ID, full name or both. XmlSerializer writes it as a
 * root BankAccountRef element with no namespace and leaves null properties out of the XML.
 */
using System;
using System.Xml.Serialization;
namespace QuickBookEntities
{
	[System.Xml.Serialization.XmlRootAttribute("BankAccountRef", Namespace="", IsNullable=false)]
    public class BankAccountRef
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object when reading
        /// XML.
        /// </summary>
        public BankAccountRef()
        {
        }
        /// <summary>
        /// An empty argument leaves its field null, so ("", "Checking") sets only FullName.
        /// </summary>
        public BankAccountRef(string listID, string fullName)
        {
            if (listID != String.Empty)
            {
                m_ListID = listID;
            }
            if (fullName != String.Empty)
            {
                m_FullName = fullName;
            }
        }
        public BankAccountRef(string fullName) 
        {
            if (fullName != String.Empty)
            {
                m_FullName = fullName;
            }
        }
        private String m_ListID;
        private String m_FullName;

        public String ListID
        {
            get { return m_ListID; }
            set { m_ListID = value; }
        }

        public String FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
    }
}

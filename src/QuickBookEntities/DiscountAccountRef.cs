/*
 * Identifies a discount account by list ID and/or full name, and serializes as a root
 * DiscountAccountRef element with no namespace. Property values that are still null produce no
 * child element.
 */
using System;
using System.Xml.Serialization;
namespace QuickBookEntities
{
    [System.Xml.Serialization.XmlRootAttribute("DiscountAccountRef", Namespace = "", IsNullable = false)]
    public class DiscountAccountRef
    {
        /// <summary>
        /// Used by XmlSerializer during deserialization; both fields stay null until set.
        /// </summary>
        public DiscountAccountRef()
        {
        }
        public DiscountAccountRef(string listID, string fullName)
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
        /// <summary>
        /// The full name is enough on its own, and ListID stays null; an empty argument leaves
        /// FullName null as well.
        /// </summary>
        public DiscountAccountRef(string fullName) 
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

/*
 * Holds a vendor's address as ten strings for XmlSerializer, which writes each public read/write
 * property as a child element under the VendorAddress root in the order the properties are
 * declared.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A vendor's address. Elements follow the qbXML order; fields left null are not written.
    /// </summary>
    [XmlRootAttribute("VendorAddress", Namespace = "", IsNullable = false)]
    public class VendorAddress
    {
        #region Private Members
        /// <summary>
        /// Each field backs one property and is returned or replaced as is, with no trimming or
        /// length check.
        /// </summary>
        private string m_Addr1;
        private string m_Addr2;
        private string m_Addr3;
        private string m_Addr4;
        private string m_Addr5;
        private string m_City;
        private string m_State;
        private string m_PostalCode;
        private string m_Country;
        private string m_Note;
        #endregion

        #region Constructors
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the object when
        /// reading XML; every field starts null.
        /// </summary>
        public VendorAddress()
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Moving a property moves where its element is written, so the element order depends on
        /// Addr1 to Addr5 staying in this sequence ahead of City.
        /// </summary>
        public string Addr1
        {
            get { return m_Addr1; }
            set { m_Addr1 = value; }
        }

        public string Addr2
        {
            get { return m_Addr2; }
            set { m_Addr2 = value; }
        }

        public string Addr3
        {
            get { return m_Addr3; }
            set { m_Addr3 = value; }
        }

        public string Addr4
        {
            get { return m_Addr4; }
            set { m_Addr4 = value; }
        }

        public string Addr5
        {
            get { return m_Addr5; }
            set { m_Addr5 = value; }
        }

        public string City
        {
            get { return m_City; }
            set { m_City = value; }
        }

        public string State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public string PostalCode
        {
            get { return m_PostalCode; }
            set { m_PostalCode = value; }
        }

        public string Country
        {
            get { return m_Country; }
            set { m_Country = value; }
        }

        /// <summary>
        /// Note is declared last, so its element follows Country.
        /// </summary>
        public string Note
        {
            get { return m_Note; }
            set { m_Note = value; }
        }
        #endregion
    }
}

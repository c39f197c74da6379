/*
 * Holds an employee's address as five optional strings; XmlSerializer writes each set property as
 * a child element of EmployeeAddress in the order the properties are declared, so moving a
 * property changes the output order.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// An employee's address. Elements follow the qbXML order; fields left null are not written.
    /// </summary>
    [XmlRootAttribute("EmployeeAddress", Namespace = "", IsNullable = false)]
    public class EmployeeAddress
    {
        #region Private Members
        /// <summary>
        /// Only two street lines are kept, unlike ShipAddress, which also has Addr3 to Addr5,
        /// Country and Note.
        /// </summary>
        private string m_Addr1;
        private string m_Addr2;
        private string m_City;
        private string m_State;
        private string m_PostalCode;
        #endregion

        #region Constructors
        /// <summary>
        /// The parameterless constructor lets XmlSerializer create the object; every field starts
        /// null.
        /// </summary>
        public EmployeeAddress()
        {
        }
        #endregion

        #region Public Properties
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
        #endregion
    }
}

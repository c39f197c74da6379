using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A wage payroll item reference.
    /// </summary>
    [XmlRootAttribute("PayrollItemWageRef", Namespace = "", IsNullable = false)]
    public class PayrollItemWageRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public PayrollItemWageRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public PayrollItemWageRef(string fullName)
        {
            if (fullName != string.Empty)
            {
                m_FullName = fullName;
            }
        }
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

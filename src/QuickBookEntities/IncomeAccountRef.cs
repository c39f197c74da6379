using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// An income account reference.
    /// </summary>
    [XmlRootAttribute("IncomeAccountRef", Namespace = "", IsNullable = false)]
    public class IncomeAccountRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public IncomeAccountRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public IncomeAccountRef(string fullName)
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

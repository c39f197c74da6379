using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// An expense account reference.
    /// </summary>
    [XmlRootAttribute("ExpenseAccountRef", Namespace = "", IsNullable = false)]
    public class ExpenseAccountRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public ExpenseAccountRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public ExpenseAccountRef(string fullName)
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

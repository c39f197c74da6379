using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The account that replaces the item's own account on a line.
    /// </summary>
    [XmlRootAttribute("OverrideItemAccountRef", Namespace = "", IsNullable = false)]
    public class OverrideItemAccountRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public OverrideItemAccountRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public OverrideItemAccountRef(string fullName)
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

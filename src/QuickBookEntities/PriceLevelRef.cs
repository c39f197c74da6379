using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A price level reference.
    /// </summary>
    [XmlRootAttribute("PriceLevelRef", Namespace = "", IsNullable = false)]
    public class PriceLevelRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public PriceLevelRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public PriceLevelRef(string fullName)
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

using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A unit of measure set reference.
    /// </summary>
    [XmlRootAttribute("UnitOfMeasureSetRef", Namespace = "", IsNullable = false)]
    public class UnitOfMeasureSetRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public UnitOfMeasureSetRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public UnitOfMeasureSetRef(string fullName)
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

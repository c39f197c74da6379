using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// An inventory or fixed asset account reference.
    /// </summary>
    [XmlRootAttribute("AssetAccountRef", Namespace = "", IsNullable = false)]
    public class AssetAccountRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public AssetAccountRef() { }

        /// <summary>
        /// An empty name leaves FullName null, so the serializer omits the element.
        /// </summary>
        public AssetAccountRef(string fullName)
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

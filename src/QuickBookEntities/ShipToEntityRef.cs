using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The customer, vendor or other name the goods ship to.
    /// </summary>
    [XmlRootAttribute("ShipToEntityRef", Namespace = "", IsNullable = false)]
    public class ShipToEntityRef
    {
        #region Private Members
        private string m_FullName;
        #endregion

        #region Constructors
        public ShipToEntityRef() { }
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

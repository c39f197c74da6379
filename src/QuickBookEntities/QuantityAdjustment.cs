using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The quantity change of an inventory adjustment line: a new quantity or a difference, of
    /// which qbXML takes one.
    /// </summary>
    [XmlRootAttribute("QuantityAdjustment", Namespace = "", IsNullable = false)]
    public class QuantityAdjustment
    {
        #region Private Members
        private string m_NewQuantity;
        private string m_QuantityDifference;
        #endregion

        #region Constructors
        public QuantityAdjustment()
        {
        }
        #endregion

        #region Public Properties
        public string NewQuantity
        {
            get { return m_NewQuantity; }
            set { m_NewQuantity = value; }
        }

        public string QuantityDifference
        {
            get { return m_QuantityDifference; }
            set { m_QuantityDifference = value; }
        }
        #endregion
    }
}

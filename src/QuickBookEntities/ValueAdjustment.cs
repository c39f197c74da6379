using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The quantity and value change of an inventory adjustment line: for each, a new amount or a
    /// difference, of which qbXML takes one.
    /// </summary>
    [XmlRootAttribute("ValueAdjustment", Namespace = "", IsNullable = false)]
    public class ValueAdjustment
    {
        #region Private Members
        private string m_NewQuantity;
        private string m_QuantityDifference;
        private string m_NewValue;
        private string m_ValueDifference;
        #endregion

        #region Constructors
        public ValueAdjustment()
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

        public string NewValue
        {
            get { return m_NewValue; }
            set { m_NewValue = value; }
        }

        public string ValueDifference
        {
            get { return m_ValueDifference; }
            set { m_ValueDifference = value; }
        }
        #endregion
    }
}

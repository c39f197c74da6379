/*
 * Describes one inventory adjustment line, made of an item reference plus a quantity adjustment
 * and a value adjustment, serialized inside an InventoryAdjustmentEntry.
 */
using System.Xml.Serialization;
using QuickBookEntities;

namespace BriveVel
{
    /// <summary>
    /// This root name applies only when a line is serialized on its own. Inside the entry's line
    /// array, each element is named InventoryAdjustmentLineAdd after the type.
    /// </summary>
    [XmlRootAttribute("InventoryAdjustmentLine", Namespace = "", IsNullable = false)]
    public class InventoryAdjustmentLineAdd
    {
        #region Private Members

        private ItemRef m_ItemRef;
        /// <summary>
        /// A null adjustment is left out of the serialized XML, so only the adjustment kinds that
        /// were set reach the request.
        /// </summary>
        private QuantityAdjustment m_QuantityAdjustment;
        private ValueAdjustment m_ValueAdjustment;
        
        #endregion

        #region Constructors

        public InventoryAdjustmentLineAdd()
        {
        }

        #endregion

        #region Public Properties
      

        public ItemRef ItemRef
        {
            get { return m_ItemRef; }
            set { m_ItemRef = value; }
        }

        public QuantityAdjustment QuantityAdjustment
        {
            get { return m_QuantityAdjustment; }
            set { m_QuantityAdjustment = value; }
        }

        public ValueAdjustment ValueAdjustment
        {
            get { return m_ValueAdjustment; }
            set { m_ValueAdjustment = value; }
        }

        #endregion
    }
}

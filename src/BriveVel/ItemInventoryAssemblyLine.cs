/*
 * Holds one component of an inventory assembly: the referenced inventory item and how many of it
 * go into the assembly. XmlSerializer writes them as ItemInventoryRef then Quantity, and leaves
 * out either one if it is null.
 */
using System.Xml.Serialization;

namespace BriveVel
{
    /// <summary>
    /// One component of an inventory assembly item, in the qbXML element order.
    /// </summary>
    [XmlRootAttribute("ItemInventoryAssemblyLine", Namespace = "", IsNullable = false)]
    public class ItemInventoryAssemblyLine
    {
        #region Private Members
        private QuickBookEntities.ItemInventoryRef m_ItemInventoryRef;
        /// <summary>
        /// Quantity is a string, with no numeric check in this class.
        /// </summary>
        private string m_Quantity;
        #endregion

        #region Constructors
        public ItemInventoryAssemblyLine()
        {
        }
        #endregion

        #region Public Properties
        public QuickBookEntities.ItemInventoryRef ItemInventoryRef
        {
            get { return m_ItemInventoryRef; }
            set { m_ItemInventoryRef = value; }
        }

        public string Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }
        #endregion
    }
}

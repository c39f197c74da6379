/*
 * Holds one group item line of an item receipt for XmlSerializer. It differs from
 * InvoiceLineGroupAdd only by the trailing InventorySiteRef, which is written after UnitOfMeasure
 * because properties are serialized in declaration order. Any null property is omitted.
 */
using System.Xml.Serialization;

namespace BriveVel
{
    /// <summary>
    /// A group item line of an item receipt, in the qbXML element order.
    /// </summary>
    [XmlRootAttribute("ItemGroupLineAdd", Namespace = "", IsNullable = false)]
    public class ItemGroupLineAdd
    {
        #region Private Members
        private QuickBookEntities.ItemGroupRef m_ItemGroupRef;
        private string m_Quantity;
        private string m_UnitOfMeasure;
        /// <summary>
        /// Declared last so its element follows UnitOfMeasure. Moving the declaration would change
        /// the element order in the request.
        /// </summary>
        private QuickBookEntities.InventorySiteRef m_InventorySiteRef;
        #endregion

        #region Constructors
        public ItemGroupLineAdd()
        {
        }
        #endregion

        #region Public Properties
        public QuickBookEntities.ItemGroupRef ItemGroupRef
        {
            get { return m_ItemGroupRef; }
            set { m_ItemGroupRef = value; }
        }

        public string Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }

        public string UnitOfMeasure
        {
            get { return m_UnitOfMeasure; }
            set { m_UnitOfMeasure = value; }
        }

        public QuickBookEntities.InventorySiteRef InventorySiteRef
        {
            get { return m_InventorySiteRef; }
            set { m_InventorySiteRef = value; }
        }
        #endregion
    }
}

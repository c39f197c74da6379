/*
 * Holds one item of a group item as plain properties that XmlSerializer writes in declaration
 * order (ItemRef, Quantity, UnitOfMeasure). A null property is left out of the XML.
 */
using System.Xml.Serialization;

namespace BriveVel
{
    /// <summary>
    /// One item of a group item, in the qbXML element order.
    /// </summary>
    [XmlRootAttribute("ItemGroupLine", Namespace = "", IsNullable = false)]
    public class ItemGroupLine
    {
        #region Private Members
        private QuickBookEntities.ItemRef m_ItemRef;
        /// <summary>
        /// Quantity is a string, so nothing here checks that it parses as a number.
        /// </summary>
        private string m_Quantity;
        private string m_UnitOfMeasure;
        #endregion

        #region Constructors
        public ItemGroupLine()
        {
        }
        #endregion

        #region Public Properties
        public QuickBookEntities.ItemRef ItemRef
        {
            get { return m_ItemRef; }
            set { m_ItemRef = value; }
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
        #endregion
    }
}

/*
 * Holds one group item line of an invoice as three settable properties for XmlSerializer, which
 * writes them as child elements in declaration order: ItemGroupRef, Quantity, UnitOfMeasure. A
 * property left null is omitted from the output.
 */
using System.Xml.Serialization;

namespace BriveVel
{
    /// <summary>
    /// A group item line of an invoice, in the qbXML element order.
    /// </summary>
    [XmlRootAttribute("InvoiceLineGroupAdd", Namespace = "", IsNullable = false)]
    public class InvoiceLineGroupAdd
    {
        #region Private Members
        private QuickBookEntities.ItemGroupRef m_ItemGroupRef;
        /// <summary>
        /// Kept as text, so this class does no numeric parsing or range check on the quantity.
        /// </summary>
        private string m_Quantity;
        private string m_UnitOfMeasure;
        #endregion

        #region Constructors
        public InvoiceLineGroupAdd()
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
        #endregion
    }
}

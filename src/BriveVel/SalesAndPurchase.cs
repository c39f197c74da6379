/*
 * Holds the fields of a two-sided item as plain get/set properties with no checks, shaped for
 * XmlSerializer: the XmlRoot attribute fixes the root element name and an empty namespace, and the
 * public parameterless constructor lets the serializer create instances.
 */
using System.Xml.Serialization;

namespace BriveVel
{
    /// <summary>
    /// The sales and purchase part of a service, non-inventory or other charge item that is
    /// bought and sold, in the qbXML element order.
    /// </summary>
    [XmlRootAttribute("SalesAndPurchase", Namespace = "", IsNullable = false)]
    public class SalesAndPurchase
    {
        #region Private Members
        /// <summary>
        /// Prices, costs and descriptions are kept as strings, so whatever text a caller sets is
        /// carried through unparsed and unformatted.
        /// </summary>
        private string m_SalesDesc;
        private string m_SalesPrice;
        private QuickBookEntities.IncomeAccountRef m_IncomeAccountRef;
        private string m_PurchaseDesc;
        private string m_PurchaseCost;
        private QuickBookEntities.PurchaseTaxCodeRef m_PurchaseTaxCodeRef;
        private QuickBookEntities.ExpenseAccountRef m_ExpenseAccountRef;
        private QuickBookEntities.PrefVendorRef m_PrefVendorRef;
        #endregion

        #region Constructors
        /// <summary>
        /// Must stay public and parameterless, or XmlSerializer cannot build the type.
        /// </summary>
        public SalesAndPurchase()
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// XmlSerializer writes the properties in declaration order, so reordering them reorders
        /// the output elements; any property left null is omitted from the output.
        /// </summary>
        public string SalesDesc
        {
            get { return m_SalesDesc; }
            set { m_SalesDesc = value; }
        }

        public string SalesPrice
        {
            get { return m_SalesPrice; }
            set { m_SalesPrice = value; }
        }

        public QuickBookEntities.IncomeAccountRef IncomeAccountRef
        {
            get { return m_IncomeAccountRef; }
            set { m_IncomeAccountRef = value; }
        }

        public string PurchaseDesc
        {
            get { return m_PurchaseDesc; }
            set { m_PurchaseDesc = value; }
        }

        public string PurchaseCost
        {
            get { return m_PurchaseCost; }
            set { m_PurchaseCost = value; }
        }

        public QuickBookEntities.PurchaseTaxCodeRef PurchaseTaxCodeRef
        {
            get { return m_PurchaseTaxCodeRef; }
            set { m_PurchaseTaxCodeRef = value; }
        }

        public QuickBookEntities.ExpenseAccountRef ExpenseAccountRef
        {
            get { return m_ExpenseAccountRef; }
            set { m_ExpenseAccountRef = value; }
        }

        public QuickBookEntities.PrefVendorRef PrefVendorRef
        {
            get { return m_PrefVendorRef; }
            set { m_PrefVendorRef = value; }
        }
        #endregion
    }
}

/*
 * Holds one sales order line as a property bag that XmlSerializer writes out as part of a
 * SalesOrderQBEntry's line collection. Quantity, rate and amount are kept as strings, so nothing
 * is parsed, formatted or range-checked here. Rate and RatePercent are tied together: setting one
 * clears the other.
 */
using System.Xml.Serialization;
using QuickBookEntities;

namespace BriveVel
{
    /// <summary>
    /// Inside SalesOrderQBEntry each line is written as a SalesOrderLineAdd item element. That tag
    /// is the one the export method strips when empty and the update method renames to
    /// SalesOrderLineMod.
    /// </summary>
    [XmlRoot("SalesOrderLineAdd", Namespace = "", IsNullable = false)]
    public class SalesOrderLineAdd
    {
        private ItemRef m_ItemRef;
        private string m_Desc;
        private string m_Quantity;
        private string m_UnitOfMeasure;
        private string m_Rate;
        private string m_RatePercent;
        private PriceLevelRef m_PriceLevelRef;
        private ClassRef m_ClassRef;
        private string m_Amount;
        private InventorySiteRef m_InventorySiteRef;
        private SalesTaxCodeRef m_SalesTaxCodeRef;
        private string m_Other1;
        private string m_Other2;
        private DataExt m_DataExt;

        public SalesOrderLineAdd()
        {

        }
        public ItemRef ItemRef
        {
            set { m_ItemRef = value; }
            get { return m_ItemRef; }
        }

        public string Desc
        {
            set { m_Desc = value; }
            get { return m_Desc; }
        }

        public string Quantity
        {
            set { m_Quantity = value; }
            get { return m_Quantity; }
        }

        public string UnitOfMeasure
        {
            set { m_UnitOfMeasure = value; }
            get { return m_UnitOfMeasure; }
        }

        public string Rate
        {
            // Setting Rate nulls RatePercent, and XmlSerializer omits null string properties. So
            // only the most recently assigned of the two reaches the serialized line.
            set { m_Rate = value; m_RatePercent = null; }
            get { return m_Rate; }
        }

        public string RatePercent
        {
            // This mirrors Rate. For example, setting Rate to "10" and then RatePercent to "5"
            // leaves Rate null and serializes only RatePercent with "5".
            set { m_RatePercent = value; m_Rate = null; }
            get { return m_RatePercent; }
        }

        public PriceLevelRef PriceLevelRef
        {
            set { m_PriceLevelRef = value; }
            get { return m_PriceLevelRef; }
        }

        public ClassRef ClassRef
        {
            set { m_ClassRef = value; }
            get { return m_ClassRef; }
        }

        public string Amount
        {
            set { m_Amount = value; }
            get { return m_Amount; }
        }

        public InventorySiteRef InventorySiteRef
        {
            set { m_InventorySiteRef = value; }
            get { return m_InventorySiteRef; }
        }

        public SalesTaxCodeRef SalesTaxCodeRef
        {
            set { m_SalesTaxCodeRef = value; }
            get { return m_SalesTaxCodeRef; }
        }

        public string Other1
        {
            set { m_Other1 = value; }
            get { return m_Other1; }
        }

        public string Other2
        {
            set { m_Other2 = value; }
            get { return m_Other2; }
        }

        public DataExt DataExt
        {
            set { m_DataExt = value; }
            get { return m_DataExt; }
        }


    }
}

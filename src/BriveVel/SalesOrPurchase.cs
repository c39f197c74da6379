using System.Xml.Serialization;

namespace BriveVel
{
    /// <summary>
    /// The one-account part of a service, non-inventory or other charge item, in the qbXML
    /// element order (a price or a percentage, of which qbXML takes one).
    /// </summary>
    [XmlRootAttribute("SalesOrPurchase", Namespace = "", IsNullable = false)]
    public class SalesOrPurchase
    {
        #region Private Members
        private string m_Desc;
        private string m_Price;
        private string m_PricePercent;
        private QuickBookEntities.AccountRef m_AccountRef;
        #endregion

        #region Constructors
        public SalesOrPurchase()
        {
        }
        #endregion

        #region Public Properties
        public string Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; }
        }

        public string Price
        {
            get { return m_Price; }
            set { m_Price = value; }
        }

        public string PricePercent
        {
            get { return m_PricePercent; }
            set { m_PricePercent = value; }
        }

        public QuickBookEntities.AccountRef AccountRef
        {
            get { return m_AccountRef; }
            set { m_AccountRef = value; }
        }
        #endregion
    }
}

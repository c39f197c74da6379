using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The card data of a sales receipt paid by credit card. The sales receipt carries it as a
    /// property that no import fills, so it holds no fields of its own.
    /// </summary>
    [XmlRootAttribute("CreditCardTxnInputInfo", Namespace = "", IsNullable = false)]
    public class CreditCardTxnInputInfo
    {
        public CreditCardTxnInputInfo()
        {
        }
    }
}

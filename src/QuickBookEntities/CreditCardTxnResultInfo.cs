using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// The card processor's answer for a sales receipt paid by credit card. The sales receipt
    /// carries it as a property that no import fills, so it holds no fields of its own.
    /// </summary>
    [XmlRootAttribute("CreditCardTxnResultInfo", Namespace = "", IsNullable = false)]
    public class CreditCardTxnResultInfo
    {
        public CreditCardTxnResultInfo()
        {
        }
    }
}

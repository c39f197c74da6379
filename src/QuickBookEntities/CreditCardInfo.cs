/*
 * A serializable credit card record whose six string properties each read and write one field. The
 * properties do no validation or formatting. An unset value stays null and is left out of the XML,
 * while an empty string is written as an empty element.
 */
using System.Xml.Serialization;

namespace QuickBookEntities
{
    /// <summary>
    /// A customer's credit card, in the qbXML element order.
    /// </summary>
    [XmlRootAttribute("CreditCardInfo", Namespace = "", IsNullable = false)]
    public class CreditCardInfo
    {
        #region Private Members
        /// <summary>
        /// All values are kept as text, including the number and the expiry parts.
        /// </summary>
        private string m_CreditCardNumber;
        private string m_ExpirationMonth;
        private string m_ExpirationYear;
        private string m_NameOnCard;
        private string m_CreditCardAddress;
        private string m_CreditCardPostalCode;
        #endregion

        #region Constructors
        /// <summary>
        /// XmlSerializer requires this parameterless constructor.
        /// </summary>
        public CreditCardInfo()
        {
        }
        #endregion

        #region Public Properties
        public string CreditCardNumber
        {
            get { return m_CreditCardNumber; }
            set { m_CreditCardNumber = value; }
        }

        /// <summary>
        /// Month and year are plain strings with no range check, so a value such as "13" is stored
        /// and serialized unchanged.
        /// </summary>
        public string ExpirationMonth
        {
            get { return m_ExpirationMonth; }
            set { m_ExpirationMonth = value; }
        }

        public string ExpirationYear
        {
            get { return m_ExpirationYear; }
            set { m_ExpirationYear = value; }
        }

        public string NameOnCard
        {
            get { return m_NameOnCard; }
            set { m_NameOnCard = value; }
        }

        /// <summary>
        /// CreditCardAddress and CreditCardPostalCode are single strings, not an Address object.
        /// </summary>
        public string CreditCardAddress
        {
            get { return m_CreditCardAddress; }
            set { m_CreditCardAddress = value; }
        }

        public string CreditCardPostalCode
        {
            get { return m_CreditCardPostalCode; }
            set { m_CreditCardPostalCode = value; }
        }
        #endregion
    }
}

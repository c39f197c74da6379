/*
 * Holds one deposit line as plain settable properties for XmlSerializer, which writes them as
 * child elements of a DepositLineAdd root with no namespace. XmlSerializer writes public
 * properties in the order they are declared, so moving a property below changes the element order
 * in the XML. A property left null is written as no element.
 */
using System.Xml.Serialization;

namespace BriveVel
{
    /// <summary>
    /// One line of a deposit, in the qbXML element order.
    /// </summary>
    [XmlRootAttribute("DepositLineAdd", Namespace = "", IsNullable = false)]
    public class DepositLineAdd
    {
        #region Private Members
        private QuickBookEntities.EntityRef m_EntityRef;
        private QuickBookEntities.AccountRef m_AccountRef;
        private string m_Memo;
        private string m_CheckNumber;
        private QuickBookEntities.PaymentMethodRef m_PaymentMethodRef;
        private QuickBookEntities.ClassRef m_ClassRef;
        /// <summary>
        /// Amount is text, so it is serialized exactly as the caller formatted it; nothing here
        /// checks that it is a number.
        /// </summary>
        private string m_Amount;
        #endregion

        #region Constructors
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor, and every property starts
        /// null.
        /// </summary>
        public DepositLineAdd()
        {
        }
        #endregion

        #region Public Properties
        public QuickBookEntities.EntityRef EntityRef
        {
            get { return m_EntityRef; }
            set { m_EntityRef = value; }
        }

        public QuickBookEntities.AccountRef AccountRef
        {
            get { return m_AccountRef; }
            set { m_AccountRef = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public string CheckNumber
        {
            get { return m_CheckNumber; }
            set { m_CheckNumber = value; }
        }

        public QuickBookEntities.PaymentMethodRef PaymentMethodRef
        {
            get { return m_PaymentMethodRef; }
            set { m_PaymentMethodRef = value; }
        }

        public QuickBookEntities.ClassRef ClassRef
        {
            get { return m_ClassRef; }
            set { m_ClassRef = value; }
        }

        public string Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }
        #endregion
    }
}

/*
 * Holds one expense line of a credit card charge. It is serialized inside CreditCardChargeEntry's
 * ExpenseLineAdd collection, and each property name becomes a child element name in the request.
 * Amount and BillableStatus are plain text passed through as given. When the statement feature is
 * on and CustomerRef is null, the send methods remove BillableStatus from the request. For
 * updates, the send methods rename the element to ExpenseLineMod and put a TxnLineID of -1 first.
 */
using System.Xml.Serialization;

namespace BriveVel.CreditModule
{
    /// <summary>
    /// Inside the parent's array each line is written as an ExpenseLineAdd element, the default
    /// item name for this type. The send methods then rename or strip those tags by text.
    /// </summary>
    [XmlRootAttribute("ExpenseLineAdd", Namespace = "", IsNullable = false)]
    public class ExpenseLineAdd
    {
        QuickBookEntities.AccountRef m_AccountRef;
        string m_Amount;
        string m_Memo;
        QuickBookEntities.CustomerRef m_CustomerRef;
        QuickBookEntities.ClassRef m_ClassRef;
        QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        string m_BillableStatus;


        public QuickBookEntities.AccountRef AccountRef
        {
            get { return m_AccountRef; }

            set { m_AccountRef = value; }
        }

        public string Amount
        {
            get { return m_Amount; }

            set { m_Amount = value; }
        }

        public string Memo
        {
            get { return m_Memo; }

            set { m_Memo = value; }
        }

        public QuickBookEntities.CustomerRef CustomerRef
        {
            get { return m_CustomerRef; }

            set { m_CustomerRef = value; }
        }

        public QuickBookEntities.ClassRef ClassRef
        {
            get { return m_ClassRef; }

            set { m_ClassRef = value; }
        }

        public QuickBookEntities.SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }

            set { m_SalesTaxCodeRef = value; }
        }

        public string BillableStatus
        {
            get { return m_BillableStatus; }

            set { m_BillableStatus = value; }
        }
    }
}

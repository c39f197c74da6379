/*
 * Holds one item line of a credit card charge. It is serialized inside CreditCardChargeEntry's
 * ItemLineAdd collection, and each property name becomes a child element of ItemLineAdd. That
 * element is renamed ItemLineMod when updating. Quantity, Cost and Amount are kept as text and
 * sent exactly as set, with no numeric checks here.
 */
using System.Xml.Serialization;

namespace BriveVel.CreditModule
{
    [XmlRootAttribute("ItemLineAdd", Namespace = "", IsNullable = false)]
    public class ItemLineAdd
    {
        /// <summary>
        /// On update, a TxnLineID of -1 is inserted directly before the ItemRef tag text, wherever
        /// that tag appears in the line.
        /// </summary>
        QuickBookEntities.ItemRef m_ItemRef;
        string m_Description;
        string m_Quantity;
        string m_UnitOfMeasure;
        string m_Cost;
        string m_Amount;
        QuickBookEntities.CustomerRef m_CustomerRef;
        QuickBookEntities.ClassRef m_ClassRef;
        QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        string m_BillableStatus;
        QuickBookEntities.OverrideItemAccountRef m_OverrideItemAccount;

        public QuickBookEntities.ItemRef ItemRef
        {
            get { return m_ItemRef; }

            set { m_ItemRef = value; }
        }

        /// <summary>
        /// The element is named after the property, Desc, not after the field m_Description.
        /// </summary>
        public string Desc
        {
            get { return m_Description; }

            set { m_Description = value; }
        }

        public string Quantity
        {
            get
            {
                return m_Quantity;
            }
            set { m_Quantity = value; }
        }

        public string UnitOfMeasure
        {
            get { return m_UnitOfMeasure; }

            set { m_UnitOfMeasure = value; }
        }

        public string Cost
        {
            get { return m_Cost; }

            set { m_Cost = value; }
        }

        public string Amount
        {
            get { return m_Amount; }

            set { m_Amount = value; }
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

        /// <summary>
        /// Removed from the request by the send methods when the statement feature is on and
        /// CustomerRef is null.
        /// </summary>
        public string BillableStatus
        {
            get { return m_BillableStatus; }

            set { m_BillableStatus = value; }
        }

        /// <summary>
        /// The element is written as OverrideItemAccountRef, the property name, not as the field
        /// name m_OverrideItemAccount.
        /// </summary>
        public QuickBookEntities.OverrideItemAccountRef OverrideItemAccountRef
        {
            get { return m_OverrideItemAccount; }

            set { m_OverrideItemAccount = value; }
        }
    }
}

/*
 * Holds the values of one credit line of a journal entry so that XmlSerializer can write them
 * under a root element named JournalCreditLine. JournalQBEntry keeps these objects in its credit
 * collection and serializes them as child elements of a QuickBooks journal request. The class only
 * stores values: nothing is parsed, checked or defaulted. Because XmlSerializer leaves out null
 * reference-type properties, any value left unset produces no element in the request.
 */
using System.Xml.Serialization;

namespace BriveVel
{
    [XmlRootAttribute("JournalCreditLine", Namespace = "", IsNullable = false)]
    public class JournalCreditLine
    {
        private string m_TxnLineID;
        private QuickBookEntities.AccountRef m_AccountRef;
        /// <summary>
        /// Backs the Amount property. The element name comes from the property, so this field's
        /// spelling never reaches the XML.
        /// </summary>
        private string m_Ammount;
        private string m_Memo;
        private QuickBookEntities.EntityRef m_EntityRef;
        private QuickBookEntities.ClassRef m_ClassRef;
        private QuickBookEntities.ItemSalesTaxRef m_ItemSalesTaxRef;
        private string m_BillableStatus;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to handle this type.
        /// </summary>
        public JournalCreditLine() 
        {
        }


        public string TxnLineID
        {
            get
            {
                return m_TxnLineID;
            }
            set
            {
                m_TxnLineID = value;
            }
        }


        public QuickBookEntities.AccountRef AccountRef
        {
            get
            {
                return m_AccountRef;
            }
            set
            {
                m_AccountRef = value;
            }
        }


        /// <summary>
        /// The amount is kept as text and is copied into the request exactly as given. No number
        /// format or sign is checked here.
        /// </summary>
        public string Amount
        {
            get
            {
                return m_Ammount;
            }
            set
            {
                m_Ammount = value;
            }
        }


        public string Memo
        {
            get
            {
                return m_Memo;
            }
            set
            {
                m_Memo = value;
            }
        }


        public QuickBookEntities.EntityRef EntityRef
        {
            get
            {
                return m_EntityRef;
            }
            set
            {
                m_EntityRef = value;
            }
        }


        public QuickBookEntities.ClassRef ClassRef
        {
            get
            {
                return m_ClassRef;
            }
            set
            {
                m_ClassRef = value;
            }
        }


        public QuickBookEntities.ItemSalesTaxRef ItemSalesTaxRef
        {
            get
            {
                return m_ItemSalesTaxRef;
            }
            set
            {
                m_ItemSalesTaxRef = value;
            }
        }


        /// <summary>
        /// Sent as given. Nothing here limits it to particular values.
        /// </summary>
        public string BillableStatus
        {
            get
            {
                return m_BillableStatus;
            }
            set
            {
                m_BillableStatus = value;
            }
        }

    }
}

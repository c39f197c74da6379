using System.Collections.ObjectModel;
using System.Xml.Serialization;
using BriveVel;
using QuickBookEntities;

namespace Streams
{
    /// <summary>
    /// The ItemReceiptAdd body that ItemReceiptAddRq serializes: the vendor, date, reference number and
    /// memo of one receipt and its item lines, in qbXML element order. The item lines are written
    /// inside an ItemLineAddREM wrapper that ItemReceiptAddRq strips before sending.
    /// </summary>
    public class ItemReceiptAdd
    {
        #region Private Members
        private VendorRef m_VendorRef = new VendorRef();
        private string m_TxnDate;
        private string m_RefNumber;
        private string m_Memo;
        private Collection<ItemLineAdd> m_ItemLineAdd = new Collection<ItemLineAdd>();
        #endregion

        #region Public Properties
        public VendorRef VendorRef
        {
            get { return m_VendorRef; }
            set { m_VendorRef = value; }
        }

        public string TxnDate
        {
            get { return m_TxnDate; }
            set { m_TxnDate = value; }
        }

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        [XmlArray("ItemLineAddREM")]
        public Collection<ItemLineAdd> ItemLineAdd
        {
            get { return m_ItemLineAdd; }
            set { m_ItemLineAdd = value; }
        }
        #endregion
    }
}

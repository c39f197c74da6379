/*
 * Reads a pipe-delimited text attachment whose lines are tagged OSCommerce1 (transaction header)
 * or OSCommerce2 (item line). It builds one sales receipt, sales order or invoice, chosen by the
 * shared CommonUtilities EDIClickedItem string, and sends it as a single qbXML add request through
 * the shared request processor. Parse drives the flow: it gives the transaction one ship address,
 * routes each line to AddOSCommerce1 or AddOSCommerce2, appends an optional shipping line, then
 * calls ExportToQuickBooks and records the outcome against the message id. For each item line,
 * CreateItem queries the item name and adds the item when the query comes back with Error or Warn.
 * Every request first ends whatever session the shared CommonUtilities ticket holds and then opens
 * a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.IO;
using EDI.Constant;
using EDI.Message;
using System.Xml.Serialization;
using BriveVel;
using Streams;
using Interop.QBXMLRP2;
using CommonUtilities = BriveVel.CommonUtilities;

namespace FinancialEntities
{
    /// <summary>
    /// The root name is fixed to SalesReceiptAddRq even for orders and invoices. This is harmless
    /// because ExportToQuickBooks keeps only the root's inner XML and builds its own AddRq element
    /// around it. XmlIgnore members stay out of that XML. By default XmlSerializer omits null
    /// reference properties, so only the transaction property that was filled produces a child
    /// element.
    /// </summary>
    [XmlRoot("SalesReceiptAddRq", Namespace = "", IsNullable = false)]
    public class OSCQuickBooks
    {
        /// <summary>
        /// Identifies the message whose status Parse updates after the export. It is the only value
        /// the id constructor takes from its caller.
        /// </summary>
        private int m_messageId;
        /// <summary>
        /// Only one of these three transaction fields is created, by the id constructor and
        /// according to EDIClickedItem. The other two stay null, so they add nothing to the
        /// serialized request.
        /// </summary>
        private OSCSalesReceipt m_salesReceiptAdd;
        private OSCSalesOrder m_salesOrderAdd;
        private OSCInvoice m_invoiceAdd;

        /// <summary>
        /// The company file passed to BeginSession by the item query and item add requests. Parse
        /// overwrites it with its appName argument before any record is read.
        /// </summary>
        private string m_companyFileName;
        private string m_response;
        private int m_failureCount;
        private int m_successCount;
        private bool m_requestCancel;
        private bool m_refExists;
        private string RefNumber=string.Empty;
        private string itemMapping;
        /// <summary>
        /// The item name used for the shipping charge line. When it is null or blank,
        /// AddOSCommerce2Shipping adds no line, whatever the cost.
        /// </summary>
        private string shippingItem;
        private string discountItem;
        /// <summary>
        /// Raw text of field 12 from the most recent header record, with quotes stripped but
        /// otherwise unparsed. It persists across records, so a later header with an empty field 12
        /// keeps the earlier cost. AddOSCommerce2Shipping converts it to decimal only once, after
        /// all records have been read.
        /// </summary>
        private string serviceCost;
        private string AmountAdjusted;

        #region Constructor
        /// <summary>
        /// Reads EDIClickedItem to decide which transaction object to create. The comparison uses
        /// string.Equals, which is ordinal and case-sensitive, so only the exact texts "Sales
        /// Receipt", "Sales Order" and "Invoice" match; any other value leaves all three fields
        /// null. Every later method re-reads the same setting, so it must not change between
        /// construction and the end of Parse.
        /// </summary>
        public OSCQuickBooks(int messageID)
        {
            m_messageId = messageID;
            m_requestCancel = false;
            m_response = string.Empty;
            m_failureCount = 0;
            m_successCount = 0;
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                m_salesReceiptAdd = new OSCSalesReceipt();
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                m_salesOrderAdd = new OSCSalesOrder();
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                m_invoiceAdd = new OSCInvoice();
            }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to handle this type. An instance
        /// built this way has message id 0 and no transaction object until one of the properties is
        /// set.
        /// </summary>
        public OSCQuickBooks()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Serialized into the request body and read back by the validation message helper when no
        /// response arrives. It is null unless the instance was built in Sales Receipt mode or set
        /// by a caller.
        /// </summary>
        public OSCSalesReceipt SalesReceiptAdd
        {
            get { return m_salesReceiptAdd; }
            set { m_salesReceiptAdd = value; }
        }

        /// <summary>
        /// Sales order counterpart of SalesReceiptAdd. It is filled only in Sales Order mode.
        /// </summary>
        public OSCSalesOrder SalesOrderAdd
        {
            get { return m_salesOrderAdd; }
            set { m_salesOrderAdd = value; }
        }

        /// <summary>
        /// Invoice counterpart of SalesReceiptAdd. It is filled only in Invoice mode.
        /// </summary>
        public OSCInvoice InvoiceAdd
        {
            get { return m_invoiceAdd; }
            set { m_invoiceAdd = value; }
        }

        /// <summary>
        /// Set by the caller before Parse. XmlIgnore keeps this configuration value out of the
        /// qbXML body.
        /// </summary>
        [XmlIgnore]
        public String ShippingItem
        {
            get
            {
                return shippingItem;
            }
            set
            {
                shippingItem = value;
            }
        }
        /// <summary>
        /// Excluded from serialization. Parse overwrites it, so a value set beforehand does not
        /// survive a Parse call.
        /// </summary>
        [XmlIgnore]
        public string CompanyFileName
        {
            get { return m_companyFileName; }
            set { m_companyFileName = value; }
        }

        /// <summary>
        /// Excluded from serialization. It stores the value given by the caller.
        /// </summary>
        [XmlIgnore]
        public String DiscountItem
        {
            get
            {
                return discountItem;
            }
            set
            {
                discountItem = value;
            }
        }
        
        
        /// <summary>
        /// Excluded from serialization. It stores the mapping text given by the caller.
        /// </summary>
        [XmlIgnore]
        public String ItemMapping
        {
            get
            {
                return itemMapping;
            }
            set
            {
                itemMapping = value;
            }
        }

        #endregion

        #region osc1 method
        /// <summary>
        /// Method to fill the header information of the transaction
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        private bool AddOSCommerce1(string[] stream)
        {
            // Header field layout: 1 ref number; 2–9 ship address lines, city, postal code (6),
            // state (7), country and note; 10 payment method; 11 date; 12 shipping cost; 13 ship
            // method; 16 memo. Fields 14 and 15 are not read. The guard rejects records with eight
            // or fewer fields, but the branches below index up to 16.
            if (stream.Length > 7)
            {
                string txnDate;
                // Header values are copied only when non-blank. A blank field leaves whatever an
                // earlier header in the same attachment set, except the payment and ship method
                // references, which are nulled on blank.
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
                {
                    // Each header clears the line collection, so item records must follow their
                    // header. A second header in one attachment discards the lines gathered before
                    // it.
                    m_salesReceiptAdd.SalesReceiptLineAdd.Clear();
                    if (stream[1].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.RefNumber = stream[1].Trim().Replace("'", string.Empty);
                    }
                    // With auto-numbering on, any ref number from the file is discarded. A null
                    // RefNumber is left out of the serialized XML.
                    if (CommonUtilities.GetInstance().IsAutoNumbering)
                    {
                        m_salesReceiptAdd.RefNumber = null;
                    }
                    if (stream[2].Trim() != string.Empty)
                    {
                        // ShipAddress[0] exists only because Parse put a single address into the
                        // collection first, so this method must not run before Parse has prepared
                        // the transaction. In this branch field 2 is only the first address line;
                        // the order and invoice branches also use it as the customer name.
                        m_salesReceiptAdd.ShipAddress[0].Addr1 = stream[2].Trim().Replace("'", string.Empty);
                    }
                    if (stream[3].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].Addr2 = stream[3].Trim().Replace("'", string.Empty);
                    }
                    if (stream[4].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].Addr3 = stream[4].Trim().Replace("'", string.Empty);
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].City = stream[5].Trim().Replace("'", string.Empty);
                    }
                    // Field 7 feeds State and field 6 feeds PostalCode. The file order is postal
                    // code before state, even though the code assigns state first.
                    if (stream[7].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].State = stream[7].Trim().Replace("'", string.Empty);
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].PostalCode = stream[6].Trim().Replace("'", string.Empty);
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].Country = stream[8].Trim().Replace("'", string.Empty);
                    }
                    if (stream[9].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].Note = stream[9].Trim().Replace("'", string.Empty);
                    }
                    // Payment method names longer than 31 characters are cut to their first 31
                    // before quotes are stripped. For example, a 40-character name becomes 31
                    // characters, or fewer if it contained quotes. A blank field sets the whole
                    // reference to null so that no payment method element is serialized.
                    if (stream[10].Trim() != string.Empty)
                    {
                        if (stream[10].Trim().Length > 31)
                        {
                            m_salesReceiptAdd.PaymentMethodRef.FullName =
                                stream[10].Trim().Remove(31).Replace("'", string.Empty);
                        }
                        else
                        {
                            m_salesReceiptAdd.PaymentMethodRef.FullName =
                                stream[10].Trim().Replace("'", string.Empty);
                        }
                    }
                    else
                    {
                        m_salesReceiptAdd.PaymentMethodRef = null;
                    }
                    // The outer test already requires a non-blank value, so the DateTime.Now
                    // branch is not taken here. The text is parsed with Convert.ToDateTime under
                    // the current culture and rewritten as yyyy-MM-dd. An unparsable date throws
                    // FormatException, which propagates out of Parse before any status is
                    // recorded.
                    if (stream[11].Trim() != string.Empty)
                    {
                        txnDate = stream[11].Trim();
                        m_salesReceiptAdd.TxnDate = (txnDate == string.Empty) ? DateTime.Now.ToString("yyyy-MM-dd") : Convert.ToDateTime(txnDate).ToString("yyyy-MM-dd");
                    }
                    // Only quotes are removed here; surrounding spaces stay. Convert.ToDecimal
                    // accepts leading and trailing white space when AddOSCommerce2Shipping parses
                    // the value later.
                    if (stream[12].Trim() != string.Empty)
                    {
                        serviceCost = stream[12].ToString().Replace("'", string.Empty);
                    }
                    // Unlike the payment method, the ship method is neither trimmed nor truncated.
                    // A blank field nulls the reference so no ship method element is written.
                    if (stream[13].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipMethodRef.FullName = stream[13].ToString().Replace("'", string.Empty);
                    }
                    else
                    {
                        m_salesReceiptAdd.ShipMethodRef = null;
                    }
                    if (stream[16].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.Memo = stream[16].ToString().Replace("'", string.Empty);
                    }
                }
                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
                {
                    // Same field layout as the sales receipt branch, with two differences: field 2
                    // fills both the customer name and the first address line, and field 10
                    // (payment method) is ignored.
                    m_salesOrderAdd.SalesOrderLineAdd.Clear();
                    if (stream[1].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.RefNumber = stream[1].Trim().Replace("'", string.Empty);
                    }
                    if (CommonUtilities.GetInstance().IsAutoNumbering)
                    {
                        m_salesOrderAdd.RefNumber = null;
                    }
                    if (stream[2].Trim() != string.Empty)
                    {
                        // The customer reference comes from the same field as Addr1, so both carry
                        // the identical quote-stripped text.
                        m_salesOrderAdd.CustomerRef.FullName = stream[2].Trim().Replace("'", string.Empty);
                    }
                    if (stream[2].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Addr1 = stream[2].Trim().Replace("'", string.Empty);
                    }
                    if (stream[3].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Addr2 = stream[3].Trim().Replace("'", string.Empty);
                    }
                    if (stream[4].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Addr3 = stream[4].Trim().Replace("'", string.Empty);
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].City = stream[5].Trim().Replace("'", string.Empty);
                    }
                    if (stream[7].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].State = stream[7].Trim().Replace("'", string.Empty);
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].PostalCode = stream[6].Trim().Replace("'", string.Empty);
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Country = stream[8].Trim().Replace("'", string.Empty);
                    }
                    if (stream[9].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Note = stream[9].Trim().Replace("'", string.Empty);
                    }
                    if (stream[11].Trim() != string.Empty)
                    {
                        txnDate = stream[11].Trim();
                        // The empty-date alternative is again bypassed by the outer test, so field
                        // 11 must hold a date that the current culture can parse.
                        m_salesOrderAdd.TxnDate = (txnDate == string.Empty) ? DateTime.Now.ToString("yyyy-MM-dd") : Convert.ToDateTime(txnDate).ToString("yyyy-MM-dd");
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        serviceCost = stream[12].ToString().Replace("'", string.Empty);
                    }
                    if (stream[13].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipMethodRef.FullName = stream[13].ToString().Replace("'", string.Empty);
                    }
                    else
                    {
                        m_salesOrderAdd.ShipMethodRef = null;
                    }
                    if (stream[16].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.Memo = stream[16].ToString().Replace("'", string.Empty);
                    }
                }
                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
                {
                    // Mirrors the sales order branch field for field: customer from field 2, and
                    // no payment method.
                    m_invoiceAdd.InvoiceLineAdd.Clear();
                    if (stream[1].Trim() != string.Empty)
                    {
                        m_invoiceAdd.RefNumber = stream[1].Trim().Replace("'", string.Empty);
                    }
                    if (CommonUtilities.GetInstance().IsAutoNumbering)
                    {
                        m_invoiceAdd.RefNumber = null;
                    }
                    if (stream[2].Trim() != string.Empty)
                    {
                        m_invoiceAdd.CustomerRef.FullName = stream[2].Trim().Replace("'", string.Empty);
                    }
                    if (stream[2].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Addr1 = stream[2].Trim().Replace("'", string.Empty);
                    }
                    if (stream[3].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Addr2 = stream[3].Trim().Replace("'", string.Empty);
                    }
                    if (stream[4].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Addr3 = stream[4].Trim().Replace("'", string.Empty);
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].City = stream[5].Trim().Replace("'", string.Empty);
                    }
                    if (stream[7].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].State = stream[7].Trim().Replace("'", string.Empty);
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].PostalCode = stream[6].Trim().Replace("'", string.Empty);
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Country = stream[8].Trim().Replace("'", string.Empty);
                    }
                    if (stream[9].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Note = stream[9].Trim().Replace("'", string.Empty);
                    }
                    if (stream[11].Trim() != string.Empty)
                    {
                        txnDate = stream[11].Trim();
                        m_invoiceAdd.TxnDate = (txnDate == string.Empty) ? DateTime.Now.ToString("yyyy-MM-dd") : Convert.ToDateTime(txnDate).ToString("yyyy-MM-dd");
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        serviceCost = stream[12].ToString().Replace("'", string.Empty);
                    }
                    if (stream[13].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipMethodRef.FullName = stream[13].ToString().Replace("'", string.Empty);
                    }
                    else
                    {
                        m_invoiceAdd.ShipMethodRef = null;
                    }
                    if (stream[16].Trim() != string.Empty)
                    {
                        m_invoiceAdd.Memo = stream[16].ToString().Replace("'", string.Empty);
                    }
                }
                // The only way to fail is by throwing, so Parse's false-check after this call
                // never triggers. Any value reaching this line yields true.
                return true;
            }
            else
            {
                // Parse does not catch this exception, so the message status is not updated when a
                // header is too short.
                throw new Exception("Attachment is not in correct format.");
            }

        }
        #endregion

        #region CreateItem

        /// <summary>
        /// Method to check if Item exists, otherwise creates one
        /// </summary>
        /// <param name="stream">string[]</param>
        private void CreateItem(string[] stream)
        {

            // Splits the item name in field 2 on colons and, for each segment, asks the company
            // file whether the path up to that segment exists. If not, it adds the segment as the
            // item type from the default account settings. All failures are logged and swallowed,
            // so the caller goes on to reference the item whether or not it now exists.
            try
            {
                // Default account settings are reloaded on every call, that is, once per item
                // line. They decide the item type, tax code and the accounts attached to a new
                // item.
                DefaultAccountSettings ObjDefaultAcntSettngs = new DefaultAccountSettings();
                ObjDefaultAcntSettngs = ObjDefaultAcntSettngs.GetDefaultAccountSettings();

                // True only when the name contained a colon. It gates whether a ParentRef is
                // written for sub-items.
                bool isValue = true;
                string iName = stream[2].Trim();
                // The 15-slot array is used only for a name without colons. In that case slot 0
                // holds the name and the loop skips the 14 null slots. With a colon, Split
                // replaces it with an array sized to the segment count.
                string[] name = new string[15];
                if (iName.Contains(":"))
                {
                    name = iName.Split(new char[] { ':' });
                }
                else
                {
                    name[0] = stream[2].Trim();
                    isValue = false;
                }

                // Each segment of a colon-separated name is looked up by its path, and any segment
                // that is missing is created. For example, "A:B:C" checks "A", then "A:B" (made as
                // "B" with parent "A"), then "A:B:C" (made as "C" with parent "A:B").
                for (int intCount = 0; intCount < name.Length; intCount++)
                {
                    // Empty segments, such as the middle one in "A::B", are skipped. The later
                    // segments still join their path with the empty part included.
                    if (name[intCount] != null && name[intCount] != string.Empty)
                    {

                        #region Check for Item Matching

                        XmlDocument pxmldocResponses = new XmlDocument();
                        pxmldocResponses.AppendChild(pxmldocResponses.CreateXmlDeclaration("1.0", null, null));
                        // The processing instruction carries the qbXML version from the shared
                        // SuportedVersion setting. The same header pattern is used in every
                        // request this class builds.
                        pxmldocResponses.AppendChild(pxmldocResponses.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                        XmlElement QBXMLMsgsRs = pxmldocResponses.CreateElement("QBXML");
                        pxmldocResponses.AppendChild(QBXMLMsgsRs);
                        XmlElement ItemQueryRqMsgSetRs = pxmldocResponses.CreateElement("QBXMLMsgsRq");
                        QBXMLMsgsRs.AppendChild(ItemQueryRqMsgSetRs);
                        ItemQueryRqMsgSetRs.SetAttribute("onError", "stopOnError");

                        XmlElement ItemQueryAddRs = pxmldocResponses.CreateElement("ItemQueryRq");
                        ItemQueryRqMsgSetRs.AppendChild(ItemQueryAddRs);
                        // Each document carries exactly one request, so the fixed requestID "1" is
                        // enough to match the response.
                        ItemQueryAddRs.SetAttribute("requestID", "1");

                        XmlElement FullName = pxmldocResponses.CreateElement("FullName");
                        FullName.InnerText = string.Join(":", name, 0, intCount + 1);
                        ItemQueryAddRs.AppendChild(FullName);


                        string pinput = pxmldocResponses.OuterXml;

                        string resp = string.Empty;
                        try
                        {
                            try
                            {
                                try
                                {
                                    // Ending the current ticket is wrapped in an empty catch, so a
                                    // stale or never-opened ticket does not stop the query. The
                                    // new ticket is stored back into the shared CommonUtilities
                                    // instance, where the next request in this class will end it
                                    // again.
                                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                }
                                catch { }
                                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                //Raising request
                                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, pinput);
                            }
                            catch (Exception ex)
                            {
                                // When the session or request throws, resp stays empty. The
                                // finally block then skips both the check and the add for this
                                // segment, and the loop moves on to the next one.
                                CommonUtilities.WriteErrorLog(ex.Message);
                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                            }
                        }
                        finally
                        {
                            //Response recieving
                            if (resp != string.Empty)
                            {
                                // This runs in finally, after any logged exception. A response
                                // that is not well-formed XML makes LoadXml throw into the outer
                                // catch, which abandons the remaining segments.
                                XmlDocument pxmldoc = new XmlDocument();
                                pxmldoc.LoadXml(resp);
                                string statusSeverity = string.Empty;
                                // With one request per document there is a single ItemQueryRs
                                // node. If several were present, the last one's severity would
                                // decide.
                                foreach (XmlNode oNodeList in pxmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                {
                                    //Get the status Code, Info, and Severity
                                    statusSeverity = oNodeList.Attributes["statusSeverity"].Value;
                                }
                                pxmldoc.RemoveAll();

                                // Any Error or Warn result, whatever its cause, is taken to mean
                                // the item is absent and triggers an add. Info or any other
                                // severity leaves the item as it is.
                                if (statusSeverity == "Error" || statusSeverity == "Warn")
                                {
                                    // The type is compared exactly. A settings type other than
                                    // NonInventoryPart, Service or InventoryPart produces no add
                                    // request at all.
                                    if (ObjDefaultAcntSettngs.Type == "NonInventoryPart")
                                    {
                                        #region NonInventoryPart
                                        XmlDocument pxmldocResponses2 = new XmlDocument();
                                        pxmldocResponses2.AppendChild(pxmldocResponses2.CreateXmlDeclaration("1.0", null, null));
                                        pxmldocResponses2.AppendChild(pxmldocResponses2.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                        XmlElement QBXML2 = pxmldocResponses2.CreateElement("QBXML");
                                        pxmldocResponses2.AppendChild(QBXML2);
                                        XmlElement InventoryItemAddRsMsgSetRs2 = pxmldocResponses2.CreateElement("QBXMLMsgsRq");
                                        QBXML2.AppendChild(InventoryItemAddRsMsgSetRs2);
                                        InventoryItemAddRsMsgSetRs2.SetAttribute("onError", "stopOnError");

                                        XmlElement InventoryItemAddRs2 = pxmldocResponses2.CreateElement("ItemNonInventoryAddRq");
                                        InventoryItemAddRsMsgSetRs2.AppendChild(InventoryItemAddRs2);
                                        InventoryItemAddRs2.SetAttribute("requestID", "1");

                                        XmlElement InventoryItemAdd2 = pxmldocResponses2.CreateElement("ItemNonInventoryAdd");
                                        InventoryItemAddRs2.AppendChild(InventoryItemAdd2);

                                        XmlElement Name2 = pxmldocResponses2.CreateElement("Name");
                                        // Name holds only the current segment; the path above it
                                        // goes into ParentRef. For "A:B", the second pass adds "B"
                                        // with parent "A".
                                        Name2.InnerText = name[intCount];
                                        InventoryItemAdd2.AppendChild(Name2);

                                        // A parent is written only for the second and third
                                        // segments (index 1 or 2). A fourth or deeper segment is
                                        // added with a Name but no ParentRef.
                                        if ((isValue && intCount > 0 && intCount <= 2) && name[intCount] != null && name[intCount] != string.Empty)
                                        {
                                            XmlElement Parent2 = pxmldocResponses2.CreateElement("ParentRef");
                                            InventoryItemAdd2.AppendChild(Parent2);

                                            if (intCount == 2)
                                            {
                                                XmlElement strParentCat2 = pxmldocResponses2.CreateElement("FullName");
                                                // For index 2 the parent path is rebuilt from the
                                                // two earlier segments. For "A:B:C" the segment "C"
                                                // gets parent "A:B".
                                                strParentCat2.InnerText = name[intCount - 2] + ":" + name[intCount - 1];
                                                Parent2.AppendChild(strParentCat2);
                                            }
                                            else if (intCount == 1)
                                            {
                                                XmlElement strParentCat2 = pxmldocResponses2.CreateElement("FullName");
                                                strParentCat2.InnerText = name[intCount - 1];
                                                Parent2.AppendChild(strParentCat2);
                                            }
                                        }


                                        // The default tax code is attached only when it is
                                        // non-empty and shorter than four characters. A longer
                                        // code is left out of the new item.
                                        if (ObjDefaultAcntSettngs.TaxCode != string.Empty && ObjDefaultAcntSettngs.TaxCode.Length < 4)
                                        {
                                            XmlElement SalesTaxCodeRef2 = pxmldocResponses2.CreateElement("SalesTaxCodeRef");
                                            InventoryItemAdd2.AppendChild(SalesTaxCodeRef2);

                                            XmlElement ClassFullName2 = pxmldocResponses2.CreateElement("FullName");
                                            ClassFullName2.InnerText = ObjDefaultAcntSettngs.TaxCode;
                                            SalesTaxCodeRef2.AppendChild(ClassFullName2);
                                        }


                                        // Here stream is the OSCommerce2 record, so field 4 is the
                                        // line rate. It is sent as the item price unchanged,
                                        // without the gross-to-net adjustment AddOSCommerce2 may
                                        // apply to the line itself.
                                        XmlElement SalesOrPurchase = pxmldocResponses2.CreateElement("SalesOrPurchase");
                                        Boolean qwer = false;
                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            XmlElement SalesPrice = pxmldocResponses2.CreateElement("Price");
                                            SalesPrice.InnerText = stream[4].Trim();
                                            SalesOrPurchase.AppendChild(SalesPrice);
                                            qwer = true;
                                        }
                                        if (ObjDefaultAcntSettngs.IncomeAccount != string.Empty)
                                        {
                                            XmlElement IncomeAccountRef2 = pxmldocResponses2.CreateElement("AccountRef");
                                            SalesOrPurchase.AppendChild(IncomeAccountRef2);

                                            XmlElement FullNameIncome2 = pxmldocResponses2.CreateElement("FullName");
                                            FullNameIncome2.InnerText = ObjDefaultAcntSettngs.IncomeAccount;
                                            IncomeAccountRef2.AppendChild(FullNameIncome2);
                                            qwer = true;
                                        }
                                        // The SalesOrPurchase block is attached only when it
                                        // received a price or an income account, so no empty block
                                        // is sent.
                                        if (qwer)
                                        {
                                            InventoryItemAdd2.AppendChild(SalesOrPurchase);
                                        }
                                        // Only exceptions from the add are logged. The status
                                        // inside addResp2 is not read here.
                                        string addInput2 = pxmldocResponses2.OuterXml;
                                        string addResp2 = string.Empty;


                                        // Uses the same end-then-begin session sequence as the
                                        // item query, against CompanyFileName.
                                        try
                                        {
                                            try
                                            {
                                                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                            }
                                            catch { }
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName,
                                                                                                                                           QBFileMode.qbFileOpenDoNotCare);

                                            //Raising request
                                            addResp2 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,
                                                                                                              addInput2);
                                        }
                                        catch (Exception ex2)
                                        {
                                            CommonUtilities.WriteErrorLog(ex2.Message);
                                            CommonUtilities.WriteErrorLog(ex2.StackTrace);
                                        }
                                        #endregion
                                    }
                                    else if (ObjDefaultAcntSettngs.Type == "Service")
                                    {
                                        #region

                                        // Service items use the same element structure as
                                        // non-inventory parts: Name, optional ParentRef and tax
                                        // code, and a SalesOrPurchase block with Price and
                                        // AccountRef.
                                        XmlDocument pxmldocResponses2 = new XmlDocument();
                                        pxmldocResponses2.AppendChild(pxmldocResponses2.CreateXmlDeclaration("1.0", null, null));
                                        pxmldocResponses2.AppendChild(pxmldocResponses2.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                        XmlElement QBXML2 = pxmldocResponses2.CreateElement("QBXML");
                                        pxmldocResponses2.AppendChild(QBXML2);
                                        XmlElement InventoryItemAddRsMsgSetRs2 = pxmldocResponses2.CreateElement("QBXMLMsgsRq");
                                        QBXML2.AppendChild(InventoryItemAddRsMsgSetRs2);
                                        InventoryItemAddRsMsgSetRs2.SetAttribute("onError", "stopOnError");

                                        XmlElement InventoryItemAddRs2 = pxmldocResponses2.CreateElement("ItemServiceAddRq");
                                        InventoryItemAddRsMsgSetRs2.AppendChild(InventoryItemAddRs2);
                                        InventoryItemAddRs2.SetAttribute("requestID", "1");

                                        XmlElement InventoryItemAdd2 = pxmldocResponses2.CreateElement("ItemServiceAdd");
                                        InventoryItemAddRs2.AppendChild(InventoryItemAdd2);

                                        XmlElement Name2 = pxmldocResponses2.CreateElement("Name");
                                        Name2.InnerText = name[intCount];
                                        InventoryItemAdd2.AppendChild(Name2);


                                        if ((isValue && intCount > 0 && intCount <= 2) && name[intCount] != null && name[intCount] != string.Empty)
                                        {
                                            XmlElement Parent2 = pxmldocResponses2.CreateElement("ParentRef");
                                            InventoryItemAdd2.AppendChild(Parent2);

                                            if (intCount == 2)
                                            {
                                                XmlElement strParentCat2 = pxmldocResponses2.CreateElement("FullName");
                                                strParentCat2.InnerText = name[intCount - 2] + ":" + name[intCount - 1];
                                                Parent2.AppendChild(strParentCat2);
                                            }
                                            else if (intCount == 1)
                                            {
                                                XmlElement strParentCat2 = pxmldocResponses2.CreateElement("FullName");
                                                strParentCat2.InnerText = name[intCount - 1];
                                                Parent2.AppendChild(strParentCat2);
                                            }
                                        }


                                        if (ObjDefaultAcntSettngs.TaxCode != string.Empty && ObjDefaultAcntSettngs.TaxCode.Length < 4)
                                        {
                                            XmlElement SalesTaxCodeRef2 = pxmldocResponses2.CreateElement("SalesTaxCodeRef");
                                            InventoryItemAdd2.AppendChild(SalesTaxCodeRef2);

                                            XmlElement ClassFullName2 = pxmldocResponses2.CreateElement("FullName");
                                            ClassFullName2.InnerText = ObjDefaultAcntSettngs.TaxCode;
                                            SalesTaxCodeRef2.AppendChild(ClassFullName2);
                                        }


                                        XmlElement SalesOrPurchase = pxmldocResponses2.CreateElement("SalesOrPurchase");
                                        Boolean qwer = false;
                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            XmlElement SalesPrice = pxmldocResponses2.CreateElement("Price");
                                            SalesPrice.InnerText = stream[4].Trim();
                                            SalesOrPurchase.AppendChild(SalesPrice);
                                            qwer = true;
                                        }
                                        if (ObjDefaultAcntSettngs.IncomeAccount != string.Empty)
                                        {
                                            XmlElement IncomeAccountRef2 = pxmldocResponses2.CreateElement("AccountRef");
                                            SalesOrPurchase.AppendChild(IncomeAccountRef2);

                                            XmlElement FullNameIncome2 = pxmldocResponses2.CreateElement("FullName");
                                            FullNameIncome2.InnerText = ObjDefaultAcntSettngs.IncomeAccount;
                                            IncomeAccountRef2.AppendChild(FullNameIncome2);
                                            qwer = true;
                                        }
                                        if (qwer)
                                        {
                                            InventoryItemAdd2.AppendChild(SalesOrPurchase);
                                        }
                                        string addInput2 = pxmldocResponses2.OuterXml;
                                        string addResp2 = string.Empty;

                                        try
                                        {
                                            try
                                            {
                                                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                            }
                                            catch { }
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName,
                                                                                                                                           QBFileMode.qbFileOpenDoNotCare);

                                            //Raising request
                                            addResp2 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,
                                                                                                              addInput2);
                                        }
                                        catch (Exception ex2)
                                        {
                                            CommonUtilities.WriteErrorLog(ex2.Message);
                                            CommonUtilities.WriteErrorLog(ex2.StackTrace);
                                        }
                                        #endregion
                                    }
                                    else if (ObjDefaultAcntSettngs.Type == "InventoryPart")
                                    {
                                        #region

                                        // Inventory parts take price and accounts as direct
                                        // children of ItemInventoryAdd rather than inside a
                                        // SalesOrPurchase block. The income, COGS and asset
                                        // account references are each written only when
                                        // configured.
                                        XmlDocument pxmldocResponses2 = new XmlDocument();
                                        pxmldocResponses2.AppendChild(pxmldocResponses2.CreateXmlDeclaration("1.0", null, null));
                                        pxmldocResponses2.AppendChild(pxmldocResponses2.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                        XmlElement QBXML2 = pxmldocResponses2.CreateElement("QBXML");
                                        pxmldocResponses2.AppendChild(QBXML2);
                                        XmlElement InventoryItemAddRsMsgSetRs2 = pxmldocResponses2.CreateElement("QBXMLMsgsRq");
                                        QBXML2.AppendChild(InventoryItemAddRsMsgSetRs2);
                                        InventoryItemAddRsMsgSetRs2.SetAttribute("onError", "stopOnError");

                                        XmlElement InventoryItemAddRs2 = pxmldocResponses2.CreateElement("ItemInventoryAddRq");
                                        InventoryItemAddRsMsgSetRs2.AppendChild(InventoryItemAddRs2);
                                        InventoryItemAddRs2.SetAttribute("requestID", "1");

                                        XmlElement InventoryItemAdd2 = pxmldocResponses2.CreateElement("ItemInventoryAdd");
                                        InventoryItemAddRs2.AppendChild(InventoryItemAdd2);

                                        XmlElement Name2 = pxmldocResponses2.CreateElement("Name");
                                        Name2.InnerText = name[intCount];
                                        InventoryItemAdd2.AppendChild(Name2);

                                        if ((isValue && intCount > 0 && intCount <= 2) && name[intCount] != null && name[intCount] != string.Empty)
                                        {
                                            XmlElement Parent2 = pxmldocResponses2.CreateElement("ParentRef");
                                            InventoryItemAdd2.AppendChild(Parent2);

                                            if (intCount == 2)
                                            {
                                                XmlElement strParentCat2 = pxmldocResponses2.CreateElement("FullName");
                                                strParentCat2.InnerText = name[intCount - 2] + ":" + name[intCount - 1];
                                                Parent2.AppendChild(strParentCat2);
                                            }
                                            else if (intCount == 1)
                                            {
                                                XmlElement strParentCat2 = pxmldocResponses2.CreateElement("FullName");
                                                strParentCat2.InnerText = name[intCount - 1];
                                                Parent2.AppendChild(strParentCat2);
                                            }
                                        }


                                        if (ObjDefaultAcntSettngs.TaxCode != string.Empty && ObjDefaultAcntSettngs.TaxCode.Length < 4)
                                        {
                                            XmlElement SalesTaxCodeRef2 = pxmldocResponses2.CreateElement("SalesTaxCodeRef");
                                            InventoryItemAdd2.AppendChild(SalesTaxCodeRef2);

                                            XmlElement ClassFullName2 = pxmldocResponses2.CreateElement("FullName");
                                            ClassFullName2.InnerText = ObjDefaultAcntSettngs.TaxCode;
                                            SalesTaxCodeRef2.AppendChild(ClassFullName2);
                                        }


                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            // Inventory parts use the SalesPrice element for the
                                            // same field 4 value that the other item types send as
                                            // Price.
                                            XmlElement SalesPrice = pxmldocResponses2.CreateElement("SalesPrice");
                                            SalesPrice.InnerText = stream[4].Trim();
                                            InventoryItemAdd2.AppendChild(SalesPrice);
                                        }
                                        if (ObjDefaultAcntSettngs.IncomeAccount != string.Empty)
                                        {
                                            XmlElement IncomeAccountRef2 = pxmldocResponses2.CreateElement("IncomeAccountRef");
                                            InventoryItemAdd2.AppendChild(IncomeAccountRef2);

                                            XmlElement FullNameIncome2 = pxmldocResponses2.CreateElement("FullName");
                                            FullNameIncome2.InnerText = ObjDefaultAcntSettngs.IncomeAccount;
                                            IncomeAccountRef2.AppendChild(FullNameIncome2);
                                        }
                                        // The COGS and asset accounts apply only to inventory
                                        // parts. The other two item types never read them.
                                        if (ObjDefaultAcntSettngs.COGSAccount != string.Empty)
                                        {
                                            XmlElement COGSAccountRef2 = pxmldocResponses2.CreateElement("COGSAccountRef");
                                            InventoryItemAdd2.AppendChild(COGSAccountRef2);

                                            XmlElement FullNameCOGS2 = pxmldocResponses2.CreateElement("FullName");
                                            FullNameCOGS2.InnerText = ObjDefaultAcntSettngs.COGSAccount;
                                            COGSAccountRef2.AppendChild(FullNameCOGS2);
                                        }

                                        if (ObjDefaultAcntSettngs.AssetAccount != string.Empty)
                                        {
                                            XmlElement AssetAccountRef2 = pxmldocResponses2.CreateElement("AssetAccountRef");
                                            InventoryItemAdd2.AppendChild(AssetAccountRef2);

                                            XmlElement FullNameAsset2 = pxmldocResponses2.CreateElement("FullName");
                                            FullNameAsset2.InnerText = ObjDefaultAcntSettngs.AssetAccount;
                                            AssetAccountRef2.AppendChild(FullNameAsset2);
                                        }
                                        string addInput2 = pxmldocResponses2.OuterXml;
                                        string addResp2 = string.Empty;

                                        try
                                        {
                                            try
                                            {
                                                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                            }
                                            catch { }
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName,
                                                                                                                                           QBFileMode.qbFileOpenDoNotCare);

                                            //Raising request
                                            addResp2 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,
                                                                                                              addInput2);
                                        }
                                        catch (Exception ex2)
                                        {
                                            CommonUtilities.WriteErrorLog(ex2.Message);
                                            CommonUtilities.WriteErrorLog(ex2.StackTrace);
                                        }
                                        #endregion
                                    }
                                }
                            }

                        }
                        #endregion


                    }
                }


            }
            catch (Exception exCreateItem)
            {
                // Any uncaught failure, such as unparsable response XML or a missing
                // statusSeverity attribute, stops the remaining segments. It is logged only, never
                // rethrown.
                CommonUtilities.WriteErrorLog(exCreateItem.Message);
                CommonUtilities.WriteErrorLog(exCreateItem.StackTrace);
            }

        }

        /// <summary>
        /// Method to check if Item exists, otherwise creates one
        /// </summary>
        /// <param name="stream">string[]</param>
        private void CreateNewItem(string[] stream)
        {

            // Works like CreateItem but treats field 2 as one flat name: no colon split and no
            // ParentRef. The price comes from field 3 instead of field 4, so it expects a
            // different record layout from the OSCommerce2 lines that CreateItem reads.
            try
            {
                DefaultAccountSettings ObjDefaultAcntSettngs = new DefaultAccountSettings();
                ObjDefaultAcntSettngs = ObjDefaultAcntSettngs.GetDefaultAccountSettings();

                string iName = stream[2].Trim();

                #region Check for Item Matching

                XmlDocument pxmldocResponses = new XmlDocument();
                pxmldocResponses.AppendChild(pxmldocResponses.CreateXmlDeclaration("1.0", null, null));
                pxmldocResponses.AppendChild(pxmldocResponses.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                XmlElement QBXMLMsgsRs = pxmldocResponses.CreateElement("QBXML");
                pxmldocResponses.AppendChild(QBXMLMsgsRs);
                XmlElement ItemQueryRqMsgSetRs = pxmldocResponses.CreateElement("QBXMLMsgsRq");
                QBXMLMsgsRs.AppendChild(ItemQueryRqMsgSetRs);
                ItemQueryRqMsgSetRs.SetAttribute("onError", "stopOnError");

                XmlElement ItemQueryAddRs = pxmldocResponses.CreateElement("ItemQueryRq");
                ItemQueryRqMsgSetRs.AppendChild(ItemQueryAddRs);
                ItemQueryAddRs.SetAttribute("requestID", "1");

                XmlElement FullName = pxmldocResponses.CreateElement("FullName");
                // The whole trimmed name is queried as the full name, so "A:B" is looked up as one
                // path. If that lookup fails, it is added under the single Name "A:B".
                FullName.InnerText = iName;
                ItemQueryAddRs.AppendChild(FullName);


                string pinput = pxmldocResponses.OuterXml;


                string resp = string.Empty;
                try
                {
                    try
                    {
                        try
                        {
                            CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                        }
                        catch { }
                        CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                        resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, pinput);
                    }
                    catch (Exception ex)
                    {
                        CommonUtilities.WriteErrorLog(ex.Message);
                        CommonUtilities.WriteErrorLog(ex.StackTrace);
                    }
                }
                finally
                {
                    if (resp != string.Empty)
                    {
                        XmlDocument pxmldoc = new XmlDocument();
                        pxmldoc.LoadXml(resp);
                        string statusSeverity = string.Empty;
                        foreach (XmlNode oNodeList in pxmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                        {
                            //Get the status Code, Info, and Severity
                            statusSeverity = oNodeList.Attributes["statusSeverity"].Value;
                        }
                        pxmldoc.RemoveAll();

                        // As in CreateItem, Error or Warn on the query is the only trigger for an
                        // add.
                        if (statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            if (ObjDefaultAcntSettngs.Type == "NonInventoryPart")
                            {
                                #region NonInventoryPart
                                XmlDocument pxmldocResponses2 = new XmlDocument();
                                pxmldocResponses2.AppendChild(pxmldocResponses2.CreateXmlDeclaration("1.0", null, null));
                                pxmldocResponses2.AppendChild(pxmldocResponses2.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                XmlElement QBXML2 = pxmldocResponses2.CreateElement("QBXML");
                                pxmldocResponses2.AppendChild(QBXML2);
                                XmlElement InventoryItemAddRsMsgSetRs2 = pxmldocResponses2.CreateElement("QBXMLMsgsRq");
                                QBXML2.AppendChild(InventoryItemAddRsMsgSetRs2);
                                InventoryItemAddRsMsgSetRs2.SetAttribute("onError", "stopOnError");

                                XmlElement InventoryItemAddRs2 = pxmldocResponses2.CreateElement("ItemNonInventoryAddRq");
                                InventoryItemAddRsMsgSetRs2.AppendChild(InventoryItemAddRs2);
                                InventoryItemAddRs2.SetAttribute("requestID", "1");

                                XmlElement InventoryItemAdd2 = pxmldocResponses2.CreateElement("ItemNonInventoryAdd");
                                InventoryItemAddRs2.AppendChild(InventoryItemAdd2);

                                XmlElement Name2 = pxmldocResponses2.CreateElement("Name");
                                // The add uses the complete name as Name, with no parent
                                // reference.
                                Name2.InnerText = iName;
                                InventoryItemAdd2.AppendChild(Name2);



                                if (ObjDefaultAcntSettngs.TaxCode != string.Empty && ObjDefaultAcntSettngs.TaxCode.Length < 4)
                                {
                                    XmlElement SalesTaxCodeRef2 = pxmldocResponses2.CreateElement("SalesTaxCodeRef");
                                    InventoryItemAdd2.AppendChild(SalesTaxCodeRef2);

                                    XmlElement ClassFullName2 = pxmldocResponses2.CreateElement("FullName");
                                    ClassFullName2.InnerText = ObjDefaultAcntSettngs.TaxCode;
                                    SalesTaxCodeRef2.AppendChild(ClassFullName2);
                                }

                                XmlElement SalesOrPurchase = pxmldocResponses2.CreateElement("SalesOrPurchase");
                                Boolean qwer = false;
                                // Field 3 becomes the price here, whereas CreateItem reads field
                                // 4.
                                if (stream[3].Trim() != string.Empty)
                                {
                                    XmlElement SalesPrice = pxmldocResponses2.CreateElement("Price");
                                    SalesPrice.InnerText = stream[3].Trim();
                                    SalesOrPurchase.AppendChild(SalesPrice);
                                    qwer = true;
                                }
                                if (ObjDefaultAcntSettngs.IncomeAccount != string.Empty)
                                {
                                    XmlElement IncomeAccountRef2 = pxmldocResponses2.CreateElement("AccountRef");
                                    SalesOrPurchase.AppendChild(IncomeAccountRef2);

                                    XmlElement FullNameIncome2 = pxmldocResponses2.CreateElement("FullName");
                                    FullNameIncome2.InnerText = ObjDefaultAcntSettngs.IncomeAccount;
                                    IncomeAccountRef2.AppendChild(FullNameIncome2);
                                    qwer = true;
                                }
                                if (qwer)
                                {
                                    InventoryItemAdd2.AppendChild(SalesOrPurchase);
                                }
                                string addInput2 = pxmldocResponses2.OuterXml; ;
                                string addResp2 = string.Empty;


                                try
                                {
                                    try
                                    {
                                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                    }
                                    catch { }
                                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName,
                                                                                                                                   QBFileMode.qbFileOpenDoNotCare);

                                    //Raising request
                                    addResp2 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,
                                                                                                      addInput2);
                                }
                                catch (Exception ex2)
                                {
                                    CommonUtilities.WriteErrorLog(ex2.Message);
                                    CommonUtilities.WriteErrorLog(ex2.StackTrace);
                                }
                                #endregion
                            }
                            else if (ObjDefaultAcntSettngs.Type == "Service")
                            {
                                #region
                                XmlDocument pxmldocResponses2 = new XmlDocument();
                                pxmldocResponses2.AppendChild(pxmldocResponses2.CreateXmlDeclaration("1.0", null, null));
                                pxmldocResponses2.AppendChild(pxmldocResponses2.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                XmlElement QBXML2 = pxmldocResponses2.CreateElement("QBXML");
                                pxmldocResponses2.AppendChild(QBXML2);
                                XmlElement InventoryItemAddRsMsgSetRs2 = pxmldocResponses2.CreateElement("QBXMLMsgsRq");
                                QBXML2.AppendChild(InventoryItemAddRsMsgSetRs2);
                                InventoryItemAddRsMsgSetRs2.SetAttribute("onError", "stopOnError");

                                XmlElement InventoryItemAddRs2 = pxmldocResponses2.CreateElement("ItemServiceAddRq");
                                InventoryItemAddRsMsgSetRs2.AppendChild(InventoryItemAddRs2);
                                InventoryItemAddRs2.SetAttribute("requestID", "1");

                                XmlElement InventoryItemAdd2 = pxmldocResponses2.CreateElement("ItemServiceAdd");
                                InventoryItemAddRs2.AppendChild(InventoryItemAdd2);

                                XmlElement Name2 = pxmldocResponses2.CreateElement("Name");
                                Name2.InnerText = iName;
                                InventoryItemAdd2.AppendChild(Name2);


                                if (ObjDefaultAcntSettngs.TaxCode != string.Empty && ObjDefaultAcntSettngs.TaxCode.Length < 4)
                                {
                                    XmlElement SalesTaxCodeRef2 = pxmldocResponses2.CreateElement("SalesTaxCodeRef");
                                    InventoryItemAdd2.AppendChild(SalesTaxCodeRef2);

                                    XmlElement ClassFullName2 = pxmldocResponses2.CreateElement("FullName");
                                    ClassFullName2.InnerText = ObjDefaultAcntSettngs.TaxCode;
                                    SalesTaxCodeRef2.AppendChild(ClassFullName2);
                                }

                                XmlElement SalesOrPurchase = pxmldocResponses2.CreateElement("SalesOrPurchase");
                                Boolean qwer = false;
                                if (stream[3].Trim() != string.Empty)
                                {
                                    XmlElement SalesPrice = pxmldocResponses2.CreateElement("Price");
                                    SalesPrice.InnerText = stream[3].Trim();
                                    SalesOrPurchase.AppendChild(SalesPrice);
                                    qwer = true;
                                }
                                if (ObjDefaultAcntSettngs.IncomeAccount != string.Empty)
                                {
                                    XmlElement IncomeAccountRef2 = pxmldocResponses2.CreateElement("AccountRef");
                                    SalesOrPurchase.AppendChild(IncomeAccountRef2);

                                    XmlElement FullNameIncome2 = pxmldocResponses2.CreateElement("FullName");
                                    FullNameIncome2.InnerText = ObjDefaultAcntSettngs.IncomeAccount;
                                    IncomeAccountRef2.AppendChild(FullNameIncome2);
                                    qwer = true;
                                }
                                if (qwer)
                                {
                                    InventoryItemAdd2.AppendChild(SalesOrPurchase);
                                }
                                string addInput2 = pxmldocResponses2.OuterXml; ;
                                string addResp2 = string.Empty;


                                try
                                {
                                    try
                                    {
                                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                    }
                                    catch { }
                                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName,
                                                                                                                                   QBFileMode.qbFileOpenDoNotCare);
                                    //Raising request
                                    addResp2 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,
                                                                                                      addInput2);
                                }
                                catch (Exception ex2)
                                {
                                    CommonUtilities.WriteErrorLog(ex2.Message);
                                    CommonUtilities.WriteErrorLog(ex2.StackTrace);
                                }
                                #endregion
                            }
                            else if (ObjDefaultAcntSettngs.Type == "InventoryPart")
                            {
                                #region
                                XmlDocument pxmldocResponses2 = new XmlDocument();
                                pxmldocResponses2.AppendChild(pxmldocResponses2.CreateXmlDeclaration("1.0", null, null));
                                pxmldocResponses2.AppendChild(pxmldocResponses2.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                                XmlElement QBXML2 = pxmldocResponses2.CreateElement("QBXML");
                                pxmldocResponses2.AppendChild(QBXML2);
                                XmlElement InventoryItemAddRsMsgSetRs2 = pxmldocResponses2.CreateElement("QBXMLMsgsRq");
                                QBXML2.AppendChild(InventoryItemAddRsMsgSetRs2);
                                InventoryItemAddRsMsgSetRs2.SetAttribute("onError", "stopOnError");

                                XmlElement InventoryItemAddRs2 = pxmldocResponses2.CreateElement("ItemInventoryAddRq");
                                InventoryItemAddRsMsgSetRs2.AppendChild(InventoryItemAddRs2);
                                InventoryItemAddRs2.SetAttribute("requestID", "1");

                                XmlElement InventoryItemAdd2 = pxmldocResponses2.CreateElement("ItemInventoryAdd");
                                InventoryItemAddRs2.AppendChild(InventoryItemAdd2);

                                XmlElement Name2 = pxmldocResponses2.CreateElement("Name");
                                Name2.InnerText = iName;
                                InventoryItemAdd2.AppendChild(Name2);



                                // The same shorter-than-four-character rule as in CreateItem
                                // decides whether the tax code is attached.
                                if (ObjDefaultAcntSettngs.TaxCode != string.Empty && ObjDefaultAcntSettngs.TaxCode.Length < 4)
                                {
                                    XmlElement SalesTaxCodeRef2 = pxmldocResponses2.CreateElement("SalesTaxCodeRef");
                                    InventoryItemAdd2.AppendChild(SalesTaxCodeRef2);

                                    XmlElement ClassFullName2 = pxmldocResponses2.CreateElement("FullName");
                                    ClassFullName2.InnerText = ObjDefaultAcntSettngs.TaxCode;
                                    SalesTaxCodeRef2.AppendChild(ClassFullName2);
                                }


                                if (stream[3].Trim() != string.Empty)
                                {
                                    XmlElement SalesPrice = pxmldocResponses2.CreateElement("SalesPrice");
                                    SalesPrice.InnerText = stream[3].Trim();
                                    InventoryItemAdd2.AppendChild(SalesPrice);
                                }
                                if (ObjDefaultAcntSettngs.IncomeAccount != string.Empty)
                                {
                                    XmlElement IncomeAccountRef2 = pxmldocResponses2.CreateElement("IncomeAccountRef");
                                    InventoryItemAdd2.AppendChild(IncomeAccountRef2);

                                    XmlElement FullNameIncome2 = pxmldocResponses2.CreateElement("FullName");
                                    FullNameIncome2.InnerText = ObjDefaultAcntSettngs.IncomeAccount;
                                    IncomeAccountRef2.AppendChild(FullNameIncome2);
                                }
                                if (ObjDefaultAcntSettngs.COGSAccount != string.Empty)
                                {
                                    XmlElement COGSAccountRef2 = pxmldocResponses2.CreateElement("COGSAccountRef");
                                    InventoryItemAdd2.AppendChild(COGSAccountRef2);

                                    XmlElement FullNameCOGS2 = pxmldocResponses2.CreateElement("FullName");
                                    FullNameCOGS2.InnerText = ObjDefaultAcntSettngs.COGSAccount;
                                    COGSAccountRef2.AppendChild(FullNameCOGS2);
                                }

                                if (ObjDefaultAcntSettngs.AssetAccount != string.Empty)
                                {
                                    XmlElement AssetAccountRef2 = pxmldocResponses2.CreateElement("AssetAccountRef");
                                    InventoryItemAdd2.AppendChild(AssetAccountRef2);

                                    XmlElement FullNameAsset2 = pxmldocResponses2.CreateElement("FullName");
                                    FullNameAsset2.InnerText = ObjDefaultAcntSettngs.AssetAccount;
                                    AssetAccountRef2.AppendChild(FullNameAsset2);
                                }
                                string addInput2 = pxmldocResponses2.OuterXml;
                                string addResp2 = string.Empty;


                                try
                                {
                                    try
                                    {
                                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                    }
                                    catch { }
                                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName,
                                                                                                                                   QBFileMode.qbFileOpenDoNotCare);

                                    //Raising request
                                    addResp2 = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,
                                                                                                      addInput2);
                                }
                                catch (Exception ex2)
                                {
                                    CommonUtilities.WriteErrorLog(ex2.Message);
                                    CommonUtilities.WriteErrorLog(ex2.StackTrace);
                                }
                                #endregion
                            }
                           
                        }
                    }
                }
                #endregion




            }
            catch (Exception exCreateItem)
            {
                // Failures are logged and swallowed, matching CreateItem.
                CommonUtilities.WriteErrorLog(exCreateItem.Message);
                CommonUtilities.WriteErrorLog(exCreateItem.StackTrace);
            }

        }

       
        #endregion

        #region osc2 method
        private bool AddOSCommerce2(string[] stream)
        {
            // Item record layout: 2 item name, 3 description, 4 rate, 7 quantity; fields 5 and 6
            // are not read. There is no length guard, so a record with fewer than eight fields
            // throws IndexOutOfRangeException out of Parse.
            DefaultAccountSettings objDA = new DefaultAccountSettings();
            // Settings are reloaded for every item line, and with gross-to-net enabled that means
            // two tax lookups per line against the company file.
            objDA = objDA.GetDefaultAccountSettings();

            string taxRate = string.Empty;
            string sfullname = string.Empty;


            // Gross-to-net applies only when the setting is exactly "1" and a tax code is
            // configured. The code is resolved to its sales tax item name, and that name to a rate
            // string. An empty rate disables the adjustment below.
            if (objDA.GrossToNet == "1" && objDA.TaxCode != string.Empty)
            {
                sfullname = QBCommonUtilities.GetItemSaleTaxFullName(CommonUtilities.GetInstance().CompanyFile, objDA.TaxCode);
                taxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(CommonUtilities.GetInstance().CompanyFile, sfullname);
            }

            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                #region
                SalesReceiptLineAdd osline = new SalesReceiptLineAdd();
                if (stream[2].Trim() != string.Empty)
                {
                    // Names longer than 31 characters are cut to their first 31, and the shortened
                    // text is written back into stream[2]. That way CreateItem and the ItemRef
                    // both see the same name.
                    if (stream[2].Trim().Length > 31)
                    {
                        stream[2] = stream[2].Trim().Remove(31, stream[2].Trim().Length - 31);
                    }
                    // CreateItem runs before the ItemRef is set, so a missing item can be added
                    // before the transaction refers to it. Its outcome is not checked.
                    CreateItem(stream);
                    try
                    {
                        if (stream[2].Trim().Contains(": "))
                        {
                            // This removes the space after the first colon that has one, for
                            // example "A: B" becomes "A:B". It runs after CreateItem, so the item
                            // may have been created with a name segment that still contains that
                            // space.
                            stream[2] = stream[2].Remove((stream[2].IndexOf(": ") + 1), 1);
                        }
                    }
                    catch { }
                    // Quotes are stripped only for the ItemRef, after CreateItem has used the
                    // unstripped name.
                    osline.ItemRef = new QuickBookEntities.ItemRef(stream[2].Trim().Replace("'", string.Empty));
                }
                else
                {

                    // A blank item name leaves the line with no item reference; the line may still
                    // carry a description, rate and quantity.
                    osline.ItemRef = null;
                }
                if (stream[3].Trim() != string.Empty)
                {
                    osline.Desc = stream[3].Trim().Replace("'", string.Empty);
                }
                if (stream[4].Trim() != string.Empty)
                {
                    // The rate is reduced to net only for country versions AU, UK and CA: net =
                    // gross / (1 + tax/100), rounded to five places. For example, 110 at "10"
                    // gives 100, and 50 at "15" gives 43.47826. Elsewhere the text is passed
                    // through unchanged.
                    if (taxRate != string.Empty)
                    {
                        decimal dcRate = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            // Convert.ToDecimal uses the current culture, and a non-numeric rate
                            // throws out of Parse. ToString writes the result back with the
                            // current culture's decimal separator.
                            decimal rate = Convert.ToDecimal(stream[4].Trim());
                            decimal taxRateDecimal = Convert.ToDecimal(taxRate);
                            dcRate = rate / ((taxRateDecimal / 100) + 1);
                            osline.Rate = Math.Round(dcRate, 5).ToString();
                        }
                        else
                        {
                            osline.Rate = stream[4].Trim();
                        }
                    }
                    else
                    {
                        osline.Rate = stream[4].Trim();
                    }
                }

                // Quantity is copied as text with quotes removed; it is not validated as a number
                // here.
                if (stream[7].Trim() != string.Empty)
                {
                    osline.Quantity = stream[7].Trim().Replace("'", string.Empty);
                }
                // Lines are appended in record order after the collection was cleared by the
                // latest header.
                m_salesReceiptAdd.SalesReceiptLineAdd.Add(osline);
                #endregion
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                #region
                // The sales order line is built exactly like the sales receipt line, including
                // truncation, item creation and the gross-to-net rate.
                SalesOrderLineAdd osline = new SalesOrderLineAdd();
                if (stream[2].Trim() != string.Empty)
                {
                    if (stream[2].Trim().Length > 31)
                    {
                        stream[2] = stream[2].Trim().Remove(31, stream[2].Trim().Length - 31);
                    }
                    CreateItem(stream);
                    try
                    {
                        if (stream[2].Trim().Contains(": "))
                        {
                            stream[2] = stream[2].Remove((stream[2].IndexOf(": ") + 1), 1);
                        }
                    }
                    catch { }
                    osline.ItemRef = new QuickBookEntities.ItemRef(stream[2].Trim().Replace("'", string.Empty));
                }
                else
                {

                    osline.ItemRef = null;
                }
                if (stream[3].Trim() != string.Empty)
                {
                    osline.Desc = stream[3].Trim().Replace("'", string.Empty);
                }
                if (stream[4].Trim() != string.Empty)
                {
                    if (taxRate != string.Empty)
                    {
                        decimal dcRate = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal rate = Convert.ToDecimal(stream[4].Trim());
                            decimal taxRateDecimal = Convert.ToDecimal(taxRate);
                            dcRate = rate / ((taxRateDecimal / 100) + 1);
                            osline.Rate = Math.Round(dcRate, 5).ToString();
                        }
                        else
                        {
                            osline.Rate = stream[4].Trim();
                        }
                    }
                    else
                    {
                        osline.Rate = stream[4].Trim();
                    }

                }

                if (stream[7].Trim() != string.Empty)
                {
                    osline.Quantity = stream[7].Trim().Replace("'", string.Empty);
                }
                m_salesOrderAdd.SalesOrderLineAdd.Add(osline);
                #endregion
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                #region
                // The invoice line follows the same steps as the other two line types.
                InvoiceLineAdd osline = new InvoiceLineAdd();
                if (stream[2].Trim() != string.Empty)
                {
                    if (stream[2].Trim().Length > 31)
                    {
                        stream[2] = stream[2].Trim().Remove(31, stream[2].Trim().Length - 31);
                    }
                    CreateItem(stream);
                    try
                    {
                        if (stream[2].Trim().Contains(": "))
                        {
                            stream[2] = stream[2].Remove((stream[2].IndexOf(": ") + 1), 1);
                        }
                    }
                    catch { }
                    osline.ItemRef = new QuickBookEntities.ItemRef(stream[2].Trim().Replace("'", string.Empty));
                }
                else
                {

                    osline.ItemRef = null;
                }
                if (stream[3].Trim() != string.Empty)
                {
                    osline.Desc = stream[3].Trim().Replace("'", string.Empty);
                }
                if (stream[4].Trim() != string.Empty)
                {
                    if (taxRate != string.Empty)
                    {
                        decimal dcRate = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal rate = Convert.ToDecimal(stream[4].Trim());
                            decimal taxRateDecimal = Convert.ToDecimal(taxRate);
                            dcRate = rate / ((taxRateDecimal / 100) + 1);
                            osline.Rate = Math.Round(dcRate, 5).ToString();
                        }
                        else
                        {
                            osline.Rate = stream[4].Trim();
                        }
                    }
                    else
                    {
                        osline.Rate = stream[4].Trim();
                    }
                }

                if (stream[7].Trim() != string.Empty)
                {
                    osline.Quantity = stream[7].Trim().Replace("'", string.Empty);
                }
                m_invoiceAdd.InvoiceLineAdd.Add(osline);
                #endregion
            }
            // Always returns true; problems surface only as exceptions.
            return true;
        }
        /// <summary>
        /// Adds one shipping charge line when the stored cost parses above zero and a shipping item
        /// is configured. It runs once per Parse, after all records, so it uses the cost from the
        /// last header that set one.
        /// </summary>
        private bool AddOSCommerce2Shipping()
        {

            // The null and blank tests come before Convert.ToDecimal, and && short-circuits, so
            // parsing happens only on non-blank text. A non-numeric cost still throws
            // FormatException into Parse. Zero or negative costs add nothing.
            if (serviceCost != null && serviceCost.Trim() != string.Empty && Convert.ToDecimal(serviceCost) > 0 && ShippingItem!=null && ShippingItem.Trim()!=string.Empty )
            {
                // These are separate ifs rather than else-ifs, but EDIClickedItem can equal only
                // one of the texts, so at most one line is added.
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
                {
                    #region
                    SalesReceiptLineAdd ServiceChargeline = new SalesReceiptLineAdd();
                    ServiceChargeline.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                    // The line carries only an item and an amount formatted to two places with the
                    // current culture. For example, "7.5" becomes "7.50" and "12.345678" becomes
                    // "12.35".
                    ServiceChargeline.Amount = string.Format("{0:0.00}", Convert.ToDecimal(serviceCost));
                    m_salesReceiptAdd.SalesReceiptLineAdd.Add(ServiceChargeline);
                    #endregion
                }
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
                {
                    #region
                    SalesOrderLineAdd ServiceChargeline = new SalesOrderLineAdd();
                    ServiceChargeline.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                    ServiceChargeline.Amount = string.Format("{0:0.00}", Convert.ToDecimal(serviceCost));
                    m_salesOrderAdd.SalesOrderLineAdd.Add(ServiceChargeline);
                    #endregion
                }
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
                {
                    #region
                    InvoiceLineAdd ServiceChargeline = new InvoiceLineAdd();
                    ServiceChargeline.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                    ServiceChargeline.Amount = string.Format("{0:0.00}", Convert.ToDecimal(serviceCost));
                    m_invoiceAdd.InvoiceLineAdd.Add(ServiceChargeline);
                    #endregion
                }
            }
            return true;
        }
        #endregion

        #region Parse

        public void Parse(string attachmentContent,string appName)
        {

           OSCQuickBooks quickbooks =new OSCQuickBooks(m_messageId);
            // CreateItem reads CompanyFileName for its sessions, while ExportToQuickBooks receives
            // appName directly. Both end up using the same file.
            CompanyFileName = appName;
            // A single new address replaces any existing collection, giving AddOSCommerce1 the
            // ShipAddress[0] slot it writes into. This branch must run before the first header
            // record is processed.
            QuickBookEntities.ShipAddress osshipaddress = new QuickBookEntities.ShipAddress();
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                m_salesReceiptAdd.ShipAddress = new System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress>();
                m_salesReceiptAdd.ShipAddress.Add(osshipaddress);
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                m_salesOrderAdd.ShipAddress = new System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress>();
                m_salesOrderAdd.ShipAddress.Add(osshipaddress);
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                m_invoiceAdd.ShipAddress = new System.Collections.ObjectModel.Collection<QuickBookEntities.ShipAddress>();
                m_invoiceAdd.ShipAddress.Add(osshipaddress);
            }
            // Stays empty. It is passed to DisplaySummary only because that call expects a table.
            DataTable resultSet = new DataTable();
            // The first line of the attachment is skipped: parsing starts just after the first
            // "\n". For example, "hdr\nOSCommerce1|…" starts at index 4. If the content has no
            // "\n", IndexOf returns -1, so parsing starts at 0 and the whole content is one
            // record.
            int newlineIndex = attachmentContent.IndexOf("\n") + "\n".Length;
            int nextindex = attachmentContent.IndexOf("\n", newlineIndex);

            // Without another newline, the current record runs to the end of the content.
            nextindex = nextindex == -1 ? attachmentContent.Length : nextindex;

            string status = string.Empty;

            int errcount = 0;
            int okcount = 0;
            string[] streamValues;

            // Each pass cuts one line and splits it on '|'. With "\r\n" endings the "\r" stays at
            // the end of the last field, where the Trim calls remove it.
            while (nextindex <= attachmentContent.Length)
            {
                streamValues = attachmentContent.Substring(newlineIndex, nextindex - newlineIndex).Split("|".ToCharArray());
                // The tag is compared after trimming. Lines with any other tag, including blank
                // lines, are skipped without error.
                if (streamValues[0].Trim().Equals("OSCommerce1"))
                {
                    if (!AddOSCommerce1(streamValues))
                    {
                        throw new Exception("Error in parsing OSCommerce stream in the attachment.");
                    }
                }
                else if (streamValues[0].Trim().Equals("OSCommerce2"))
                {
                    if (!AddOSCommerce2(streamValues))
                    {                                            
                        throw new Exception("Error in parsing the OSCommerce Item stream in the attachment.");
                    }
                }

                // Moves past the newline that ended the current record. Reaching the content
                // length ends the loop, so a trailing newline does not produce an extra empty
                // record.
                newlineIndex = nextindex + "\n".Length;
                if (newlineIndex >= attachmentContent.Length)
                {
                    break;
                }
                nextindex = attachmentContent.IndexOf("\n", newlineIndex);

                // When there is no further newline, nextindex becomes the content length. That
                // still satisfies the loop condition, so a final unterminated line is read, and
                // the next advance breaks out.
                nextindex = nextindex == -1 ? attachmentContent.Length : nextindex;

            }
            // The shipping line is added after all item lines, so it is always last in the
            // transaction.
            AddOSCommerce2Shipping();
            // One attachment yields one transaction, so exactly one of errcount and okcount ends
            // at 1.
            if (!ExportToQuickBooks(ref status,appName))
            {
                errcount++;
            }
            else 
            { 
                okcount++;
            }
            StringBuilder sbShowResult = new StringBuilder();
            sbShowResult.Append(status);
            // In inbound mode the outcome goes to the error log and the shared failure or
            // processed counter. Otherwise a summary is shown through DisplaySummary.
            if (CommonUtilities.GetInstance().IsInboundFlag)
            {
                CommonUtilities.WriteErrorLog(sbShowResult.ToString());
                if (errcount > 0)
                {
                    CommonUtilities.GetInstance().FailureCount++;
                }
                else if (okcount > 0)
                {
                    CommonUtilities.GetInstance().ProcessedCount++;
                }
            }
            else
            {
                CommonUtilities.GetInstance().DisplaySummary(errcount, okcount, sbShowResult, resultSet, 0);
            }
            // The message is marked as completed with failures or completed successfully. Only the
            // success path also updates the attachment status.
            if (errcount > 0)
            {
                new MessageController().ChangeMessageStatus(m_messageId,
                                                (int)XmlExceptionTypeHandler.ExceptionCode.
                                                    JOB_COMPLETED_WITH_FAILURES);
                new MessageController().ChangeMessageStatus(m_messageId,
                                                (int)XmlExceptionTypeHandler.ExceptionCode.
                                                    JOB_COMPLETED_WITH_FAILURES);
                CommonUtilities.WriteErrorLog(status);
            }
            else
            {
                new MessageController().ChangeMessageStatus(m_messageId,
                                                (int)XmlExceptionTypeHandler.ExceptionCode.
                                                    JOB_COMPLETED_SUCCESSFULLY);
                new MessageController().ChangeAttachmentStatus(m_messageId,
                                               (int)XmlExceptionTypeHandler.
                                                   ExceptionCode.
                                                   JOB_COMPLETED_SUCCESSFULLY);
            }
        }
        #endregion

        #region ExportToQuickBooks

        /// <summary>
        /// Serializes this object to a temporary file, keeps the inner XML of its root, and wraps
        /// it in a qbXML envelope whose request element is named after the transaction kind. It
        /// then sends the request and returns true unless no response came back or the response
        /// contains an Error severity.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage,string AppName)
        {
            string ExportType = string.Empty;

            // ExportType drives the request element, the response path and the wrapper tags
            // stripped below. For example, Invoice yields InvoiceAddRq and InvoiceAddRs.
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                ExportType = "SalesReceipt";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                ExportType = "SalesOrder";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                ExportType = "Invoice";
            }

            string currentpath = Application.StartupPath;
            string filepath;
            char ch = Path.DirectorySeparatorChar;
            // The file goes into the application's startup folder, named by the current tick count
            // with an .xml extension. Writing there needs write access to that folder.
            filepath = currentpath + Convert.ToString(ch) + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // If serialization fails, the method returns false without adding anything to
                // statusMessage, so Parse reports a failure with an empty status.
                ObjectXMLSerializer<OSCQuickBooks>.Save(this, filepath);
            }
            catch
            {

                return false;
                
            }
            XmlDocument docinput = new XmlDocument();
            docinput.Load(filepath);
            // The root's inner XML is the serialized transaction element and its children; the
            // root element itself is dropped.
            string elements = docinput.DocumentElement.InnerXml;
            docinput = new XmlDocument();
            // The temporary file is deleted only after a successful Load. An exception from Load
            // propagates out of Parse and leaves the file in place.
            File.Delete(filepath);

            // The declaration names ISO-8859-1, but the request is sent as the OuterXml string, so
            // this is only text in the declaration.
            docinput.AppendChild(docinput.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            docinput.AppendChild(docinput.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement qbXML = docinput.CreateElement("QBXML");
            docinput.AppendChild(qbXML);

            XmlElement qbXMLMsgsRq = docinput.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);

            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement CustomerAddRq = docinput.CreateElement(ExportType + "AddRq");
            qbXMLMsgsRq.AppendChild(CustomerAddRq);
           
            // Only the REM wrapper tags are removed, so their children move up a level. For
            // example, an InvoiceLineAddREM element wrapping an InvoiceLineAdd element leaves just
            // the InvoiceLineAdd element, and an empty self-closing wrapper disappears entirely.
            // The match is exact text, so a wrapper written with attributes would not be removed.
            elements = elements.Replace("<" + ExportType + "LineAddREM />", string.Empty);
            elements = elements.Replace("<" + ExportType + "LineAddREM>", string.Empty);
            elements = elements.Replace("</" + ExportType + "LineAddREM>", string.Empty);
            elements = elements.Replace("<ShipAddressREM />", string.Empty);
            elements = elements.Replace("<ShipAddressREM>", string.Empty);
            elements = elements.Replace("</ShipAddressREM>", string.Empty);
            // Assigning InnerXml reparses the edited text. Markup made unbalanced by the
            // replacements would throw here, outside any try block.
            CustomerAddRq.InnerXml = elements;
            string outputRefNumber = string.Empty;
               
                foreach (XmlNode oNodeList2 in docinput.SelectNodes("/QBXML/QBXMLMsgsRq/" + ExportType + "AddRq/" + ExportType + "Add"))
                {
                    if (oNodeList2.SelectSingleNode("RefNumber") != null)
                    {
                        string pstrTxnNo = oNodeList2.SelectSingleNode("RefNumber").InnerText;
                    }
                }
            
            string finalinput = docinput.OuterXml;
            string resp = string.Empty;
            // Same end-then-begin session sequence as the item requests, but it opens the file
            // named by the AppName argument.
            try
            {
                try
                {
                    try
                    {
                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                    }
                    catch { }
                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName,
                                                                                                                                   QBFileMode.qbFileOpenDoNotCare);

                    //Raising request
                    resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,
                                                                                                      docinput.OuterXml);
                }
                catch (Exception ex)
                {
                    // After a logged exception resp stays empty, which routes the method to the
                    // validation message branch below.
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                }
            }
            finally
            {
                // In the response, each AddRs with Error severity appends its requestID (empty if
                // absent) and its status message to statusMessage. Warn results add nothing.
                if (resp != string.Empty)
                {
                    XmlDocument respxmldoc = new XmlDocument();
                    respxmldoc.LoadXml(resp);
                    foreach (XmlNode oNodeList in respxmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + ExportType + "AddRs"))
                    {

                        //Get the status Code, Info, and Severity
                        string statusSeverity = oNodeList.Attributes["statusSeverity"].Value;

                        if (statusSeverity == "Error")
                        {
                            string strrequestID = string.Empty;
                            try
                            {
                                strrequestID = oNodeList.Attributes["requestID"].Value;
                            }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strrequestID + "\n";
                            statusMessage = statusMessage + oNodeList.Attributes["statusMessage"].Value;
                        }
                    }
                }
            }
            // No response means the request never completed. The status then gets a validation
            // message built from this object for the current transaction kind, and the method
            // returns false.
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                if (ExportType.Equals("SalesReceipt"))
                {
                    statusMessage = statusMessage + BriveVel.CommonUtilities.GetInstance().ValidMessageofOSCSalesReceipt(this);
                }
                else if (ExportType.Equals("SalesOrder"))
                {
                    statusMessage = statusMessage + BriveVel.CommonUtilities.GetInstance().ValidMessageofOSCSalesOrder(this);
                }
                else if (ExportType.Equals("Invoice"))
                {
                    statusMessage = statusMessage + BriveVel.CommonUtilities.GetInstance().ValidMessageofOSCInvoice(this);
                }
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else
            {
                // Success is judged by searching the raw response text for an Error severity
                // anywhere, so Warn and Info responses count as success.
                if (resp.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }
                return true;
            }
        }
        #endregion
    }
}

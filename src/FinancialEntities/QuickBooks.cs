/*
 * Imports a pipe-delimited eBay attachment into QuickBooks as a sales receipt, sales order or
 * invoice, picked by the shared EDIClickedItem setting. Parse walks the attachment line by line.
 * eBay1 records fill the header and ship address through AddeBay1. eBay2 records add item lines
 * through AddeBay2, which first creates missing items with CreateItem. AddeBay2Shipping then
 * appends shipping and discount lines, and the entity is serialized to qbXML and sent as an add,
 * or as a modification when its reference number already exists. Every QuickBooks call ends the
 * previous session and opens a new one, keeping the ticket in the CommonUtilities singleton that
 * all methods share.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using EDI.Constant;
using EDI.Message;
using BriveVel;
using QuickBookEntities;
using Interop.QBXMLRP2;
using Streams;

namespace FinancialEntities
{
    
    /// <summary>
    /// The XmlRoot names the serialized root SalesReceiptAddRq for every transaction kind.
    /// ExportToQuickBooks and UpdateSalesRecieptQuickBooks keep only the root's inner XML, so the
    /// root name itself never reaches QuickBooks.
    /// </summary>
    [XmlRootAttribute("SalesReceiptAddRq", Namespace = "", IsNullable = false)]
    public class QuickBooks
    {
        /// <summary>
        /// Holds the reference number read from field 3 of the eBay1 record. Parse reads it after
        /// all records are processed to choose between adding a transaction and modifying an
        /// existing one. It becomes null when auto numbering is on, which always sends Parse down
        /// the add path.
        /// </summary>
        string RefNumber = string.Empty;
        /// <summary>
        /// Identifies the message whose status Parse sets to Error or Imported once the export has
        /// been attempted.
        /// </summary>
        int m_messageId;
        /// <summary>
        /// Only one of these three entities is created by the numbered constructor, the one
        /// matching EDIClickedItem, and the other two stay null. Every branch below chooses its
        /// entity with the same string comparison, so the setting must not change between
        /// construction and export.
        /// </summary>
        SalesReceipt m_salesReceiptAdd;
        SalesOrder m_salesOrderAdd;
        Invoice m_invoiceAdd;
        /// <summary>
        /// Company file opened by the sessions in CreateItem and CustomerQuery. Parse sets it from
        /// its appName argument before any record is read, so those calls need Parse to have run
        /// first.
        /// </summary>
        string m_companyFileName;
        bool m_requestCancel;
        bool m_refExists;
        int m_failureCount;
        int m_successCount;
        string m_response;

        /// <summary>
        /// Stored but not read by any method here.
        /// </summary>
        string itemMapping;
        /// <summary>
        /// Names of the QuickBooks items used for the shipping and discount lines, set from outside
        /// through the properties. If a name is null or empty, AddeBay2Shipping adds no line for
        /// it.
        /// </summary>
        string shippingItem;
        string discountItem;
        /// <summary>
        /// serviceCost and AmountAdjusted come from eBay1 fields 18 and 21 and are read by
        /// AddeBay2Shipping. Each is overwritten only when its field is non-empty, so on a reused
        /// instance a value from an earlier attachment survives when a later record leaves the
        /// field blank.
        /// </summary>
        string serviceCost;
        string AmountAdjusted;
        
        /// <summary>
        /// Builds the entity for the transaction kind chosen in EDIClickedItem and resets the
        /// status fields. If the setting matches none of the three strings, no entity is created,
        /// and the parsing and export methods that dereference the entity would then throw.
        /// </summary>
        public QuickBooks(int messageID)
        {
            // Kept for Parse, which passes it to MessageController when recording the outcome.
            m_messageId = messageID;
            m_requestCancel = false;
            m_response = string.Empty;
            m_failureCount = 0;
            m_successCount = 0;
            //Create instance for new message
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                m_salesReceiptAdd = new SalesReceipt();
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                m_salesOrderAdd = new SalesOrder();
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                m_invoiceAdd = new Invoice();
            }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor for this type. This one leaves
        /// every entity null, so an instance made this way cannot be parsed into until an entity is
        /// assigned through a property.
        /// </summary>
        public QuickBooks()
        {
        }

        /// <summary>
        /// The three public entity properties are what ObjectXMLSerializer writes into the request.
        /// The string properties below carry XmlIgnore, so configuration such as item names never
        /// appears in the qbXML.
        /// </summary>
        public SalesReceipt SalesReceiptAdd
        {
            // Also read by the CommonUtilities validation helpers when an export gets no response.
            get { return m_salesReceiptAdd; }
            set { m_salesReceiptAdd = value; }
        }

        public SalesOrder SalesOrderAdd
        {
            get { return m_salesOrderAdd; }
            set { m_salesOrderAdd = value; }
        }

        public Invoice InvoiceAdd
        {
            get { return m_invoiceAdd; }
            set { m_invoiceAdd = value; }
        }

        /// <summary>
        /// This property gets or sets the Shipping_Items.
        /// </summary>
        [XmlIgnore]
        public string ShippingItem
        {
            get { return shippingItem; }
            set { shippingItem = value; }
        }

        /// <summary>
        /// This property gets or sets the Discount_Items.
        /// </summary>
        [XmlIgnore]
        public string DiscountItem
        {
            get { return discountItem; }
            set { discountItem = value; }
        }

        /// <summary>
        /// This property gets or sets the Item mapping.
        /// </summary>
        [XmlIgnore]
        public string ItemMapping
        {
            get { return itemMapping; }
            set { itemMapping = value; }
        }
        /// <summary>
        /// This property gets or sets selected Company(.qbw) File Name.
        /// </summary>
        [XmlIgnore]
        public string CompanyFileName
        {
            // Unlike the other properties, this one has no counterpart among the serialized
            // elements, so it can change freely between exports.
            get { return m_companyFileName; }
            set { m_companyFileName = value; }
        }

        #region Streams

        /// <summary>
        /// Maps one eBay1 header record onto the current entity. Field 2 is the customer, 3 the
        /// reference number, 4 the transaction date and 5 the ship date. Fields 6 to 13 are the
        /// ship address, with 7 as its note, and 18 and 21 are the shipping cost and adjusted
        /// amount. A record with seven or fewer fields throws instead of returning false, so the
        /// false check in Parse never fires.
        /// </summary>
        private bool AddeBay1(string[] stream)
        {
            if (stream.Length > 7)
            {
                // The three branches apply the same field mapping to the receipt, order and
                // invoice entities. A change to one field's handling normally has to be repeated
                // in all three.
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
                {
                    //Clear old entity
                    m_salesReceiptAdd.SalesReceiptLineAdd.Clear();
                    // The line list has just been emptied, so item lines collected for an earlier
                    // eBay1 record in the same attachment are dropped. CustomerQuery runs before
                    // the name is assigned, so a customer missing from QuickBooks is created, with
                    // this record's ship address, before the transaction refers to it by full
                    // name.
                    if (stream[2].Trim() != string.Empty)
                    {
                        CustomerQuery(stream);
                        m_salesReceiptAdd.CustomerRef.FullName = stream[2].Trim();
                    }
                    if (stream[3].Trim() != string.Empty)
                    {
                        // The same trimmed value goes to the entity and to the RefNumber field.
                        // Parse later uses the field to look for an existing transaction with this
                        // number.
                        m_salesReceiptAdd.RefNumber = stream[3].Trim();
                        RefNumber = stream[3].Trim();
                    }

                    // Auto numbering wins over any supplied number. Both copies are cleared, so no
                    // reference number is sent, QuickBooks assigns one, and Parse skips the
                    // existence check and adds a new transaction.
                    if (CommonUtilities.GetInstance().IsAutoNumbering == true)
                    {
                        m_salesReceiptAdd.RefNumber = null ;
                        RefNumber = null;
                    }
                    
                    if (stream[4].Trim() != string.Empty)
                    {
                        // The 'T' between date and time and a trailing 'Z' are replaced with
                        // spaces so Convert.ToDateTime can read an ISO-style timestamp. Only the
                        // date survives, rewritten as yyyy-MM-dd. A value the current culture
                        // cannot parse throws out of AddeBay1 and stops the whole Parse.
                        string pdt = stream[4].Trim().Replace("T", " ").Replace("Z", " ");
                        if (pdt == string.Empty)
                            m_salesReceiptAdd.TxnDate = DateTime.Now.ToString("yyyy-MM-dd");
                        else
                            m_salesReceiptAdd.TxnDate = Convert.ToDateTime(pdt).ToString("yyyy-MM-dd");
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        // Ship date follows the same conversion as the transaction date:
                        // separators become spaces, the time is dropped and the result is
                        // formatted as yyyy-MM-dd.
                        string date = stream[5].Trim().Replace("T", " ").Replace("Z", " ");
                        if (date == string.Empty)
                            m_salesReceiptAdd.ShipDate = DateTime.Now.ToString("yyyy-MM-dd");
                        else
                            m_salesReceiptAdd.ShipDate = Convert.ToDateTime(date).ToString("yyyy-MM-dd");
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        // ShipAddress[0] is the single empty address Parse installs before reading
                        // records. AddeBay1 relies on it existing and writes each non-empty
                        // address field into it, leaving blank fields unset.
                        m_salesReceiptAdd.ShipAddress[0].Addr1 = stream[6].Trim();
                    }

                    if (stream[7].Trim() != string.Empty)
                    {
                        // Field 7 sits between Addr1 and Addr2 in the record but is stored as the
                        // address note, not as an address line.
                        m_salesReceiptAdd.ShipAddress[0].Note = stream[7].Trim();
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].Addr2 = stream[8].Trim();
                    }
                    if (stream[9].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].Addr3 = stream[9].Trim();
                    }
                    if (stream[10].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].City = stream[10].Trim();
                    }
                    if (stream[11].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].State = stream[11].Trim();
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].PostalCode = stream[12].Trim();
                    }
                    if (stream[13].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].Country = stream[13].Trim();
                    }
                    // Fields 21 and 18 are kept in class fields as raw, untrimmed strings instead
                    // of on the entity. Their lines can only be added after all eBay2 item lines,
                    // which AddeBay2Shipping does once the loop in Parse ends; Convert.ToDecimal
                    // tolerates the surrounding whitespace there.
                    if (stream[21].Trim() != string.Empty)
                    {
                        AmountAdjusted = stream[21].ToString();
                    }
                    if (stream[18].Trim() != string.Empty)
                    {
                        serviceCost = stream[18].ToString();
                    }
                }
                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
                {
                    //Clear old entity
                    m_salesOrderAdd.SalesOrderLineAdd.Clear();
                    // Same mapping as the sales receipt branch, applied to the sales order entity,
                    // including the customer check and the auto-numbering override.
                    if (stream[2].Trim() != string.Empty)
                    {
                        CustomerQuery(stream);
                        m_salesOrderAdd.CustomerRef.FullName = stream[2].Trim();
                    }
                    if (stream[3].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.RefNumber = stream[3].Trim();
                        RefNumber = stream[3].Trim();
                    }

                    if (CommonUtilities.GetInstance().IsAutoNumbering == true)
                    {
                        m_salesOrderAdd.RefNumber = null;
                        RefNumber = null;
                    }

                    if (stream[4].Trim() != string.Empty)
                    {
                        // Same date handling as in the receipt branch: 'T' and 'Z' become spaces
                        // before parsing, and the stored value is a yyyy-MM-dd string.
                        string pdt = stream[4].Trim().Replace("T", " ").Replace("Z", " ");
                        if (pdt == string.Empty)
                            m_salesOrderAdd.TxnDate = DateTime.Now.ToString("yyyy-MM-dd");
                        else
                            m_salesOrderAdd.TxnDate = Convert.ToDateTime(pdt).ToString("yyyy-MM-dd");
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        string date = stream[5].Trim().Replace("T", " ").Replace("Z", " ");
                        if (date == string.Empty)
                            m_salesOrderAdd.ShipDate = DateTime.Now.ToString("yyyy-MM-dd");
                        else
                            m_salesOrderAdd.ShipDate = Convert.ToDateTime(date).ToString("yyyy-MM-dd");
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Addr1 = stream[6].Trim();
                    }

                    if (stream[7].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Note = stream[7].Trim();
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Addr2 = stream[8].Trim();
                    }
                    if (stream[9].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Addr3 = stream[9].Trim();
                    }
                    if (stream[10].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].City = stream[10].Trim();
                    }
                    if (stream[11].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].State = stream[11].Trim();
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].PostalCode = stream[12].Trim();
                    }
                    if (stream[13].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Country = stream[13].Trim();
                    }
                    if (stream[21].Trim() != string.Empty)
                    {
                        AmountAdjusted = stream[21].ToString();
                    }
                    if (stream[18].Trim() != string.Empty)
                    {
                        serviceCost = stream[18].ToString();
                    }
                }
                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
                {
                    //Clear old entity
                    m_invoiceAdd.InvoiceLineAdd.Clear();
                    // Same mapping again for the invoice entity; the invoice carries the same
                    // header fields, ship address slot and pending shipping and discount amounts.
                    if (stream[2].Trim() != string.Empty)
                    {
                        CustomerQuery(stream);
                        m_invoiceAdd.CustomerRef.FullName = stream[2].Trim();
                    }
                    if (stream[3].Trim() != string.Empty)
                    {
                        m_invoiceAdd.RefNumber = stream[3].Trim();
                        RefNumber = stream[3].Trim();
                    }

                    if (CommonUtilities.GetInstance().IsAutoNumbering == true)
                    {
                        m_invoiceAdd.RefNumber = null;
                        RefNumber = null;
                    }

                    if (stream[4].Trim() != string.Empty)
                    {
                        string pdt = stream[4].Trim().Replace("T", " ").Replace("Z", " ");
                        if (pdt == string.Empty)
                            m_invoiceAdd.TxnDate = DateTime.Now.ToString("yyyy-MM-dd");
                        else
                            m_invoiceAdd.TxnDate = Convert.ToDateTime(pdt).ToString("yyyy-MM-dd");
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        string date = stream[5].Trim().Replace("T", " ").Replace("Z", " ");
                        if (date == string.Empty)
                            m_invoiceAdd.ShipDate = DateTime.Now.ToString("yyyy-MM-dd");
                        else
                            m_invoiceAdd.ShipDate = Convert.ToDateTime(date).ToString("yyyy-MM-dd");
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Addr1 = stream[6].Trim();
                    }

                    if (stream[7].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Note = stream[7].Trim();
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Addr2 = stream[8].Trim();
                    }
                    if (stream[9].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Addr3 = stream[9].Trim();
                    }
                    if (stream[10].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].City = stream[10].Trim();
                    }
                    if (stream[11].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].State = stream[11].Trim();
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].PostalCode = stream[12].Trim();
                    }
                    if (stream[13].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Country = stream[13].Trim();
                    }
                    if (stream[21].Trim() != string.Empty)
                    {
                        AmountAdjusted = stream[21].ToString();
                    }
                    if (stream[18].Trim() != string.Empty)
                    {
                        serviceCost = stream[18].ToString();
                    }
                }
                // Reached for every record longer than seven fields, even when EDIClickedItem
                // matches none of the three kinds and nothing was mapped.
                return true;
            }
            else
            {
                // Parse does not catch this exception. A short eBay1 record therefore ends the
                // whole import before any export, and the message status is left unchanged.
                throw new Exception("Attachment is not in correct format.");
            }
        }

        /// <summary>
        /// This function is used to create item in QuickBooks if is does not esists.
        /// The items are created as per the default account settings.
        /// </summary>
        /// <param name="stream">string array containing the data of the string</param>
        private void CreateItem(string[] stream)
        {
            // The outer try logs and swallows any exception. A failed lookup or creation never
            // stops AddeBay2 from adding the line, which still refers to the item by name and may
            // then be rejected when the transaction is sent.
            try
            {
                // The default item type, tax code and income, COGS and asset accounts come from
                // the stored account settings. The new instance exists only to call
                // GetDefaultAccountSettings, whose result replaces it.
                DefaultAccountSettings objSettings = new DefaultAccountSettings();
                objSettings = objSettings.GetDefaultAccountSettings();
                // Field 3 is the item name, already cut to 31 characters by AddeBay2. A colon
                // separates levels of the item hierarchy.
                string auxName = stream[3].Trim();
                // 'Parts:Bolts:M6' splits into three segments that replace the array. Without a
                // colon, the 15-slot array keeps only slot 0 filled, and the loop's null check
                // skips the remaining slots.
                string[] ItemArray = new string[15];
                if (auxName.Contains(":"))
                {
                    //Splits string array based on QB requirement 
                    ItemArray = auxName.Split(new char[] { ':' });
                }
                else
                {
                    //If ItemArray doesn't contain ':' then copies the first node of string array to ItemArray
                    ItemArray[0] = stream[3].Trim();
                }
                // Segments are handled in order, so a parent is checked and, if needed, created
                // before its child. For 'Parts:Bolts:M6', 'Parts' goes first, then 'Bolts', then
                // 'M6'.
                for (int i = 0; i < ItemArray.Length; i++)
                {
                    // Empty segments, such as the one produced by a doubled colon in 'A::B', are
                    // skipped and get no query or creation.
                    if (ItemArray[i] != null && ItemArray[i] != string.Empty)
                    {

                        #region Item Query

                        XmlDocument outputXMLDocReq = new XmlDocument();
                        outputXMLDocReq.AppendChild(outputXMLDocReq.CreateXmlDeclaration("1.0", null, null));
                        outputXMLDocReq.AppendChild(outputXMLDocReq.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                        XmlElement qbXMLReq = outputXMLDocReq.CreateElement("QBXML");
                        outputXMLDocReq.AppendChild(qbXMLReq);
                        XmlElement qbXMLMsgsRqReq = outputXMLDocReq.CreateElement("QBXMLMsgsRq");
                        qbXMLReq.AppendChild(qbXMLMsgsRqReq);
                        qbXMLMsgsRqReq.SetAttribute("onError", "stopOnError");
                        XmlElement ItemQueryRqReq = outputXMLDocReq.CreateElement("ItemQueryRq");
                        qbXMLMsgsRqReq.AppendChild(ItemQueryRqReq);
                        ItemQueryRqReq.SetAttribute("requestID", "1");
                        XmlElement FullNameReq = outputXMLDocReq.CreateElement("FullName");
                        // The query looks up the segment's own text as the full name, not the
                        // colon path built so far. For 'Parts:Bolts' the second query asks for
                        // 'Bolts'.
                        FullNameReq.InnerText = ItemArray[i];

                        ItemQueryRqReq.AppendChild(FullNameReq);
                        string inputReq = outputXMLDocReq.OuterXml;

                        string responseReq = string.Empty;
                        #region QB Processing
                        try
                        {
                            //Connect to Quickbooks and begin a session
                            try
                            {
                                ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                            }
                            catch { }
                            // Any session left by an earlier call is ended first, with errors
                            // ignored, and a new session on CompanyFileName replaces the shared
                            // ticket. Every QuickBooks call in this class works this way, so each
                            // call leaves its session open until the next call ends it.
                            CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                            responseReq = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputReq);
                        }
                        catch (Exception ex)
                        {
                            // On failure responseReq stays empty and the finally block does
                            // nothing, so no item is created when the existence query itself
                            // cannot be made.
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        finally
                        {
                            #region Retrieve ItemQuery
                            // The finally block runs even after an exception. This empty check is
                            // what keeps it from parsing a response that never arrived.
                            if (responseReq != string.Empty)
                            {
                                XmlDocument outputXMLDoc = new XmlDocument();
                                outputXMLDoc.LoadXml(responseReq);
                                string statusSeverity = string.Empty;
                                foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                {
                                    // Records the severity of the ItemQueryRs. The request holds
                                    // one query, so there is one status to read. A missing
                                    // attribute throws and ends item creation through the outer
                                    // catch.
                                    statusSeverity = oNode.Attributes["statusSeverity"].Value;
                                }
                                outputXMLDoc.RemoveAll();

                                #region Create New Item in QB

                                // A query answered with Error or Warn is treated as meaning the
                                // item does not exist yet, and it is created. Any other severity
                                // leaves the segment alone and moves to the next one.
                                if (statusSeverity == "Error" || statusSeverity == "Warn")
                                {
                                    #region NonInventoryPart

                                    // Only the block matching the configured default type runs. A
                                    // type other than NonInventoryPart, Service or InventoryPart
                                    // creates nothing.
                                    if (objSettings.Type == "NonInventoryPart")
                                    {
                                        XmlDocument outputXMLDocNonInventoryPart = new XmlDocument();
                                        outputXMLDocNonInventoryPart.AppendChild(outputXMLDocNonInventoryPart.CreateXmlDeclaration("1.0", null, null));
                                        outputXMLDocNonInventoryPart.AppendChild(outputXMLDocNonInventoryPart.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXMLNonInventoryPart = outputXMLDocNonInventoryPart.CreateElement("QBXML");
                                        outputXMLDocNonInventoryPart.AppendChild(qbXMLNonInventoryPart);
                                        XmlElement qbXMLMsgsRqNonInventoryPart = outputXMLDocNonInventoryPart.CreateElement("QBXMLMsgsRq");
                                        qbXMLNonInventoryPart.AppendChild(qbXMLMsgsRqNonInventoryPart);
                                        qbXMLMsgsRqNonInventoryPart.SetAttribute("onError", "stopOnError");
                                        XmlElement ItemNonInventoryAddRqNonInventoryPart = outputXMLDocNonInventoryPart.CreateElement("ItemNonInventoryAddRq");
                                        qbXMLMsgsRqNonInventoryPart.AppendChild(ItemNonInventoryAddRqNonInventoryPart);
                                        ItemNonInventoryAddRqNonInventoryPart.SetAttribute("requestID", "1");
                                        XmlElement ItemNonInventoryAddNonInventoryPart = outputXMLDocNonInventoryPart.CreateElement("ItemNonInventoryAdd");
                                        ItemNonInventoryAddRqNonInventoryPart.AppendChild(ItemNonInventoryAddNonInventoryPart);
                                        XmlElement NameNonInventoryPart = outputXMLDocNonInventoryPart.CreateElement("Name");
                                        NameNonInventoryPart.InnerText = ItemArray[i];
                                        ItemNonInventoryAddNonInventoryPart.AppendChild(NameNonInventoryPart);

                                        // Parent links for the second and third segments. i = 1
                                        // gets the first segment as parent, and i = 2 gets
                                        // 'first:second'. Deeper segments are sent without a
                                        // parent. For 'Parts:Bolts:M6', 'Bolts' gets ParentRef
                                        // 'Parts' and 'M6' gets 'Parts:Bolts'.
                                        if (i > 0 && i <= 2 && ItemArray[i] != null && ItemArray[i] != string.Empty)
                                        {
                                            //add parent 
                                            XmlElement ParentRef = outputXMLDocNonInventoryPart.CreateElement("ParentRef");
                                            ItemNonInventoryAddNonInventoryPart.AppendChild(ParentRef);
                                            if (i == 2)
                                            {
                                                XmlElement FullName = outputXMLDocNonInventoryPart.CreateElement("FullName");
                                                FullName.InnerText = ItemArray[i - 2] + ":" + ItemArray[i - 1];
                                                ParentRef.AppendChild(FullName);
                                            }
                                            else if (i == 1)
                                            {
                                                XmlElement FullName = outputXMLDocNonInventoryPart.CreateElement("FullName");
                                                FullName.InnerText = ItemArray[i - 1];
                                                ParentRef.AppendChild(FullName);
                                            }
                                        }

                                        // The default tax code is attached only when it is
                                        // non-empty and shorter than four characters. A longer
                                        // value is left off the new item.
                                        if (objSettings.TaxCode != string.Empty && objSettings.TaxCode.Length < 4)
                                        {
                                            XmlElement SalesTaxCodeRef = outputXMLDocNonInventoryPart.CreateElement("SalesTaxCodeRef");
                                            ItemNonInventoryAddNonInventoryPart.AppendChild(SalesTaxCodeRef);
                                            XmlElement FullName = outputXMLDocNonInventoryPart.CreateElement("FullName");
                                            FullName.InnerText = objSettings.TaxCode;
                                            SalesTaxCodeRef.AppendChild(FullName);
                                        }
                                        XmlElement SalesOrPurchaseNonInventoryPart = outputXMLDocNonInventoryPart.CreateElement("SalesOrPurchase");
                                        // sp records whether SalesOrPurchase received any child.
                                        // The element is appended only in that case, so an item
                                        // with no description, price or income account carries no
                                        // empty SalesOrPurchase block.
                                        bool sp = false;

                                        // Description and price come from eBay2 fields 4 and 6,
                                        // the same fields AddeBay2 puts on the line. The price is
                                        // sent as it appears in the record, without the
                                        // gross-to-net conversion that AddeBay2 may apply to the
                                        // line rate.
                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            XmlElement Desc = outputXMLDocNonInventoryPart.CreateElement("Desc");
                                            Desc.InnerText = stream[4].Trim();
                                            SalesOrPurchaseNonInventoryPart.AppendChild(Desc);
                                            sp = true;
                                        }
                                        if (stream[6].Trim() != string.Empty)
                                        {
                                            XmlElement Price = outputXMLDocNonInventoryPart.CreateElement("Price");
                                            Price.InnerText = stream[6].Trim();
                                            SalesOrPurchaseNonInventoryPart.AppendChild(Price);
                                            sp = true;
                                        }
                                        // The income account from the default settings becomes the
                                        // account the item posts sales to; it is added only when
                                        // configured.
                                        if (objSettings.IncomeAccount != string.Empty)
                                        {
                                            XmlElement AccountRef = outputXMLDocNonInventoryPart.CreateElement("AccountRef");
                                            SalesOrPurchaseNonInventoryPart.AppendChild(AccountRef);
                                            XmlElement FullName = outputXMLDocNonInventoryPart.CreateElement("FullName");
                                            FullName.InnerText = objSettings.IncomeAccount;
                                            AccountRef.AppendChild(FullName);
                                            sp = true;
                                        }
                                        if (sp)
                                        {
                                            ItemNonInventoryAddNonInventoryPart.AppendChild(SalesOrPurchaseNonInventoryPart);
                                        }

                                        string inputNonInventoryPart = outputXMLDocNonInventoryPart.OuterXml;
                                        string responseNonInventoryPart = string.Empty;
                                        try
                                        {
                                            //Connect to Quickbooks and begin a session
                                            try
                                            {
                                                ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                            }
                                            catch { }
                                            // Same session pattern as the query. Exceptions from
                                            // opening the session or sending the add are logged,
                                            // and the loop continues with the next segment.
                                            CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                            responseNonInventoryPart = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputNonInventoryPart);
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }


                                    #endregion

                                    #region Service

                                    // The Service variant mirrors NonInventoryPart. It applies the
                                    // same name, parent, tax code and SalesOrPurchase rules and
                                    // sends an ItemServiceAddRq instead.
                                    if (objSettings.Type == "Service")
                                    {
                                        XmlDocument outputXMLDocService = new XmlDocument();
                                        outputXMLDocService.AppendChild(outputXMLDocService.CreateXmlDeclaration("1.0", null, null));
                                        outputXMLDocService.AppendChild(outputXMLDocService.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXMLService = outputXMLDocService.CreateElement("QBXML");
                                        outputXMLDocService.AppendChild(qbXMLService);
                                        XmlElement qbXMLMsgsRqService = outputXMLDocService.CreateElement("QBXMLMsgsRq");
                                        qbXMLService.AppendChild(qbXMLMsgsRqService);
                                        qbXMLMsgsRqService.SetAttribute("onError", "stopOnError");
                                        XmlElement ItemServiceAddRqService = outputXMLDocService.CreateElement("ItemServiceAddRq");
                                        qbXMLMsgsRqService.AppendChild(ItemServiceAddRqService);
                                        ItemServiceAddRqService.SetAttribute("requestID", "1");
                                        XmlElement ItemServiceAddService = outputXMLDocService.CreateElement("ItemServiceAdd");
                                        ItemServiceAddRqService.AppendChild(ItemServiceAddService);
                                        XmlElement NameService = outputXMLDocService.CreateElement("Name");
                                        NameService.InnerText = ItemArray[i];
                                        ItemServiceAddService.AppendChild(NameService);

                                        // Same parent rule as the non-inventory branch: only the
                                        // second and third segments get a ParentRef.
                                        if (i > 0 && i <= 2 && ItemArray[i] != null && ItemArray[i] != string.Empty)
                                        {
                                            //add parent 
                                            XmlElement ParentRef = outputXMLDocService.CreateElement("ParentRef");
                                            ItemServiceAddService.AppendChild(ParentRef);
                                            if (i == 2)
                                            {
                                                XmlElement FullName = outputXMLDocService.CreateElement("FullName");
                                                FullName.InnerText = ItemArray[i - 2] + ":" + ItemArray[i - 1];
                                                ParentRef.AppendChild(FullName);
                                            }
                                            else if (i == 1)
                                            {
                                                XmlElement FullName = outputXMLDocService.CreateElement("FullName");
                                                FullName.InnerText = ItemArray[i - 1];
                                                ParentRef.AppendChild(FullName);
                                            }
                                        }

                                        if (objSettings.TaxCode != string.Empty && objSettings.TaxCode.Length < 4)
                                        {
                                            XmlElement SalesTaxCodeRef = outputXMLDocService.CreateElement("SalesTaxCodeRef");
                                            ItemServiceAddService.AppendChild(SalesTaxCodeRef);
                                            XmlElement FullName = outputXMLDocService.CreateElement("FullName");
                                            FullName.InnerText = objSettings.TaxCode;
                                            SalesTaxCodeRef.AppendChild(FullName);
                                        }
                                        XmlElement SalesOrPurchaseService = outputXMLDocService.CreateElement("SalesOrPurchase");
                                        bool sp = false;

                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            XmlElement Desc = outputXMLDocService.CreateElement("Desc");
                                            Desc.InnerText = stream[4].Trim();
                                            SalesOrPurchaseService.AppendChild(Desc);
                                            sp = true;
                                        }
                                        if (stream[6].Trim() != string.Empty)
                                        {
                                            XmlElement Price = outputXMLDocService.CreateElement("Price");
                                            Price.InnerText = stream[6].Trim();
                                            SalesOrPurchaseService.AppendChild(Price);
                                            sp = true;
                                        }
                                        if (objSettings.IncomeAccount != string.Empty)
                                        {
                                            XmlElement AccountRef = outputXMLDocService.CreateElement("AccountRef");
                                            SalesOrPurchaseService.AppendChild(AccountRef);
                                            XmlElement FullName = outputXMLDocService.CreateElement("FullName");
                                            FullName.InnerText = objSettings.IncomeAccount;
                                            AccountRef.AppendChild(FullName);
                                            sp = true;
                                        }
                                        if (sp)
                                        {
                                            ItemServiceAddService.AppendChild(SalesOrPurchaseService);
                                        }

                                        string inputService = outputXMLDocService.OuterXml;
                                        string responseService = string.Empty;
                                        try
                                        {
                                            //Connect to Quickbooks and begin a session
                                            try
                                            {
                                                ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                            }
                                            catch { }
                                            CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                            responseService = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputService);
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }

                                    #endregion

                                    #region InventoryPart

                                    // Inventory parts take description, price and income account
                                    // as flat fields rather than inside SalesOrPurchase. They also
                                    // carry the COGS and asset accounts. Each field is added only
                                    // when its setting or record field is non-empty.
                                    if (objSettings.Type == "InventoryPart")
                                    {
                                        XmlDocument outputXMLDocInventoryPart = new XmlDocument();
                                        outputXMLDocInventoryPart.AppendChild(outputXMLDocInventoryPart.CreateXmlDeclaration("1.0", null, null));
                                        outputXMLDocInventoryPart.AppendChild(outputXMLDocInventoryPart.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXMLInventoryPart = outputXMLDocInventoryPart.CreateElement("QBXML");
                                        outputXMLDocInventoryPart.AppendChild(qbXMLInventoryPart);
                                        XmlElement qbXMLMsgsRqInvetoryPart = outputXMLDocInventoryPart.CreateElement("QBXMLMsgsRq");
                                        qbXMLInventoryPart.AppendChild(qbXMLMsgsRqInvetoryPart);
                                        qbXMLMsgsRqInvetoryPart.SetAttribute("onError", "stopOnError");
                                        XmlElement ItemInventoryAddRqInvetoryPart = outputXMLDocInventoryPart.CreateElement("ItemInventoryAddRq");
                                        qbXMLMsgsRqInvetoryPart.AppendChild(ItemInventoryAddRqInvetoryPart);
                                        ItemInventoryAddRqInvetoryPart.SetAttribute("requestID", "1");
                                        XmlElement ItemInventoryAddInvetoryPart = outputXMLDocInventoryPart.CreateElement("ItemInventoryAdd");
                                        ItemInventoryAddRqInvetoryPart.AppendChild(ItemInventoryAddInvetoryPart);
                                        XmlElement NameInvetoryPart = outputXMLDocInventoryPart.CreateElement("Name");
                                        NameInvetoryPart.InnerText = ItemArray[i];
                                        ItemInventoryAddInvetoryPart.AppendChild(NameInvetoryPart);

                                       

                                        if (i > 0 && i <= 2 && ItemArray[i] != null && ItemArray[i] != string.Empty)
                                        {
                                            //add parent 
                                            XmlElement ParentRef = outputXMLDocInventoryPart.CreateElement("ParentRef");
                                            ItemInventoryAddInvetoryPart.AppendChild(ParentRef);
                                            if (i == 2)
                                            {
                                                XmlElement FullName = outputXMLDocInventoryPart.CreateElement("FullName");
                                                FullName.InnerText = ItemArray[i - 2] + ":" + ItemArray[i - 1];
                                                ParentRef.AppendChild(FullName);
                                            }
                                            else if (i == 1)
                                            {
                                                XmlElement FullName = outputXMLDocInventoryPart.CreateElement("FullName");
                                                FullName.InnerText = ItemArray[i - 1];
                                                ParentRef.AppendChild(FullName);
                                            }
                                        }

                                        if (objSettings.TaxCode != string.Empty && objSettings.TaxCode.Length < 4)
                                        {
                                            XmlElement SalesTaxCodeRef = outputXMLDocInventoryPart.CreateElement("SalesTaxCodeRef");
                                            ItemInventoryAddInvetoryPart.AppendChild(SalesTaxCodeRef);
                                            XmlElement FullName = outputXMLDocInventoryPart.CreateElement("FullName");
                                            FullName.InnerText = objSettings.TaxCode;
                                            SalesTaxCodeRef.AppendChild(FullName);
                                        }
                                        // Here the description and price become SalesDesc and
                                        // SalesPrice directly on ItemInventoryAdd.
                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            XmlElement SalesDesc = outputXMLDocInventoryPart.CreateElement("SalesDesc");
                                            SalesDesc.InnerText = stream[4].Trim();
                                            ItemInventoryAddInvetoryPart.AppendChild(SalesDesc);
                                        }
                                        if (stream[6].Trim() != string.Empty)
                                        {
                                            XmlElement SalesPrice = outputXMLDocInventoryPart.CreateElement("SalesPrice");
                                            SalesPrice.InnerText = stream[6].Trim();
                                            ItemInventoryAddInvetoryPart.AppendChild(SalesPrice);
                                        }
                                        if (objSettings.IncomeAccount != string.Empty)
                                        {
                                            XmlElement IncomeAccountRef = outputXMLDocInventoryPart.CreateElement("IncomeAccountRef");
                                            ItemInventoryAddInvetoryPart.AppendChild(IncomeAccountRef);
                                            XmlElement FullName = outputXMLDocInventoryPart.CreateElement("FullName");
                                            FullName.InnerText = objSettings.IncomeAccount;
                                            IncomeAccountRef.AppendChild(FullName);
                                        }
                                        // COGS and asset accounts are sent only for inventory
                                        // parts, and each only when the default settings supply
                                        // one.
                                        if (objSettings.COGSAccount != string.Empty)
                                        {
                                            XmlElement COGSAccountRef = outputXMLDocInventoryPart.CreateElement("COGSAccountRef");
                                            ItemInventoryAddInvetoryPart.AppendChild(COGSAccountRef);
                                            XmlElement FullName = outputXMLDocInventoryPart.CreateElement("FullName");
                                            FullName.InnerText = objSettings.COGSAccount;
                                            COGSAccountRef.AppendChild(FullName);
                                        }
                                        if (objSettings.AssetAccount != string.Empty)
                                        {
                                            XmlElement AssetAccountRef = outputXMLDocInventoryPart.CreateElement("AssetAccountRef");
                                            ItemInventoryAddInvetoryPart.AppendChild(AssetAccountRef);
                                            XmlElement FullName = outputXMLDocInventoryPart.CreateElement("FullName");
                                            FullName.InnerText = objSettings.AssetAccount;
                                            AssetAccountRef.AppendChild(FullName);
                                        }

                                        string inputInventoryPart = outputXMLDocInventoryPart.OuterXml;

                                        string responseInventoryPart = string.Empty;
                                        
                                        try
                                        {
                                            //Connect to Quickbooks and begin a session
                                            try
                                            {
                                                ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                            }
                                            catch { }
                                            // Same session handling as the other creation
                                            // branches; a failure is logged and creation moves on
                                            // to the next segment.
                                            CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                            responseInventoryPart = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputInventoryPart);
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }

                                    #endregion

                                }

                                #endregion

                            }
                            #endregion
                        }
                        #endregion
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends item creation for the remaining segments and is only logged.
                // This includes a malformed response failing LoadXml or a missing statusSeverity
                // attribute.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }

        }

        /// <summary>
        /// Turns one eBay2 item record into a line on the current entity. Field 2 goes to Other1
        /// when field 1 is non-empty. Field 3 is the item, 4 the description, 5 the quantity and 6
        /// the rate. It returns true, and parsing errors such as a non-numeric price propagate as
        /// exceptions.
        /// </summary>
        private bool AddeBay2(string[] stream)
        {           
            SalesReceiptLineAdd sla;
            SalesOrderLineAdd soa;
            InvoiceLineAdd iva;

            // Default settings are re-read for every item record, along with the tax lookups
            // below, so each eBay2 line costs extra QuickBooks round trips when gross-to-net is
            // on.
            DefaultAccountSettings objSettings = new DefaultAccountSettings().GetDefaultAccountSettings();
            string TaxRateValue = string.Empty;
            string TaxCode = string.Empty;
            // Gross-to-net applies only when GrossToNet is "1" and a default tax code is set. The
            // code's full name and then its rate are fetched from QuickBooks. Otherwise
            // TaxRateValue stays empty and prices are used unchanged.
            if (objSettings.GrossToNet == "1" && objSettings.TaxCode != string.Empty)
            {
                TaxCode = Streams.QBCommonUtilities.GetItemSaleTaxFullName(CommonUtilities.GetInstance().CompanyFile, objSettings.TaxCode);
                TaxRateValue = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(CommonUtilities.GetInstance().CompanyFile, TaxCode);
            }
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                sla = new SalesReceiptLineAdd();
                if (stream[1].Trim() != string.Empty)
                {
                    sla.Other1 = stream[2].Trim();
                }
                if (stream[3].Trim() != string.Empty)
                {
                    // Item names longer than 31 characters are cut to their first 31, and the
                    // shorter value is written back into the record. CreateItem and ItemRef
                    // therefore both use it; a 40-character name keeps characters 0 to 30.
                    if (stream[3].Trim().Length > 31)
                    {
                        stream[3] = stream[3].Trim().Remove(31, (stream[3].Trim().Length - 31));
                    }
                    // CreateItem runs before the line references the item, so a missing item, and
                    // its parents, should exist by the time the transaction is sent.
                    CreateItem(stream);
                    sla.ItemRef = new QuickBookEntities.ItemRef(stream[3].Trim());
                }
                if (stream[4].Trim() != string.Empty)
                {
                    sla.Desc = stream[4].Trim();
                }
                if (stream[5].Trim() != string.Empty)
                {
                    // Quantity is passed through as text; QuickBooks, not this code, validates the
                    // number.
                    sla.Quantity = stream[5].Trim();
                }
                if (stream[6].Trim() != string.Empty)
                {
                    if (TaxRateValue != string.Empty)
                    {
                        decimal newAmt = 0;
                        // In the AU, UK and CA versions the tax-inclusive price is divided by one
                        // plus the rate. A price of 115 at a rate of 15 gives 115 / 1.15 = 100,
                        // rounded to five decimals. Other country versions keep the price even
                        // when a rate was found.
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal Amt = Convert.ToDecimal(stream[6].Trim());
                            decimal TaxRate = Convert.ToDecimal(TaxRateValue);
                            newAmt = Amt / (1 + (TaxRate / 100));
                            sla.Rate = Math.Round(newAmt, 5).ToString();
                        }
                        else
                        {
                            sla.Rate = stream[6].Trim();
                        }
                    }
                    else
                    {
                        sla.Rate = stream[6].Trim();
                    }

                }
                // Lines build up in record order until the next eBay1 record clears the list.
                m_salesReceiptAdd.SalesReceiptLineAdd.Add(sla);
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                // Same line mapping for the sales order entity, including truncation, item
                // creation and the gross-to-net rate.
                soa = new SalesOrderLineAdd();
                if (stream[1].Trim() != string.Empty)
                {
                    soa.Other1 = stream[2].Trim();
                }
                if (stream[3].Trim() != string.Empty)
                {
                    if (stream[3].Trim().Length > 31)
                    {
                        stream[3] = stream[3].Trim().Remove(31, (stream[3].Trim().Length - 31));
                    }
                    CreateItem(stream);
                    soa.ItemRef = new QuickBookEntities.ItemRef(stream[3].Trim());
                }
                if (stream[4].Trim() != string.Empty)
                {
                    soa.Desc = stream[4].Trim();
                }
                if (stream[5].Trim() != string.Empty)
                {
                    soa.Quantity = stream[5].Trim();
                }
                if (stream[6].Trim() != string.Empty)
                {
                    if (TaxRateValue != string.Empty)
                    {
                        decimal newAmt = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal Amt = Convert.ToDecimal(stream[6].Trim());
                            decimal TaxRate = Convert.ToDecimal(TaxRateValue);
                            newAmt = Amt / (1 + (TaxRate / 100));
                            soa.Rate = Math.Round(newAmt, 5).ToString();
                        }
                        else
                        {
                            soa.Rate = stream[6].Trim();
                        }
                    }
                    else
                    {
                        soa.Rate = stream[6].Trim();
                    }

                }
                m_salesOrderAdd.SalesOrderLineAdd.Add(soa);
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                // Same line mapping for the invoice entity.
                iva = new InvoiceLineAdd();
                if (stream[1].Trim() != string.Empty)
                {
                    iva.Other1 = stream[2].Trim();
                }
                if (stream[3].Trim() != string.Empty)
                {
                    if (stream[3].Trim().Length > 31)
                    {
                        stream[3] = stream[3].Trim().Remove(31, (stream[3].Trim().Length - 31));
                    }
                    CreateItem(stream);
                    iva.ItemRef = new QuickBookEntities.ItemRef(stream[3].Trim());
                }
                if (stream[4].Trim() != string.Empty)
                {
                    iva.Desc = stream[4].Trim();
                }
                if (stream[5].Trim() != string.Empty)
                {
                    iva.Quantity = stream[5].Trim();
                }
                if (stream[6].Trim() != string.Empty)
                {
                    if (TaxRateValue != string.Empty)
                    {
                        decimal newAmt = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal Amt = Convert.ToDecimal(stream[6].Trim());
                            decimal TaxRate = Convert.ToDecimal(TaxRateValue);
                            newAmt = Amt / (1 + (TaxRate / 100));
                            iva.Rate = Math.Round(newAmt, 5).ToString();
                        }
                        else
                        {
                            iva.Rate = stream[6].Trim();
                        }
                    }
                    else
                    {
                        iva.Rate = stream[6].Trim();
                    }

                }
                m_invoiceAdd.InvoiceLineAdd.Add(iva);
            }

            return true;
        }

        /// <summary>
        /// Runs once after all records are read and appends up to two lines to the current entity.
        /// One is a shipping line for the eBay1 shipping cost and the other a discount line for the
        /// adjusted amount. Each uses its configured item name and is skipped when its amount is
        /// empty or zero or its item name is empty.
        /// </summary>
        private bool AddeBay2Shipping()
        {
            #region Shipping Item

            string TaxCode1 = string.Empty;
            string TaxRate1 = string.Empty;

            DefaultAccountSettings objSettings = new DefaultAccountSettings().GetDefaultAccountSettings();
            // With gross-to-net on, the tax code assigned to the shipping item in QuickBooks sets
            // the rate, not the default tax code used for item lines. An item without a
            // SalesTaxCodeRef leaves TaxRate1 empty, and the cost is sent unchanged.
            if (objSettings.GrossToNet == "1")
            {
                string TaxCode = GetSalesTaxCode(CommonUtilities.GetInstance().CompanyFile, ShippingItem.Trim());
                if (TaxCode.Trim() != string.Empty)
                {
                    TaxCode1 = Streams.QBCommonUtilities.GetItemSaleTaxFullName(CommonUtilities.GetInstance().CompanyFile, TaxCode.Trim());
                    TaxRate1 = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(CommonUtilities.GetInstance().CompanyFile, TaxCode1);
                }
            }
            
            // The null and empty checks run before Convert.ToDecimal because && stops at the first
            // false. A cost of "0" or "0.00" skips the line, and a non-numeric cost throws out of
            // Parse.
            if (serviceCost != null && serviceCost.Trim() != string.Empty && Convert.ToDecimal(serviceCost) != 0 && ShippingItem != null && ShippingItem.Trim() != string.Empty)
            {
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
                {
                    SalesReceiptLineAdd ss = new SalesReceiptLineAdd();
                    ss.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                    if (TaxRate1 != string.Empty)
                    {
                        decimal newAmt = 0;
                        // Amounts are formatted with two decimals. A shipping cost of 12 at a 20
                        // percent rate becomes 12 / 1.2 = "10.00" in the AU, UK or CA version, and
                        // "12.00" elsewhere.
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal Amt = Convert.ToDecimal(serviceCost.Trim());
                            decimal TaxRate = Convert.ToDecimal(TaxRate1);
                            newAmt = Amt / (1 + (TaxRate / 100));
                            ss.Amount = string.Format("{0:0.00}", newAmt);
                        }
                        else
                        {
                            decimal Amt = Convert.ToDecimal(serviceCost);
                            ss.Amount = string.Format("{0:0.00}", Amt);
                        }

                    }
                    else
                    {
                        decimal Amt = Convert.ToDecimal(serviceCost);
                        ss.Amount = string.Format("{0:0.00}", Amt);
                    }


                    // Appended after every item line, so the shipping line is always placed after
                    // the items of the last eBay1 record.
                    m_salesReceiptAdd.SalesReceiptLineAdd.Add(ss);
                }
                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
                {
                    // Same shipping line rules for the sales order entity.
                    SalesOrderLineAdd ssa = new SalesOrderLineAdd();
                    ssa.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                    if (TaxRate1 != string.Empty)
                    {
                        decimal newAmt = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal Amt = Convert.ToDecimal(serviceCost.Trim());
                            decimal TaxRate = Convert.ToDecimal(TaxRate1);
                            newAmt = Amt / (1 + (TaxRate / 100));
                            ssa.Amount = string.Format("{0:0.00}", newAmt);
                        }
                        else
                        {
                            decimal Amt = Convert.ToDecimal(serviceCost);
                            ssa.Amount = string.Format("{0:0.00}", Amt);
                        }

                    }
                    else
                    {
                        decimal Amt = Convert.ToDecimal(serviceCost);
                        ssa.Amount = string.Format("{0:0.00}", Amt);
                    }


                    m_salesOrderAdd.SalesOrderLineAdd.Add(ssa);
                }
                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
                {
                    // Same shipping line rules for the invoice entity.
                    InvoiceLineAdd sia = new InvoiceLineAdd();
                    sia.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                    if (TaxRate1 != string.Empty)
                    {
                        decimal newAmt = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal Amt = Convert.ToDecimal(serviceCost.Trim());
                            decimal TaxRate = Convert.ToDecimal(TaxRate1);
                            newAmt = Amt / (1 + (TaxRate / 100));
                            sia.Amount = string.Format("{0:0.00}", newAmt);
                        }
                        else
                        {
                            decimal Amt = Convert.ToDecimal(serviceCost);
                            sia.Amount = string.Format("{0:0.00}", Amt);
                        }
                    }
                    else
                    {
                        decimal Amt = Convert.ToDecimal(serviceCost);
                        sia.Amount = string.Format("{0:0.00}", Amt);
                    }


                    m_invoiceAdd.InvoiceLineAdd.Add(sia);
                }
            }

            #endregion

            #region Discount Item

            string TaxRate2 = string.Empty;
            string TaxCode2 = string.Empty;

            // The discount line repeats the shipping logic, using the tax code of the discount
            // item itself. The amount is sent with whatever sign field 21 carries; nothing here
            // negates it.
            if (objSettings.GrossToNet == "1")
            {
                string TaxCode = GetSalesTaxCode(CommonUtilities.GetInstance().CompanyFile, DiscountItem.Trim());
                if (TaxCode.Trim() != string.Empty)
                {
                    TaxCode2 = Streams.QBCommonUtilities.GetItemSaleTaxFullName(CommonUtilities.GetInstance().CompanyFile, TaxCode.Trim());
                    TaxRate2 = Streams.QBCommonUtilities.GetTaxRateFromSalesTaxCode(CommonUtilities.GetInstance().CompanyFile, TaxCode2);
                }
            }
            // As for shipping, a zero or blank adjusted amount, or a blank discount item name,
            // means no discount line is added.
            if (AmountAdjusted != null && AmountAdjusted.Trim() != string.Empty && Convert.ToDecimal(AmountAdjusted) != 0 && DiscountItem != null && DiscountItem.Trim() != string.Empty)
            {
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
                {
                    SalesReceiptLineAdd bi = new SalesReceiptLineAdd();
                    bi.ItemRef = new QuickBookEntities.ItemRef(DiscountItem);
                    if (TaxRate2 != string.Empty)
                    {
                        decimal newAmt = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal Amt = Convert.ToDecimal(AmountAdjusted.Trim());
                            decimal TaxRate = Convert.ToDecimal(TaxRate2);
                            newAmt = Amt / (1 + (TaxRate / 100));
                            // A discount of -23 at a 15 percent rate becomes -23 / 1.15 = "-20.00"
                            // in the AU, UK or CA version, and "-23.00" elsewhere.
                            bi.Amount = string.Format("{0:0.00}", newAmt);
                        }
                        else
                        {
                            decimal Amt = Convert.ToDecimal(AmountAdjusted);
                            bi.Amount = string.Format("{0:0.00}", Amt);
                        }

                    }
                    else
                    {
                        decimal Amt = Convert.ToDecimal(AmountAdjusted);
                        bi.Amount = string.Format("{0:0.00}", Amt);
                    }


                    m_salesReceiptAdd.SalesReceiptLineAdd.Add(bi);
                }
                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
                {
                    // Same discount rules for the sales order entity.
                    SalesOrderLineAdd bi = new SalesOrderLineAdd();
                    bi.ItemRef = new QuickBookEntities.ItemRef(DiscountItem);
                    if (TaxRate2 != string.Empty)
                    {
                        decimal newAmt = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal Amt = Convert.ToDecimal(AmountAdjusted.Trim());
                            decimal TaxRate = Convert.ToDecimal(TaxRate2);
                            newAmt = Amt / (1 + (TaxRate / 100));
                            bi.Amount = string.Format("{0:0.00}", newAmt);
                        }
                        else
                        {
                            decimal Amt = Convert.ToDecimal(AmountAdjusted);
                            bi.Amount = string.Format("{0:0.00}", Amt);
                        }

                    }
                    else
                    {
                        decimal Amt = Convert.ToDecimal(AmountAdjusted);
                        bi.Amount = string.Format("{0:0.00}", Amt);
                    }


                    m_salesOrderAdd.SalesOrderLineAdd.Add(bi);
                }
                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
                {
                    // Same discount rules for the invoice entity.
                    InvoiceLineAdd bi = new InvoiceLineAdd();
                    bi.ItemRef = new QuickBookEntities.ItemRef(DiscountItem);
                    if (TaxRate2 != string.Empty)
                    {
                        decimal newAmt = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal Amt = Convert.ToDecimal(AmountAdjusted.Trim());
                            decimal TaxRate = Convert.ToDecimal(TaxRate2);
                            newAmt = Amt / (1 + (TaxRate / 100));
                            bi.Amount = string.Format("{0:0.00}", newAmt);
                        }
                        else
                        {
                            decimal Amt = Convert.ToDecimal(AmountAdjusted);
                            bi.Amount = string.Format("{0:0.00}", Amt);
                        }

                    }
                    else
                    {
                        decimal Amt = Convert.ToDecimal(AmountAdjusted);
                        bi.Amount = string.Format("{0:0.00}", Amt);
                    }


                    m_invoiceAdd.InvoiceLineAdd.Add(bi);
                }
            }
            #endregion
            // Always returns true, and Parse does not check the result.
            return true;
        }
        #endregion
        #region Export to Quickbooks
        /// <summary>
        /// This function parses the attachment content & maps it 
        /// to the SalesReceipt/Order/Invoice object before export to Quickbooks.
        /// </summary>
        /// <param name="attachmentContent">Attachment Content</param>
        /// <param name="appName">Company file name</param>
        public void Parse(string attachmentContent, string appName)
        {
            //Create new instance of MSQBHandler
            new QuickBooks(m_messageId);
            
            // Parse needs an instance built with the messageID constructor, because it fills
            // whichever entity that constructor created. appName becomes CompanyFileName for the
            // item and customer sessions and is also passed to ExportToQuickBooks.
            CompanyFileName = appName;

            //Clear ship address
            QuickBookEntities.ShipAddress a_billAdd = new ShipAddress();
            // A new collection holding one empty ShipAddress replaces any earlier address. This
            // gives AddeBay1 the slot 0 it writes into and clears an address left from an earlier
            // attachment.
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                m_salesReceiptAdd.ShipAddress = new Collection<ShipAddress>();
                m_salesReceiptAdd.ShipAddress.Add(a_billAdd);
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                m_salesOrderAdd.ShipAddress = new Collection<ShipAddress>();
                m_salesOrderAdd.ShipAddress.Add(a_billAdd);
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                m_invoiceAdd.ShipAddress = new Collection<ShipAddress>();
                m_invoiceAdd.ShipAddress.Add(a_billAdd);
            }
            // Reading starts after the first newline, so the attachment's first line is never
            // treated as a record. With no newline at all, IndexOf gives -1 and newline becomes 0.
            // For "H\neBay1|...\neBay2|..." the first slice is the eBay1 line.
            int newline = attachmentContent.IndexOf("\n") + "\n".Length;
            int endLine = attachmentContent.IndexOf("\n", newline);
            // A last line without a trailing newline ends at the end of the text, so it is still
            // read.
            endLine = endLine == -1 ? attachmentContent.Length : endLine;
            string statusMessage = string.Empty;
            int FailureCount = 0;
            int SuccessCount = 0;
            // dt is never filled here and is only handed to DisplaySummary.
            System.Data.DataTable dt = new System.Data.DataTable();

            // Each pass slices from newline to endLine, splits on '|' and dispatches on field 0. A
            // line starting with anything else, including a blank line, is ignored. Records are
            // processed in file order, which is why eBay1 must come before its eBay2 lines.
            while (endLine <= attachmentContent.Length)
            {
                string[] stream =
                    attachmentContent.Substring(
                    newline, endLine - newline).Split(
                    "|".ToCharArray());
                // Field 0 is compared after trimming, so surrounding spaces in the record type are
                // accepted.
                if (stream[0].Trim().Equals("eBay1"))
                {
                    if (!AddeBay1(stream))
                    {
                        throw new Exception("Error in parsing eBay stream in the attachment.");
                    }
                }
                else if (stream[0].Trim().Equals("eBay2"))
                {
                    if (!AddeBay2(stream))
                    {
                        throw new Exception("Error in parsing the eBay Item stream in the attachment.");
                    }
                }
                // Steps past the newline. When the next start reaches or passes the end of the
                // text, for example after a trailing newline, the loop stops instead of slicing
                // beyond the string.
                newline = endLine + "\n".Length;
                //If below appended condition is not included, then it won't insert data in db & throws array index out of range error in Stream[] variable.
                if (newline >= attachmentContent.Length)
                    break;
                endLine = attachmentContent.IndexOf("\n", newline);
                endLine = endLine == -1 ? attachmentContent.Length : endLine;
            }
            // Runs once, after every record, so shipping and discount use the amounts from the
            // last eBay1 record that supplied them.
            AddeBay2Shipping();

            //Export model object to Quickbooks
            if (string.IsNullOrEmpty(RefNumber))
            {
                // No reference number, because none was supplied or auto numbering cleared it,
                // means a plain add with no existence check.
                if (!ExportToQuickBooks(ref statusMessage, appName))
                    FailureCount++;
                else
                    SuccessCount++;
            }
            else if (RefNumber != string.Empty)
            {
                // With a reference number, QuickBooks is asked for an existing transaction of the
                // same kind. An empty table leads to an add; this covers not found, a warning, an
                // error or a failed call. A match leads to a modification using that transaction's
                // TxnID and EditSequence.
                Hashtable htRefNumber = CheckAndGetIDExistsInQuickBooks(RefNumber, CommonUtilities.GetInstance().CompanyFile);

                if (htRefNumber.Count == 0)
                {
                    if (!ExportToQuickBooks(ref statusMessage, appName))
                        FailureCount++;
                    else
                        SuccessCount++;
                }
                else if(htRefNumber.Count > 0)
                {
                    string txnID = string.Empty;
                    string editSequence = string.Empty;
                    string QBRequestText = string.Empty;
                    // The table holds at most one entry, so this loop simply reads it out.
                    foreach (DictionaryEntry de in htRefNumber)
                    {
                        txnID = de.Key.ToString();
                        editSequence = de.Value.ToString();
                    }
                    // rowcount is fixed at 1 and serves only as a label inside the requestID.
                    if(!UpdateSalesRecieptQuickBooks(ref statusMessage, ref QBRequestText, 1, CommonUtilities.GetInstance().CompanyFile, txnID, editSequence))
                        FailureCount++;
                    else
                        SuccessCount++;
                }
            }

            StringBuilder logMessage = new StringBuilder();
            logMessage.Append(statusMessage);

            //Log status messages, update : count & status after processing all the messages in the file            
            if (CommonUtilities.GetInstance().IsInboundFlag)
            {
                CommonUtilities.WriteErrorLog(logMessage.ToString());
                // At most one export happens per call, so FailureCount and SuccessCount are each 0
                // or 1. In inbound mode the shared counters rise by one per attachment and the
                // status text goes to the log. Otherwise the counts and text go to DisplaySummary.
                if (FailureCount > 0)
                {
                    CommonUtilities.GetInstance().FailureCount = CommonUtilities.GetInstance().FailureCount + 1;
                }
                else if (SuccessCount > 0)
                {
                    CommonUtilities.GetInstance().ProcessedCount = CommonUtilities.GetInstance().ProcessedCount + 1;
                }
            }
            else
            {
                CommonUtilities.GetInstance().DisplaySummary(FailureCount, SuccessCount, logMessage, dt, 0);
            }
            
            // A failed export marks the message Error and logs the status text. Success marks both
            // the message and its attachment Imported.
            if (FailureCount > 0)
            {
                new MessageController().ChangeMessageStatus(m_messageId, (int) EDI.Constant.Constants.MessageStatus.Error);
                new MessageController().ChangeMessageStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Error);
                CommonUtilities.WriteErrorLog(statusMessage);
            }
            else
            {
                new MessageController().ChangeMessageStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Imported);
                new MessageController().ChangeAttachmentStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Imported);            
            }
        }

        /// <summary>
        /// This function exports the (SalesReceipt/SalesOrder/Invoice) to Quickbooks
        /// </summary>
        /// <param name="statusMessage">returns error message/s if occur</param>
        /// <returns>true/false</returns>
        public bool ExportToQuickBooks(ref string statusMessage, string AppName)
        {

            // txnName, 'SalesReceipt', 'SalesOrder' or 'Invoice', builds the request and response
            // element names, such as SalesOrderAddRq and SalesOrderAddRs. If EDIClickedItem
            // matches none of them it stays empty, and the names collapse to AddRq and AddRs.
            string txnName = string.Empty;
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                txnName = "SalesReceipt";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                txnName = "SalesOrder";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                txnName = "Invoice";
            }
            string appPath = Application.StartupPath;
            // The object is serialized through a temporary file in the startup folder, named by
            // the current tick count. A serialization failure returns false without adding
            // anything to statusMessage.
            string fileName = appPath + System.IO.Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks + ".xml";
            try
            {
                ObjectXMLSerializer<QuickBooks>.Save(this, fileName);
            }
            catch
            {
                return false;
            }
            XmlDocument inputXMLDoc = new XmlDocument();
            inputXMLDoc.Load(fileName);
            // Only the root's inner XML is kept, which is the serialized entity element such as
            // SalesReceiptAdd. XmlSerializer leaves out null members by default, so the two unused
            // entities normally contribute nothing.
            string inputReq = inputXMLDoc.DocumentElement.InnerXml;
            inputXMLDoc = new XmlDocument();
            // The temporary file is removed as soon as its contents are in memory.
            System.IO.File.Delete(fileName);
            // A new qbXML envelope is built from a declaration, a qbxml version instruction taken
            // from SuportedVersion, QBXML, and QBXMLMsgsRq with stopOnError. The txnName AddRq
            // element inside receives the entity XML.
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement Rq = inputXMLDoc.CreateElement(txnName + "AddRq");
            qbXMLMsgsRq.AppendChild(Rq);

            //****Line items****
            inputReq = inputReq.Replace("<" + txnName + "LineAddREM />", string.Empty);
            inputReq = inputReq.Replace("<" + txnName + "LineAddREM>", string.Empty);
            inputReq = inputReq.Replace("</" + txnName + "LineAddREM>", string.Empty);
            //******Address field******
            inputReq = inputReq.Replace("<ShipAddressREM />", string.Empty);
            inputReq = inputReq.Replace("<ShipAddressREM>", string.Empty);
            inputReq = inputReq.Replace("</ShipAddressREM>", string.Empty);
            // Setting InnerXml parses the edited string, so a tag left unbalanced by the
            // replacements throws at this point.
            Rq.InnerXml = inputReq;
            string strRefNumber = string.Empty;
            foreach (XmlNode aNode in inputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/" + txnName + "AddRq/" + txnName + "Add"))
            {
                if (aNode.SelectSingleNode("RefNumber") != null)
                {
                    strRefNumber = aNode.SelectSingleNode("RefNumber").InnerText;
                }
            }

            string request = inputXMLDoc.OuterXml;
            string response = string.Empty;
            #region QB Processing
            try
            {
                //Connect to Quickbooks and begin a session
                try
                {
                    ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }catch {}
                // This session opens AppName rather than CompanyFileName; Parse passes the same
                // value for both.
                CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                response  = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDoc.OuterXml);
             
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // For each AddRs with Error severity, its requestID (blank if absent) and
                // statusMessage are appended to statusMessage. The add request here sets no
                // requestID.
                if (response != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(response);
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + txnName + "AddRs"))
                    {
                        string statusSeverity = oNode.Attributes["statusSeverity"].Value;
                        if (statusSeverity == "Error")
                        {
                            string statusID = string.Empty;
                            try
                            {
                                statusID = oNode.Attributes["requestID"].Value;
                            }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + statusID + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value;
                        }
                    }
                }
            }
            #endregion

            // An empty response means the call failed. The helper for the transaction kind then
            // appends its description of the entity to statusMessage, and the method returns
            // false.
            if (response == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                if (txnName.Equals("SalesReceipt"))
                {
                    statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofSalesReceipt(this);
                }
                else if (txnName.Equals("SalesOrder"))
                {
                    statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofSalesOrder(this);
                }
                else if (txnName.Equals("Invoice"))
                {
                    statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofInvoice(this);
                }
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (response.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }

            return true;            
        }

        /// <summary>
        /// Makes sure the customer named in eBay1 field 2 exists by querying it by full name. If
        /// the query returns Error or Warn, a customer is added with that name and a ship address
        /// from fields 6 and 8 to 13, with field 7 as the note. Failures of the QuickBooks calls
        /// are logged or dropped, so AddeBay1 continues either way.
        /// </summary>
        public void CustomerQuery(string[] stream)
        {
            #region Customer Query 

            if (stream[2].Trim() != string.Empty)
            {
                XmlDocument outputXMLDocReq = new XmlDocument();
                outputXMLDocReq.AppendChild(outputXMLDocReq.CreateXmlDeclaration("1.0", null, null));
                outputXMLDocReq.AppendChild(outputXMLDocReq.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                XmlElement qbXMLReq = outputXMLDocReq.CreateElement("QBXML");
                outputXMLDocReq.AppendChild(qbXMLReq);
                XmlElement qbXMLMsgsRqReq = outputXMLDocReq.CreateElement("QBXMLMsgsRq");
                qbXMLReq.AppendChild(qbXMLMsgsRqReq);
                qbXMLMsgsRqReq.SetAttribute("onError", "stopOnError");
                XmlElement CustomerQueryRqReq = outputXMLDocReq.CreateElement("CustomerQueryRq");
                qbXMLMsgsRqReq.AppendChild(CustomerQueryRqReq);
                CustomerQueryRqReq.SetAttribute("requestID", "1");
                XmlElement FullNameReq = outputXMLDocReq.CreateElement("FullName");
                FullNameReq.InnerText = stream[2].Trim();

                CustomerQueryRqReq.AppendChild(FullNameReq);
                string inputReq = outputXMLDocReq.OuterXml;

                string responseReq = string.Empty;
                #region QB Processing
                try
                {
                    //Connect to Quickbooks and begin a session
                    try
                    {
                        ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                    }
                    catch { }
                    // Same session replacement as everywhere else in the class, on
                    // CompanyFileName, which Parse has already set.
                    CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                    responseReq = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputReq);
                }
                catch (Exception ex)
                {
                    // Only the message is logged. On failure responseReq stays empty and no
                    // customer is added.
                    CommonUtilities.WriteErrorLog(ex.Message);
                }
                finally
                {
                    #region Retrieve CustomerQuery
                    if (responseReq != string.Empty)
                    {
                        XmlDocument outputXMLDoc = new XmlDocument();

                        outputXMLDoc.LoadXml(responseReq);
                        string statusSeverity = string.Empty;

                        foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                        {
                            statusSeverity = oNode.Attributes["statusSeverity"].Value;
                        }
                        outputXMLDoc.RemoveAll();
                        #region Create New Customer in QB

                        // Same rule as item creation: Error or Warn on the query is treated as the
                        // customer being missing.
                        if (statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            XmlDocument outputXMLDocAdd = new XmlDocument();
                            outputXMLDocAdd.AppendChild(outputXMLDocAdd.CreateXmlDeclaration("1.0", null, null));
                            outputXMLDocAdd.AppendChild(outputXMLDocAdd.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                            XmlElement qbXMLReqAdd = outputXMLDocAdd.CreateElement("QBXML");
                            outputXMLDocAdd.AppendChild(qbXMLReqAdd);
                            XmlElement qbXMLMsgsRqReqAdd = outputXMLDocAdd.CreateElement("QBXMLMsgsRq");
                            qbXMLReqAdd.AppendChild(qbXMLMsgsRqReqAdd);
                            qbXMLMsgsRqReqAdd.SetAttribute("onError", "stopOnError");
                            XmlElement CustomerQueryRqReqAdd = outputXMLDocAdd.CreateElement("CustomerAddRq");
                            qbXMLMsgsRqReqAdd.AppendChild(CustomerQueryRqReqAdd);
                            CustomerQueryRqReqAdd.SetAttribute("requestID", "1");
                            XmlElement CustomerQueryReqAdd = outputXMLDocAdd.CreateElement("CustomerAdd");
                            CustomerQueryRqReqAdd.AppendChild(CustomerQueryReqAdd);
                            XmlElement FullNameReqAdd = outputXMLDocAdd.CreateElement("Name");
                            FullNameReqAdd.InnerText = stream[2].ToString();
                            CustomerQueryReqAdd.AppendChild(FullNameReqAdd);

                            // ShipAddress is appended even when every address field is empty. Its
                            // children follow the order Addr1, Addr2, Addr3, City, State,
                            // PostalCode, Country, Note.
                            XmlElement Shipaddress = outputXMLDocAdd.CreateElement("ShipAddress");
                            CustomerQueryReqAdd.AppendChild(Shipaddress);

                            if (stream[6].ToString().Trim() != string.Empty)
                            {
                                XmlElement Addr1 = outputXMLDocAdd.CreateElement("Addr1");
                                Addr1.InnerText = stream[6].ToString();
                                Shipaddress.AppendChild(Addr1);
                            }
                            if (stream[8].ToString().Trim() != string.Empty)
                            {
                                XmlElement Addr2 = outputXMLDocAdd.CreateElement("Addr2");
                                Addr2.InnerText = stream[8].ToString();
                                Shipaddress.AppendChild(Addr2);

                            }
                            if (stream[9].ToString().Trim() != string.Empty)
                            {
                                XmlElement Addr3 = outputXMLDocAdd.CreateElement("Addr3");
                                Addr3.InnerText = stream[9].ToString();
                                Shipaddress.AppendChild(Addr3);

                            }
                            if (stream[10].ToString().Trim() != string.Empty)
                            {
                                XmlElement City = outputXMLDocAdd.CreateElement("City");
                                City.InnerText = stream[10].ToString();
                                Shipaddress.AppendChild(City);

                            }
                            if (stream[11].ToString().Trim() != string.Empty)
                            {
                                XmlElement State = outputXMLDocAdd.CreateElement("State");
                                State.InnerText = stream[11].ToString();
                                Shipaddress.AppendChild(State);

                            }
                            if (stream[12].ToString().Trim() != string.Empty)
                            {
                                XmlElement PostalCode = outputXMLDocAdd.CreateElement("PostalCode");
                                PostalCode.InnerText = stream[12].ToString();
                                Shipaddress.AppendChild(PostalCode);

                            }
                            if (stream[13].ToString().Trim() != string.Empty)
                            {
                                XmlElement Country = outputXMLDocAdd.CreateElement("Country");
                                Country.InnerText = stream[13].ToString();
                                Shipaddress.AppendChild(Country);

                            }
                            if (stream[7].ToString().Trim() != string.Empty)
                            {
                                XmlElement Note = outputXMLDocAdd.CreateElement("Note");
                                Note.InnerText = stream[7].ToString();
                                Shipaddress.AppendChild(Note);
                            }
                            string inputReqAdd = outputXMLDocAdd.OuterXml;
                            string responseReqAdd = string.Empty;
                            #region QB Processing
                            try
                            {
                                //Connect to Quickbooks and begin a session
                                try
                                {
                                    ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                }
                                catch { }
                                CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                // Exceptions from opening the session or sending the add are
                                // discarded without logging by the catch that follows.
                                responseReqAdd = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputReqAdd);
                            }
                            catch { }
                            finally
                            {
                                #region Retrieve CustomerAddRq
                                if (responseReqAdd != string.Empty)
                                {
                                    XmlDocument outputXMLDocAdd2 = new XmlDocument();

                                    outputXMLDocAdd2.LoadXml(responseReqAdd);
                                    foreach (XmlNode oNode in outputXMLDocAdd2.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                    {
                                        // Each CustomerAddRs with Error severity writes its
                                        // statusMessage to the error log. Parse carries on, and
                                        // the transaction still names this customer.
                                        string statusSeverityAdd = oNode.Attributes["statusSeverity"].Value;
                                        if (statusSeverityAdd == "Error")
                                        {
                                            string ErroMessage = "New Customer could not be created into QuickBooks \n ";

                                            ErroMessage = ErroMessage + oNode.Attributes["statusMessage"].Value + "\n";
                                            CommonUtilities.WriteErrorLog(ErroMessage);
                                        }
                                    }
                                }
                                #endregion
                            }
                            #endregion
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion

                #endregion

            }
        }

        #region Customer Query

        /// <summary>
        /// Returns the FullName of the sales tax code assigned to the named item, or an empty
        /// string when the response has no SalesTaxCodeRef. The session it opens uses the shared
        /// CompanyFile from CommonUtilities.
        /// </summary>
        public static string GetSalesTaxCode(string QBFileName, string name)
        {
            string result = string.Empty;

            XmlDocument outputXMLDoc = new XmlDocument();

            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));

            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement ItemQueryRq = outputXMLDoc.CreateElement("ItemQueryRq");
            qbXMLMsgsRq.AppendChild(ItemQueryRq);
            ItemQueryRq.SetAttribute("requestID", "1");

            XmlElement FullName = outputXMLDoc.CreateElement("FullName");
            FullName.InnerText = name;
            ItemQueryRq.AppendChild(FullName);

            string input = outputXMLDoc.OuterXml;

            string response = string.Empty;
            //Connect to Quickbooks and begin a session
            try
            {
                ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            // BeginSession is outside any try, so a session failure propagates to the caller. A
            // COMException from ProcessRequest is rethrown as a plain Exception carrying the same
            // message.
            CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(CommonUtilities.GetInstance().CompanyFile, QBFileMode.qbFileOpenDoNotCare);
            try
            {
                response = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                throw new Exception(e.Message);
            }

            XmlDocument outputXMLDocOut = new XmlDocument();
            if (response != string.Empty)
            {
                outputXMLDocOut.LoadXml(response);
                // Every SalesTaxCodeRef in the response is scanned, and the last FullName found
                // wins. A query for a single item normally returns one.
                XmlNodeList nodeCustomer = outputXMLDocOut.GetElementsByTagName("SalesTaxCodeRef");
                foreach (XmlNode node in nodeCustomer)
                {
                    foreach (XmlNode childnode in node.ChildNodes)
                    {
                        if (childnode.Name.Equals("FullName"))
                        {
                            result = childnode.InnerText;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This function checks if the RefNumber exists in QuickBooks. If it exists this function returns
        /// its TxnID with its EditSequence, otherwise an empty table is returned.
        /// </summary>
        /// <param name="RefNumber">Specifies the Quickbooks SalesReceipt RefNumber/Order/Invoice field</param>
        /// <param name="AppName">Specifies the Current Selected FileName</param>
        /// <returns>TxnID and EditSequence for the specified input refnumber</returns>
        public Hashtable CheckAndGetIDExistsInQuickBooks(string RefNumber, string AppName)
        {
            // Same txnName choice as in ExportToQuickBooks. It decides which query is sent and
            // which Ret elements are read back.
            string txnName = string.Empty;
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                txnName = "SalesReceipt";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                txnName = "SalesOrder";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                txnName = "Invoice";
            }
            Hashtable htEditSequence = new Hashtable();
            XmlDocument inputXMLDoc = new XmlDocument();
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // Queries transactions of the current kind by exact RefNumber; no requestID is set.
            XmlElement QueryRq = inputXMLDoc.CreateElement(txnName + "QueryRq");
            qbXMLMsgsRq.AppendChild(QueryRq);

            XmlElement refNumber = inputXMLDoc.CreateElement("RefNumber");
            refNumber.InnerText = RefNumber;
            QueryRq.AppendChild(refNumber);


            string output = string.Empty;
            // EndSession shares the try with the query here. If ending the previous session
            // throws, the lookup stops, the error is logged and an empty table comes back, which
            // Parse treats as not found.
            try
            {
                ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                output = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDoc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return htEditSequence;
            }
            // An empty output, or Error or Warn status text anywhere in it, yields an empty table.
            // A query that finds nothing and reports a warning ends here as well.
            if (output == string.Empty)
            {
                return htEditSequence;
            }
            else if (output.Contains("statusSeverity=\"Error\""))
            {
                return htEditSequence;
            }
            else if (output.Contains("statusSeverity=\"Warn\""))
            {
                return htEditSequence;
            }
            string idKey = string.Empty;
            string editSequenceValue = string.Empty;
            XmlDocument outDoc = new XmlDocument();
            outDoc.LoadXml(output);
            // When several transactions share the RefNumber, the TxnID and EditSequence of the
            // last one returned are kept. The pair is stored only if both were found.
            foreach (XmlNode oNode in outDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + txnName + "QueryRs/" + txnName + "Ret"))
            {
                if (oNode.SelectSingleNode("TxnID") != null)
                {
                    idKey = oNode.SelectSingleNode("TxnID").InnerText;
                }
                if (oNode.SelectSingleNode("EditSequence") != null)
                {
                    editSequenceValue = oNode.SelectSingleNode("EditSequence").InnerText;
                }
            }
            if (idKey != string.Empty && editSequenceValue != string.Empty)
            {
                htEditSequence.Add(idKey, editSequenceValue);
            }
            return htEditSequence;
        }


        /// <summary>
        /// This function updates the (SalesReceipt/SalesOrder/Invoice) to Quickbooks
        /// </summary>
        /// <param name="statusMessage">returns error message/s if occur</param>
        /// <returns>true/false</returns>  
        public bool UpdateSalesRecieptQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string txnID, string editSequence)
        {
            // Sends the same entity as a modification of the existing transaction txnID. It
            // serializes as ExportToQuickBooks does, rewrites tag names so the Add structure reads
            // as a Mod request, and inserts TxnID and EditSequence, which QuickBooks checks
            // against the stored transaction.
            string txnName = string.Empty;
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                txnName = "SalesReceipt";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                txnName = "SalesOrder";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                txnName = "Invoice";
            }
            string appPath = Application.StartupPath;
            string fileName = appPath + System.IO.Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks + ".xml";
            try
            {
                ObjectXMLSerializer<QuickBooks>.Save(this, fileName);
            }
            catch
            {
                // Unlike ExportToQuickBooks, a serialization failure here also leaves a message in
                // statusMessage.
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";

                return false;
            }
            XmlDocument inputXMLDoc = new XmlDocument();
            inputXMLDoc.Load(fileName);
            string inputReq = inputXMLDoc.DocumentElement.InnerXml;
            inputXMLDoc = new XmlDocument();
            System.IO.File.Delete(fileName);
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement Rq = inputXMLDoc.CreateElement(txnName + "ModRq");
            qbXMLMsgsRq.AppendChild(Rq);
            // Rq1 is the Mod element that receives the rewritten content. The entity's own Add
            // wrapper tags are removed below, so its children land directly in Rq1.
            XmlElement Rq1 = inputXMLDoc.CreateElement(txnName + "Mod");
            Rq.AppendChild(Rq1);
            //****SalesRecieptPerItem****
            inputReq = inputReq.Replace("<SalesReceiptPerItemREM>", string.Empty);
            inputReq = inputReq.Replace("</SalesReceiptPerItemREM>", string.Empty);
            //****SalesReceipt****
            inputReq = inputReq.Replace("<SalesReceiptAdd>", string.Empty);
            // Removing the SalesReceiptAdd, SalesOrderAdd and InvoiceAdd tags unwraps the header
            // fields. Only the open/close pair is removed, not a self-closing form.
            inputReq = inputReq.Replace("</SalesReceiptAdd>", string.Empty);
            //*****SalesOrder*****
            inputReq = inputReq.Replace("<SalesOrderAdd>", string.Empty);
            inputReq = inputReq.Replace("</SalesOrderAdd>", string.Empty);
            //*****Invoice*****
            inputReq = inputReq.Replace("<InvoiceAdd>", string.Empty);
            inputReq = inputReq.Replace("</InvoiceAdd>", string.Empty);
            //****SalesReceiptLineAdd****
            inputReq = inputReq.Replace("<SalesReceiptLineAddREM>", string.Empty);
            // The REM line wrappers are dropped just as in ExportToQuickBooks, leaving the line
            // elements side by side.
            inputReq = inputReq.Replace("</SalesReceiptLineAddREM>", string.Empty);
            //****SalesOrderLineAdd****
            inputReq = inputReq.Replace("<SalesOrderLineAddREM>", string.Empty);
            inputReq = inputReq.Replace("</SalesOrderLineAddREM>", string.Empty);
            //****InvoiceLineAdd****
            inputReq = inputReq.Replace("<InvoiceLineAddREM>", string.Empty);
            inputReq = inputReq.Replace("</InvoiceLineAddREM>", string.Empty);

            //****SalesReceiptLineMod****
            inputReq = inputReq.Replace("<SalesReceiptLineAdd>", "<SalesReceiptLineMod>");
            // Each line element is renamed from LineAdd to LineMod, so "<InvoiceLineAdd>" becomes
            // "<InvoiceLineMod>".
            inputReq = inputReq.Replace("</SalesReceiptLineAdd>", "</SalesReceiptLineMod>");

            //****SalesOrderLineMod****
            inputReq = inputReq.Replace("<SalesOrderLineAdd>", "<SalesOrderLineMod>");
            inputReq = inputReq.Replace("</SalesOrderLineAdd>", "</SalesOrderLineMod>");

            //****InvoiceLineMod****
            inputReq = inputReq.Replace("<InvoiceLineAdd>", "<InvoiceLineMod>");
            inputReq = inputReq.Replace("</InvoiceLineAdd>", "</InvoiceLineMod>");

            //******Address field******
            inputReq = inputReq.Replace("<ShipAddressREM>", string.Empty);
            inputReq = inputReq.Replace("</ShipAddressREM>", string.Empty);

            // Each ItemRef is preceded by TxnLineID -1, which qbXML uses for a line to be added
            // rather than an existing line changed. This includes the shipping and discount lines.
            inputReq = inputReq.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");

            string strRefNumber = string.Empty;
            foreach (XmlNode aNode in inputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/" + txnName + "ModRq/" + txnName + "Mod"))
            {
                if (aNode.SelectSingleNode("RefNumber") != null)
                {
                    strRefNumber = aNode.SelectSingleNode("RefNumber").InnerText;
                }
            }
            if (strRefNumber != string.Empty)
            {
                // The requestID label names the RefNumber and rowcount when strRefNumber is
                // non-empty, and only the row number otherwise. It comes back in error text as the
                // error location.
                Rq.SetAttribute("requestID", "RefNumber :" + strRefNumber + " RowNumber (By RefNumber) : " + rowcount.ToString());
            }
            else
            {
                Rq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // requestText receives the envelope as it stands here, before the entity content is
            // placed into Rq1.
            requestText = inputXMLDoc.OuterXml;

            Rq1.InnerXml = inputReq;

            XmlNode CustomerRefNode = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/" + txnName + "ModRq/" + txnName + "Mod/CustomerRef");
            XmlElement txnIDElement = inputXMLDoc.CreateElement("TxnID");
            // TxnID is inserted before CustomerRef and EditSequence directly after TxnID, placing
            // both ahead of the header fields. If there is no CustomerRef, InsertBefore with a
            // null reference appends TxnID at the end of the Mod element.
            XmlNode txnIDnode = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/" + txnName + "ModRq/" + txnName + "Mod").InsertBefore(txnIDElement, CustomerRefNode);
            txnIDnode.InnerText = txnID;
            XmlElement editSequenceElement = inputXMLDoc.CreateElement("EditSequence");
            XmlNode editSequencenode = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/" + txnName + "ModRq/" + txnName + "Mod").InsertAfter(editSequenceElement, txnIDnode);
            editSequencenode.InnerText = editSequence;


            string response = string.Empty;
            try
            {
                //Connect to Quickbooks and begin a session
                try
                {
                    ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                   // EndSession and BeginSession share a try with the request here as well, so a
                   // failing EndSession skips the update and leaves response empty.
                   CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                    response = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDoc.OuterXml);
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                }
            }
            finally
            {
                if (response != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(response);
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + txnName + "ModRs"))
                    {
                        string statusSeverity = string.Empty;
                        try
                        {
                            // A missing statusSeverity attribute is tolerated here and leaves the
                            // node counted as not failed, unlike in ExportToQuickBooks.
                            statusSeverity = oNode.Attributes["statusSeverity"].Value;
                        }
                        catch { }
                        if (statusSeverity == "Error")
                        {
                            string statusID = string.Empty;
                            try
                            {
                                statusID = oNode.Attributes["requestID"].Value;
                            }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + statusID + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value;
                        }
                    }
                }
            }
            // The result rules match ExportToQuickBooks. An empty response adds the validation
            // text and returns false, and any Error severity returns false. Anything else,
            // warnings included, counts as success.
            if (response == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                if (txnName.Equals("SalesReceipt"))
                {
                    statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofSalesReceipt(this);
                }
                else if (txnName.Equals("SalesOrder"))
                {
                    statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofSalesOrder(this);
                }
                else if (txnName.Equals("Invoice"))
                {
                    statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofInvoice(this);
                }
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (response.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;            
        }
        #endregion
        #endregion
    }
}

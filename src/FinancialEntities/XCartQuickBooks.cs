/*
 * Turns one pipe-delimited order attachment into a single QuickBooks sales receipt, sales order or
 * invoice, chosen by CommonUtilities' EDIClickedItem. Parse skips the first line and walks the
 * rest. An XCart1 row fills the header of the transaction object the constructor made. Each XCart2
 * row adds an item line, after querying QuickBooks for the item and adding it if it is missing.
 * After the last row Parse appends a shipping line, and ExportToQuickBooks serializes the object,
 * wraps it in a qbXML add request and sends it. Every QuickBooks request ends the singleton's
 * current session and begins a new one on the shared ticket.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Interop.QBXMLRP2;
using System.Windows.Forms;
using System.Xml;
using BriveVel;
using System.IO;
using Streams;
using System.Data;
using System.Collections.ObjectModel;

namespace FinancialEntities
{
    /// <summary>
    /// Imports XCart order files into QuickBooks as sales receipts, sales orders or invoices.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("SalesReceiptAddRq", Namespace = "", IsNullable = false)]
    public class XCartQuickBooks
    {
        #region Private Members
        /// <summary>
        /// Parse uses this id at the end to mark the message and its attachment as Error or
        /// Imported.
        /// </summary>
        private int m_messageId; // message id to maintain the record in the database
        /// <summary>
        /// Only the one of these three that matches EDIClickedItem at construction is created, and
        /// the other two stay null. Every later method chooses its branch from EDIClickedItem
        /// again, so the code expects that setting to be the same at construction and during Parse.
        /// </summary>
        private Streams.XCartSalesReceipt m_salesReceiptAdd = null;
        private Streams.XCartSalesOrder m_salesOrderAdd = null;
        private Streams.XCartInvoice m_invoiceAdd = null;
        /// <summary>
        /// Company file path that AddCustomer, CreateItem and CreateNewItem hand to BeginSession.
        /// Parse sets it from its appName argument before it reads any row.
        /// </summary>
        private string m_companyFileName;
        private string m_response;
        private string RefNumber = string.Empty;
        /// <summary>
        /// Parameter to keep track of failures
        /// </summary>
        private int m_failureCount;

        /// <summary>
        /// Parameter to keep track of successfully procesed messages
        /// </summary>
        private int m_successCount;

        /// <summary>
        /// Flag to cancel execution
        /// </summary>
        private bool m_requestCancel;

        private bool m_refExists;
        string itemMapping;
        /// <summary>
        /// Item name for the shipping line. While this is null or blank, AddXCart2Shipping adds no
        /// shipping line.
        /// </summary>
        string shippingItem;
        string discountItem;

        /// <summary>
        /// Raw shipping-cost text from field 12 of an XCart1 row, with apostrophes removed but not
        /// trimmed. It lives on the instance, so a later header whose field 12 is blank leaves the
        /// earlier value in place for AddXCart2Shipping.
        /// </summary>
        string serviceCost;
        string AmountAdjusted;
        #endregion
        #region Public properties
        /// <summary>
        /// Constructor that takes in the message id
        /// </summary>
        public XCartQuickBooks(int messageID)
        {
            m_messageId = messageID;
            m_requestCancel = false;
            m_response = string.Empty;
            m_failureCount = 0;
            m_successCount = 0;
            // EDIClickedItem is compared with exact, case-sensitive strings. Any other value
            // leaves all three transaction fields null, and the later branches that test the same
            // strings then skip every row.
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                m_salesReceiptAdd = new XCartSalesReceipt();
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                m_salesOrderAdd = new XCartSalesOrder();
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                m_invoiceAdd = new XCartInvoice();
            }
        }

        /// <summary>
        /// The XmlRoot and XmlIgnore attributes mark this class for XmlSerializer, which needs a
        /// public parameterless constructor. This constructor leaves all three transaction objects
        /// null, so Parse depends on an instance built with the message-id constructor.
        /// </summary>
        public XCartQuickBooks() { }

        /// <summary>
        /// ExportToQuickBooks serializes the whole object as the request body. SalesReceiptAdd,
        /// SalesOrderAdd and InvoiceAdd are the only public properties without XmlIgnore, so they
        /// are all that gets written, and XmlSerializer writes no element for the ones left null.
        /// </summary>
        public Streams.XCartSalesReceipt SalesReceiptAdd
        {
            get
            {
                return m_salesReceiptAdd;
            }
            set
            {
                m_salesReceiptAdd = value;
            }
        }

        /// <summary>
        /// Created and filled only when EDIClickedItem is "Sales Order". It is serialized the same
        /// way as SalesReceiptAdd.
        /// </summary>
        public Streams.XCartSalesOrder SalesOrderAdd
        {
            get
            {
                return m_salesOrderAdd;
            }
            set
            {
                m_salesOrderAdd = value;
            }
        }

        /// <summary>
        /// Created and filled only when EDIClickedItem is "Invoice". It is serialized the same way
        /// as SalesReceiptAdd.
        /// </summary>
        public Streams.XCartInvoice InvoiceAdd
        {
            get
            {
                return m_invoiceAdd;
            }
            set
            {
                m_invoiceAdd = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this and the other settings properties out of the request body that
        /// ExportToQuickBooks builds by serializing the whole object.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ShippingItem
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
        /// Parse overwrites this with its appName argument, so a value set beforehand does not
        /// survive a Parse call.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string CompanyFileName
        {
            set
            {
                m_companyFileName = value;
            }
            get
            {
                return m_companyFileName;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public string DiscountItem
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

        [System.Xml.Serialization.XmlIgnore]
        public string ItemMapping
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
        #region public methods
        /// <summary>
        /// Makes sure a customer with this full name exists. It sends a CustomerQueryRq, and when
        /// the reply's severity is Error or Warn it sends a CustomerAddRq that carries only the
        /// name. Nothing is returned, so the caller carries on whatever happens, and only an Error
        /// reply to the add reaches the user.
        /// </summary>
        private void AddCustomer(string customerName)
        {
            XmlDocument requestXmlDoc = new XmlDocument();
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
            // Every qbXML request in this class opens with this processing instruction, and its
            // version comes from SuportedVersion. Changing that value changes the schema version
            // that all of the requests claim.
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // stopOnError makes QuickBooks stop at the first failing request in the set. This set
            // holds a single query.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement customerQueryRq = requestXmlDoc.CreateElement("CustomerQueryRq");
            qbXMLMsgsRq.AppendChild(customerQueryRq);
            XmlElement FullName = requestXmlDoc.CreateElement("FullName");
            FullName.InnerText = customerName;
            customerQueryRq.AppendChild(FullName);

            // OuterXml gives the full request text, declaration and processing instruction
            // included, which is the form ProcessRequest takes.
            string input = requestXmlDoc.OuterXml;

            string resp = string.Empty;
            try
            {
                // Whatever session the shared ticket refers to is ended first, and any error is
                // ignored because none may be open. A new session on CompanyFileName then replaces
                // the ticket for every later caller. The same end-then-begin pair comes before
                // each request in this class.
                try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                catch { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, input);
            }
            catch (Exception ex)
            {
                // A failure to connect or to process the request is only logged. resp stays empty,
                // so the finally block does nothing and no customer is added.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (resp != string.Empty)
                {
                    XmlDocument rspXmlDocforCustomer = new XmlDocument();
                    rspXmlDocforCustomer.LoadXml(resp);
                    string statusSeverity = string.Empty;
                    // With one query in the set there is one CustomerQueryRs. If there were
                    // several, the loop would keep the severity of the last one.
                    foreach (XmlNode responseNode in rspXmlDocforCustomer.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
                    {
                        statusSeverity = responseNode.Attributes["statusSeverity"].Value;
                    }
                    // RemoveAll empties the reply document once the severity has been read, since
                    // nothing else is taken from it.
                    rspXmlDocforCustomer.RemoveAll();
                    // Error and Warn both lead to an add attempt. Any other severity, such as the
                    // reply to a query that found the customer, leaves QuickBooks unchanged.
                    if (statusSeverity == "Error" || statusSeverity == "Warn")
                    {
                        XmlDocument requestXmlDocforCustomer = new XmlDocument();
                        requestXmlDocforCustomer.AppendChild(requestXmlDocforCustomer.CreateXmlDeclaration("1.0", null, null));
                        requestXmlDocforCustomer.AppendChild(requestXmlDocforCustomer.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                        XmlElement qbXMLforCustomer = requestXmlDocforCustomer.CreateElement("QBXML");
                        requestXmlDocforCustomer.AppendChild(qbXMLforCustomer);
                        XmlElement qbXMLMsgsRqforCustomer = requestXmlDocforCustomer.CreateElement("QBXMLMsgsRq");
                        qbXMLforCustomer.AppendChild(qbXMLMsgsRqforCustomer);
                        qbXMLMsgsRqforCustomer.SetAttribute("onError", "stopOnError");
                        XmlElement customerAddRq = requestXmlDocforCustomer.CreateElement("CustomerAddRq");
                        qbXMLMsgsRqforCustomer.AppendChild(customerAddRq);
                        XmlElement customerAdd = requestXmlDocforCustomer.CreateElement("CustomerAdd");
                        customerAddRq.AppendChild(customerAdd);
                        XmlElement Name = requestXmlDocforCustomer.CreateElement("Name");
                        Name.InnerText = customerName;
                        customerAdd.AppendChild(Name);
                        // The add request uses the same header and onError setting as the query
                        // and goes through its own new session.
                        string inputforCustomer = requestXmlDocforCustomer.OuterXml;

                        string respforCustomer = string.Empty;
                        try
                        {
                            try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                            catch { }
                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                            respforCustomer = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputforCustomer);
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        finally
                        {
                            // As with the query, an empty reply means the add could not be sent,
                            // and that failure has only been logged.
                            if (respforCustomer != string.Empty)
                            {
                                XmlDocument rspXmlDocCustomerAdd = new XmlDocument();
                                rspXmlDocCustomerAdd.LoadXml(respforCustomer);
                                foreach (XmlNode responseNode in rspXmlDocCustomerAdd.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                                {
                                    string addstatusSeverity = responseNode.Attributes["statusSeverity"].Value;
                                    // Only Error is shown, through a modal ErrorSummary dialog
                                    // that blocks until it is closed. Warn or Info replies to the
                                    // add pass silently.
                                    if (addstatusSeverity == "Error")
                                    {
                                        string addstatusMessage = "New Customer could not be created into QuickBooks \n ";
                                        addstatusMessage += responseNode.Attributes["statusMessage"].Value + "\n";
                                        ErrorSummary empsummary = new ErrorSummary(addstatusMessage);
                                        empsummary.ShowDialog();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the XCart file content to the instance of XCart contained in the 
        /// customer object
        /// </summary>
        /// <param name="stream"></param>
        private bool AddXCart1(string[] stream)
        {
            // Header row layout: 1 reference number, 2 to 8 ship address (Addr1, Addr2, City,
            // PostalCode, State, Country, Note), 9 payment method for sales receipts, 10
            // transaction date, 12 shipping cost, with field 11 not read. Indexes up to 12 are
            // read, so a header needs at least thirteen pipe-separated fields, and with eight or
            // fewer the format exception below is thrown.
            if (stream.Length > 7)
            {
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
                {
                    // Clearing the lines ties the item lines to this header. Any XCart2 rows read
                    // before it are dropped from the transaction.
                    m_salesReceiptAdd.SalesReceiptLineAdd.Clear();
                    if (stream[1].Trim() != string.Empty)
                    {
                        // Each field is trimmed and stripped of every apostrophe, so " A'12 "
                        // becomes "A12". A blank field leaves the property as it was, which may
                        // hold a value from an earlier header in the same file.
                        m_salesReceiptAdd.RefNumber = stream[1].Trim().Replace("'", string.Empty);
                    }
                    // With auto numbering on, the reference number from the file is discarded even
                    // when it was present.
                    if (CommonUtilities.GetInstance().IsAutoNumbering)
                    {
                        m_salesReceiptAdd.RefNumber = null;
                    }
                    if (stream[2].Trim() != string.Empty)
                    {
                        // ShipAddress[0] exists because Parse puts one empty address in the
                        // collection before any row is read. Without that step these writes would
                        // have no address to fill.
                        m_salesReceiptAdd.ShipAddress[0].Addr1 = stream[2].Trim().Replace("'", string.Empty);
                    }
                    if (stream[3].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].Addr2 = stream[3].Trim().Replace("'", string.Empty);
                    }
                    if (stream[4].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].City = stream[4].Trim().Replace("'", string.Empty);
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].PostalCode = stream[5].Trim().Replace("'", string.Empty);
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].State = stream[6].Trim().Replace("'", string.Empty);
                    }
                    if (stream[7].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].Country = stream[7].Trim().Replace("'", string.Empty);
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        m_salesReceiptAdd.ShipAddress[0].Note = stream[8].Trim().Replace("'", string.Empty);
                    }

                    if (stream[9].Trim() != string.Empty)
                    {
                        // Truncation happens before apostrophes are removed. A 40-character name
                        // keeps its first 31 characters, and becomes 30 long if one of those is an
                        // apostrophe.
                        if (stream[9].Trim().Length > 31)/*the database field will be truncated if it exceeds more than 31 char*/
                        {
                            m_salesReceiptAdd.PaymentMethodRef.FullName = stream[9].Trim().Remove(31).Replace("'",string.Empty);
                        }
                        else
                        {
                            m_salesReceiptAdd.PaymentMethodRef.FullName = stream[9].Trim().Replace("'",string.Empty);
                        }
                    }
                    else
                    {
                        // A blank payment method drops the whole reference object, not just its
                        // name, so the receipt carries no payment method.
                        m_salesReceiptAdd.PaymentMethodRef = null;
                    }

                    if (stream[10].Trim() != string.Empty)
                    {
                        string date = stream[10].Trim();
                        // Convert.ToDateTime parses the field with the current culture's date
                        // rules, and the result is written as year-month-day. Text it cannot parse
                        // throws FormatException out of Parse before any status update.
                        m_salesReceiptAdd.TxnDate = (date == string.Empty ? System.DateTime.Now.ToString("yyyy-MM-dd") : System.Convert.ToDateTime(date).ToString("yyyy-MM-dd"));
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        // The cost stays text here and is only converted in AddXCart2Shipping.
                        // Convert.ToDecimal there accepts the leading and trailing spaces that
                        // were not trimmed.
                        serviceCost = stream[12].ToString().Replace("'", string.Empty);
                    }


                }

                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
                {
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
                        // For sales orders and invoices, field 2 is both the customer name and the
                        // first ship address line. Sales receipts set no customer and make no
                        // AddCustomer call.
                        m_salesOrderAdd.CustomerRef.FullName = stream[2].Trim().Replace("'", string.Empty);
                        // AddCustomer runs during header parsing, so the customer is created or
                        // confirmed before the single request at the end of Parse refers to it.
                        AddCustomer(stream[2].Trim().Replace("'", string.Empty));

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
                        m_salesOrderAdd.ShipAddress[0].City = stream[4].Trim().Replace("'", string.Empty);
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].PostalCode = stream[5].Trim().Replace("'", string.Empty);
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].State = stream[6].Trim().Replace("'", string.Empty);
                    }
                    if (stream[7].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Country = stream[7].Trim().Replace("'", string.Empty);
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        m_salesOrderAdd.ShipAddress[0].Note = stream[8].Trim().Replace("'", string.Empty);
                    }

                    // Field 9, the payment method, is skipped for sales orders and invoices.
                    if (stream[10].Trim() != string.Empty)
                    {
                        string date = stream[10].Trim();
                        m_salesOrderAdd.TxnDate = (date == string.Empty ? System.DateTime.Now.ToString("yyyy-MM-dd") : System.Convert.ToDateTime(date).ToString("yyyy-MM-dd"));
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        serviceCost = stream[12].ToString().Replace("'", string.Empty);
                    }


                }

                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
                {
                    // The invoice branch follows the sales order branch field for field, filling
                    // the invoice's lines, customer and ship address instead.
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
                        AddCustomer(stream[2].Trim().Replace("'", string.Empty));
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
                        m_invoiceAdd.ShipAddress[0].City = stream[4].Trim().Replace("'", string.Empty);
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].PostalCode = stream[5].Trim().Replace("'", string.Empty);
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].State = stream[6].Trim().Replace("'", string.Empty);
                    }
                    if (stream[7].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Country = stream[7].Trim().Replace("'", string.Empty);
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        m_invoiceAdd.ShipAddress[0].Note = stream[8].Trim().Replace("'", string.Empty);
                    }



                    if (stream[10].Trim() != string.Empty)
                    {
                        string date = stream[10].Trim();
                        m_invoiceAdd.TxnDate = (date == string.Empty ? System.DateTime.Now.ToString("yyyy-MM-dd") : System.Convert.ToDateTime(date).ToString("yyyy-MM-dd"));
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        serviceCost = stream[12].ToString().Replace("'", string.Empty);
                    }

                }
                // Returns true whenever it returns, and bad input surfaces as exceptions instead.
                return true;
            }
            else
            {
                throw new Exception("Attachment is not in correct format.");
            }
        }
        /// <summary>
        /// Makes sure the item named in field 5 exists, one level at a time. A name with colons is
        /// split into a parent chain, and each level is queried by its path. A level that comes
        /// back as Error or Warn is added as the type given in the default settings, with field 4
        /// as its price. Exceptions inside are logged and not rethrown, so AddXCart2 goes on to
        /// reference the item whether or not it was created.
        /// </summary>
        private void CreateItem(string[] stream)
        {
            try
            {
                /*get the default settings from database for creating new item in QB*/
                DefaultAccountSettings objitemAcc = new DefaultAccountSettings();
                // Settings are loaded on every call, which is once per item row. Type chooses the
                // add request, and TaxCode, IncomeAccount, COGSAccount and AssetAccount fill its
                // references.
                objitemAcc = objitemAcc.GetDefaultAccountSettings();
                string itemName = stream[5].Trim();
                // Without a colon, only slot 0 of this 15-slot array is filled and the loop skips
                // the null slots. With a colon, the split result replaces the array, so
                // "Parts:Bolts" gives two levels.
                string[] newItem = new string[15];
                if (itemName.Contains(":"))
                {
                    newItem = itemName.Split(':');
                }
                else
                {
                    newItem[0] = stream[5].Trim();
                }
                for (int i = 0; i < newItem.Length; i++)
                {
                    // Empty segments, such as the middle one in "Parts::Bolts", are skipped. The
                    // path joined for a later level still includes them, so level 2 there is
                    // queried as "Parts::Bolts".
                    if (newItem[i] != null && newItem[i] != string.Empty)
                    {
                        XmlDocument requestXmlDocforItem = new XmlDocument();
                        requestXmlDocforItem.AppendChild(requestXmlDocforItem.CreateXmlDeclaration("1.0", null, null));
                        requestXmlDocforItem.AppendChild(requestXmlDocforItem.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                        XmlElement qbXMLforItem = requestXmlDocforItem.CreateElement("QBXML");
                        requestXmlDocforItem.AppendChild(qbXMLforItem);
                        XmlElement qbXMLMsgsRqforItem = requestXmlDocforItem.CreateElement("QBXMLMsgsRq");
                        qbXMLforItem.AppendChild(qbXMLMsgsRqforItem);
                        qbXMLMsgsRqforItem.SetAttribute("onError", "stopOnError");
                        XmlElement itemQueryRq = requestXmlDocforItem.CreateElement("ItemQueryRq");
                        qbXMLMsgsRqforItem.AppendChild(itemQueryRq);
                        itemQueryRq.SetAttribute("requestID", "1");
                        XmlElement FullName = requestXmlDocforItem.CreateElement("FullName");
                        // Each level is looked up by its full path, so "Bolts" under "Parts" is
                        // looked up as "Parts:Bolts".
                        FullName.InnerText = string.Join(":", newItem, 0, i + 1);
                        itemQueryRq.AppendChild(FullName);
                        string inputforItem = requestXmlDocforItem.OuterXml;

                        string respforItem = string.Empty;
                        try
                        {
                            try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                            catch { }
                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                            // Each level costs its own session and query, plus one more session
                            // when an add is needed, so a three-level name can open up to six
                            // sessions.
                            respforItem = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputforItem);
                        }
                        catch (Exception ex)
                        {
                            // An exception leaves respforItem empty, so this level is neither
                            // checked nor added and the loop moves on to the next level.
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        finally
                        {
                            if (respforItem != string.Empty)
                            {
                                XmlDocument rspXmlDocforItem = new XmlDocument();
                                rspXmlDocforItem.LoadXml(respforItem);
                                string statusSeverity = string.Empty;
                                foreach (XmlNode responseNode in rspXmlDocforItem.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                {
                                    statusSeverity = responseNode.Attributes["statusSeverity"].Value;
                                }
                                rspXmlDocforItem.RemoveAll();
                                // Error or Warn from the query leads to an add, and any other
                                // severity leaves this level alone. The three Type checks below
                                // are separate ifs on one string, so at most one runs, and a Type
                                // matching none of them adds nothing.
                                if (statusSeverity == "Error" || statusSeverity == "Warn")
                                {
                                    if (objitemAcc.Type == "NonInventoryPart")
                                    {
                                        XmlDocument requestXmlDocforItemAdd = new XmlDocument();
                                        requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateXmlDeclaration("1.0", null, null));
                                        requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXMLforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXML");
                                        requestXmlDocforItemAdd.AppendChild(qbXMLforItemAdd);
                                        XmlElement qbXMLMsgsRqforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXMLMsgsRq");
                                        qbXMLforItemAdd.AppendChild(qbXMLMsgsRqforItemAdd);
                                        qbXMLMsgsRqforItemAdd.SetAttribute("onError", "stopOnError");
                                        XmlElement itemAddRqforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemNonInventoryAddRq");
                                        qbXMLMsgsRqforItemAdd.AppendChild(itemAddRqforItemAdd);
                                        itemAddRqforItemAdd.SetAttribute("requestID", "1");
                                        XmlElement ItemAddforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemNonInventoryAdd");
                                        itemAddRqforItemAdd.AppendChild(ItemAddforItemAdd);
                                        XmlElement FullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("Name");
                                        // Name holds only this level's segment, untrimmed, and the
                                        // path above it goes into ParentRef.
                                        FullNameforItemAdd.InnerText = newItem[i];
                                        ItemAddforItemAdd.AppendChild(FullNameforItemAdd);
                                        #region parent node

                                        // Only the second and third levels get a ParentRef: level
                                        // 1 names level 0, and level 2 names "level0:level1". For
                                        // "A:B:C:D", the segment D is added with no parent.
                                        if (i > 0 && i <= 2)
                                        {
                                            if (newItem[i] != null && newItem[i] != string.Empty)
                                            {
                                                XmlElement parentRef = requestXmlDocforItemAdd.CreateElement("ParentRef");
                                                ItemAddforItemAdd.AppendChild(parentRef);
                                                if (i == 2)
                                                {
                                                    XmlElement parentRefName = requestXmlDocforItemAdd.CreateElement("FullName");
                                                    parentRefName.InnerText = newItem[i - 2] + ":" + newItem[i - 1];
                                                    parentRef.AppendChild(parentRefName);
                                                }
                                                else if (i == 1)
                                                {
                                                    XmlElement parentRefName = requestXmlDocforItemAdd.CreateElement("FullName");
                                                    parentRefName.InnerText = newItem[i - 1];
                                                    parentRef.AppendChild(parentRefName);
                                                }
                                            }
                                        }
                                        #endregion
                                        // The default tax code is sent only when it is one to
                                        // three characters long. A longer or empty code leaves
                                        // SalesTaxCodeRef out of the request.
                                        if (objitemAcc.TaxCode != string.Empty && objitemAcc.TaxCode.Length < 4)
                                        {
                                            XmlElement taxCodeRefforItemAdd = requestXmlDocforItemAdd.CreateElement("SalesTaxCodeRef");
                                            ItemAddforItemAdd.AppendChild(taxCodeRefforItemAdd);
                                            XmlElement taxCodeFullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("FullName");
                                            taxCodeFullNameforItemAdd.InnerText = objitemAcc.TaxCode;
                                            taxCodeRefforItemAdd.AppendChild(taxCodeFullNameforItemAdd);
                                        }
                                        // SalesOrPurchase is built first but attached only if it
                                        // gets a price or an account, so no empty element is sent.
                                        // The appends fix the element order in the request: Name,
                                        // ParentRef, SalesTaxCodeRef, then SalesOrPurchase.
                                        XmlElement SalesOrPurchase = requestXmlDocforItemAdd.CreateElement("SalesOrPurchase");
                                        bool isSalesOrPurchaseExists = false;
                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            XmlElement price = requestXmlDocforItemAdd.CreateElement("Price");
                                            // The price is the row's raw field 4 text, even in the
                                            // countries where AddXCart2 turns that value into a
                                            // net rate for the line itself.
                                            price.InnerText = stream[4].Trim();
                                            SalesOrPurchase.AppendChild(price);
                                            isSalesOrPurchaseExists = true;
                                        }
                                        if (objitemAcc.IncomeAccount != string.Empty)
                                        {
                                            XmlElement accountRefforItemAdd = requestXmlDocforItemAdd.CreateElement("AccountRef");
                                            SalesOrPurchase.AppendChild(accountRefforItemAdd);
                                            XmlElement accountFullName = requestXmlDocforItemAdd.CreateElement("FullName");
                                            accountFullName.InnerText = objitemAcc.IncomeAccount;
                                            accountRefforItemAdd.AppendChild(accountFullName);
                                            isSalesOrPurchaseExists = true;
                                        }
                                        if (isSalesOrPurchaseExists)
                                        {
                                            ItemAddforItemAdd.AppendChild(SalesOrPurchase);
                                        }
                                        string inputforItemAdd = requestXmlDocforItemAdd.OuterXml;

                                        string respforItemAdd = string.Empty;
                                        try
                                        {
                                            try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                                            catch { }
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                            // The reply to the add is not read, and only
                                            // exceptions are logged. An add that QuickBooks
                                            // rejects therefore goes unreported by this method.
                                            respforItemAdd = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputforItemAdd);
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }
                                    /*************************************************************************************************************************/
                                    /*************************************************************************************************************************/
                                    if (objitemAcc.Type == "Service")
                                    {
                                        // The service request matches the non-inventory one except
                                        // for the ItemServiceAddRq and ItemServiceAdd element
                                        // names. It uses the same parent, tax code, price and
                                        // account rules.
                                        XmlDocument requestXmlDocforItemAdd = new XmlDocument();
                                        requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateXmlDeclaration("1.0", null, null));
                                        requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXMLforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXML");
                                        requestXmlDocforItemAdd.AppendChild(qbXMLforItemAdd);
                                        XmlElement qbXMLMsgsRqforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXMLMsgsRq");
                                        qbXMLforItemAdd.AppendChild(qbXMLMsgsRqforItemAdd);
                                        qbXMLMsgsRqforItemAdd.SetAttribute("onError", "stopOnError");
                                        XmlElement itemAddRqforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemServiceAddRq");
                                        qbXMLMsgsRqforItemAdd.AppendChild(itemAddRqforItemAdd);
                                        itemAddRqforItemAdd.SetAttribute("requestID", "1");
                                        XmlElement ItemAddforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemServiceAdd");
                                        itemAddRqforItemAdd.AppendChild(ItemAddforItemAdd);
                                        XmlElement FullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("Name");
                                        FullNameforItemAdd.InnerText = newItem[i];
                                        ItemAddforItemAdd.AppendChild(FullNameforItemAdd);
                                        #region parent node

                                        if (i > 0 && i <= 2)
                                        {
                                            if (newItem[i] != null && newItem[i] != string.Empty)
                                            {
                                                XmlElement parentRef = requestXmlDocforItemAdd.CreateElement("ParentRef");
                                                ItemAddforItemAdd.AppendChild(parentRef);
                                                if (i == 2)
                                                {
                                                    XmlElement parentRefName = requestXmlDocforItemAdd.CreateElement("FullName");
                                                    parentRefName.InnerText = newItem[i - 2] + ":" + newItem[i - 1];
                                                    parentRef.AppendChild(parentRefName);
                                                }
                                                else if (i == 1)
                                                {
                                                    XmlElement parentRefName = requestXmlDocforItemAdd.CreateElement("FullName");
                                                    parentRefName.InnerText = newItem[i - 1];
                                                    parentRef.AppendChild(parentRefName);
                                                }
                                            }
                                        }

                                        #endregion
                                        if (objitemAcc.TaxCode != string.Empty && objitemAcc.TaxCode.Length < 4)
                                        {
                                            XmlElement taxCodeRefforItemAdd = requestXmlDocforItemAdd.CreateElement("SalesTaxCodeRef");
                                            ItemAddforItemAdd.AppendChild(taxCodeRefforItemAdd);
                                            XmlElement taxCodeFullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("FullName");
                                            taxCodeFullNameforItemAdd.InnerText = objitemAcc.TaxCode;
                                            taxCodeRefforItemAdd.AppendChild(taxCodeFullNameforItemAdd);
                                        }
                                        XmlElement SalesOrPurchase = requestXmlDocforItemAdd.CreateElement("SalesOrPurchase");
                                        bool isSalesOrPurchaseExists = false;
                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            XmlElement price = requestXmlDocforItemAdd.CreateElement("Price");
                                            price.InnerText = stream[4].Trim();
                                            SalesOrPurchase.AppendChild(price);
                                            isSalesOrPurchaseExists = true;
                                        }
                                        if (objitemAcc.IncomeAccount != string.Empty)
                                        {
                                            XmlElement accountRefforItemAdd = requestXmlDocforItemAdd.CreateElement("AccountRef");
                                            SalesOrPurchase.AppendChild(accountRefforItemAdd);
                                            XmlElement accountFullName = requestXmlDocforItemAdd.CreateElement("FullName");
                                            accountFullName.InnerText = objitemAcc.IncomeAccount;
                                            accountRefforItemAdd.AppendChild(accountFullName);
                                            isSalesOrPurchaseExists = true;
                                        }
                                        if (isSalesOrPurchaseExists)
                                        {
                                            ItemAddforItemAdd.AppendChild(SalesOrPurchase);
                                        }
                                        string inputforItemAdd = requestXmlDocforItemAdd.OuterXml;

                                        string respforItemAdd = string.Empty;
                                        try
                                        {
                                            try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                                            catch { }
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                            respforItemAdd = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputforItemAdd);
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }
                                    /*************************************************************************************************************************/
                                    /*************************************************************************************************************************/
                                    if (objitemAcc.Type == "InventoryPart")
                                    {
                                        // The inventory part request uses the same header, name
                                        // and ParentRef handling as the two requests above.
                                        XmlDocument requestXmlDocforItemAdd = new XmlDocument();
                                        requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateXmlDeclaration("1.0", null, null));
                                        requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement qbXMLforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXML");
                                        requestXmlDocforItemAdd.AppendChild(qbXMLforItemAdd);
                                        XmlElement qbXMLMsgsRqforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXMLMsgsRq");
                                        qbXMLforItemAdd.AppendChild(qbXMLMsgsRqforItemAdd);
                                        qbXMLMsgsRqforItemAdd.SetAttribute("onError", "stopOnError");
                                        XmlElement itemAddRqforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemInventoryAddRq");
                                        qbXMLMsgsRqforItemAdd.AppendChild(itemAddRqforItemAdd);
                                        itemAddRqforItemAdd.SetAttribute("requestID", "1");
                                        XmlElement ItemAddforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemInventoryAdd");
                                        itemAddRqforItemAdd.AppendChild(ItemAddforItemAdd);
                                        XmlElement FullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("Name");
                                        FullNameforItemAdd.InnerText = newItem[i];
                                        ItemAddforItemAdd.AppendChild(FullNameforItemAdd);
                                        #region parent node

                                        if (i > 0 && i <= 2)
                                        {
                                            if (newItem[i] != null && newItem[i] != string.Empty)
                                            {
                                                XmlElement parentRef = requestXmlDocforItemAdd.CreateElement("ParentRef");
                                                ItemAddforItemAdd.AppendChild(parentRef);
                                                if (i == 2)
                                                {
                                                    XmlElement parentRefName = requestXmlDocforItemAdd.CreateElement("FullName");
                                                    parentRefName.InnerText = newItem[i - 2] + ":" + newItem[i - 1];
                                                    parentRef.AppendChild(parentRefName);
                                                }
                                                else if (i == 1)
                                                {
                                                    XmlElement parentRefName = requestXmlDocforItemAdd.CreateElement("FullName");
                                                    parentRefName.InnerText = newItem[i - 1];
                                                    parentRef.AppendChild(parentRefName);
                                                }
                                            }
                                        }

                                        #endregion
                                        if (objitemAcc.TaxCode != string.Empty && objitemAcc.TaxCode.Length < 4)
                                        {
                                            XmlElement taxCodeRefforItemAdd = requestXmlDocforItemAdd.CreateElement("SalesTaxCodeRef");
                                            ItemAddforItemAdd.AppendChild(taxCodeRefforItemAdd);
                                            XmlElement taxCodeFullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("FullName");
                                            taxCodeFullNameforItemAdd.InnerText = objitemAcc.TaxCode;
                                            taxCodeRefforItemAdd.AppendChild(taxCodeFullNameforItemAdd);
                                        }
                                        // Inventory parts take price and accounts as direct
                                        // children instead of inside SalesOrPurchase: SalesPrice,
                                        // IncomeAccountRef, COGSAccountRef and AssetAccountRef.
                                        // Each one is added only when its value is non-empty.
                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            XmlElement salesPrice = requestXmlDocforItemAdd.CreateElement("SalesPrice");
                                            salesPrice.InnerText = stream[4].Trim();
                                            ItemAddforItemAdd.AppendChild(salesPrice);
                                        }
                                        if (objitemAcc.IncomeAccount != string.Empty)
                                        {
                                            XmlElement incomeAccountRef = requestXmlDocforItemAdd.CreateElement("IncomeAccountRef");
                                            ItemAddforItemAdd.AppendChild(incomeAccountRef);
                                            XmlElement accountFullName = requestXmlDocforItemAdd.CreateElement("FullName");
                                            accountFullName.InnerText = objitemAcc.IncomeAccount;
                                            incomeAccountRef.AppendChild(accountFullName);
                                        }
                                        if (objitemAcc.COGSAccount != string.Empty)
                                        {
                                            XmlElement cogsAccountRef = requestXmlDocforItemAdd.CreateElement("COGSAccountRef");
                                            ItemAddforItemAdd.AppendChild(cogsAccountRef);
                                            XmlElement cogsAccountName = requestXmlDocforItemAdd.CreateElement("FullName");
                                            cogsAccountName.InnerText = objitemAcc.COGSAccount;
                                            cogsAccountRef.AppendChild(cogsAccountName);
                                        }
                                        if (objitemAcc.AssetAccount != string.Empty)
                                        {
                                            XmlElement assetAccountRef = requestXmlDocforItemAdd.CreateElement("AssetAccountRef");
                                            ItemAddforItemAdd.AppendChild(assetAccountRef);
                                            XmlElement assetAccountName = requestXmlDocforItemAdd.CreateElement("FullName");
                                            assetAccountName.InnerText = objitemAcc.AssetAccount;
                                            assetAccountRef.AppendChild(assetAccountName);
                                        }
                                        string inputforItemAdd = requestXmlDocforItemAdd.OuterXml;

                                        string respforItemAdd = string.Empty;
                                        try
                                        {
                                            try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                                            catch { }
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                            respforItemAdd = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputforItemAdd);
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch is reached by failures outside the per-request try blocks, such as
                // loading the settings or parsing a reply that is not XML. The remaining levels
                // are then skipped.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Single-level form of CreateItem for a row laid out differently: the name is field 2, the
        /// price is field 3, the name is not split on colons, and no ParentRef is sent. The query,
        /// the Error-or-Warn test, the three Type branches and the logging behave as in CreateItem.
        /// </summary>
        private void CreateNewItem(string[] stream)
        {
            try
            {
                /*get the default settings from database for creating new item in QB*/
                DefaultAccountSettings objitemAcc = new DefaultAccountSettings();
                objitemAcc = objitemAcc.GetDefaultAccountSettings();
                // The name is trimmed here, but not truncated or stripped of apostrophes.
                string itemName = stream[2].Trim();

                XmlDocument requestXmlDocforItem = new XmlDocument();
                requestXmlDocforItem.AppendChild(requestXmlDocforItem.CreateXmlDeclaration("1.0", null, null));
                requestXmlDocforItem.AppendChild(requestXmlDocforItem.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                XmlElement qbXMLforItem = requestXmlDocforItem.CreateElement("QBXML");
                requestXmlDocforItem.AppendChild(qbXMLforItem);
                XmlElement qbXMLMsgsRqforItem = requestXmlDocforItem.CreateElement("QBXMLMsgsRq");
                qbXMLforItem.AppendChild(qbXMLMsgsRqforItem);
                qbXMLMsgsRqforItem.SetAttribute("onError", "stopOnError");
                XmlElement itemQueryRq = requestXmlDocforItem.CreateElement("ItemQueryRq");
                qbXMLMsgsRqforItem.AppendChild(itemQueryRq);
                itemQueryRq.SetAttribute("requestID", "1");
                XmlElement FullName = requestXmlDocforItem.CreateElement("FullName");
                FullName.InnerText = itemName;
                itemQueryRq.AppendChild(FullName);
                string inputforItem = requestXmlDocforItem.OuterXml;

                string respforItem = string.Empty;
                try
                {
                    try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                    catch { }
                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                    respforItem = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputforItem);
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                }
                finally
                {
                    // An empty reply means the query failed and was logged, so nothing is added.
                    if (respforItem != string.Empty)
                    {
                        XmlDocument rspXmlDocforItem = new XmlDocument();
                        rspXmlDocforItem.LoadXml(respforItem);
                        string statusSeverity = string.Empty;
                        foreach (XmlNode responseNode in rspXmlDocforItem.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                        {
                            statusSeverity = responseNode.Attributes["statusSeverity"].Value;
                        }
                        rspXmlDocforItem.RemoveAll();
                        if (statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            if (objitemAcc.Type == "NonInventoryPart")
                            {
                                XmlDocument requestXmlDocforItemAdd = new XmlDocument();
                                requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateXmlDeclaration("1.0", null, null));
                                requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXMLforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXML");
                                requestXmlDocforItemAdd.AppendChild(qbXMLforItemAdd);
                                XmlElement qbXMLMsgsRqforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXMLMsgsRq");
                                qbXMLforItemAdd.AppendChild(qbXMLMsgsRqforItemAdd);
                                qbXMLMsgsRqforItemAdd.SetAttribute("onError", "stopOnError");
                                XmlElement itemAddRqforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemNonInventoryAddRq");
                                qbXMLMsgsRqforItemAdd.AppendChild(itemAddRqforItemAdd);
                                itemAddRqforItemAdd.SetAttribute("requestID", "1");
                                XmlElement ItemAddforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemNonInventoryAdd");
                                itemAddRqforItemAdd.AppendChild(ItemAddforItemAdd);
                                XmlElement FullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("Name");
                                FullNameforItemAdd.InnerText = itemName;
                                ItemAddforItemAdd.AppendChild(FullNameforItemAdd);
                                // The same one-to-three-character rule for the default tax code
                                // applies here as in CreateItem.
                                if (objitemAcc.TaxCode != string.Empty && objitemAcc.TaxCode.Length < 4)
                                {
                                    XmlElement taxCodeRefforItemAdd = requestXmlDocforItemAdd.CreateElement("SalesTaxCodeRef");
                                    ItemAddforItemAdd.AppendChild(taxCodeRefforItemAdd);
                                    XmlElement taxCodeFullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("FullName");
                                    taxCodeFullNameforItemAdd.InnerText = objitemAcc.TaxCode;
                                    taxCodeRefforItemAdd.AppendChild(taxCodeFullNameforItemAdd);
                                }
                                XmlElement SalesOrPurchase = requestXmlDocforItemAdd.CreateElement("SalesOrPurchase");
                                bool isSalesOrPurchaseExists = false;
                                // In this row layout the price comes from field 3, and its text is
                                // sent without conversion.
                                if (stream[3].Trim() != string.Empty)
                                {
                                    XmlElement price = requestXmlDocforItemAdd.CreateElement("Price");
                                    price.InnerText = stream[3].Trim();
                                    SalesOrPurchase.AppendChild(price);
                                    isSalesOrPurchaseExists = true;
                                }
                                if (objitemAcc.IncomeAccount != string.Empty)
                                {
                                    XmlElement accountRefforItemAdd = requestXmlDocforItemAdd.CreateElement("AccountRef");
                                    SalesOrPurchase.AppendChild(accountRefforItemAdd);
                                    XmlElement accountFullName = requestXmlDocforItemAdd.CreateElement("FullName");
                                    accountFullName.InnerText = objitemAcc.IncomeAccount;
                                    accountRefforItemAdd.AppendChild(accountFullName);
                                    isSalesOrPurchaseExists = true;
                                }
                                if (isSalesOrPurchaseExists)
                                {
                                    ItemAddforItemAdd.AppendChild(SalesOrPurchase);
                                }
                                string inputforItemAdd = requestXmlDocforItemAdd.OuterXml;

                                string respforItemAdd = string.Empty;
                                try
                                {
                                    try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                                    catch { }
                                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                    respforItemAdd = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputforItemAdd);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                            }
                            /*************************************************************************************************************************/
                            /*************************************************************************************************************************/
                            if (objitemAcc.Type == "Service")
                            {
                                XmlDocument requestXmlDocforItemAdd = new XmlDocument();
                                requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateXmlDeclaration("1.0", null, null));
                                requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXMLforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXML");
                                requestXmlDocforItemAdd.AppendChild(qbXMLforItemAdd);
                                XmlElement qbXMLMsgsRqforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXMLMsgsRq");
                                qbXMLforItemAdd.AppendChild(qbXMLMsgsRqforItemAdd);
                                qbXMLMsgsRqforItemAdd.SetAttribute("onError", "stopOnError");
                                XmlElement itemAddRqforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemServiceAddRq");
                                qbXMLMsgsRqforItemAdd.AppendChild(itemAddRqforItemAdd);
                                itemAddRqforItemAdd.SetAttribute("requestID", "1");
                                XmlElement ItemAddforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemServiceAdd");
                                itemAddRqforItemAdd.AppendChild(ItemAddforItemAdd);
                                XmlElement FullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("Name");
                                FullNameforItemAdd.InnerText = itemName;
                                ItemAddforItemAdd.AppendChild(FullNameforItemAdd);
                                if (objitemAcc.TaxCode != string.Empty && objitemAcc.TaxCode.Length < 4)
                                {
                                    XmlElement taxCodeRefforItemAdd = requestXmlDocforItemAdd.CreateElement("SalesTaxCodeRef");
                                    ItemAddforItemAdd.AppendChild(taxCodeRefforItemAdd);
                                    XmlElement taxCodeFullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("FullName");
                                    taxCodeFullNameforItemAdd.InnerText = objitemAcc.TaxCode;
                                    taxCodeRefforItemAdd.AppendChild(taxCodeFullNameforItemAdd);
                                }
                                XmlElement SalesOrPurchase = requestXmlDocforItemAdd.CreateElement("SalesOrPurchase");
                                bool isSalesOrPurchaseExists = false;
                                if (stream[3].Trim() != string.Empty)
                                {
                                    XmlElement price = requestXmlDocforItemAdd.CreateElement("Price");
                                    price.InnerText = stream[3].Trim();
                                    SalesOrPurchase.AppendChild(price);
                                    isSalesOrPurchaseExists = true;
                                }
                                if (objitemAcc.IncomeAccount != string.Empty)
                                {
                                    XmlElement accountRefforItemAdd = requestXmlDocforItemAdd.CreateElement("AccountRef");
                                    SalesOrPurchase.AppendChild(accountRefforItemAdd);
                                    XmlElement accountFullName = requestXmlDocforItemAdd.CreateElement("FullName");
                                    accountFullName.InnerText = objitemAcc.IncomeAccount;
                                    accountRefforItemAdd.AppendChild(accountFullName);
                                    isSalesOrPurchaseExists = true;
                                }
                                if (isSalesOrPurchaseExists)
                                {
                                    ItemAddforItemAdd.AppendChild(SalesOrPurchase);
                                }
                                string inputforItemAdd = requestXmlDocforItemAdd.OuterXml;

                                string respforItemAdd = string.Empty;
                                try
                                {
                                    try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                                    catch { }
                                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                    respforItemAdd = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputforItemAdd);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                            }
                            /*************************************************************************************************************************/
                            /*************************************************************************************************************************/
                            if (objitemAcc.Type == "InventoryPart")
                            {
                                XmlDocument requestXmlDocforItemAdd = new XmlDocument();
                                requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateXmlDeclaration("1.0", null, null));
                                requestXmlDocforItemAdd.AppendChild(requestXmlDocforItemAdd.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement qbXMLforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXML");
                                requestXmlDocforItemAdd.AppendChild(qbXMLforItemAdd);
                                XmlElement qbXMLMsgsRqforItemAdd = requestXmlDocforItemAdd.CreateElement("QBXMLMsgsRq");
                                qbXMLforItemAdd.AppendChild(qbXMLMsgsRqforItemAdd);
                                qbXMLMsgsRqforItemAdd.SetAttribute("onError", "stopOnError");
                                XmlElement itemAddRqforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemInventoryAddRq");
                                qbXMLMsgsRqforItemAdd.AppendChild(itemAddRqforItemAdd);
                                itemAddRqforItemAdd.SetAttribute("requestID", "1");
                                XmlElement ItemAddforItemAdd = requestXmlDocforItemAdd.CreateElement("ItemInventoryAdd");
                                itemAddRqforItemAdd.AppendChild(ItemAddforItemAdd);
                                XmlElement FullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("Name");
                                FullNameforItemAdd.InnerText = itemName;
                                ItemAddforItemAdd.AppendChild(FullNameforItemAdd);
                                if (objitemAcc.TaxCode != string.Empty && objitemAcc.TaxCode.Length < 4)
                                {
                                    XmlElement taxCodeRefforItemAdd = requestXmlDocforItemAdd.CreateElement("SalesTaxCodeRef");
                                    ItemAddforItemAdd.AppendChild(taxCodeRefforItemAdd);
                                    XmlElement taxCodeFullNameforItemAdd = requestXmlDocforItemAdd.CreateElement("FullName");
                                    taxCodeFullNameforItemAdd.InnerText = objitemAcc.TaxCode;
                                    taxCodeRefforItemAdd.AppendChild(taxCodeFullNameforItemAdd);
                                }
                                if (stream[3].Trim() != string.Empty)
                                {
                                    XmlElement salesPrice = requestXmlDocforItemAdd.CreateElement("SalesPrice");
                                    salesPrice.InnerText = stream[3].Trim();
                                    ItemAddforItemAdd.AppendChild(salesPrice);
                                }
                                if (objitemAcc.IncomeAccount != string.Empty)
                                {
                                    XmlElement incomeAccountRef = requestXmlDocforItemAdd.CreateElement("IncomeAccountRef");
                                    ItemAddforItemAdd.AppendChild(incomeAccountRef);
                                    XmlElement accountFullName = requestXmlDocforItemAdd.CreateElement("FullName");
                                    accountFullName.InnerText = objitemAcc.IncomeAccount;
                                    incomeAccountRef.AppendChild(accountFullName);
                                }
                                if (objitemAcc.COGSAccount != string.Empty)
                                {
                                    XmlElement cogsAccountRef = requestXmlDocforItemAdd.CreateElement("COGSAccountRef");
                                    ItemAddforItemAdd.AppendChild(cogsAccountRef);
                                    XmlElement cogsAccountName = requestXmlDocforItemAdd.CreateElement("FullName");
                                    cogsAccountName.InnerText = objitemAcc.COGSAccount;
                                    cogsAccountRef.AppendChild(cogsAccountName);
                                }
                                if (objitemAcc.AssetAccount != string.Empty)
                                {
                                    XmlElement assetAccountRef = requestXmlDocforItemAdd.CreateElement("AssetAccountRef");
                                    ItemAddforItemAdd.AppendChild(assetAccountRef);
                                    XmlElement assetAccountName = requestXmlDocforItemAdd.CreateElement("FullName");
                                    assetAccountName.InnerText = objitemAcc.AssetAccount;
                                    assetAccountRef.AppendChild(assetAccountName);
                                }
                                string inputforItemAdd = requestXmlDocforItemAdd.OuterXml;

                                string respforItemAdd = string.Empty;
                                try
                                {
                                    try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                                    catch { }
                                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, QBFileMode.qbFileOpenDoNotCare);
                                    respforItemAdd = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputforItemAdd);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception, such as a reply LoadXml cannot parse or a reply without a
                // statusSeverity attribute, is logged and ends the method.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds the XCart file content to the instance of XCart contained in the 
        /// customer object
        /// </summary>
        /// <param name="stream"></param>
        private bool AddXCart2(string[] stream)
        {
            
            // Item row layout: 4 unit price, 5 item name, 6 description. Indexes up to 6 are read
            // with no length check, so a shorter row throws IndexOutOfRangeException out of Parse.
            // Default settings are loaded again for every row.
            DefaultAccountSettings newObj = new DefaultAccountSettings();
            DefaultAccountSettings objDefaultAcc = newObj.GetDefaultAccountSettings();
            string rate = string.Empty;
            string taxRef = string.Empty;
            // A tax rate is looked up only when the settings turn gross-to-net on ("1") and name a
            // tax code. The first lookup gets the tax item's full name for that code and the
            // second gets its rate. Both use CommonUtilities' CompanyFile, not the CompanyFileName
            // that Parse was given, and an empty rate leaves prices as they are.
            if (objDefaultAcc.GrossToNet == "1" && objDefaultAcc.TaxCode != string.Empty)
            {
                taxRef = QBCommonUtilities.GetItemSaleTaxFullName(CommonUtilities.GetInstance().CompanyFile, objDefaultAcc.TaxCode);
                rate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(CommonUtilities.GetInstance().CompanyFile, taxRef);
            }
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                SalesReceiptLineAdd salesReceiptLineAdd = new SalesReceiptLineAdd();
                if (stream[5].Trim() != string.Empty)
                {
                    // stream[5] is overwritten in place with the trimmed, 31-character name, so
                    // CreateItem, which reads stream[5] itself, works on the same shortened name.
                    // A 40-character name keeps its first 31 characters.
                    if (stream[5].Trim().Length > 31)/*the database field will be truncated if it exceeds more than 31 char*/
                    {
                        stream[5] = stream[5].Trim().Remove(31, stream[5].Trim().Length - 31);
                    }
                    // The item is created or confirmed before the line refers to it. The line
                    // reaches QuickBooks only in the single request at the end of Parse, which
                    // names the item by this text.
                    CreateItem(stream);
                    try
                    {
                        if (stream[5].Trim().Contains(": "))
                        {
                            // Removes the space after the first colon that has one. For "Parts:
                            // Bolts" this gives "Parts:Bolts". It runs after CreateItem, which saw
                            // the unedited name, so names that differ only here can refer to items
                            // other than the ones created.
                            stream[5] = stream[5].Remove(stream[5].IndexOf(": ") + 1, 1);
                        }
                    }
                    catch { }
                    // Apostrophes are stripped only here. CreateItem was given the name with them
                    // still in place.
                    salesReceiptLineAdd.ItemRef = new QuickBookEntities.ItemRef(stream[5].Trim().Replace("'",string.Empty));
                }
                else
                {
                    // A row without an item name still adds a line, just with no item reference.
                    salesReceiptLineAdd.ItemRef = null;

                }
                if (stream[6].Trim() != string.Empty)
                {
                    salesReceiptLineAdd.Desc = stream[6].Trim().Replace("'",string.Empty);
                }
                if (stream[4].Trim() != string.Empty)
                {
                    #region AU, UK, CA support
                    // When a rate was found and CountryVersion is AU, UK or CA, field 4 is taken
                    // as tax-inclusive and reduced to a net rate of price / (1 + tax / 100),
                    // rounded to 5 places. For price 110 and tax 10 that is 110 / 1.1 = 100.
                    // Otherwise, or with no rate, the field text is used unchanged, and unparsable
                    // text throws FormatException uncaught.
                    if (rate != string.Empty)
                    {
                        decimal output = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal itemrate = Convert.ToDecimal(stream[4].Trim());
                            decimal taxRate = Convert.ToDecimal(rate);
                            output = itemrate / ((taxRate / 100) + 1);
                            salesReceiptLineAdd.Rate = Math.Round(output, 5).ToString();
                        }
                        else
                        {
                            salesReceiptLineAdd.Rate =  stream[4].Trim();
                        }
                    }
                    else
                    {
                        salesReceiptLineAdd.Rate =  stream[4].Trim();
                    }
                    #endregion
                }
                // Lines are appended in file order, so the transaction lists items in the order of
                // their XCart2 rows.
                m_salesReceiptAdd.SalesReceiptLineAdd.Add(salesReceiptLineAdd);
            }

            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                // The sales order branch repeats the sales receipt steps, building a
                // SalesOrderLineAdd for the sales order's line list.
                SalesOrderLineAdd salesOrderLineAdd = new SalesOrderLineAdd();
                if (stream[5].Trim() != string.Empty)
                {
                    if (stream[5].Trim().Length > 31)/*the database field will be truncated if it exceeds more than 31 char*/
                    {
                        stream[5] = stream[5].Trim().Remove(31, stream[5].Trim().Length - 31);
                    }
                    CreateItem(stream);
                    try
                    {
                        if (stream[5].Trim().Contains(": "))
                        {
                            stream[5] = stream[5].Remove(stream[5].IndexOf(": ") + 1, 1);
                        }
                    }
                    catch { }
                    salesOrderLineAdd.ItemRef = new QuickBookEntities.ItemRef(stream[5].Trim().Replace("'",string.Empty));
                }
                else
                {
                    salesOrderLineAdd.ItemRef = null;
                }
                if (stream[6].Trim() != string.Empty)
                {
                    salesOrderLineAdd.Desc = stream[6].Trim().Replace("'",string.Empty);
                }
                if (stream[4].Trim() != string.Empty)
                {
                    #region AU, UK, CA support
                    if (rate != string.Empty)
                    {
                        decimal output = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal itemrate = Convert.ToDecimal(stream[4].Trim());
                            decimal taxRate = Convert.ToDecimal(rate);
                            output = itemrate / ((taxRate / 100) + 1);
                            salesOrderLineAdd.Rate = Math.Round(output, 5).ToString();
                        }
                        else
                        {
                            salesOrderLineAdd.Rate =  stream[4].Trim();
                        }
                    }
                    else
                    {
                        salesOrderLineAdd.Rate =  stream[4].Trim();
                    }
                    #endregion
                }
                m_salesOrderAdd.SalesOrderLineAdd.Add(salesOrderLineAdd);
            }

            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                // The invoice branch repeats the same steps. The local named invoiceAdd holds one
                // InvoiceLineAdd, not the invoice itself.
                InvoiceLineAdd invoiceAdd = new InvoiceLineAdd();
                if (stream[5].Trim() != string.Empty)
                {
                    if (stream[5].Trim().Length > 31)/*the database field will be truncated if it exceeds more than 31 char*/
                    {
                        stream[5] = stream[5].Trim().Remove(31, stream[5].Trim().Length - 31);
                    }
                    CreateItem(stream);
                    try
                    {
                        if (stream[5].Trim().Contains(": "))
                        {
                            stream[5] = stream[5].Remove(stream[5].IndexOf(": ") + 1, 1);
                        }
                    }
                    catch { }
                    invoiceAdd.ItemRef = new QuickBookEntities.ItemRef(stream[5].Trim().Replace("'",string.Empty));
                }
                else
                {
                    invoiceAdd.ItemRef = null;
                }
                if (stream[6].Trim() != string.Empty)
                {
                    invoiceAdd.Desc = stream[6].Trim().Replace("'",string.Empty);
                }
                if (stream[4].Trim() != string.Empty)
                {
                    #region AU, UK, CA support
                    if (rate != string.Empty)
                    {
                        decimal output = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal itemrate = Convert.ToDecimal(stream[4].Trim());
                            decimal taxRate = Convert.ToDecimal(rate);
                            output = itemrate / ((taxRate / 100) + 1);
                            invoiceAdd.Rate = Math.Round(output, 5).ToString();
                        }
                        else
                        {
                            invoiceAdd.Rate = stream[4].Trim();
                        }
                    }
                    else
                    {
                        invoiceAdd.Rate = stream[4].Trim();
                    }
                    #endregion
                }
                m_invoiceAdd.InvoiceLineAdd.Add(invoiceAdd);
            }
            // Returns true whenever it returns, and failures come out as exceptions.
            return true;
        }
        private bool AddXCart2Shipping()
        {
            // A shipping line is added only when the stored cost parses to more than zero and a
            // shipping item is set, so "0" or "-3" adds nothing. The && checks stop
            // Convert.ToDecimal from running on null or blank text, but text that is not a number
            // throws FormatException.
            if (serviceCost != null && serviceCost.Trim() != string.Empty && Convert.ToDecimal(serviceCost) > 0)
            {
                if (ShippingItem != null && ShippingItem.Trim() != string.Empty)
                {
                    // The three checks are separate ifs on one setting, so at most one of them
                    // adds a line.
                    if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
                    {
                        SalesReceiptLineAdd shippingSR = new SalesReceiptLineAdd();
                        // The shipping item is named directly. Unlike item rows, nothing looks it
                        // up or creates it first.
                        shippingSR.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                        decimal cost = Convert.ToDecimal(serviceCost);
                        // The amount is written with two decimals in the current culture, so "7.5"
                        // becomes "7.50" and "7.456" becomes "7.46". Shipping uses Amount, while
                        // item lines use Rate.
                        shippingSR.Amount = string.Format("{0:0.00}", cost);
                        m_salesReceiptAdd.SalesReceiptLineAdd.Add(shippingSR);
                    }
                    if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
                    {
                        SalesOrderLineAdd shippingSO = new SalesOrderLineAdd();
                        shippingSO.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                        decimal cost = Convert.ToDecimal(serviceCost);
                        shippingSO.Amount = string.Format("{0:0.00}", cost);
                        m_salesOrderAdd.SalesOrderLineAdd.Add(shippingSO);
                    }
                    if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
                    {
                        InvoiceLineAdd shippingINV = new InvoiceLineAdd();
                        shippingINV.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                        decimal cost = Convert.ToDecimal(serviceCost);
                        shippingINV.Amount = string.Format("{0:0.00}", cost);
                        m_invoiceAdd.InvoiceLineAdd.Add(shippingINV);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// The maipulation of attachment content happens here
        /// </summary>
        /// <param name="attachmentContent">Content of the attachment</param>
        /// <param name="appName">QuickBooks company file</param>
        public void Parse(string attachmentContent, string appName)
        {
            // CompanyFileName must be set before any row is read, because AddCustomer and
            // CreateItem open their sessions on it while rows are being parsed.
            CompanyFileName = appName;
            // One empty address replaces whatever collection the transaction held. This gives the
            // AddXCart1 writes to ShipAddress[0] a target and keeps no address from an earlier
            // Parse call.
            QuickBookEntities.ShipAddress salesShipAddress = new QuickBookEntities.ShipAddress();
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                m_salesReceiptAdd.ShipAddress = new Collection<QuickBookEntities.ShipAddress>();
                m_salesReceiptAdd.ShipAddress.Add(salesShipAddress);
            }

            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                m_salesOrderAdd.ShipAddress = new Collection<QuickBookEntities.ShipAddress>();
                m_salesOrderAdd.ShipAddress.Add(salesShipAddress);
            }

            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                m_invoiceAdd.ShipAddress = new Collection<QuickBookEntities.ShipAddress>();
                m_invoiceAdd.ShipAddress.Add(salesShipAddress);
            }

            // This table stays empty and is only handed to DisplaySummary.
            DataTable memEDILoadSummary = new DataTable();
            // Reading starts after the first newline, so the first line of the attachment is
            // skipped. For "HEAD\nXCart1|..." the newline is at 4 and nStart is 5. With no
            // newline, IndexOf gives -1, nStart becomes 0, and the whole text is read as one row.
            int nStart = attachmentContent.IndexOf("\n") + "\n".Length;
            int nEnd = attachmentContent.IndexOf("\n", nStart);
            // With no further newline, the row runs to the end of the text.
            nEnd = nEnd == -1 ? attachmentContent.Length : nEnd;

            string outputMessage = string.Empty;
            int failedRecords = 0;
            int processedRecords = 0;

            // The condition holds on every pass because nEnd never exceeds the length, so the loop
            // ends only through the break below.
            while (nEnd <= attachmentContent.Length)
            {
                // Fields are split on "|" with no quoting, so a pipe inside a value shifts every
                // later field. A "\r" from Windows line endings stays on the last field of the
                // row.
                string[] stream = attachmentContent.Substring(nStart, nEnd - nStart).Split("|".ToCharArray());
                // Rows with any other tag, blank rows included, are ignored, and Trim lets the tag
                // carry spaces.
                if (stream[0].Trim().Equals("XCart1"))
                {
                    // Exceptions from the row helpers leave Parse at once, so the message status
                    // below is not updated for that attachment.
                    if (!AddXCart1(stream))
                    {
                        throw new Exception("Error in parsing XCart stream in the attachment.");
                    }
                }
                else if (stream[0].Trim().Equals("XCart2"))
                {
                   if (!AddXCart2(stream))
                    {
                        throw new Exception("Error in parsing the XCart Item stream in the attachment.");
                    }
                }
              
                // If the text ends with a newline, nStart lands exactly on the length after the
                // last row. Without a final newline, nEnd was the length and nStart goes one past
                // it. Either way the loop stops.
                nStart = nEnd + "\n".Length;
                if (nStart >= attachmentContent.Length)
                {
                    break;
                }
                nEnd = attachmentContent.IndexOf("\n", nStart);
                nEnd = nEnd == -1 ? attachmentContent.Length : nEnd;
            }
            // The whole file is sent as one request, after every line has been read. A file that
            // holds several XCart1 headers therefore books only the last header's values, and
            // every XCart2 line since the last header is added to that one transaction. The
            // shipping line, from the last header's cost, comes after the item lines.
            AddXCart2Shipping();
            // There is one request per attachment, so the two counters end as 0 and 1 or as 1 and
            // 0.
            if (!ExportToQuickBooks(ref outputMessage, appName))
            {
                failedRecords++;
            }
            else
            {
                processedRecords++;
            }
            StringBuilder returnMessage = new StringBuilder();
            returnMessage.Append(outputMessage);
            // With IsInboundFlag set, the outcome goes to the error log and to the singleton's
            // counters instead of the summary dialog.
            if (CommonUtilities.GetInstance().IsInboundFlag)
            {
                CommonUtilities.WriteErrorLog(returnMessage.ToString());

                if (failedRecords > 0)
                {
                    BriveVel.CommonUtilities.GetInstance().FailureCount++;
                }
                else if (processedRecords > 0)
                {
                    BriveVel.CommonUtilities.GetInstance().ProcessedCount++;

                }
            }
            else
            {
                CommonUtilities.GetInstance().DisplaySummary(failedRecords, processedRecords, returnMessage, memEDILoadSummary, 0);
            }
            // The message and its attachment both get Error when the export failed and Imported
            // otherwise, keyed by the id given to the constructor.
            if (failedRecords > 0)
            {
                new EDI.Message.MessageController().ChangeMessageStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Error);
                new EDI.Message.MessageController().ChangeAttachmentStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Error);
                CommonUtilities.WriteErrorLog(outputMessage);
            }
            else
            {
                new EDI.Message.MessageController().ChangeMessageStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Imported);
                new EDI.Message.MessageController().ChangeAttachmentStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Imported);
            }
        }
        public bool ExportToQuickBooks(ref string statusMessage, string AppName)
        {
            // Builds the add request from this object's serialized form and sends it. It returns
            // true only when QuickBooks replied and the reply text holds no Error severity.
            // statusMessage is only appended to, so any text the caller already put in it is kept.
            string qbxmlMsgsRqOpen = string.Empty;
            // The request and reply element names are built from this prefix, so "SalesReceipt"
            // gives SalesReceiptAddRq and SalesReceiptAddRs. For any other EDIClickedItem the
            // prefix stays empty.
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                qbxmlMsgsRqOpen = "SalesReceipt";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                qbxmlMsgsRqOpen = "SalesOrder";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                qbxmlMsgsRqOpen = "Invoice";
            }
            string tempFilePath = System.Windows.Forms.Application.StartupPath;
            char ch = System.IO.Path.DirectorySeparatorChar;
            string path1 = ch.ToString();
            // The temporary file goes next to the executable and is named after
            // DateTime.Now.Ticks.
            string filePath = tempFilePath + path1 + System.DateTime.Now.Ticks + ".xml";
            try
            {
                // If saving fails, the method returns false with no message added and nothing
                // sent.
                BriveVel.ObjectXMLSerializer<XCartQuickBooks>.Save(this, filePath);
            }
            catch
            {
                return false;
            }
            XmlDocument bodyDoc = new XmlDocument();
            bodyDoc.Load(filePath);
            // Only the root's inner XML is kept. The root name from the XmlRoot attribute, which
            // is SalesReceiptAddRq even for orders and invoices, never reaches the request, and
            // the AddRq element built below takes its place.
            string msgBody = bodyDoc.DocumentElement.InnerXml;
            bodyDoc = new XmlDocument();
            // The file is deleted once its content is held in msgBody.
            System.IO.File.Delete(filePath);
            // Unlike the lookup and item requests, this request declares ISO-8859-1 encoding.
            bodyDoc.AppendChild(bodyDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            bodyDoc.AppendChild(bodyDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = bodyDoc.CreateElement("QBXML");
            bodyDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = bodyDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement itemAddRq = bodyDoc.CreateElement(qbxmlMsgsRqOpen + "AddRq");
            qbXMLMsgsRq.AppendChild(itemAddRq);
            // The serialized line and address collections come wrapped in ...LineAddREM and
            // ShipAddressREM elements. Removing those tags leaves the lines and the address
            // directly inside the Add element, so
            // "<SalesReceiptLineAddREM><SalesReceiptLineAdd>...</SalesReceiptLineAdd></SalesReceiptLineAddREM>"
            // becomes "<SalesReceiptLineAdd>...</SalesReceiptLineAdd>". The self-closing form
            // removes an empty wrapper entirely.
            msgBody = msgBody.Replace("<" + qbxmlMsgsRqOpen + "LineAddREM />", string.Empty);
            msgBody = msgBody.Replace("<" + qbxmlMsgsRqOpen + "LineAddREM>", string.Empty);
            msgBody = msgBody.Replace("</" + qbxmlMsgsRqOpen + "LineAddREM>", string.Empty);
            // An empty ShipMethodRef is dropped rather than sent as an empty reference.
            msgBody = msgBody.Replace("<ShipMethodRef />", string.Empty);
            msgBody = msgBody.Replace("<ShipAddressREM />", string.Empty);
            msgBody = msgBody.Replace("<ShipAddressREM>", string.Empty);
            msgBody = msgBody.Replace("</ShipAddressREM>", string.Empty);
            // Setting InnerXml parses the edited text, so it must still be well-formed XML after
            // the replacements.
            itemAddRq.InnerXml = msgBody;
            string output = string.Empty;
            try
            {
                try { CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket); }
                catch { }
                // The session opens on AppName, and Parse passes the same value that it stored in
                // CompanyFileName.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                output = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, bodyDoc.OuterXml);
            }
            catch (Exception ex)
            {
                // A failure here leaves output empty, which the status section below turns into
                // the validation message and a false result.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (output != string.Empty)
                {
                    XmlDocument newDoc=new XmlDocument();
                    newDoc.LoadXml(output);

                    // Each AddRs with Error severity adds its location and status message to
                    // statusMessage, while Warn and Info replies add nothing.
                    foreach (XmlNode invoiceNode in newDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + qbxmlMsgsRqOpen + "AddRs"))
                    {
                        string statusSeverity = invoiceNode.Attributes["statusSeverity"].Value;
                        if (statusSeverity == "Error")
                        {
                            string requestId = string.Empty;
                            // A reply without requestID leaves the location text blank instead of
                            // throwing.
                            try { requestId = invoiceNode.Attributes["requestID"].Value; }
                            catch { }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + requestId + "\n";
                            statusMessage += invoiceNode.Attributes["statusMessage"].Value;
                        }
                    }

                }
            }
            #region Processed Message Update and Error Message Update
            // When there is no reply at all, CommonUtilities builds the message from this object,
            // using the check that matches the transaction type.
            if (output == string.Empty)
            {
                statusMessage += "\n ";
                if (qbxmlMsgsRqOpen.Equals("SalesReceipt"))
                {
                    statusMessage += CommonUtilities.GetInstance().ValidMessageofXCartSalesReceipt(this);
                }
                else if (qbxmlMsgsRqOpen.Equals("SalesOrder"))
                {
                    statusMessage += CommonUtilities.GetInstance().ValidMessageofXCartSalesOrder(this);
                }
                else if (qbxmlMsgsRqOpen.Equals("Invoice"))
                {
                    statusMessage += CommonUtilities.GetInstance().ValidMessageofXCartInvoice(this);
                }
                statusMessage += "\n ";
                return false;
            }
            else
            {
                // A reply counts as failed if its text contains an Error severity anywhere,
                // written with double quotes as here. Warn replies count as success.
                if (output.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }

            }
            #endregion
            return true;
        }
        #endregion
    }
}

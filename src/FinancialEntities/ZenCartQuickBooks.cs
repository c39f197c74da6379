/*
 * Turns a pipe-delimited ZenCart order attachment into one QuickBooks sales receipt, sales order
 * or invoice, and submits it through the shared qbXML request processor. The transaction type
 * comes from the shared EDIClickedItem setting, and each method branches on that same setting.
 * Parse skips the first line, then reads the rest: ZenCart1 lines fill the transaction header and
 * ZenCart2 lines each append an item line, creating missing customers and items in QuickBooks
 * along the way. After the last line a shipping line is added, and ExportToQuickBooks serializes
 * the object, rewraps it in a qbXML AddRq message and sends it. Every QuickBooks call ends the
 * session ticket held on the CommonUtilities singleton and opens a new one, so the company file
 * name must be set before any line is parsed.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Xml;
using BriveVel;
using System.Data;
using System.Xml.Serialization;
using System.Text;
using Streams;
using QuickBookEntities;

namespace FinancialEntities
{
    /// <summary>
    /// XmlRoot names the serialized root SalesReceiptAddRq for every transaction type.
    /// ExportToQuickBooks keeps only the inner XML of that root and builds its own AddRq element
    /// named after the selected type, so this root name never reaches QuickBooks, even for sales
    /// orders and invoices.
    /// </summary>
    [XmlRoot("SalesReceiptAddRq", Namespace = "", IsNullable = false) ]
    public class ZenCartQuickBooks
    {
        /// <summary>
        /// Identifier of the EDI message being imported. Parse passes it to MessageController at
        /// the end to mark both the message and its attachment as Error or Imported.
        /// </summary>
        private int m_messageId;
        /// <summary>
        /// Only one of these three transaction fields is created by the int constructor: the one
        /// matching EDIClickedItem at that moment. The other two stay null. Every later method
        /// picks its branch by the same setting, so the setting has to hold the same value from
        /// construction through Parse.
        /// </summary>
        private ZenCartSalesReceipt m_salesReceiptAdd;
        private ZenCartSalesOrder m_salesOrderAdd;
        private ZenCartInvoice m_invoiceAdd;
        private string m_companyFileName;
        private string m_response;
        private int m_failureCount;
        private int m_successCount;
        private bool m_requestCancel;
        private bool m_refExists;

        private string itemMapping;
        /// <summary>
        /// Name of the QuickBooks item used for the shipping line. When it is null or blank,
        /// AddZenCart2Shipping adds no line, whatever the cost.
        /// </summary>
        private string shippingItem;
        private string discountItem;
        /// <summary>
        /// Shipping cost text from field 12 of the most recent header that had one, with single
        /// quotes removed but not trimmed. A later header with an empty field 12 leaves the earlier
        /// value in place. AddZenCart2Shipping converts it to decimal only after every line has
        /// been read.
        /// </summary>
        private string serviceCost;
        private string AmountAdjusted ;

        private string RefNumber = string.Empty;
        /// <summary>
        /// Initializes a new instance of the <see cref="ZenCartQuickBooks"/> class.
        /// </summary>
        public ZenCartQuickBooks(int messageID)
        {
            // The message id is kept for the status updates at the end of Parse; the counters and
            // flags start cleared.
            m_messageId = messageID;
            m_requestCancel = false;
            m_response = string.Empty;
            m_failureCount = 0;
            m_successCount = 0;
            // If EDIClickedItem matches none of the three strings, no transaction object is
            // created, and every later branch on that setting is skipped as well.
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                m_salesReceiptAdd = new ZenCartSalesReceipt();
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                m_salesOrderAdd = new ZenCartSalesOrder();
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                m_invoiceAdd = new ZenCartInvoice();
            }
        }

        /// <summary>
        /// This constructor leaves all three transaction fields null. If Parse runs on such an
        /// instance while EDIClickedItem names a type, it throws as soon as it assigns that type's
        /// ship address collection.
        /// </summary>
        public ZenCartQuickBooks()
        {
        }

        /// <summary>
        /// This is serialized as the body of a sales receipt. ExportToQuickBooks lifts it out of
        /// the serialized root and places it inside the SalesReceiptAddRq element it builds.
        /// </summary>
        public ZenCartSalesReceipt SalesReceiptAdd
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
        /// This is the sales order body. It is used the same way as SalesReceiptAdd when
        /// EDIClickedItem is "Sales Order".
        /// </summary>
        public ZenCartSalesOrder SalesOrderAdd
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
        /// This is the invoice body. It is used the same way as SalesReceiptAdd when EDIClickedItem
        /// is "Invoice".
        /// </summary>
        public ZenCartInvoice InvoiceAdd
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
        /// XmlIgnore keeps this setting out of the serialized transaction, so it never appears in
        /// the qbXML request. It only names the item that AddZenCart2Shipping references.
        /// </summary>
        [XmlIgnore]
        public string ShippingItem
        {
            get { return shippingItem; }
            set { shippingItem = value; }
        }
        /// <summary>
        /// This is the company file passed to BeginSession by AddCustomer, CreateItem and
        /// CreateNewItem. Parse sets it from its appName argument before reading any line.
        /// XmlIgnore keeps it out of the request body.
        /// </summary>
        [XmlIgnore]
        public string CompanyFileName
        {
            get { return m_companyFileName; }
            set { m_companyFileName = value; }
        }

       
        /// <summary>
        /// XmlIgnore keeps this setting out of the serialized transaction.
        /// </summary>
        [XmlIgnore]
        public string DiscountItem
        {
            get { return discountItem; }
            set { discountItem = value; }
        }


        /// <summary>
        /// XmlIgnore keeps this setting out of the serialized transaction.
        /// </summary>
        [XmlIgnore]
        public string ItemMapping
        {
            get { return itemMapping; }
            set { itemMapping = value; }
        }

        /// <summary>
        /// For adding customer to Quickbooks.
        /// </summary>
		private void AddCustomer(string customerName)
		{
			// The method first builds a CustomerQueryRq for the exact full name. The status of the
			// response then decides whether a separate CustomerAdd request is sent.
			XmlDocument qbXMLDoc = new XmlDocument();
			qbXMLDoc.AppendChild(qbXMLDoc.CreateXmlDeclaration("1.0", null, null)); 
			// The qbxml processing instruction carries the version string held by CommonUtilities.
			// Every request built in this class declares its version the same way.
			qbXMLDoc.AppendChild(qbXMLDoc.CreateProcessingInstruction("qbxml","version=\""+BriveVel.CommonUtilities.GetInstance().SuportedVersion+"\""));
			XmlElement qbXML = qbXMLDoc.CreateElement("QBXML");
			qbXMLDoc.AppendChild(qbXML);
			XmlElement qbXMLMsgsRq = qbXMLDoc.CreateElement("QBXMLMsgsRq");
			qbXML.AppendChild(qbXMLMsgsRq);
			// stopOnError tells QuickBooks to stop the message set at the first failing request.
			// Each message set built here holds a single request.
			qbXMLMsgsRq.SetAttribute("onError","stopOnError");
			XmlElement customerQueryRq = qbXMLDoc.CreateElement("CustomerQueryRq");
			qbXMLMsgsRq.AppendChild(customerQueryRq);
			XmlElement CustmerName = qbXMLDoc.CreateElement("FullName");
			CustmerName.InnerText = customerName;
			customerQueryRq.AppendChild(CustmerName);
			string qbXMLMsgs =qbXMLDoc.OuterXml;
			string strRes = string.Empty; 
			try
			{
				try
				{
					// Any session still open on the shared ticket is ended first. A failure here,
					// such as there being no open session, is swallowed so that the BeginSession
					// below still runs and replaces the ticket.
					BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
				}
				catch
				{
				}
				// qbFileOpenDoNotCare lets the session open the company file in whatever mode it
				// is already open. The new ticket is stored on the CommonUtilities singleton, so
				// the next request from any method ends and replaces this same session.
				BriveVel.CommonUtilities.GetInstance().QBSessionTicket = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName,Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
				strRes = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(BriveVel.CommonUtilities.GetInstance().QBSessionTicket,qbXMLMsgs);
			}
			catch(Exception ex)
			{
				
				// A failed session or request is only logged. strRes then stays empty, and the
				// finally block skips the add, so the customer is neither confirmed nor created
				// and parsing goes on.
				BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
				BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
			}
			finally
			{
				// This finally block runs after both success and failure. An empty response means
				// nothing came back, and no CustomerAdd is tried.
				if(strRes != string.Empty)
				{
					XmlDocument customerQueryRsXML = new XmlDocument();
					customerQueryRsXML.LoadXml(strRes);
					string strAddResult = string.Empty; 
					// If several CustomerQueryRs nodes come back, the status of the last one is
					// the one that counts.
					foreach(XmlNode oNode in customerQueryRsXML.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerQueryRs"))
					{
						strAddResult = oNode.Attributes["statusSeverity"].Value;
					}
					customerQueryRsXML.RemoveAll();
					// A status of Error or Warn is taken to mean the customer was not found, and
					// it triggers an add. Info, or no status node at all, leaves the customer
					// alone.
					if(strAddResult =="Error" || strAddResult == "Warn")
					{
						#region Customer Add XMLDoc

						XmlDocument myXMLDoc = new XmlDocument();
						myXMLDoc.AppendChild(myXMLDoc.CreateXmlDeclaration("1.0", null, null)); 
						myXMLDoc.AppendChild(myXMLDoc.CreateProcessingInstruction("qbxml","version=\""+BriveVel.CommonUtilities.GetInstance().SuportedVersion+"\""));
						XmlElement myRootElement = myXMLDoc.CreateElement("QBXML");
						myXMLDoc.AppendChild(myRootElement);
						XmlElement messageRq = myXMLDoc.CreateElement("QBXMLMsgsRq");
						myRootElement.AppendChild(messageRq);
						messageRq.SetAttribute("onError","stopOnError");
						XmlElement customerAddRq = myXMLDoc.CreateElement("CustomerAddRq");
						messageRq.AppendChild(customerAddRq);
						XmlElement customerAdd = myXMLDoc.CreateElement("CustomerAdd");
						customerAddRq.AppendChild(customerAdd);
						// Only Name is filled, so the new customer carries just the name text from
						// the header and no address or other details.
						XmlElement fullName2 = myXMLDoc.CreateElement("Name");
						fullName2.InnerText = customerName;
						customerAdd.AppendChild(fullName2);				
						string stCustoemrAdd = myXMLDoc.OuterXml;
						string strResCustomerAdd = string.Empty; 
						try
						{
							try
							{
								// The add request gets its own fresh session, in the same way as
								// the query above.
								BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
							}
							catch
							{
							}
							BriveVel.CommonUtilities.GetInstance().QBSessionTicket = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName,Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
							strResCustomerAdd = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(BriveVel.CommonUtilities.GetInstance().QBSessionTicket,stCustoemrAdd);
						}
						catch(Exception ex)
						{
							BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
							BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
						}
						finally
						{
							// An empty add response, from a failed session or request, has already
							// been logged and is otherwise ignored.
							if(strResCustomerAdd != string.Empty)
							{
								XmlDocument customerAddRsXML = new XmlDocument();
								customerAddRsXML.LoadXml(strResCustomerAdd);

								foreach(XmlNode oNode in customerAddRsXML.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
								{
									string strcustomerResult = oNode.Attributes["statusSeverity"].Value;
									// Only an Error on the add is reported. The user sees a modal
									// ErrorSummary dialog with the QuickBooks status message,
									// which blocks the import until it is closed. Afterwards
									// parsing continues with the customer reference unchanged.
									if(strcustomerResult == "Error")
									{
										string strResult = "New Customer could not be created into QuickBooks \n ";
										strResult = strResult + oNode.Attributes["statusMessage"].Value +"\n";

										ErrorSummary dlgErrorSummary = new ErrorSummary(strResult);
										dlgErrorSummary.ShowDialog(); 
									}
								}
							}						
						}

						#endregion
					}					
				}
			}
        }
		/// <summary>
        /// Parses the order header stream
        /// </summary>
        /// <param name="stream">Fields of the header stream</param>
        /// <returns>true if successfull , false otherwise</returns>
		private bool AddZenCart1(String[] stream)
		{
			// Header fields are read in this order: 1 reference, 2 customer name and first address
			// line, 3 and 4 further address lines, 5 city, 6 postal code, 7 state, 8 country, 9
			// address note, 10 payment method, 11 date and 12 shipping cost. A line with eight
			// fields or fewer is rejected by the exception below.
			if (stream.Length > 7)
			{
                if(CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
                {
                    // Each header clears the line list. If an attachment holds two ZenCart1 lines,
                    // any item lines read before the second one are dropped, and the single
                    // exported transaction is built from the latest header values.
                    m_salesReceiptAdd.SalesReceiptLineAdd.Clear();
                    // Empty fields are skipped rather than written, so a value set by an earlier
                    // header in the same attachment stays in place. Single quotes are removed from
                    // every text field.
                    if (stream[1].Trim() != string.Empty)
                    {
                        this.m_salesReceiptAdd.RefNumber = stream[1].Trim().Replace("'", string.Empty);
                    }
                    // With auto numbering on, the reference just read is discarded by nulling
                    // RefNumber. ExportToQuickBooks then finds no RefNumber to report.
                    if (CommonUtilities.GetInstance().IsAutoNumbering == true)
                    {
                        this.m_salesReceiptAdd.RefNumber = null;
                    }
                   
                    if (stream[2].Trim() != string.Empty)
                    {
                        // ShipAddress[0] exists because Parse puts one empty ShipAddress into a
                        // new collection before any line is parsed. Calling this method without
                        // that setup would fail on the first address field.
                        this.m_salesReceiptAdd.ShipAddress[0].Addr1 = stream[2].Trim().Replace("'", string.Empty);
                    }
                    if (stream[3].Trim() != string.Empty)
                    {
                        this.m_salesReceiptAdd.ShipAddress[0].Addr2 = stream[3].Trim().Replace("'", string.Empty);
                    }
                    if (stream[4].Trim() != string.Empty)
                    {
                        this.m_salesReceiptAdd.ShipAddress[0].Addr3 = stream[4].Trim().Replace("'", string.Empty);
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        this.m_salesReceiptAdd.ShipAddress[0].City = stream[5].Trim().Replace("'", string.Empty);
                    }
                    // Field 7 goes to State and field 6 to PostalCode. Each check writes a
                    // different property, so the order of the checks has no effect.
                    if (stream[7].Trim() != string.Empty)
                    {
                        this.m_salesReceiptAdd.ShipAddress[0].State = stream[7].Trim().Replace("'", string.Empty);
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        this.m_salesReceiptAdd.ShipAddress[0].PostalCode = stream[6].Trim().Replace("'", string.Empty);
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        this.m_salesReceiptAdd.ShipAddress[0].Country = stream[8].Trim().Replace("'", string.Empty);
                    }
                   
                    if (stream[9].Trim() != string.Empty)
                    {
                        this.m_salesReceiptAdd.ShipAddress[0].Note = stream[9].Trim().Replace("'", string.Empty);
                    }
                  
                    if (stream[10].Trim() != string.Empty)
                    {
                        // The payment method name is cut to its first 31 characters before quotes
                        // are removed. A 40-character name keeps 31 characters, or fewer if some
                        // of them were quotes.
                        if (stream[10].Trim().Length > 31)
                        {
                            this.m_salesReceiptAdd.PaymentMethodRef.FullName = stream[10].Trim().Remove(31).Replace("'", string.Empty);
                        }
                        else
                        {
                            this.m_salesReceiptAdd.PaymentMethodRef.FullName = stream[10].Trim().Replace("'", string.Empty);
                        }
                    }
                    else
                    {
                        // For a sales receipt, an empty payment field sets PaymentMethodRef to
                        // null instead of leaving a blank reference.
                        this.m_salesReceiptAdd.PaymentMethodRef = null;
                    }
                    if (stream[11].Trim() != string.Empty)
                    {
                        string date = stream[11].Trim();
                        // The date passes through Convert.ToDateTime, so it is read with the
                        // current culture's date rules and written in year-month-day form. Text
                        // that is not a date throws FormatException, which nothing here catches,
                        // so Parse stops before anything is sent.
                        this.m_salesReceiptAdd.TxnDate = ((date == string.Empty) ? DateTime.Now.ToString("yyyy-MM-dd") : Convert.ToDateTime(date).ToString("yyyy-MM-dd"));
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        // The shipping cost is only stored here. It becomes a transaction line
                        // after all lines have been read, in AddZenCart2Shipping.
                        this.serviceCost = stream[12].ToString().Replace("'", string.Empty);
                    }
                }
               else  if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
                {
                    // For sales orders, the line list is cleared in the same way, so only item
                    // lines that follow the latest header are kept.
                    m_salesOrderAdd.SalesOrderLineAdd.Clear();
                    if (stream[1].Trim() != string.Empty)
                    {
                        this.m_salesOrderAdd.RefNumber = stream[1].Trim().Replace("'", string.Empty);
                    }

                    if (CommonUtilities.GetInstance().IsAutoNumbering == true)
                    {
                        this.m_salesOrderAdd.RefNumber = null;
                    }
                   
                    if (stream[2].Trim() != string.Empty)
                    {
                        // For sales orders, field 2 is the customer. It becomes
                        // CustomerRef.FullName, and AddCustomer queries QuickBooks and adds the
                        // customer if missing, before the order is sent. The sales receipt branch
                        // sets no CustomerRef and creates no customer.
                        this.m_salesOrderAdd.CustomerRef.FullName = stream[2].Trim().Replace("'", string.Empty);
                        AddCustomer(stream[2].Trim().Replace("'", string.Empty));                        
                    }
                    if (stream[2].Trim() != string.Empty)
                    {
                        // The same field 2 also fills the first ship-address line, so the customer
                        // name appears as the first line of the address.
                        this.m_salesOrderAdd.ShipAddress[0].Addr1 = stream[2].Trim().Replace("'", string.Empty);
                    }
                    if (stream[3].Trim() != string.Empty)
                    {
                        this.m_salesOrderAdd.ShipAddress[0].Addr2 = stream[3].Trim().Replace("'", string.Empty);
                    }
                    if (stream[4].Trim() != string.Empty)
                    {
                        this.m_salesOrderAdd.ShipAddress[0].Addr3 = stream[4].Trim().Replace("'", string.Empty);
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        this.m_salesOrderAdd.ShipAddress[0].City = stream[5].Trim().Replace("'", string.Empty);
                    }
                    if (stream[7].Trim() != string.Empty)
                    {
                        this.m_salesOrderAdd.ShipAddress[0].State = stream[7].Trim().Replace("'", string.Empty);
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        this.m_salesOrderAdd.ShipAddress[0].PostalCode = stream[6].Trim().Replace("'", string.Empty);
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        this.m_salesOrderAdd.ShipAddress[0].Country = stream[8].Trim().Replace("'", string.Empty);
                    }

                    if (stream[9].Trim() != string.Empty)
                    {
                        this.m_salesOrderAdd.ShipAddress[0].Note = stream[9].Trim().Replace("'", string.Empty);
                    }
                    // Sales orders and invoices do not read field 10. The payment method is only
                    // taken for sales receipts.
                    if (stream[11].Trim() != string.Empty)
                    {
                        string date = stream[11].Trim();
                        this.m_salesOrderAdd.TxnDate = ((date == string.Empty) ? DateTime.Now.ToString("yyyy-MM-dd") : Convert.ToDateTime(date).ToString("yyyy-MM-dd"));
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        this.serviceCost = stream[12].ToString().Replace("'", string.Empty);
                    }
                }
                else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
                {
                    // The invoice branch follows the sales order branch step by step: it clears
                    // the lines, sets the reference, and handles the customer and address in the
                    // same way.
                    m_invoiceAdd.InvoiceLineAdd.Clear();
                    if (stream[1].Trim() != string.Empty)
                    {
                        this.m_invoiceAdd.RefNumber = stream[1].Trim().Replace("'", string.Empty);
                    }

                    if (CommonUtilities.GetInstance().IsAutoNumbering == true)
                    {
                        this.m_invoiceAdd.RefNumber = null;
                    }
                   
                    if (stream[2].Trim() != string.Empty)
                    {
                        // For invoices, field 2 also names the customer, and AddCustomer makes
                        // sure it exists before the invoice is exported.
                        this.m_invoiceAdd.CustomerRef.FullName = stream[2].Trim().Replace("'", string.Empty);
                        AddCustomer(stream[2].Trim().Replace("'", string.Empty));  
                    }
                    if (stream[2].Trim() != string.Empty)
                    {
                        this.m_invoiceAdd.ShipAddress[0].Addr1 = stream[2].Trim().Replace("'", string.Empty);
                    }
                    if (stream[3].Trim() != string.Empty)
                    {
                        this.m_invoiceAdd.ShipAddress[0].Addr2 = stream[3].Trim().Replace("'", string.Empty);
                    }
                    if (stream[4].Trim() != string.Empty)
                    {
                        this.m_invoiceAdd.ShipAddress[0].Addr3 = stream[4].Trim().Replace("'", string.Empty);
                    }
                    if (stream[5].Trim() != string.Empty)
                    {
                        this.m_invoiceAdd.ShipAddress[0].City = stream[5].Trim().Replace("'", string.Empty);
                    }
                    if (stream[7].Trim() != string.Empty)
                    {
                        this.m_invoiceAdd.ShipAddress[0].State = stream[7].Trim().Replace("'", string.Empty);
                    }
                    if (stream[6].Trim() != string.Empty)
                    {
                        this.m_invoiceAdd.ShipAddress[0].PostalCode = stream[6].Trim().Replace("'", string.Empty);
                    }
                    if (stream[8].Trim() != string.Empty)
                    {
                        this.m_invoiceAdd.ShipAddress[0].Country = stream[8].Trim().Replace("'", string.Empty);
                    }
                    if (stream[9].Trim() != string.Empty)
                    {
                        this.m_invoiceAdd.ShipAddress[0].Note = stream[9].Trim().Replace("'", string.Empty);
                    }
                    if (stream[11].Trim() != string.Empty)
                    {
                        string date = stream[11].Trim();
                        this.m_invoiceAdd.TxnDate = ((date == string.Empty) ? DateTime.Now.ToString("yyyy-MM-dd") : Convert.ToDateTime(date).ToString("yyyy-MM-dd"));
                    }
                    if (stream[12].Trim() != string.Empty)
                    {
                        this.serviceCost = stream[12].ToString().Replace("'", string.Empty);
                    }
                }
				// The result is true once the field count check passes. Bad field content shows up
				// as exceptions, not as a false return.
				return true;
			}
			else
			{
				// Parse does not catch this exception, so a short header stops the whole
				// attachment before anything is sent and before the message status is changed.
				throw new Exception("Attachment is not in correct format.");
			}
		}
		/// <summary>
		/// Makes sure the item named in line field 3 exists in QuickBooks, treating colon-separated
		/// parts as parent and sub-item levels. Line field 4 gives the price of any item it
		/// creates. Every failure is logged and swallowed by the outer catch, so a line is never
		/// rejected because item creation failed.
		/// </summary>
		private void CreateItem(string[] stream)
		{
            try
            {
                DefaultAccountSettings DASettings = new DefaultAccountSettings();
                // The default account settings are reloaded for every line. Their Type chooses
                // which add request is built, and their tax code and accounts fill it.
                DASettings = DASettings.GetDefaultAccountSettings();

                string itemRef = stream[3].Trim();
                // The 15-slot array only matters for a name without a colon: the name goes into
                // slot 0, and the loop skips the remaining null slots. A name with a colon
                // replaces the array with the Split result, whose length equals the number of
                // levels.
                string[] subItem = new string[15];

                if (itemRef.Contains(":"))
                {
                    subItem = itemRef.Split(':');
                }
                else
                {
                    subItem[0] = stream[3].Trim();
                }

                // Each level is checked by its path and, if missing, created in turn, parent before
                // child. For "A:B:C" the loop queries "A", "A:B" and "A:B:C", and adds "A", then
                // "B" under A, then "C" under "A:B".
                for (int i = 0; i < subItem.Length; i++)
                {
                    // Null or empty entries are skipped, which covers the unused slots of the
                    // default array.
                    if (subItem[i] != null && subItem[i] != string.Empty)
                    {
                        XmlDocument myXMLDoc = new XmlDocument();
                        myXMLDoc.AppendChild(myXMLDoc.CreateXmlDeclaration("1.0", null, null)); 
                        myXMLDoc.AppendChild(myXMLDoc.CreateProcessingInstruction("qbxml","version=\""+CommonUtilities.GetInstance().SuportedVersion+"\""));
                        XmlElement myRootElement = myXMLDoc.CreateElement("QBXML");
                        myXMLDoc.AppendChild(myRootElement);
                        XmlElement messageRq = myXMLDoc.CreateElement("QBXMLMsgsRq");
                        myRootElement.AppendChild(messageRq);
                        messageRq.SetAttribute("onError","stopOnError");
                        XmlElement itemQueueRq = myXMLDoc.CreateElement("ItemQueryRq");
                        messageRq.AppendChild(itemQueueRq);
                        // QuickBooks echoes requestID back on the matching response. It is fixed
                        // at 1 because each message holds a single request.
                        itemQueueRq.SetAttribute("requestID", "1");
                        XmlElement fullName1 = myXMLDoc.CreateElement("FullName");
                        // For a name without a colon, i is 0 and the joined path is just the name.
                        fullName1.InnerText = string.Join(":", subItem, 0, i + 1);
                        itemQueueRq.AppendChild(fullName1);					
                        string strItemQueue = myXMLDoc.OuterXml;
                        string strRes = string.Empty;  
                        try
                        {
                            try
                            {
                                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                            }
                            catch
                            {
                            }
                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName,Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                            // The query runs in a fresh session on CompanyFileName, opened in the
                            // same way as in AddCustomer.
                            strRes = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,strItemQueue);
                        }
                        catch(Exception ex)
                        {
                            // A failed query is only logged. With an empty response the finally
                            // block does nothing, so this level is neither checked nor added.
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        finally
                        {
                            if(strRes != string.Empty)
                            {
                                XmlDocument ItemQueryQueryRsXML = new XmlDocument();
                                ItemQueryQueryRsXML.LoadXml(strRes);
                                string strAddResult = string.Empty; 
                                // If several ItemQueryRs nodes come back, the status of the last
                                // one is used.
                                foreach(XmlNode oNode in ItemQueryQueryRsXML.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                                {
                                    strAddResult = oNode.Attributes["statusSeverity"].Value;
                                }
                                ItemQueryQueryRsXML.RemoveAll();
                                // A status of Error or Warn on the query is read as "item not
                                // found" and starts an add for this level. Parent levels are
                                // handled on earlier passes, so a missing parent is created before
                                // its child.
                                if(strAddResult =="Error" || strAddResult == "Warn")
                                {
                                    #region ItemAdd
                                    // Only the Type values NonInventoryPart, Service and
                                    // InventoryPart lead to an add. Any other value leaves a
                                    // missing item uncreated, and the line still refers to it by
                                    // name.
                                    if (DASettings.Type == "NonInventoryPart")
                                    {
                                        XmlDocument nonQuickReceiptLineAddDoc = new XmlDocument();
                                        nonQuickReceiptLineAddDoc.AppendChild(nonQuickReceiptLineAddDoc.CreateXmlDeclaration("1.0", null, null)); 
                                        nonQuickReceiptLineAddDoc.AppendChild(nonQuickReceiptLineAddDoc.CreateProcessingInstruction("qbxml","version=\""+CommonUtilities.GetInstance().SuportedVersion+"\""));
                                        XmlElement nonQuickReceiptLineAddMainRootElement = nonQuickReceiptLineAddDoc.CreateElement("QBXML");
                                        nonQuickReceiptLineAddDoc.AppendChild(nonQuickReceiptLineAddMainRootElement);
                                        XmlElement nonQuickReceiptLineAddMessageRq = nonQuickReceiptLineAddDoc.CreateElement("QBXMLMsgsRq");
                                        nonQuickReceiptLineAddMainRootElement.AppendChild(nonQuickReceiptLineAddMessageRq);
                                        nonQuickReceiptLineAddMessageRq.SetAttribute("onError","stopOnError");

                                        XmlElement nonInventoryItemAddRq = nonQuickReceiptLineAddDoc.CreateElement("ItemNonInventoryAddRq");
                                        nonQuickReceiptLineAddMessageRq.AppendChild(nonInventoryItemAddRq);
                                        nonInventoryItemAddRq.SetAttribute("requestID", "1");

                                        XmlElement nonInventoryItemAdd = nonQuickReceiptLineAddDoc.CreateElement("ItemNonInventoryAdd");
                                        nonInventoryItemAddRq.AppendChild(nonInventoryItemAdd);

                                        XmlElement ItemName = nonQuickReceiptLineAddDoc.CreateElement("Name");
                                        // Name holds only this level's segment. The path above it
                                        // goes in ParentRef, because in qbXML an item name holds
                                        // one level and the hierarchy comes from the parent
                                        // reference.
                                        ItemName.InnerText = subItem[i];
                                        nonInventoryItemAdd.AppendChild(ItemName);

                                        // ParentRef is written only for the second and third
                                        // levels. Level 1 points to segment 0, and level 2 points
                                        // to "segment0:segment1"; for "A:B:C" that gives parents
                                        // "A" and "A:B". A first-level item has no parent, and
                                        // levels from the fourth on are added without a ParentRef.
                                        if (i > 0 && i <=2 && subItem[i]!= null && subItem[i] != string.Empty)
                                        {
                                            XmlElement ItemAccountRef = nonQuickReceiptLineAddDoc.CreateElement("ParentRef");
                                            nonInventoryItemAdd.AppendChild(ItemAccountRef);
                                            if (i == 2)
                                            {
                                                XmlElement Name = nonQuickReceiptLineAddDoc.CreateElement("FullName");
                                                Name.InnerText = subItem[i - 2] +":"+subItem[i-1];
                                                ItemAccountRef.AppendChild(Name);
                                            }
                                            else if (i == 1)
                                            {
                                                XmlElement Name = nonQuickReceiptLineAddDoc.CreateElement("FullName");
                                                Name.InnerText = subItem[i - 1];
                                                ItemAccountRef.AppendChild(Name);
                                            }
                                        }
                                        // The tax code is attached only when it is set and at most
                                        // three characters long. A longer code is left out of the
                                        // request.
                                        if (DASettings.TaxCode != string.Empty && DASettings.TaxCode.Length < 4)
                                        {
                                            XmlElement ItemSalesTaxRef = nonQuickReceiptLineAddDoc.CreateElement("SalesTaxCodeRef");
                                            nonInventoryItemAdd.AppendChild(ItemSalesTaxRef);
                                            XmlElement Name = nonQuickReceiptLineAddDoc.CreateElement("FullName");
                                            Name.InnerText = DASettings.TaxCode;
                                            ItemSalesTaxRef.AppendChild(Name);
                                        }
                                        // Price and income account both go inside SalesOrPurchase.
                                        // That element is appended only if at least one of them
                                        // was set, so an item with neither is sent without it.
                                        XmlElement sales = nonQuickReceiptLineAddDoc.CreateElement("SalesOrPurchase");

                                        bool isSales = false;
                                        // The line's rate field is also used as the item price.
                                        // The text is passed through as written, without parsing
                                        // or reformatting.
                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            XmlElement ItemPrice = nonQuickReceiptLineAddDoc.CreateElement("Price");
                                            ItemPrice.InnerText = stream[4].Trim();
                                            sales.AppendChild(ItemPrice);
                                            isSales = true;
                                        } 
                                        if (DASettings.IncomeAccount != string.Empty)
                                        {
                                            XmlElement incomeAccount = nonQuickReceiptLineAddDoc.CreateElement("AccountRef");
                                            sales.AppendChild(incomeAccount);
                                            XmlElement Name = nonQuickReceiptLineAddDoc.CreateElement("FullName");
                                            Name.InnerText = DASettings.IncomeAccount;
                                            incomeAccount.AppendChild(Name);
                                            isSales = true;
                                        }
                                        if (isSales)
                                        {
                                            nonInventoryItemAdd.AppendChild(sales);
                                        }
                                        String StrItemXMLDoc = nonQuickReceiptLineAddDoc.OuterXml;
                                        string strItemQueryRes = string.Empty;
                                        
                                        // The add gets a fresh session on CompanyFileName, like
                                        // every other request in this class.
                                        try
                                        {
                                            try
                                            {
                                                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                            }
                                            catch
                                            {
                                            }
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName,Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                                            strItemQueryRes = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,StrItemXMLDoc);
                                        }
                                        catch(Exception ex)
                                        {
                                            // A failed add is logged only, and the loop moves on
                                            // to the next level.
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }
                                    // The three Type checks are separate ifs, but Type holds a
                                    // single value, so at most one add request is built for each
                                    // level.
                                    if (DASettings.Type == "Service")
                                    {
                                        XmlDocument serviceLineAddDoc = new XmlDocument();
                                        serviceLineAddDoc.AppendChild(serviceLineAddDoc.CreateXmlDeclaration("1.0", null, null));
                                        serviceLineAddDoc.AppendChild(serviceLineAddDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement serviceLineAddMainRootElement = serviceLineAddDoc.CreateElement("QBXML");
                                        serviceLineAddDoc.AppendChild(serviceLineAddMainRootElement);
                                        XmlElement serviceLineAddMessageRq = serviceLineAddDoc.CreateElement("QBXMLMsgsRq");
                                        serviceLineAddMainRootElement.AppendChild(serviceLineAddMessageRq);
                                        serviceLineAddMessageRq.SetAttribute("onError", "stopOnError");

                                        // The service add has the same shape as the non-inventory
                                        // add, built with ItemServiceAddRq and ItemServiceAdd in
                                        // place of the non-inventory elements.
                                        XmlElement serviceItemAddRq = serviceLineAddDoc.CreateElement("ItemServiceAddRq");
                                        serviceLineAddMessageRq.AppendChild(serviceItemAddRq);
                                        serviceItemAddRq.SetAttribute("requestID", "1");

                                        XmlElement serviceItemAdd = serviceLineAddDoc.CreateElement("ItemServiceAdd");
                                        serviceItemAddRq.AppendChild(serviceItemAdd);

                                        XmlElement ItemName = serviceLineAddDoc.CreateElement("Name");
                                        ItemName.InnerText = subItem[i];
                                        serviceItemAdd.AppendChild(ItemName);
                                        // The parent rules match the non-inventory case: a parent
                                        // is set only for the second and third levels.
                                        if (i > 0 && i <= 2 && subItem[i] != null && subItem[i] != string.Empty)
                                        {
                                            XmlElement ItemAccountRef = serviceLineAddDoc.CreateElement("ParentRef");
                                            serviceItemAdd.AppendChild(ItemAccountRef);
                                            if (i == 2)
                                            {
                                                XmlElement Name = serviceLineAddDoc.CreateElement("FullName");
                                                Name.InnerText = subItem[i - 2] + ":" + subItem[i - 1];
                                                ItemAccountRef.AppendChild(Name);
                                            }
                                            else if (i == 1)
                                            {
                                                XmlElement Name = serviceLineAddDoc.CreateElement("FullName");
                                                Name.InnerText = subItem[i - 1];
                                                ItemAccountRef.AppendChild(Name);
                                            }
                                        }
                                        if (DASettings.TaxCode != string.Empty && DASettings.TaxCode.Length < 4)
                                        {
                                            XmlElement ItemSalesTaxRef = serviceLineAddDoc.CreateElement("SalesTaxCodeRef");
                                            serviceItemAdd.AppendChild(ItemSalesTaxRef);
                                            XmlElement Name = serviceLineAddDoc.CreateElement("FullName");
                                            Name.InnerText = DASettings.TaxCode;
                                            ItemSalesTaxRef.AppendChild(Name);
                                        }
                                        XmlElement sales = serviceLineAddDoc.CreateElement("SalesOrPurchase");
                                        bool isSales = false;
                                        // As for non-inventory items, the line's rate is the
                                        // price, and SalesOrPurchase is appended only when it has
                                        // content.
                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            XmlElement ItemPrice = serviceLineAddDoc.CreateElement("Price");
                                            ItemPrice.InnerText = stream[4].Trim();
                                            sales.AppendChild(ItemPrice);
                                            isSales = true;
                                        } 
                                        if (DASettings.IncomeAccount != string.Empty)
                                        {
                                            XmlElement incomeAccount = serviceLineAddDoc.CreateElement("AccountRef");
                                            sales.AppendChild(incomeAccount);
                                            XmlElement Name = serviceLineAddDoc.CreateElement("FullName");
                                            Name.InnerText = DASettings.IncomeAccount;
                                            incomeAccount.AppendChild(Name);
                                            isSales = true;
                                        }

                                        if (isSales)
                                        {
                                            serviceItemAdd.AppendChild(sales);
                                        }
                                        String StrServiceItemXMLDoc = serviceLineAddDoc.OuterXml;
                                        string strServiceItemQueryRes = string.Empty;

                                        try
                                        {
                                            try
                                            {
                                                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                            }
                                            catch
                                            {
                                            }
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                                            strServiceItemQueryRes = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, StrServiceItemXMLDoc);
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }
                                    // Inventory parts put the price and accounts directly on
                                    // ItemInventoryAdd instead of inside SalesOrPurchase. They
                                    // also carry the COGS and asset accounts. Each of these
                                    // elements is added only when its setting is non-empty.
                                    if (DASettings.Type == "InventoryPart")
                                    {
                                        XmlDocument ItemInventoryAddDoc = new XmlDocument();
                                        ItemInventoryAddDoc.AppendChild(ItemInventoryAddDoc.CreateXmlDeclaration("1.0", null, null));
                                        ItemInventoryAddDoc.AppendChild(ItemInventoryAddDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                        XmlElement ItemInventoryAddRootElement = ItemInventoryAddDoc.CreateElement("QBXML");
                                        ItemInventoryAddDoc.AppendChild(ItemInventoryAddRootElement);
                                        XmlElement ItemInventoryAddMessageRq = ItemInventoryAddDoc.CreateElement("QBXMLMsgsRq");
                                        ItemInventoryAddRootElement.AppendChild(ItemInventoryAddMessageRq);
                                        ItemInventoryAddMessageRq.SetAttribute("onError", "stopOnError");
                                        XmlElement ItemInventoryAddRq = ItemInventoryAddDoc.CreateElement("ItemInventoryAddRq");
                                        ItemInventoryAddMessageRq.AppendChild(ItemInventoryAddRq);
                                        ItemInventoryAddRq.SetAttribute("requestID", "1");

                                        XmlElement ItemInventoryAdd = ItemInventoryAddDoc.CreateElement("ItemInventoryAdd");
                                        ItemInventoryAddRq.AppendChild(ItemInventoryAdd);

                                        XmlElement ItemName = ItemInventoryAddDoc.CreateElement("Name");
                                        ItemName.InnerText = subItem[i];
                                        ItemInventoryAdd.AppendChild(ItemName);
                                        // The parent rules match the other item types: a parent is
                                        // set only for levels 1 and 2.
                                        if (i > 0 && i <= 2 && subItem[i] != null && subItem[i] != string.Empty)
                                        {
                                            XmlElement ItemAccountRef = ItemInventoryAddDoc.CreateElement("ParentRef");
                                            ItemInventoryAdd.AppendChild(ItemAccountRef);
                                            if (i == 2)
                                            {
                                                XmlElement Name = ItemInventoryAddDoc.CreateElement("FullName");
                                                Name.InnerText = subItem[i - 2] + ":" + subItem[i - 1];
                                                ItemAccountRef.AppendChild(Name);
                                            }
                                            else if (i == 1)
                                            {
                                                XmlElement Name = ItemInventoryAddDoc.CreateElement("FullName");
                                                Name.InnerText = subItem[i - 1];
                                                ItemAccountRef.AppendChild(Name);
                                            }
                                        }
                                        if (DASettings.TaxCode != string.Empty && DASettings.TaxCode.Length < 4)
                                        {
                                            XmlElement ItemSalesTaxRef = ItemInventoryAddDoc.CreateElement("SalesTaxCodeRef");
                                            ItemInventoryAdd.AppendChild(ItemSalesTaxRef);
                                            XmlElement Name = ItemInventoryAddDoc.CreateElement("FullName");
                                            Name.InnerText = DASettings.TaxCode;
                                            ItemSalesTaxRef.AppendChild(Name);
                                        }
                                        if (stream[4].Trim() != string.Empty)
                                        {
                                            // For inventory items the line's rate is sent as
                                            // SalesPrice, not Price.
                                            XmlElement ItemPrice = ItemInventoryAddDoc.CreateElement("SalesPrice");
                                            ItemPrice.InnerText = stream[4].Trim();
                                            ItemInventoryAdd.AppendChild(ItemPrice);
                                        }
                                        if (DASettings.IncomeAccount != string.Empty)
                                        {
                                            XmlElement incomeAccount = ItemInventoryAddDoc.CreateElement("IncomeAccountRef");
                                            ItemInventoryAdd.AppendChild(incomeAccount);
                                            XmlElement Name = ItemInventoryAddDoc.CreateElement("FullName");
                                            Name.InnerText = DASettings.IncomeAccount;
                                            incomeAccount.AppendChild(Name);
                                        }
                                        if (DASettings.COGSAccount != string.Empty)
                                        {
                                            XmlElement COGSAccount = ItemInventoryAddDoc.CreateElement("COGSAccountRef");
                                            ItemInventoryAdd.AppendChild(COGSAccount);
                                            XmlElement Name = ItemInventoryAddDoc.CreateElement("FullName");
                                            Name.InnerText = DASettings.COGSAccount;
                                            COGSAccount.AppendChild(Name);
                                        }
                                        if (DASettings.AssetAccount != string.Empty)
                                        {
                                            XmlElement AssetAccount = ItemInventoryAddDoc.CreateElement("AssetAccountRef");
                                            ItemInventoryAdd.AppendChild(AssetAccount);
                                            XmlElement Name = ItemInventoryAddDoc.CreateElement("FullName");
                                            Name.InnerText = DASettings.AssetAccount;
                                            AssetAccount.AppendChild(Name);
                                        }
                                        String StrInvItemXMLDoc = ItemInventoryAddDoc.OuterXml;
                                        string strInvItemResponse = string.Empty;
                                        
                                        try
                                        {
                                            try
                                            {
                                                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                            }
                                            catch
                                            {
                                            }
                                            // The inventory add is sent in a fresh session in the
                                            // same way, and any failure is only logged.
                                            CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                                            strInvItemResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, StrInvItemXMLDoc);
                                        }
                                        catch (Exception ex)
                                        {
                                            CommonUtilities.WriteErrorLog(ex.Message);
                                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                                        }
                                    }
                                    #endregion
                                }
                            }						
                        }
                    }
                }
             }
             catch (Exception ex)
             {
                // This catches anything thrown above, including XML load errors inside the finally
                // blocks, logs it and returns. Item problems therefore never stop the import.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
             }
        }
        /// <summary>
        /// Single-level form of CreateItem for a different field layout: field 2 holds the item
        /// name and field 3 its price. The name is queried and added exactly as given, without
        /// colon splitting or ParentRef. Errors are logged and swallowed in the same way.
        /// </summary>
        private void CreateNewItem(string[] stream)
        {
            try
            {
                DefaultAccountSettings DASettings = new DefaultAccountSettings();
                DASettings = DASettings.GetDefaultAccountSettings();

                // Only the trimmed field is used. No length limit or quote removal is applied
                // here.
                string itemRef = stream[2].Trim();

                XmlDocument myXMLDoc = new XmlDocument();
                myXMLDoc.AppendChild(myXMLDoc.CreateXmlDeclaration("1.0", null, null));
                myXMLDoc.AppendChild(myXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                XmlElement myRootElement = myXMLDoc.CreateElement("QBXML");
                myXMLDoc.AppendChild(myRootElement);
                XmlElement messageRq = myXMLDoc.CreateElement("QBXMLMsgsRq");
                myRootElement.AppendChild(messageRq);
                messageRq.SetAttribute("onError", "stopOnError");
                XmlElement itemQueueRq = myXMLDoc.CreateElement("ItemQueryRq");
                messageRq.AppendChild(itemQueueRq);
                itemQueueRq.SetAttribute("requestID", "1");
                XmlElement fullName1 = myXMLDoc.CreateElement("FullName");
                // The query uses the whole name as the full path, so "A:B" is looked up as a
                // sub-item path.
                fullName1.InnerText = itemRef;
                itemQueueRq.AppendChild(fullName1);
                string strItemQueue = myXMLDoc.OuterXml;
                string strRes = string.Empty;
                try
                {
                    try
                    {
                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                    }
                    catch
                    {
                    }
                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                    // The query runs in a fresh session on CompanyFileName.
                    strRes = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, strItemQueue);
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                }
                finally
                {
                    if (strRes != string.Empty)
                    {
                        XmlDocument ItemQueryQueryRsXML = new XmlDocument();
                        ItemQueryQueryRsXML.LoadXml(strRes);
                        string strAddResult = string.Empty;
                        foreach (XmlNode oNode in ItemQueryQueryRsXML.SelectNodes("/QBXML/QBXMLMsgsRs/ItemQueryRs"))
                        {
                            strAddResult = oNode.Attributes["statusSeverity"].Value;
                        }
                        ItemQueryQueryRsXML.RemoveAll();
                        // As in CreateItem, a status of Error or Warn starts an add, and an empty
                        // response skips it.
                        if (strAddResult == "Error" || strAddResult == "Warn")
                        {
                            #region ItemAdd
                            // Only the three known Type values lead to an add; any other value
                            // does nothing.
                            if (DASettings.Type == "NonInventoryPart")
                            {
                                XmlDocument nonQuickReceiptLineAddDoc = new XmlDocument();
                                nonQuickReceiptLineAddDoc.AppendChild(nonQuickReceiptLineAddDoc.CreateXmlDeclaration("1.0", null, null));
                                nonQuickReceiptLineAddDoc.AppendChild(nonQuickReceiptLineAddDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement nonQuickReceiptLineAddMainRootElement = nonQuickReceiptLineAddDoc.CreateElement("QBXML");
                                nonQuickReceiptLineAddDoc.AppendChild(nonQuickReceiptLineAddMainRootElement);
                                XmlElement nonQuickReceiptLineAddMessageRq = nonQuickReceiptLineAddDoc.CreateElement("QBXMLMsgsRq");
                                nonQuickReceiptLineAddMainRootElement.AppendChild(nonQuickReceiptLineAddMessageRq);
                                nonQuickReceiptLineAddMessageRq.SetAttribute("onError", "stopOnError");

                                XmlElement nonInventoryItemAddRq = nonQuickReceiptLineAddDoc.CreateElement("ItemNonInventoryAddRq");
                                nonQuickReceiptLineAddMessageRq.AppendChild(nonInventoryItemAddRq);
                                nonInventoryItemAddRq.SetAttribute("requestID", "1");

                                XmlElement nonInventoryItemAdd = nonQuickReceiptLineAddDoc.CreateElement("ItemNonInventoryAdd");
                                nonInventoryItemAddRq.AppendChild(nonInventoryItemAdd); 

                                XmlElement ItemName = nonQuickReceiptLineAddDoc.CreateElement("Name");
                                // The whole name becomes Name, so a name with colons is sent as a
                                // single name, not as a path of levels.
                                ItemName.InnerText = itemRef;
                                nonInventoryItemAdd.AppendChild(ItemName);

                                // The same tax code rule as CreateItem applies: the code must be
                                // set and at most three characters long.
                                if (DASettings.TaxCode != string.Empty && DASettings.TaxCode.Length < 4)
                                {
                                    XmlElement ItemSalesTaxRef = nonQuickReceiptLineAddDoc.CreateElement("SalesTaxCodeRef");
                                    nonInventoryItemAdd.AppendChild(ItemSalesTaxRef);
                                    XmlElement Name = nonQuickReceiptLineAddDoc.CreateElement("FullName");
                                    Name.InnerText = DASettings.TaxCode;
                                    ItemSalesTaxRef.AppendChild(Name);
                                }
                                XmlElement sales = nonQuickReceiptLineAddDoc.CreateElement("SalesOrPurchase");

                                bool isSales = false;
                                // The price comes from field 3 here, where CreateItem reads field
                                // 4.
                                if (stream[3].Trim() != string.Empty)
                                {
                                    XmlElement ItemPrice = nonQuickReceiptLineAddDoc.CreateElement("Price");
                                    ItemPrice.InnerText = stream[3].Trim();
                                    sales.AppendChild(ItemPrice);
                                    isSales = true;
                                }
                                // SalesOrPurchase is appended below only if a price or an income
                                // account was added to it.
                                if (DASettings.IncomeAccount != string.Empty)
                                {
                                    XmlElement incomeAccount = nonQuickReceiptLineAddDoc.CreateElement("AccountRef");
                                    sales.AppendChild(incomeAccount);
                                    XmlElement Name = nonQuickReceiptLineAddDoc.CreateElement("FullName");
                                    Name.InnerText = DASettings.IncomeAccount;
                                    incomeAccount.AppendChild(Name);
                                    isSales = true;
                                }
                                if (isSales)
                                {
                                    nonInventoryItemAdd.AppendChild(sales);
                                }
                                String StrItemXMLDoc = nonQuickReceiptLineAddDoc.OuterXml;
                                string strItemQueryRes = string.Empty;
                              
                                try
                                {
                                    try
                                    {
                                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                    }
                                    catch
                                    {
                                    }
                                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                                    strItemQueryRes = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, StrItemXMLDoc);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                            }
                            // Type holds a single value, so at most one of the three add blocks
                            // runs.
                            if (DASettings.Type == "Service")
                            {
                                XmlDocument serviceLineAddDoc = new XmlDocument();
                                serviceLineAddDoc.AppendChild(serviceLineAddDoc.CreateXmlDeclaration("1.0", null, null));
                                serviceLineAddDoc.AppendChild(serviceLineAddDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement serviceLineAddMainRootElement = serviceLineAddDoc.CreateElement("QBXML");
                                serviceLineAddDoc.AppendChild(serviceLineAddMainRootElement);
                                XmlElement serviceLineAddMessageRq = serviceLineAddDoc.CreateElement("QBXMLMsgsRq");
                                serviceLineAddMainRootElement.AppendChild(serviceLineAddMessageRq);
                                serviceLineAddMessageRq.SetAttribute("onError", "stopOnError");

                                XmlElement serviceItemAddRq = serviceLineAddDoc.CreateElement("ItemServiceAddRq");
                                serviceLineAddMessageRq.AppendChild(serviceItemAddRq);
                                serviceItemAddRq.SetAttribute("requestID", "1");

                                XmlElement serviceItemAdd = serviceLineAddDoc.CreateElement("ItemServiceAdd");
                                serviceItemAddRq.AppendChild(serviceItemAdd);

                                XmlElement ItemName = serviceLineAddDoc.CreateElement("Name");
                                ItemName.InnerText = itemRef;
                                serviceItemAdd.AppendChild(ItemName);

                                if (DASettings.TaxCode != string.Empty && DASettings.TaxCode.Length < 4)
                                {
                                    XmlElement ItemSalesTaxRef = serviceLineAddDoc.CreateElement("SalesTaxCodeRef");
                                    serviceItemAdd.AppendChild(ItemSalesTaxRef);
                                    XmlElement Name = serviceLineAddDoc.CreateElement("FullName");
                                    Name.InnerText = DASettings.TaxCode;
                                    ItemSalesTaxRef.AppendChild(Name);
                                }
                                XmlElement sales = serviceLineAddDoc.CreateElement("SalesOrPurchase");
                                bool isSales = false;
                                // Field 3 is the price for service items as well.
                                if (stream[3].Trim() != string.Empty)
                                {
                                    XmlElement ItemPrice = serviceLineAddDoc.CreateElement("Price");
                                    ItemPrice.InnerText = stream[3].Trim();
                                    sales.AppendChild(ItemPrice);
                                    isSales = true;
                                }
                                if (DASettings.IncomeAccount != string.Empty)
                                  {
                                    XmlElement incomeAccount = serviceLineAddDoc.CreateElement("AccountRef");
                                    sales.AppendChild(incomeAccount);
                                    XmlElement Name = serviceLineAddDoc.CreateElement("FullName");
                                    Name.InnerText = DASettings.IncomeAccount;
                                    incomeAccount.AppendChild(Name);
                                    isSales = true;
                                }
                                if (isSales)
                                {
                                    serviceItemAdd.AppendChild(sales);
                                }
                                String StrServiceItemXMLDoc = serviceLineAddDoc.OuterXml;
                                string strServiceItemQueryRes = string.Empty;
                              

                                try
                                {
                                    try
                                    {
                                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                    }
                                    catch
                                    {
                                    }
                                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                                    strServiceItemQueryRes = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, StrServiceItemXMLDoc);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                            }
                            // As in CreateItem, inventory parts carry the price and accounts
                            // directly on ItemInventoryAdd, each only when set.
                            if (DASettings.Type == "InventoryPart")
                            {
                                XmlDocument ItemInventoryAddDoc = new XmlDocument();
                                ItemInventoryAddDoc.AppendChild(ItemInventoryAddDoc.CreateXmlDeclaration("1.0", null, null));
                                ItemInventoryAddDoc.AppendChild(ItemInventoryAddDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
                                XmlElement ItemInventoryAddRootElement = ItemInventoryAddDoc.CreateElement("QBXML");
                                ItemInventoryAddDoc.AppendChild(ItemInventoryAddRootElement);
                                XmlElement ItemInventoryAddMessageRq = ItemInventoryAddDoc.CreateElement("QBXMLMsgsRq");
                                ItemInventoryAddRootElement.AppendChild(ItemInventoryAddMessageRq);
                                ItemInventoryAddMessageRq.SetAttribute("onError", "stopOnError");
                                XmlElement ItemInventoryAddRq = ItemInventoryAddDoc.CreateElement("ItemInventoryAddRq");
                                ItemInventoryAddMessageRq.AppendChild(ItemInventoryAddRq);
                                ItemInventoryAddRq.SetAttribute("requestID", "1");

                                XmlElement ItemInventoryAdd = ItemInventoryAddDoc.CreateElement("ItemInventoryAdd");
                                ItemInventoryAddRq.AppendChild(ItemInventoryAdd);

                                XmlElement ItemName = ItemInventoryAddDoc.CreateElement("Name");
                                ItemName.InnerText = itemRef;
                                ItemInventoryAdd.AppendChild(ItemName);

                                if (DASettings.TaxCode != string.Empty && DASettings.TaxCode.Length < 4)
                                {
                                    XmlElement ItemSalesTaxRef = ItemInventoryAddDoc.CreateElement("SalesTaxCodeRef");
                                    ItemInventoryAdd.AppendChild(ItemSalesTaxRef);
                                    XmlElement Name = ItemInventoryAddDoc.CreateElement("FullName");
                                    Name.InnerText = DASettings.TaxCode;
                                    ItemSalesTaxRef.AppendChild(Name);
                                }
                                // Field 3 becomes SalesPrice for the inventory item.
                                if (stream[3].Trim() != string.Empty)
                                {
                                    XmlElement ItemPrice = ItemInventoryAddDoc.CreateElement("SalesPrice");
                                    ItemPrice.InnerText = stream[3].Trim();
                                    ItemInventoryAdd.AppendChild(ItemPrice);
                                }
                                if (DASettings.IncomeAccount != string.Empty)
                                {
                                    XmlElement incomeAccount = ItemInventoryAddDoc.CreateElement("IncomeAccountRef");
                                    ItemInventoryAdd.AppendChild(incomeAccount);
                                    XmlElement Name = ItemInventoryAddDoc.CreateElement("FullName");
                                    Name.InnerText = DASettings.IncomeAccount;
                                    incomeAccount.AppendChild(Name);
                                }
                                if (DASettings.COGSAccount != string.Empty)
                                {
                                    XmlElement COGSAccount = ItemInventoryAddDoc.CreateElement("COGSAccountRef");
                                    ItemInventoryAdd.AppendChild(COGSAccount);
                                    XmlElement Name = ItemInventoryAddDoc.CreateElement("FullName");
                                    Name.InnerText = DASettings.COGSAccount;
                                    COGSAccount.AppendChild(Name);
                                }
                                if (DASettings.AssetAccount != string.Empty)
                                {
                                    XmlElement AssetAccount = ItemInventoryAddDoc.CreateElement("AssetAccountRef");
                                    ItemInventoryAdd.AppendChild(AssetAccount);
                                    XmlElement Name = ItemInventoryAddDoc.CreateElement("FullName");
                                    Name.InnerText = DASettings.AssetAccount;
                                    AssetAccount.AppendChild(Name);
                                }
                                String StrInvItemXMLDoc = ItemInventoryAddDoc.OuterXml;
                                string strInvItemResponse = string.Empty;
                              
                                try
                                {
                                    try
                                    {
                                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                                    }
                                    catch
                                    {
                                    }
                                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(CompanyFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                                    // The inventory add is sent in a fresh session, and a failure
                                    // is logged only.
                                    strInvItemResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, StrInvItemXMLDoc);
                                }
                                catch (Exception ex)
                                {
                                    CommonUtilities.WriteErrorLog(ex.Message);
                                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the query or add is logged here and swallowed.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }

        }
		/// <summary>
        /// Parses the order line stream
        /// </summary>
        /// <param name="stream">Fields of the line stream</param>
        /// <returns>true if successfull , false otherwise</returns>
        private bool AddZenCart2(String[] stream)
        {
            // Line fields are read in this order: 3 item name, 4 unit rate, 5 amount (sales
            // receipts only), 7 quantity, 8 description. Field 6 is not read. The settings loaded
            // here decide whether rates are converted from gross to net.
            DefaultAccountSettings DASettings = new DefaultAccountSettings();
            DASettings = DASettings.GetDefaultAccountSettings();
            string strTaxRate = string.Empty;
            string saleTaxFullName = string.Empty;
            // Gross-to-net applies only when the setting is "1" and a default tax code exists. The
            // code's sales tax item is looked up in the company file, and its rate is read. An
            // empty rate leaves prices as given.
            if (DASettings.GrossToNet == "1" && DASettings.TaxCode != string.Empty)
            {
                saleTaxFullName = QBCommonUtilities.GetItemSaleTaxFullName(CommonUtilities.GetInstance().CompanyFile, DASettings.TaxCode);
                strTaxRate = QBCommonUtilities.GetTaxRateFromSalesTaxCode(CommonUtilities.GetInstance().CompanyFile, saleTaxFullName);
            }
            if(CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                 SalesReceiptLineAdd salesReceiptLineAdd1 = new SalesReceiptLineAdd();

                if (stream[3].Trim() != string.Empty)
                {
                    // Item names are cut to 31 characters before CreateItem sees them. A
                    // 40-character name keeps its first 31, so the name queried and created is the
                    // shortened one.
                    if (stream[3].Trim().Length > 31)
                    {
                        stream[3] = stream[3].Trim().Remove(31, (stream[3].Trim().Length - 31));
                    }
                    // CreateItem runs before the line is built, so a missing item is created,
                    // where possible, before the transaction that uses it reaches QuickBooks. It
                    // receives the whole field array and reads fields 3 and 4.
                    CreateItem(stream);
                    try
                    {
                        if (stream[3].Trim().Contains(": "))
                        {
                            // The item reference is changed after CreateItem has run. The
                            // space after the first colon that has one is removed, so "Shirts: Red"
                            // becomes "Shirts:Red". A failure here is swallowed, and the reference
                            // is then used unchanged.
                            stream[3] =    stream[3].Remove((stream[3].IndexOf(": ") + 1), 1);
                        }
                    }
                    catch
                    {
                    }
                    salesReceiptLineAdd1.ItemRef = new QuickBookEntities.ItemRef(stream[3].Trim().Replace("'", string.Empty));
                }
                else
                {
                    // An empty item field leaves the line with no ItemRef.
                    salesReceiptLineAdd1.ItemRef = null;
                }

                // The description is copied without quotes and without any length limit.
                if (stream[8].Trim() != string.Empty)
                {
                    salesReceiptLineAdd1.Desc = stream[8].Trim().Replace("'", string.Empty);
                }
                if (stream[4].Trim() != string.Empty)
                {
                    if (strTaxRate != string.Empty)
                    {
                        decimal gtnResult = 0;
                        // Only AU, UK and CA company files get the conversion. Other country
                        // versions send the gross price even when a tax rate was found.
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal price = Convert.ToDecimal(stream[4].Trim());
                            decimal taxRate = Convert.ToDecimal(strTaxRate);
                            // Net price = gross / (1 + rate/100). A price of 110 at a 10 percent
                            // rate gives 110 / 1.1 = 100, and 11.50 at 15 percent gives 10. The
                            // result is rounded to five decimals. Convert.ToDecimal throws on text
                            // that is not a number, and nothing here catches it, so Parse stops.
                            gtnResult = price / (((taxRate / 100) + 1));
                            salesReceiptLineAdd1.Rate = Math.Round(gtnResult, 5).ToString();
                        }
                        else
                        {
                            salesReceiptLineAdd1.Rate = stream[4].Trim();
                        }
                    }
                    else
                    {
                        // Without a tax rate, the rate text is passed on unparsed.
                        salesReceiptLineAdd1.Rate = stream[4].Trim();
                    }
                }
                if (stream[5].Trim() != string.Empty)
                {
                    // Amount is read only for sales receipts. A parsable number is rounded to two
                    // places and formatted with at least two integer digits, so 5 becomes "05.00"
                    // and 123.456 becomes "123.46". The current culture's decimal separator is
                    // used. Text that does not parse is passed through unchanged.
                    double bValue = 0.0f;
                    try
                    {
                        if (double.TryParse(stream[5].Trim(), out bValue))
                        {
                            salesReceiptLineAdd1.Amount = string.Format("{0:00.00}", Math.Round(bValue,2));
                        }
                        else
                        {
                            salesReceiptLineAdd1.Amount = stream[5].Trim();
                        }
                    }
                    catch
                    {
                        salesReceiptLineAdd1.Amount = stream[5].Trim();
                    }
                }
               
                if (stream[7].Trim() != string.Empty)
                {
                    // Quantity is passed through as text, with quotes removed.
                    salesReceiptLineAdd1.Quantity = stream[7].Trim().Replace("'", string.Empty);
                }
               
                // Lines are appended in file order after the header's Clear, so the receipt lists
                // items in the order the attachment gives them.
                m_salesReceiptAdd.SalesReceiptLineAdd.Add(salesReceiptLineAdd1);
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                SalesOrderLineAdd salesOrderLineAdd1 = new SalesOrderLineAdd();
                if (stream[3].Trim() != string.Empty)
                {

                    // The sales order branch repeats the receipt steps: shorten the item name to
                    // 31 characters, run CreateItem, then drop the space after the first ": ".
                    if (stream[3].Trim().Length > 31)
                    {
                        stream[3] = stream[3].Trim().Remove(31, (stream[3].Trim().Length - 31));
                    }
                    CreateItem(stream);
                    try
                    {
                        if (stream[3].Trim().Contains(": "))
                        {
                            stream[3] = stream[3].Remove((stream[3].IndexOf(": ") + 1), 1);
                        }
                    }
                    catch
                    {
                    }
                    salesOrderLineAdd1.ItemRef = new QuickBookEntities.ItemRef(stream[3].Trim().Replace("'", string.Empty));
                }
                else
                {
                    // An empty item field leaves the order line with no ItemRef.
                    salesOrderLineAdd1.ItemRef = null;
                }
                if (stream[8].Trim() != string.Empty)
                {
                    salesOrderLineAdd1.Desc = stream[8].Trim().Replace("'", string.Empty);
                }
                // Sales order and invoice lines take only the rate and never field 5, so their
                // Amount is not set here.
                if (stream[4].Trim() != string.Empty)
                {
                    if (strTaxRate != string.Empty)
                    {
                        decimal gtnResult = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal price = Convert.ToDecimal(stream[4].Trim());
                            decimal taxRate = Convert.ToDecimal(strTaxRate);
                            // The same gross-to-net formula applies: for example, 110 at 10
                            // percent becomes 100, rounded to five decimals.
                            gtnResult = price / (((taxRate / 100) + 1));
                            salesOrderLineAdd1.Rate = Math.Round(gtnResult, 5).ToString();
                        }
                        else
                        {
                            salesOrderLineAdd1.Rate = stream[4].Trim();
                        }
                    }
                    else
                    {
                        salesOrderLineAdd1.Rate = stream[4].Trim();
                    }
                }
                
                if (stream[7].Trim() != string.Empty)
                {
                    salesOrderLineAdd1.Quantity = stream[7].Trim().Replace("'", string.Empty);
                }

                // Order lines are kept in file order.
                m_salesOrderAdd.SalesOrderLineAdd.Add(salesOrderLineAdd1);
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                InvoiceLineAdd invoiceLineAdd1 = new InvoiceLineAdd();
                if (stream[3].Trim() != string.Empty)
                {
                    // Invoice lines are built exactly as order lines: the name is shortened, the
                    // item is created if missing, and ": " becomes ":".
                    if (stream[3].Trim().Length > 31)
                    {
                        stream[3] = stream[3].Trim().Remove(31, (stream[3].Trim().Length - 31));
                    }
                    CreateItem(stream);
                    try
                    {
                        if (stream[3].Trim().Contains(": "))
                        {
                            stream[3] = stream[3].Remove((stream[3].IndexOf(": ") + 1), 1);
                        }
                    }
                    catch
                    {
                    }
                    invoiceLineAdd1.ItemRef = new QuickBookEntities.ItemRef(stream[3].Trim().Replace("'", string.Empty));
                }
                else
                {
                    invoiceLineAdd1.ItemRef = null;
                }
                if (stream[8].Trim() != string.Empty)
                {
                    invoiceLineAdd1.Desc = stream[8].Trim().Replace("'", string.Empty);
                }
                if (stream[4].Trim() != string.Empty)
                {
                    if (strTaxRate != string.Empty)
                    {
                        decimal gtnResult = 0;
                        if (CommonUtilities.GetInstance().CountryVersion == "AU" || CommonUtilities.GetInstance().CountryVersion == "UK" || CommonUtilities.GetInstance().CountryVersion == "CA")
                        {
                            decimal price = Convert.ToDecimal(stream[4].Trim());
                            decimal taxRate = Convert.ToDecimal(strTaxRate);
                            // This is the same net price calculation as for receipts and orders.
                            gtnResult = price / (((taxRate / 100) + 1));
                            invoiceLineAdd1.Rate = Math.Round(gtnResult, 5).ToString();
                        }
                        else
                        {
                            invoiceLineAdd1.Rate = stream[4].Trim();
                        }
                    }
                    else
                    {
                        invoiceLineAdd1.Rate = stream[4].Trim();
                    }
                }
               
                if (stream[7].Trim() != string.Empty)
                {
                    invoiceLineAdd1.Quantity = stream[7].Trim().Replace("'", string.Empty);
                }
                // Invoice lines are kept in file order.
                m_invoiceAdd.InvoiceLineAdd.Add(invoiceLineAdd1);
            }
            // The result is true once a line is added; problems surface as exceptions.
            return true;
        }

        /// <summary>
        /// Adds a single shipping line to the selected transaction, priced from serviceCost, when
        /// the cost is a positive number and a shipping item is set. Parse calls it once after the
        /// last line, so the shipping line comes after every item line and only the last stored
        /// cost counts.
        /// </summary>
        private bool AddZenCart2Shipping()
        {
            // The checks run left to right, so the null and blank tests guard Convert.ToDecimal. A
            // non-numeric cost still throws from the conversion and ends Parse. A cost of 0 or
            // less, or no ShippingItem, adds nothing and still returns true.
            if (serviceCost != null && serviceCost.Trim()!=string.Empty && Convert.ToDecimal(serviceCost) > 0 && ShippingItem != null && ShippingItem.Trim()!=string.Empty)
            {
               
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
                {
                    SalesReceiptLineAdd salesReceiptLineAdd1 = new SalesReceiptLineAdd();
                    // The shipping item is referenced by name only. It is not queried or created
                    // here, unlike the order's item lines.
                    salesReceiptLineAdd1.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                    decimal cost = Convert.ToDecimal(serviceCost);
                    // Only Amount is set, formatted to two decimals (for example, 7.5 becomes
                    // "7.50"). No rate or quantity is given.
                    salesReceiptLineAdd1.Amount = string.Format("{0:0.00}",cost);

                    m_salesReceiptAdd.SalesReceiptLineAdd.Add(salesReceiptLineAdd1);

                }
                // These are separate ifs, but EDIClickedItem equals at most one of the values, so
                // no more than one shipping line is added.
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
                {
                    SalesOrderLineAdd salesOrderLineAdd1 = new SalesOrderLineAdd();
                    salesOrderLineAdd1.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                    decimal cost = Convert.ToDecimal(serviceCost);
                    salesOrderLineAdd1.Amount = string.Format("{0:0.00}", cost);

                    m_salesOrderAdd.SalesOrderLineAdd.Add(salesOrderLineAdd1);

                }
                if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
                {
                    InvoiceLineAdd invoiceLineAdd1 = new InvoiceLineAdd();
                    invoiceLineAdd1.ItemRef = new QuickBookEntities.ItemRef(ShippingItem);
                    decimal cost = Convert.ToDecimal(serviceCost);
                    invoiceLineAdd1.Amount = string.Format("{0:0.00}", cost);

                    m_invoiceAdd.InvoiceLineAdd.Add(invoiceLineAdd1);
                }
             
            }
            return true;
        }
        /// <summary>
        /// Parses the given string, exports the transaction to QuickBooks and sets the status of the message
        /// and its attachment.
        /// </summary>
        /// <param name="attachmentContent">The string that is to be parsed</param>
        public void Parse(string attachmentContent, string appName)
        {
            ZenCartQuickBooks zencartQuickbooks = new ZenCartQuickBooks(m_messageId);
            // CompanyFileName has to be set before any line is parsed, because AddCustomer and
            // CreateItem open their sessions on it.
            this.CompanyFileName = appName;
            // One empty ShipAddress is placed in a new collection before parsing, and AddZenCart1
            // writes into ShipAddress[0]. The new collection also drops any address left from an
            // earlier Parse on this instance.
            ShipAddress zenCartshipAddress = new ShipAddress();
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                m_salesReceiptAdd.ShipAddress = new Collection<ShipAddress>();
                m_salesReceiptAdd.ShipAddress.Add(zenCartshipAddress);
               
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                m_salesOrderAdd.ShipAddress = new Collection<ShipAddress>();
                m_salesOrderAdd.ShipAddress.Add(zenCartshipAddress);

            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                m_invoiceAdd.ShipAddress = new Collection<ShipAddress>();
                m_invoiceAdd.ShipAddress.Add(zenCartshipAddress);

            }
           
			// The DataTable stays empty; it is only handed to DisplaySummary.
			DataTable dataTable = new DataTable();
			// The first line of the attachment is skipped, because startIndex lands just past the
			// first newline. With no newline at all, IndexOf returns -1, startIndex becomes 0, and
			// the single line is parsed.
			int startIndex=attachmentContent.IndexOf("\n")+"\n".Length;
			int endLineIndex = attachmentContent.IndexOf("\n", startIndex);
			
			// A last line without a trailing newline ends at the content length.
			endLineIndex = (endLineIndex == -1) ? attachmentContent.Length : endLineIndex;
			string statusMessage=string.Empty;

		
			int failureCount = 0;
			int successCount=0;
			// Each pass takes the text between startIndex and endLineIndex as one line. With
			// "\r\n" line endings, the "\r" stays on the last field, and the Trim calls on each
			// field remove it.
			while (endLineIndex <= attachmentContent.Length)
			{
				// Fields are split on "|" with no quoting, so a field cannot contain a pipe. Field
				// 0 is the record tag.
				String[] datastream = attachmentContent.Substring(startIndex, endLineIndex - startIndex).Split("|".ToCharArray());

				// Only ZenCart1 header lines and ZenCart2 item lines are used. Blank lines and any
				// other tag are passed over without error.
				if (datastream[0].Trim().Equals( "ZenCart1" ))
				{	
					if (!AddZenCart1(datastream))
						throw new Exception("Error in parsing ZenCart stream in the attachment.");
				}
				else if(datastream [0].Trim().Equals( "ZenCart2" ))
				{
					if(!AddZenCart2(datastream))
						throw new Exception("Error in parsing the ZenCart Item stream in the attachment.");
				}
                
                // This skips the newline itself. Once that moves past the end, the loop stops,
                // which also handles a newline at the very end of the content.
                startIndex = endLineIndex + "\n".Length;

                if (startIndex >= attachmentContent.Length)
                    break;
                endLineIndex = attachmentContent.IndexOf("\n", startIndex);

                endLineIndex = (endLineIndex == -1) ? attachmentContent.Length : endLineIndex;
                
                
			}
            // The shipping line, from the last header's cost, comes after the item lines.
            AddZenCart2Shipping();
            // Exactly one transaction is exported per attachment, after all lines, so one of these
            // counts ends at 1 and the other at 0.
            if (!ExportToQuickBooks(ref statusMessage, appName))
            {
                failureCount++;
            }
            else
            {
                successCount++;
            }
            StringBuilder statusMgs = new StringBuilder();
            statusMgs.Append(statusMessage);
			// With IsInboundFlag set, the status text is logged and one of the shared counters on
			// CommonUtilities goes up by one. Otherwise the result is shown through
			// DisplaySummary.
			if(CommonUtilities.GetInstance().IsInboundFlag)
			{
				CommonUtilities.WriteErrorLog(statusMgs.ToString());

				if (failureCount > 0)
				{
					CommonUtilities.GetInstance().FailureCount = CommonUtilities.GetInstance().FailureCount +1;
				}
				else if (successCount > 0)
				{
					CommonUtilities.GetInstance().ProcessedCount = CommonUtilities.GetInstance().ProcessedCount + 1;
				}
			}
			else
			{
				CommonUtilities.GetInstance().DisplaySummary(failureCount,successCount, statusMgs, dataTable, 0);
			}

			// The message and its attachment get the same status: Error when the export returned
			// false, Imported otherwise. An exception thrown earlier in Parse leaves both
			// unchanged.
			if (failureCount > 0)
			{
				new EDI.Message.MessageController().ChangeMessageStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Error);
				new EDI.Message.MessageController().ChangeAttachmentStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Error);
				CommonUtilities.WriteErrorLog(statusMessage);
			}
			else
			{
				new EDI.Message.MessageController().ChangeMessageStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Imported);
				new EDI.Message.MessageController().ChangeAttachmentStatus(m_messageId, (int)EDI.Constant.Constants.MessageStatus.Imported);
			}			
		}
		
		/// <summary>
		/// Method to submit the XML to Quickbooks
		/// </summary>
		/// <returns></returns>
		public bool ExportToQuickBooks(ref string statusMessage, string AppName)
		{
            // The element name links several steps: the AddRq wrapper, the placeholder tags
            // removed, the response node read and the validation text chosen. It follows
            // EDIClickedItem, so it matches the transaction built during parsing.
            string strElementName = string.Empty;
            if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Receipt"))
            {
                strElementName = "SalesReceipt";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Sales Order"))
            {
                strElementName = "SalesOrder";
            }
            else if (CommonUtilities.GetInstance().EDIClickedItem.Equals("Invoice"))
            {
                strElementName = "Invoice";
            }
            string startupapth = Application.StartupPath;
            string strFileName;
            // The object is serialized through a temporary file in the application folder. The
            // file is named from the current tick count so that successive calls get different
            // names, and it is deleted once loaded.
            strFileName = startupapth + System.IO.Path.DirectorySeparatorChar.ToString() + (System.DateTime.Now.Ticks).ToString() + ".xml";

            try
            {
                ObjectXMLSerializer<ZenCartQuickBooks>.Save(this, strFileName);
            }
            catch
            {
                // If serialization fails, the method returns false at once and adds nothing to
                // statusMessage.
                return false;
            }
            XmlDocument myXmlDocument = new XmlDocument();
            myXmlDocument.Load(strFileName);
            // Only the root's inner XML is kept: the serialized transaction body, without the root
            // element named by XmlRoot.
            string strXMLMsgsInputTemplate = myXmlDocument.DocumentElement.InnerXml;
            XmlDocument requestXMLDoc = new XmlDocument();
            System.IO.File.Delete(strFileName);
            // Unlike the customer and item requests, this request declares ISO-8859-1 encoding in
            // its XML declaration.
            requestXMLDoc.AppendChild(requestXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            requestXMLDoc.AppendChild(requestXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement mainRootElement = requestXMLDoc.CreateElement("QBXML");
            requestXMLDoc.AppendChild(mainRootElement);
            XmlElement messageRq = requestXMLDoc.CreateElement("QBXMLMsgsRq");
            mainRootElement.AppendChild(messageRq);
            messageRq.SetAttribute("onError", "stopOnError");

            // The name is built from the element name; for example, "SalesOrder" gives a
            // SalesOrderAddRq element.
            XmlElement salesReceiptAddRq = requestXMLDoc.CreateElement(strElementName + "AddRq");
            messageRq.AppendChild(salesReceiptAddRq);

            // Tags ending in LineAddREM are unwrapped by plain text replacement: the start, end
            // and self-closing forms are removed, and any children stay in place. For invoices,
            // "<InvoiceLineAddREM>" and "</InvoiceLineAddREM>" disappear and the content between
            // them remains. Tags with attributes or other spacing would not match.
            strXMLMsgsInputTemplate = strXMLMsgsInputTemplate.Replace("<" + strElementName + "LineAddREM />", string.Empty);
            strXMLMsgsInputTemplate = strXMLMsgsInputTemplate.Replace("<" + strElementName + "LineAddREM>", string.Empty);
            strXMLMsgsInputTemplate = strXMLMsgsInputTemplate.Replace("</" + strElementName + "LineAddREM>", string.Empty);

            // ShipAddressREM tags are unwrapped in the same way.
            strXMLMsgsInputTemplate = strXMLMsgsInputTemplate.Replace("<ShipAddressREM />", string.Empty);
            strXMLMsgsInputTemplate = strXMLMsgsInputTemplate.Replace("<ShipAddressREM>", string.Empty);
            strXMLMsgsInputTemplate = strXMLMsgsInputTemplate.Replace("</ShipAddressREM>", string.Empty);

            // An empty ShipMethodRef element is dropped; one that has content stays.
            strXMLMsgsInputTemplate = strXMLMsgsInputTemplate.Replace("<ShipMethodRef />", string.Empty);

            // Setting InnerXml parses the edited text. Text that is no longer well-formed throws
            // here, and nothing in this method catches it.
            salesReceiptAddRq.InnerXml = strXMLMsgsInputTemplate;
            String strXMLDoc = string.Empty;
            string messageListID = string.Empty;
            foreach (XmlNode oRefNode in requestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/" + strElementName + "AddRq/" + strElementName + "Add"))
            {
                if (oRefNode.SelectSingleNode("RefNumber") != null)
                {
                    messageListID = oRefNode.SelectSingleNode("RefNumber").InnerText;
                }
            }
            
            strXMLDoc = requestXMLDoc.OuterXml;

            string strResponse = string.Empty;
            try
            {
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                {
                }
                // This session opens AppName, while the helper requests used CompanyFileName.
                // Parse passes the same value to both.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                // The whole wrapped document, including the declaration and the qbxml instruction,
                // is sent as one request.
                strResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXMLDoc.OuterXml);
            }
            catch (Exception ex)
            {

                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // The finally block reads the response whether or not the request threw. An empty
                // response is handled after it.
                if (strResponse != string.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(strResponse);
                    // Each AddRs node with Error severity adds a block to statusMessage with the
                    // requestID, when present, and the QuickBooks message. Warn and Info add
                    // nothing.
                    foreach (XmlNode oNode in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + strElementName + "AddRs"))
                    {
                        string resultValue = oNode.Attributes["statusSeverity"].Value;
                        if (resultValue == "Error")
                        {
                            string strReference = string.Empty;
                            try
                            {
                                // A missing requestID attribute throws on .Value, which is ignored
                                // here, so the location is left blank.
                                strReference = oNode.Attributes["requestID"].Value;
                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + ("\n ");
                            statusMessage = statusMessage + ("\nThe Error location is " + strReference + "\n");
                            statusMessage = statusMessage + (oNode.Attributes["statusMessage"].Value);
                           
                        }
                    }
                }
            }
           
            // No response means the session or request failed. The status then gets a
            // type-specific text built from this object by CommonUtilities, and the export counts
            // as failed.
            if (strResponse == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                if (strElementName.Equals("SalesReceipt"))
                {
                    statusMessage = statusMessage + BriveVel.CommonUtilities.GetInstance().ValidMessageofZenCartSalesReceipt(this);
                }
                else if (strElementName.Equals("SalesOrder"))
                {
                    statusMessage = statusMessage + BriveVel.CommonUtilities.GetInstance().ValidMessageofZenCartSalesOrder(this);
                }
                else if (strElementName.Equals("Invoice"))
                {
                    statusMessage = statusMessage + BriveVel.CommonUtilities.GetInstance().ValidMessageofZenCartInvoice(this);
                }
                statusMessage = statusMessage + ("\n ");
                return false;
            }
            else
            {
                // Success is judged on the raw text: any statusSeverity="Error" anywhere in the
                // response fails the export, while a Warn still counts as success.
                if (strResponse.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }
                return true;
            }
		}
	}
}

/*
 * Builds a sales receipt as an XML-serializable object and sends it through the shared request
 * processor as a qbXML add or modify request. ExportToQuickBooks and
 * UpdateSalesReceiptInQuickBooks share one path. Each serializes the object to a temporary file
 * and reads back the root's inner XML. It strips the wrapper elements named ...REM and wraps the
 * result in a QBXML/QBXMLMsgsRq envelope. It tags the request with a requestID, ends any previous
 * session, begins a new one and processes the request, adding error text to statusMessage.
 * CheckAndGetRefNoExistsInQuickBooks sends a RefNumber query the same way, and all three replace
 * the session ticket held by CommonUtilities. SalesReceiptQBEntryCollection looks entries up by
 * date and reference number, and SalesReceiptLineAdd holds one line.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using QuickBookEntities;
using System.IO;
using System.Collections.ObjectModel;
using Interop.QBXMLRP2;
namespace BriveVel
{
    /// <summary>
    /// Only the inner XML of this root is kept after serialization, so the root name and any
    /// namespace declarations on it never reach the request.
    /// </summary>
    [XmlRootAttribute("SalesReceiptQBEntry", Namespace = "", IsNullable = false)]
    public class SalesReceiptQBEntry
    {
        /// <summary>
        /// Element order in the request follows the order in which the serializer emits the public
        /// properties below. Reordering properties can therefore change the order of elements sent.
        /// </summary>
        private CustomerRef m_CustomerRef;
        private ClassRef m_ClassRef;
        private TemplateRef m_TemplateRef;
        /// <summary>
        /// Kept as raw text. The TxnDate getter decides whether it is serialized at all.
        /// </summary>
        private string m_TxnDate;
        private string m_RefNumber;
        /// <summary>
        /// Initialized so the property never starts null. An empty collection serializes only as an
        /// empty wrapper, which the export methods remove.
        /// </summary>
        private Collection<BillAddress> m_BillAddress = new Collection<BillAddress>();
        private Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress>();
        private string m_IsPending;
        private string m_CheckNumber;
        private PaymentMethodRef m_PaymentMethodRef;
        private string m_DueDate;
        private SalesRepRef m_SalesRepRef;
        private string m_FOB;
        private string m_ShipDate;
        private ShipMethodRef m_ShipMethodRef;
        private ItemSalesTaxRef m_ItemSalesTaxRef;
        private string m_Memo;
        private CustomerMsgRef m_CustomerMsgRef;
        private string m_IsToBePrinted;
        private string m_IsToBeEmailed;
        private string m_IsTaxIncluded;
        private CustomerSalesTaxCodeRef m_CustomerSalesTaxCodeRef;
        private DepositToAccountRef m_DepositToAccountRef;
        private CreditCardTxnInputInfo m_CreditCardTxnInputInfo;
        private CreditCardTxnResultInfo m_CreditCardTxnResultInfo;
        private string m_ExchangeRate;
        private Collection<SalesReceiptLineAdd> m_SalesReceiptLineAdd = new Collection<SalesReceiptLineAdd>();
        private string m_Others;
        private string m_IncludeRetElement;
        /// <summary>
        /// Not serialized. It exists only so SalesReceiptQBEntryCollection can match entries by
        /// calendar day.
        /// </summary>
        private DateTime m_SalesReceiptDate;
        private string m_Phone;
        private string m_Fax;
        private string m_Email;

        public SalesReceiptQBEntry()
        { }

        public CustomerRef CustomerRef
        {
            get { return m_CustomerRef; }
            set { m_CustomerRef = value; }
        }

        public ClassRef ClassRef
        {
            get { return m_ClassRef; }
            set { m_ClassRef = value; }
        }

        public TemplateRef TemplateRef
        {
            get { return m_TemplateRef; }
            set { m_TemplateRef = value; }
        }

        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            // Returning null makes the serializer omit the TxnDate element. A null field converts
            // to DateTime.MinValue and gives null, and so does any text that parses to MinValue.
            // An empty or unparseable string throws inside Convert.ToDateTime and is caught, also
            // giving null. Any other parsable text is returned exactly as stored, not reformatted.
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_TxnDate) <= System.DateTime.MinValue)
                    {
                        return null;
                    }
                    return Convert.ToString(m_TxnDate);
                }
                catch
                {
                    return null;
                }
            }
            set { m_TxnDate = value; }
        }

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        /// <summary>
        /// The XmlArray wrapper BillAddressREM is later removed as literal text, leaving each
        /// BillAddress item directly under the add or modify element.
        /// </summary>
        [XmlArray("BillAddressREM")]
        public Collection<BillAddress> BillAddress
        {
            get { return m_BillAddress; }
            set { m_BillAddress = value; }
        }

        /// <summary>
        /// Wrapped as ShipAddressREM for the same reason as BillAddress. The wrapper tags are
        /// stripped after serialization.
        /// </summary>
        [XmlArray("ShipAddressREM")]
        public Collection<ShipAddress> ShipAddress
        {
            get { return m_ShipAddress; }
            set { m_ShipAddress = value; }
        }

        [XmlElement(DataType = "string")]
        public string IsPending
        {
            get { return m_IsPending; }
            set { m_IsPending = value; }
        }

        public string CheckNumber
        {
            get { return m_CheckNumber; }
            set { m_CheckNumber = value; }
        }

        public PaymentMethodRef PaymentMethodRef
        {
            get { return m_PaymentMethodRef; }
            set { m_PaymentMethodRef = value; }
        }

        [XmlElement(DataType = "string")]
        public string DueDate
        {
            // Same rule as TxnDate: null, empty, unparseable or MinValue text yields null, so no
            // DueDate element is written.
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_DueDate) <= System.DateTime.MinValue)
                    {
                        return null;
                    }
                    return Convert.ToString(m_DueDate);
                }
                catch
                {
                    return null;
                }
            }
            set { m_DueDate = value; }
        }

        public SalesRepRef SalesRepRef
        {
            get { return m_SalesRepRef; }
            set { m_SalesRepRef = value; }
        }

        [XmlElement(DataType = "string")]
        public string ShipDate
        {
            // Unlike TxnDate and DueDate, the stored text is returned without a date check. Only a
            // null value omits the element.
            get
            {
                return m_ShipDate;
            }
            set { m_ShipDate = value; }
        }

        public ShipMethodRef ShipMethodRef
        {
            get { return m_ShipMethodRef; }
            set { m_ShipMethodRef = value; }
        }

        public string FOB
        {
            get { return m_FOB; }
            set { m_FOB = value; }
        }

        public ItemSalesTaxRef ItemSalesTaxRef
        {
            get { return m_ItemSalesTaxRef; }
            set { m_ItemSalesTaxRef = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public CustomerMsgRef CustomerMsgRef
        {
            get { return m_CustomerMsgRef; }
            set { m_CustomerMsgRef = value; }
        }

        [XmlElement(DataType = "string")]
        public string IsToBePrinted
        {
            get { return m_IsToBePrinted; }
            set { m_IsToBePrinted = value; }
        }

        [XmlElement(DataType = "string")]
        public string IsToBeEmailed
        {
            get { return m_IsToBeEmailed; }
            set { m_IsToBeEmailed = value; }
        }

        [XmlElement(DataType = "string")]
        public string IsTaxIncluded
        {
           get { return m_IsTaxIncluded; }
           set { m_IsTaxIncluded = value; }
        }

        public CustomerSalesTaxCodeRef CustomerSalesTaxCodeRef
        {
            get { return m_CustomerSalesTaxCodeRef; }
            set { m_CustomerSalesTaxCodeRef = value; }
        }

        public DepositToAccountRef DepositToAccountRef
        {
            get { return m_DepositToAccountRef; }
            set { m_DepositToAccountRef = value; }
        }

        /// <summary>
        /// Excluded from serialization, so credit card input data never appears in the generated
        /// request.
        /// </summary>
        [XmlIgnore]
        public CreditCardTxnInputInfo CreditCardTxnInputInfo
        {
            get { return m_CreditCardTxnInputInfo; }
            set { m_CreditCardTxnInputInfo = value; }
        }

        /// <summary>
        /// Also excluded from serialization. The result info is never part of the request.
        /// </summary>
        [XmlIgnore]
        public CreditCardTxnResultInfo CreditCardTxnResultInfo
        {
            get { return m_CreditCardTxnResultInfo; }
            set { m_CreditCardTxnResultInfo = value; }
        }

        /// <summary>
        /// The backing field is m_Others, but the element name comes from this property: Other.
        /// </summary>
        public string Other
        {
            get { return m_Others; }
            set { m_Others = value; }
        }

        public string ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        /// <summary>
        /// Serialized with the rest, but the export and update methods delete the Phone element
        /// from the request before it is sent.
        /// </summary>
        public string Phone
        {
            get { return m_Phone; }
            set { m_Phone = value; }
        }

        /// <summary>
        /// Like Phone, the Fax element is removed from the built request before sending.
        /// </summary>
        public string Fax
        {
            get { return m_Fax; }
            set { m_Fax = value; }
        }
        /// <summary>
        /// Like Phone and Fax, the Email element is removed from the built request before sending.
        /// </summary>
        public string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }

        /// <summary>
        /// Lines are wrapped in SalesReceiptLineAddREM. The wrapper tags are removed as text, so
        /// each SalesReceiptLineAdd item sits directly in the request body.
        /// </summary>
        [XmlArray("SalesReceiptLineAddREM")]
        public Collection<SalesReceiptLineAdd> SalesReceiptLineAdd
        {
            get { return m_SalesReceiptLineAdd; }
            set { m_SalesReceiptLineAdd = value; }
        }

        /// <summary>
        /// Excluded from serialization. The RefNumber query below writes its own IncludeRetElement
        /// instead.
        /// </summary>
        [XmlIgnore]
        public string IncludeRetElement
        {
            get { return m_IncludeRetElement; }
            set { m_IncludeRetElement = value; }
        }

        /// <summary>
        /// Excluded from serialization. It is used for lookups only.
        /// </summary>
        [XmlIgnore]
        public DateTime SalesReceiptDate
        {
            get { return m_SalesReceiptDate; }
            set { m_SalesReceiptDate = value; }
        }

        #region SalesReceiptAdd
        /// <summary>
        /// Returns true only when a response arrives and it contains no statusSeverity="Error"
        /// text, so warnings still count as success. statusMessage is only appended to, never
        /// cleared. requestText receives the full request once serialization succeeds. rowcount
        /// only labels the requestID, and AppName is passed to BeginSession.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText,int rowcount,string AppName)
        {
            // Path where the AppData XML file exists
            String appStartupPath = Application.StartupPath;
            // Path of serialized XML file
            string filePath = appStartupPath + Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // When the startup path contains "Program Files", the file is redirected to the
                // public documents folder that matches the OS name. If OSName throws, the catch
                // leaves the path unchanged.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    filePath = filePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    filePath = filePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch 
            {
            }
            try
            {
                //  Serialization of a complète Entity using Static Helper
                ObjectXMLSerializer<SalesReceiptQBEntry>.Save(this, filePath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            // Load temp XML file
            System.Xml.XmlDocument MapeialXMLDocument = new System.Xml.XmlDocument();
            // The file is loaded only to extract the root's inner XML. The document is then
            // replaced, so the envelope is built in a fresh, empty document.
            MapeialXMLDocument.Load(filePath);

            String strVXml = MapeialXMLDocument.DocumentElement.InnerXml;
            MapeialXMLDocument = new System.Xml.XmlDocument();

            // The temporary file is deleted as soon as its text has been read. A later failure
            // therefore leaves no file behind.
            System.IO.File.Delete(filePath);
            
            MapeialXMLDocument.AppendChild(MapeialXMLDocument.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // Create Request QBXMLMSGSRS AppendChild
            MapeialXMLDocument.AppendChild(MapeialXMLDocument.CreateProcessingInstruction("qbxml", ("version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\"")));

            // Create QBXML AppendChild
            XmlElement QBXMLMsgsRqQBXML = MapeialXMLDocument.CreateElement("QBXML");
            MapeialXMLDocument.AppendChild(QBXMLMsgsRqQBXML);

            //Create QBXMLMsgsRq AppendChild under QBXML
            XmlElement QBXMLMsgsRqElement = MapeialXMLDocument.CreateElement("QBXMLMsgsRq");
            QBXMLMsgsRqQBXML.AppendChild(QBXMLMsgsRqElement);
            // With stopOnError, processing of the message set halts at the first failing request.
            QBXMLMsgsRqElement.SetAttribute("onError", "stopOnError");

            XmlElement QBSalesReceiptElement = MapeialXMLDocument.CreateElement("SalesReceiptAddRq");
            QBXMLMsgsRqElement.AppendChild(QBSalesReceiptElement);

            XmlElement QBSalesReceiptAddElement = MapeialXMLDocument.CreateElement("SalesReceiptAdd");
            QBSalesReceiptElement.AppendChild(QBSalesReceiptAddElement);

            // The replacements match literal tag text. They remove the REM wrappers in both
            // open/close and self-closing forms, and drop empty SalesReceiptLineAdd items. A
            // wrapper tag carrying any attribute would not match and would stay in the request.
            strVXml = strVXml.Replace("<SalesReceiptLineAddREM />", string.Empty);
            strVXml = strVXml.Replace("<SalesReceiptLineAddREM>", string.Empty);
            strVXml = strVXml.Replace("</SalesReceiptLineAddREM>", string.Empty);
            strVXml = strVXml.Replace("<SalesReceiptLineAdd />", string.Empty);
            strVXml = strVXml.Replace("<BillAddressREM />", string.Empty);
            strVXml = strVXml.Replace("<BillAddressREM>", string.Empty);
            strVXml = strVXml.Replace("</BillAddressREM>", string.Empty);
            strVXml = strVXml.Replace("<ShipAddressREM />", string.Empty);
            strVXml = strVXml.Replace("<ShipAddressREM>", string.Empty);
            strVXml = strVXml.Replace("</ShipAddressREM>", string.Empty);
            // Assigning InnerXml reparses the edited text. An XmlException from malformed text is
            // not caught here and reaches the caller.
            QBSalesReceiptAddElement.InnerXml = strVXml;

            string reference = string.Empty;

            // The path matches only the single SalesReceiptAdd element built above, so each of the
            // next three loops runs at most once. Each removes one Phone, Fax or Email child.
            foreach (System.Xml.XmlNode SalesRcpt in MapeialXMLDocument.SelectNodes("/QBXML/QBXMLMsgsRq/SalesReceiptAddRq/SalesReceiptAdd"))
            {
                if (SalesRcpt.SelectSingleNode("Phone") != null)
                {
                    XmlNode phoneNode = MapeialXMLDocument.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesReceiptAddRq/SalesReceiptAdd/Phone");
                    QBSalesReceiptAddElement.RemoveChild(phoneNode);
                }
            }

            foreach (System.Xml.XmlNode SalesRcpt in MapeialXMLDocument.SelectNodes("/QBXML/QBXMLMsgsRq/SalesReceiptAddRq/SalesReceiptAdd"))
            {
                if (SalesRcpt.SelectSingleNode("Fax") != null)
                {
                    XmlNode faxNode = MapeialXMLDocument.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesReceiptAddRq/SalesReceiptAdd/Fax");
                    QBSalesReceiptAddElement.RemoveChild(faxNode);
                }
            }

            foreach (System.Xml.XmlNode SalesRcpt in MapeialXMLDocument.SelectNodes("/QBXML/QBXMLMsgsRq/SalesReceiptAddRq/SalesReceiptAdd"))
            {
                if (SalesRcpt.SelectSingleNode("Email") != null)
                {
                    XmlNode emailNode = MapeialXMLDocument.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesReceiptAddRq/SalesReceiptAdd/Email");
                    QBSalesReceiptAddElement.RemoveChild(emailNode);
                }
            }

            // RefNumber is present only when it was non-null, because null strings are not
            // serialized. Otherwise reference stays empty.
            foreach (System.Xml.XmlNode SalesRcpt in MapeialXMLDocument.SelectNodes("/QBXML/QBXMLMsgsRq/SalesReceiptAddRq/SalesReceiptAdd"))
            {
                if (SalesRcpt.SelectSingleNode("RefNumber") != null)
                {
                    reference = SalesRcpt.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // Example: RefNumber A12 and rowcount 5 give "RefNumber :A12 RowNumber (By Refnumber)
            // : 5". Without a RefNumber the result is "Row Number : 5". The response echoes this
            // text back for error messages.
            if (reference != string.Empty)
            {
                QBSalesReceiptElement.SetAttribute("requestID", "RefNumber :" + reference + " RowNumber (By Refnumber) : " + rowcount.ToString());
            }
            else
            {
                QBSalesReceiptElement.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }

            // This is the exact text that is logged and sent.
            requestText = MapeialXMLDocument.OuterXml;

            // Request Log
            string fname = string.Empty;
            string outputXMLString = string.Empty;
            // Order: end the old session (errors ignored), log the request, begin a new session
            // with the current ticket replaced, then process. Any exception is logged, and
            // outputXMLString stays empty, which drives the failure branch below.
            try
            {
                // End Any Existing QuickBooks Session
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch { }
                // Write the Request XML in Log File
                fname = CommonUtilities.GetInstance().SaveRequestFile(MapeialXMLDocument);
                // Start A New QuickBooks Session
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                // Call the process request from the queryrequest variable
                outputXMLString = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, MapeialXMLDocument.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Runs whether or not sending failed. Only a non-empty response is parsed and
                // saved next to the request log named by fname.
                if (outputXMLString != string.Empty)
                {
                    // Parse the response XML string into an XmlDocument
                    System.Xml.XmlDocument responseXMLDocument = new System.Xml.XmlDocument();

                    // We can parse out values in the response by using XmlDocument LoadXml
                    // and walking the node tree to get the relevant inforamtion
                    responseXMLDocument.LoadXml(outputXMLString);
                    
                    // struct the list of response nodes
                    foreach (System.Xml.XmlNode oNode in responseXMLDocument.SelectNodes("/QBXML/QBXMLMsgsRs/SalesReceiptAddRs"))
                    {
                        // Every SalesReceiptAddRs with severity Error adds its requestID and
                        // message to statusMessage. Info and Warn responses add nothing.
                        string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (statusSeverity == "Error")
                        {
                            string strErrorData = string.Empty;
                            try
                            {
                                strErrorData = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strErrorData + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(outputXMLString, fname);
                }
            }
            // An empty response means the send failed. The caller gets the text from
            // ValidMessageofSalesReceipt for this entry plus false.
            if (outputXMLString == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofSalesReceipt(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else
            {
                // The check is on raw response text, so an Error severity anywhere in the response
                // makes the result false.
                if (outputXMLString.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Reads no field of this object. It returns the raw response XML when the query succeeds
        /// with neither Error nor Warn severity. It returns an empty string on any exception, an
        /// empty response, or an Error or Warn severity, so callers cannot tell those cases apart.
        /// </summary>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            // Create a new xml document for the QBXMLMsgsRq file
            System.Xml.XmlDocument xmldocVariable = new XmlDocument();
            try
            {
                // Create the initial xml declarations
                // xml version and the qbxml version instruction
                xmldocVariable.AppendChild(xmldocVariable.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
                xmldocVariable.AppendChild(xmldocVariable.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

                // Create the outer request envelope tags
                System.Xml.XmlElement outerRequestElement = xmldocVariable.CreateElement("QBXML");
                xmldocVariable.AppendChild(outerRequestElement);
                System.Xml.XmlElement innerRequestElement = xmldocVariable.CreateElement("QBXMLMsgsRq");
                outerRequestElement.AppendChild(innerRequestElement);
                // stopOnError is set here as in the export request. This envelope holds only the
                // one query.
                innerRequestElement.SetAttribute("onError", "stopOnError");

                // The SalesReceiptQueryRq holds the filters and defines the data that is expected to be retrieved
                System.Xml.XmlElement invoiceQueryRequestElement = xmldocVariable.CreateElement("SalesReceiptQueryRq");
                innerRequestElement.AppendChild(invoiceQueryRequestElement);

                // Use the RefNumber filter to find all sales receipts that match the provided RefNo
                System.Xml.XmlElement RefNumberElement = xmldocVariable.CreateElement("RefNumber");
                // InnerText escapes markup characters in RefNo, so a reference number containing <
                // or & cannot break the query XML.
                RefNumberElement.InnerText = RefNo;
                invoiceQueryRequestElement.AppendChild(RefNumberElement);

                // Use the IncludeRetElement to only retrieve certain return elements from the query.
                // This piece of the query is very important as, without it, you will retrieve ALL of the data which
                // in high volume uses may be too constrained for performance.
                System.Xml.XmlElement includeRetElementElement = xmldocVariable.CreateElement("IncludeRetElement");
                // Only TxnID is requested for each matching receipt.
                includeRetElementElement.InnerText = "TxnID";
                invoiceQueryRequestElement.AppendChild(includeRetElementElement);
            }
            catch (Exception)
            {
            }
            // Declare the string which will hold the XML response from QuickBooks
            string responseInvoiceQueryXmlStr = string.Empty;
            // As in the export paths, a failure to end the current session is caught on its own
            // here and ignored, so the query is still sent.
            try
            {
                // End Any Existing QuickBooks Session
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch { }
                // Start A New QuickBooks Session
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                // Call the process request from the queryrequest variable
                responseInvoiceQueryXmlStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, xmldocVariable.OuterXml);
            }
            catch (Exception ex)
            {
                // Errors from beginning the session or processing are logged, and the method
                // returns an empty string without retrying.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return string.Empty;
            }
            if (responseInvoiceQueryXmlStr == string.Empty)
            {
                return string.Empty;
            }
            else
            {
                if (responseInvoiceQueryXmlStr.Contains("statusSeverity=\"Error\""))
                {
                    return string.Empty;
                }
                // A Warn severity is treated the same as an error and yields an empty string.
                if (responseInvoiceQueryXmlStr.Contains("statusSeverity=\"Warn\""))
                {
                    return string.Empty;
                }
                return responseInvoiceQueryXmlStr;
            }
        }

        /// <summary>
        /// Follows the same serialize, rewrite, send and report path as ExportToQuickBooks, but
        /// builds a SalesReceiptModRq. listID becomes the TxnID and editSequence the EditSequence
        /// of the receipt being modified. The return value and statusMessage handling match the
        /// export method.
        /// </summary>
        public bool UpdateSalesReceiptInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            // Path where the AppData XML file exists
            String appStartupPath = Application.StartupPath;
            // Path of serialized XML file
            string filePath = appStartupPath + Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    filePath = filePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    filePath = filePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch 
            {
            }
            try
            {
                //  Serialization of a complète Entity using Static Helper
                ObjectXMLSerializer<SalesReceiptQBEntry>.Save(this, filePath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            // Load temp XML file
            System.Xml.XmlDocument MapeialXMLDocument = new System.Xml.XmlDocument();
            MapeialXMLDocument.Load(filePath);

            String strVXml = MapeialXMLDocument.DocumentElement.InnerXml;
            MapeialXMLDocument = new System.Xml.XmlDocument();

            System.IO.File.Delete(filePath);

            MapeialXMLDocument.AppendChild(MapeialXMLDocument.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // Create Request QBXMLMSGSRS AppendChild
            MapeialXMLDocument.AppendChild(MapeialXMLDocument.CreateProcessingInstruction("qbxml", ("version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\"")));

            // Create QBXML AppendChild
            XmlElement QBXMLMsgsRqQBXML = MapeialXMLDocument.CreateElement("QBXML");
            MapeialXMLDocument.AppendChild(QBXMLMsgsRqQBXML);

            //Create QBXMLMsgsRq AppendChild under QBXML
            XmlElement QBXMLMsgsRqElement = MapeialXMLDocument.CreateElement("QBXMLMsgsRq");
            QBXMLMsgsRqQBXML.AppendChild(QBXMLMsgsRqElement);
            QBXMLMsgsRqElement.SetAttribute("onError", "stopOnError");

            XmlElement QBSalesReceiptElement = MapeialXMLDocument.CreateElement("SalesReceiptModRq");
            QBXMLMsgsRqElement.AppendChild(QBSalesReceiptElement);

            XmlElement QBSalesReceiptModElement = MapeialXMLDocument.CreateElement("SalesReceiptMod");
            QBSalesReceiptElement.AppendChild(QBSalesReceiptModElement);

            // Besides removing the wrappers, these replacements turn add markup into modify
            // markup. SalesReceiptLineAdd becomes SalesReceiptLineMod, and AppliedToTxnAdd becomes
            // AppliedToTxnMod.
            strVXml = strVXml.Replace("<SalesReceiptPerItemREM>", string.Empty);
            strVXml = strVXml.Replace("</SalesReceiptPerItemREM>", string.Empty);
            strVXml = strVXml.Replace("<SalesReceiptLineAddREM />", string.Empty);
            strVXml = strVXml.Replace("<SalesReceiptLineAddREM>", string.Empty);
            strVXml = strVXml.Replace("</SalesReceiptLineAddREM>", string.Empty);
            strVXml = strVXml.Replace("<SalesReceiptLineAdd>", "<SalesReceiptLineMod>");
            strVXml = strVXml.Replace("</SalesReceiptLineAdd>", "</SalesReceiptLineMod>");
            strVXml = strVXml.Replace("<SalesReceiptLineAdd />", string.Empty);
            strVXml = strVXml.Replace("<BillAddressREM />", string.Empty);
            strVXml = strVXml.Replace("<BillAddressREM>", string.Empty);
            strVXml = strVXml.Replace("</BillAddressREM>", string.Empty);
            strVXml = strVXml.Replace("<ShipAddressREM />", string.Empty);
            strVXml = strVXml.Replace("<ShipAddressREM>", string.Empty);
            strVXml = strVXml.Replace("</ShipAddressREM>", string.Empty);
            // Inserts TxnLineID -1 before every literal ItemRef tag, which marks each line as a
            // new line rather than an edit of an existing one. ItemSalesTaxRef does not match this
            // exact text and is left alone.
            strVXml = strVXml.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            strVXml = strVXml.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            strVXml = strVXml.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");
            QBSalesReceiptModElement.InnerXml = strVXml;

            string reference = string.Empty;

            foreach (System.Xml.XmlNode SalesRcpt in MapeialXMLDocument.SelectNodes("/QBXML/QBXMLMsgsRq/SalesReceiptModRq/SalesReceiptMod"))
            {
                if (SalesRcpt.SelectSingleNode("Phone") != null)
                {
                    XmlNode phoneNode = MapeialXMLDocument.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesReceiptModRq/SalesReceiptMod/Phone");
                    QBSalesReceiptModElement.RemoveChild(phoneNode);
                }
            }

            foreach (System.Xml.XmlNode SalesRcpt in MapeialXMLDocument.SelectNodes("/QBXML/QBXMLMsgsRq/SalesReceiptModRq/SalesReceiptMod"))
            {
                if (SalesRcpt.SelectSingleNode("Fax") != null)
                {
                    XmlNode faxNode = MapeialXMLDocument.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesReceiptModRq/SalesReceiptMod/Fax");
                    QBSalesReceiptModElement.RemoveChild(faxNode);
                }
            }

            foreach (System.Xml.XmlNode SalesRcpt in MapeialXMLDocument.SelectNodes("/QBXML/QBXMLMsgsRq/SalesReceiptModRq/SalesReceiptMod"))
            {
                if (SalesRcpt.SelectSingleNode("Email") != null)
                {
                    XmlNode emailNode = MapeialXMLDocument.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesReceiptModRq/SalesReceiptMod/Email");
                    QBSalesReceiptModElement.RemoveChild(emailNode);
                }
            }

            foreach (System.Xml.XmlNode SalesRcpt in MapeialXMLDocument.SelectNodes("/QBXML/QBXMLMsgsRq/SalesReceiptModRq/SalesReceiptMod"))
            {
                if (SalesRcpt.SelectSingleNode("RefNumber") != null)
                {
                    reference = SalesRcpt.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            if (reference != string.Empty)
            {
                // Same requestID scheme as the add request, but labelled "By
                // SalesReceiptRefNumber".
                QBSalesReceiptElement.SetAttribute("requestID", "RefNumber :" + reference + " RowNumber (By SalesReceiptRefNumber) : " + rowcount.ToString());
            }
            else
            {
                QBSalesReceiptElement.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }

            //Updating Sales Receipt Logic
            requestText = MapeialXMLDocument.OuterXml;
            // TxnID goes before the current first child and EditSequence directly after it, making
            // them the first two elements. If SalesReceiptMod has no children, FirstChild is null
            // and InsertBefore appends TxnID at the end.
            XmlNode tempNode = MapeialXMLDocument.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesReceiptModRq/SalesReceiptMod").FirstChild;
            XmlElement tempElement = MapeialXMLDocument.CreateElement("TxnID");
            MapeialXMLDocument.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesReceiptModRq/SalesReceiptMod").InsertBefore(tempElement, tempNode).InnerText = listID;

            XmlElement tempElement1 = MapeialXMLDocument.CreateElement("EditSequence");
            MapeialXMLDocument.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesReceiptModRq/SalesReceiptMod").InsertAfter(tempElement1, tempElement).InnerText = editSequence;
            // Request Log
            string fname = string.Empty;
            string outputXMLString = string.Empty;
            // Here the request is logged before the old session is ended. The export method ends
            // the session first.
            try
            {
                // Write the Request XML in Log File
                fname = CommonUtilities.GetInstance().SaveRequestFile(MapeialXMLDocument);
                // End Any Existing QuickBooks Session
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch { }
                // Start A New QuickBooks Session
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                // Call the process request from the queryrequest variable
                outputXMLString = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, MapeialXMLDocument.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (outputXMLString != string.Empty)
                {
                    // Parse the response XML string into an XmlDocument
                    System.Xml.XmlDocument responseXMLDocument = new System.Xml.XmlDocument();

                    // We can parse out values in the response by using XmlDocument LoadXml
                    // and walking the node tree to get the relevant inforamtion
                    responseXMLDocument.LoadXml(outputXMLString);

                    // struct the list of response nodes
                    foreach (System.Xml.XmlNode oNode in responseXMLDocument.SelectNodes("/QBXML/QBXMLMsgsRs/SalesReceiptModRs"))
                    {
                        // Guarded so that a response node without statusSeverity counts as a
                        // non-error instead of throwing.
                        string statusSeverity = string.Empty;
                        try
                        {
                            statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch { }
                        if (statusSeverity == "Error")
                        {
                            string strErrorData = string.Empty;
                            try
                            {
                                strErrorData = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strErrorData + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(outputXMLString, fname);
                }
            }
            if (outputXMLString == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofSalesReceipt(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else
            {
                if (outputXMLString.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }
                return true;
            }
        }
    }

    /// <summary>
    /// Each lookup scans the list in order and returns the first match, or null when nothing
    /// matches or the list is empty.
    /// </summary>
    public class SalesReceiptQBEntryCollection : Collection<SalesReceiptQBEntry>
    {
        public SalesReceiptQBEntry FindSalesReceiptEntry(System.DateTime date)
        {
            foreach (SalesReceiptQBEntry entry in this)
            {
                // Only the calendar day is compared. An entry at 09:00 and a query at 17:30 on the
                // same day match.
                if (entry.SalesReceiptDate.Date == date.Date)
                    return entry;
            }
            return null;
        }

        public SalesReceiptQBEntry FindSalesReceiptEntry(string refNumber)
        {
            foreach (SalesReceiptQBEntry entry in this)
            {
                // The string comparison is ordinal and case-sensitive. A null refNumber matches an
                // entry whose RefNumber is null.
                if (entry.RefNumber == refNumber)
                    return entry;
            }
            return null;
        }

        public SalesReceiptQBEntry FindSalesReceiptEntry(System.DateTime date, string refNumber)
        {
            foreach (SalesReceiptQBEntry entry in this)
            {
                // Both the reference number and the day must match. Duplicates of the same pair
                // return the earliest added entry.
                if (entry.RefNumber == refNumber)
                {
                    if (entry.SalesReceiptDate.Date == date.Date)
                        return entry;
                }
            }
            return null;
        }
    }
    /// <summary>
    /// This root name applies only when a line is serialized alone. Inside the receipt, lines are
    /// written as items named after the type.
    /// </summary>
    [XmlRootAttribute("SalesReceiptLineAdd", Namespace = "", IsNullable = false)]
    public class SalesReceiptLineAdd
    {
        private ItemRef m_ItemRef;
        private string m_Desc;
        private string m_Quantity;
        private string m_UnitOfMeasure;
        private string m_Rate;
        private string m_RatePercent;
        private PriceLevelRef m_PriceLevelRef;
        private ClassRef m_ClassRef;
        private string m_Amount;
        private InventorySiteRef m_InventorySiteRef;
        private SalesTaxCodeRef m_SalesTaxCodeRef;
        /// <summary>
        /// The field name differs, but the element written is OverrideItemAccountRef, after the
        /// property.
        /// </summary>
        private OverrideItemAccountRef m_OverrideAccountRef;
        private string m_Other1;
        private string m_Other2;
        private DataExt m_DataExt;

        public SalesReceiptLineAdd()
        { }

        public ItemRef ItemRef
        {
            get { return m_ItemRef; }
            set { m_ItemRef = value; }
        }

        public string Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; }
        }

        public string Quantity
        {
            get { return m_Quantity; }
            set { m_Quantity = value; }
        }

        public string UnitOfMeasure
        {
            get { return m_UnitOfMeasure; }
            set { m_UnitOfMeasure = value; }
        }

        public string Rate
        {
            get { return m_Rate; }
            // Setting Rate clears RatePercent, so at most one of the two is serialized. Example:
            // RatePercent 5, then Rate 10, leaves only Rate. Setting Rate to null clears both.
            set
            {
                m_Rate = value;
                m_RatePercent = null;
            }
        }

        public string RatePercent
        {
            get { return m_RatePercent; }
            // The mirror of Rate: setting RatePercent clears Rate. When both come from XML, the
            // one read last wins.
            set
            {
                m_RatePercent = value;
                m_Rate = null;
            }
        }

        public PriceLevelRef PriceLevelRef
        {
            get { return m_PriceLevelRef; }
            set { m_PriceLevelRef = value; }
        }

        public ClassRef ClassRef
        {
            get { return m_ClassRef; }
            set { m_ClassRef = value; }
        }

        public string Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

        public InventorySiteRef InventorySiteRef
        {
            get { return m_InventorySiteRef; }
            set { m_InventorySiteRef = value; }
        }

        public SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }

        public OverrideItemAccountRef OverrideItemAccountRef
        {
            get { return m_OverrideAccountRef; }
            set { m_OverrideAccountRef = value; }
        }

        public string Other1
        {
            get { return m_Other1; }
            set { m_Other1 = value; }
        }

        public string Other2
        {
            get { return m_Other2; }
            set { m_Other2 = value; }
        }

        public DataExt DataExt
        {
            get { return m_DataExt; }
            set { m_DataExt = value; }
        }

    }
    /// <summary>
    /// Holds a single FullName value and has no other members.
    /// </summary>
    public class QBAccountQueryList
    {
        private string m_FullName;
        public string FullName
        {
            get { return m_FullName; }
            set { m_FullName = value; }
        }
        public QBAccountQueryList()
        {
        }
    }
}

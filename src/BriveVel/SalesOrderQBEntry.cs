/*
 * Models a sales order that is serialized to XML and sent to QuickBooks through the QBXMLRP2
 * request processor, either as a new order or as a modification of an existing one, with a
 * separate query by RefNumber. Export and update follow the same path. Each writes this object to
 * a temporary XML file, reads back the root's inner XML and deletes the file. It then edits the
 * text, wraps it in a qbXML envelope, drops Phone, Fax and Email, and tags the request with a
 * requestID. Before processing, it ends the previous session and begins a new one on the shared
 * CommonUtilities singleton, then reports error responses through the caller's statusMessage.
 * SaleOrderQBEntryCollection adds linear lookups over a list of entries.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using QuickBookEntities;
using System.IO;
using System.Xml;
using EDI.Constant;
using System.Windows.Forms;
using BriveVel;
using Interop.QBXMLRP2;


namespace BriveVel
{
    /// <summary>
    /// Only the inner XML of this root is reused by the send methods, so the element names of the
    /// properties, not this root name, make up the request body.
    /// </summary>
    [XmlRoot("SalesOrderQBEntry", Namespace = "", IsNullable = false)]
    public class SalesOrderQBEntry
    {
        #region Private members

        private CustomerRef m_CustomerRef;
        private ClassRef m_ClassRef;
        private TemplateRef m_TemplateRef;
        /// <summary>
        /// Stored as raw text; the TxnDate getter decides whether it is emitted.
        /// </summary>
        private string m_TxnDate;
        private string m_RefNumber;
        /// <summary>
        /// Initialised to an empty collection, so an order without addresses serializes as an empty
        /// BillAddressREM element, which the send methods then remove as text.
        /// </summary>
        private Collection<BillAddress> m_BillAddress = new Collection<BillAddress>();
        private Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress>();
        private string m_PONumber;
        private TermsRef m_TermsRef;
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
        private string m_IsManuallyClosed;
        private string m_Others;
        private string m_ExchangeRate;
        private string m_Phone;
        private string m_Fax;
        private string m_Email;
        /// <summary>
        /// Starts empty for the same reason as the address collections; each added
        /// SalesOrderLineAdd becomes one line element in the request.
        /// </summary>
        private Collection<SalesOrderLineAdd> m_SalesOrderLineAdd = new Collection<SalesOrderLineAdd>();
        private CustomerSalesTaxCodeRef m_CustomerSalesTaxCodeRef;
        /// <summary>
        /// Not part of the XML (see XmlIgnore below); it feeds only the date lookups in
        /// SaleOrderQBEntryCollection.
        /// </summary>
        private DateTime m_SalesOrderDate;

        #endregion
        #region Public properties
        public SalesOrderQBEntry()
        {
        }

        public CustomerRef CustomerRef
        {
            set { m_CustomerRef = value; }
            get { return m_CustomerRef; }
        }

        public ClassRef ClassRef
        {
            set { m_ClassRef = value; }
            get { return m_ClassRef; }
        }

        public TemplateRef TemplateRef
        {
            set { m_TemplateRef = value; }
            get { return m_TemplateRef; }
        }

        [XmlElementAttribute(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    // Returns the stored text unchanged only when it parses as a date later than
                    // DateTime.MinValue. A null value converts to MinValue, and unparseable text
                    // such as "abc" throws and is caught; both yield null, so the serializer
                    // leaves TxnDate out of the request.
                    return Convert.ToDateTime(m_TxnDate) > DateTime.MinValue ? Convert.ToString(m_TxnDate) : null;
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
            set { m_RefNumber = value; }
            get { return m_RefNumber; }
        }

        /// <summary>
        /// The array wrapper gets a name ending in REM so its tags can be found and deleted as
        /// plain text, leaving the BillAddress items directly under SalesOrderAdd or SalesOrderMod.
        /// </summary>
        [XmlArrayAttribute("BillAddressREM")]
        public Collection<BillAddress> BillAddress
        {
            set { m_BillAddress = value; }
            get { return m_BillAddress; }
        }

        /// <summary>
        /// Same wrapper scheme as BillAddress, removed by the same text replacements.
        /// </summary>
        [XmlArrayAttribute("ShipAddressREM")]
        public Collection<ShipAddress> ShipAddress
        {
            set { m_ShipAddress = value; }
            get { return m_ShipAddress; }
        }

        public string PONumber
        {
            set { m_PONumber = value; }
            get { return m_PONumber; }
        }

        public TermsRef TermsRef
        {
            set { m_TermsRef = value; }
            get { return m_TermsRef; }
        }

        [XmlElementAttribute(DataType = "string")]
        public string DueDate
        {
            get
            {
                try
                {
                    // Same rule as TxnDate: a null or unparseable due date is returned as null and
                    // therefore omitted, while a valid one is passed through without reformatting.
                    return Convert.ToDateTime(m_DueDate) > DateTime.MinValue ? Convert.ToString(m_DueDate) : null;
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
            set { m_SalesRepRef = value; }
            get { return m_SalesRepRef; }
        }

        public string FOB
        {
            set { m_FOB = value; }
            get { return m_FOB; }
        }

        [XmlElementAttribute(DataType = "string")]
        public string ShipDate
        {
            // Unlike TxnDate and DueDate, the ship date is emitted as stored, with no date check.
            set { m_ShipDate = value; }
            get { return m_ShipDate; }
        }

        public ShipMethodRef ShipMethodRef
        {
            set { m_ShipMethodRef = value; }
            get { return m_ShipMethodRef; }
        }

        public ItemSalesTaxRef ItemSalesTaxRef
        {
            set { m_ItemSalesTaxRef = value; }
            get { return m_ItemSalesTaxRef; }
        }

        [XmlElementAttribute(DataType = "string")]
        public string IsManuallyClosed
        {
            set { m_IsManuallyClosed = value; }
            get { return m_IsManuallyClosed; }
        }

        public string Memo
        {
            set { m_Memo = value; }
            get { return m_Memo; }
        }

        public CustomerMsgRef CustomerMsgRef
        {
            set { m_CustomerMsgRef = value; }
            get { return m_CustomerMsgRef; }
        }

        [XmlElementAttribute(DataType = "string")]
        public string IsToBePrinted
        {
            set { m_IsToBePrinted = value; }
            get { return m_IsToBePrinted; }
        }

        [XmlElementAttribute(DataType = "string")]
        public string IsToBeEmailed
        {
            set { m_IsToBeEmailed = value; }
            get { return m_IsToBeEmailed; }
        }

        [XmlElementAttribute(DataType = "string")]
        public string IsTaxIncluded
        {
            set { m_IsTaxIncluded = value; }
            get { return m_IsTaxIncluded; }
        }

        public CustomerSalesTaxCodeRef CustomerSalesTaxCodeRef
        {
            set { m_CustomerSalesTaxCodeRef = value; }
            get { return m_CustomerSalesTaxCodeRef; }
        }

        /// <summary>
        /// Backed by m_Others but serialized under the property name Other.
        /// </summary>
        public string Other
        {
            set { m_Others = value; }
            get { return m_Others; }
        }

        public string ExchangeRate
        {
            set { m_ExchangeRate = value; }
            get { return m_ExchangeRate; }
        }

        /// <summary>
        /// Phone, Fax and Email are serialized with the order but removed from the request tree
        /// before it is sent.
        /// </summary>
        public string Phone
        {
            set { m_Phone = value; }
            get { return m_Phone; }
        }

        public string Fax
        {
            set { m_Fax = value; }
            get { return m_Fax; }
        }

        public string Email
        {
            set { m_Email = value; }
            get { return m_Email; }
        }


        /// <summary>
        /// The wrapper is stripped before sending, so each line element sits directly inside the
        /// order element.
        /// </summary>
        [XmlArrayAttribute("SalesOrderLineAddREM")]
        public Collection<SalesOrderLineAdd> SalesOrderLineAdd
        {
            set { m_SalesOrderLineAdd = value; }
            get { return m_SalesOrderLineAdd; }
        }

        /// <summary>
        /// Kept out of the XML so it never reaches QuickBooks; it is used only for matching in the
        /// collection's lookups.
        /// </summary>
        [XmlIgnoreAttribute]
        public DateTime SalesOrderDate
        {
            set { m_SalesOrderDate = value; }
            get { return m_SalesOrderDate; }
        }

        #endregion
        #region Public Methods Add Info
        /// <summary>
        /// To Export Sales Order To Quick Books.
        /// </summary>
        /// <param name="statusMessage">Status Message</param>
        /// <param name="requestText">Request Text</param>
        /// <returns>return True or False</returns>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            //Get temp file path
            string m_TemPath = Application.StartupPath;
            // Ticks from the current time name the temporary file, so each call gets its own file
            // next to the executable.
            m_TemPath = m_TemPath + Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // When the executable sits under Program Files, the file moves to the shared
                // public documents folder, which has a different location on XP. If OSName throws,
                // the path stays in the startup folder.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    m_TemPath = m_TemPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                else
                    m_TemPath = m_TemPath.Replace("Program Files", "Users\\Public\\Documents");
            }
            catch
            { }

            try
            {
                // If serialization fails, nothing is sent: a mapping error is appended to
                // statusMessage and the method returns false.
                ObjectXMLSerializer<SalesOrderQBEntry>.Save(this, m_TemPath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            //Load data from XML

            XmlDocument inputXmlDoc = new XmlDocument();
            inputXmlDoc.Load(m_TemPath);
            // Only the children of the serialized root are kept as text; the document object is
            // then replaced so the qbXML envelope can be built from scratch.
            string strInputXML = inputXmlDoc.DocumentElement.InnerXml;
            inputXmlDoc = new XmlDocument();

            //Delete XML file path.
            File.Delete(m_TemPath);

            // Builds the envelope declaration → qbxml version instruction → QBXML → QBXMLMsgsRq →
            // SalesOrderAddRq → SalesOrderAdd, with the version taken from
            // CommonUtilities.SuportedVersion.
            inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement outer = inputXmlDoc.CreateElement("QBXML");
            inputXmlDoc.AppendChild(outer);
            XmlElement inner = inputXmlDoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            // With stopOnError, QuickBooks stops at the first failing request in the message set.
            inner.SetAttribute("onError", "stopOnError");
            XmlElement invc2 = inputXmlDoc.CreateElement("SalesOrderAddRq");
            inner.AppendChild(invc2);
            XmlElement invc3 = inputXmlDoc.CreateElement("SalesOrderAdd");
            invc2.AppendChild(invc3);

            // These textual replacements delete the REM wrapper tags in both their empty and their
            // open/close forms, and also any self-closing empty SalesOrderLineAdd. A matching tag
            // must be spelled exactly as written here to be removed.
            strInputXML = strInputXML.Replace("<SalesOrderLineAddREM />", string.Empty);
            strInputXML = strInputXML.Replace("<SalesOrderLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</SalesOrderLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<SalesOrderLineAdd />", string.Empty);
            strInputXML = strInputXML.Replace("<BillAddressREM />", string.Empty);
            strInputXML = strInputXML.Replace("<BillAddressREM>", string.Empty);
            strInputXML = strInputXML.Replace("</BillAddressREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ShipAddressREM />", string.Empty);
            strInputXML = strInputXML.Replace("<ShipAddressREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ShipAddressREM>", string.Empty);
            // Assigning InnerXml parses the edited text, so the fragment must still be well-formed
            // XML at this point.
            invc3.InnerXml = strInputXML;

            string strRefNumber = string.Empty;
            // The selection matches the single SalesOrderAdd element; if it has a Phone child, the
            // first Phone under that path is removed.
            foreach (XmlNode incmM2 in inputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRq/SalesOrderAddRq/SalesOrderAdd"))
            {
                XmlNode m_Phone;
                if (incmM2.SelectSingleNode("Phone") != null)
                {
                    m_Phone = inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesOrderAddRq/SalesOrderAdd/Phone");
                    invc3.RemoveChild(m_Phone);
                }
            }
            // Same removal for Fax.
            foreach (XmlNode incmM2 in inputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRq/SalesOrderAddRq/SalesOrderAdd"))
            {
                XmlNode m_Fax;
                if (incmM2.SelectSingleNode("Fax") != null)
                {
                    m_Fax = inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesOrderAddRq/SalesOrderAdd/Fax");
                    invc3.RemoveChild(m_Fax);
                }
            }
            // Same removal for Email.
            foreach (XmlNode incmM2 in inputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRq/SalesOrderAddRq/SalesOrderAdd"))
            {
                XmlNode m_Email;
                if (incmM2.SelectSingleNode("Email") != null)
                {
                    m_Email = inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesOrderAddRq/SalesOrderAdd/Email");
                    invc3.RemoveChild(m_Email);
                }
            }
            // Reads the RefNumber text, if present, to label the request.
            foreach (XmlNode incmM2 in inputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRq/SalesOrderAddRq/SalesOrderAdd"))
            {
                if (incmM2.SelectSingleNode("RefNumber") != null)
                {
                    strRefNumber = incmM2.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // For example, RefNumber 1001 with rowcount 5 gives "RefNumber :1001 RowNumber (By
            // Refnumber) : 5". Without a RefNumber the label is "Row Number : 5". QuickBooks
            // echoes this back so errors can be located.
            if (strRefNumber != string.Empty)
                invc2.SetAttribute("requestID", "RefNumber :" + strRefNumber + " RowNumber (By Refnumber) : " + rowcount);
            else
                invc2.SetAttribute("requestID", "Row Number : " + rowcount);

            // Returned to the caller as the exact text that is submitted.
            requestText = inputXmlDoc.OuterXml;

            string requestFile = string.Empty;
            string outputXMLRes = string.Empty;

            // Any earlier session on the shared ticket is ended first, with failures ignored, for
            // example when none is open. A new ticket is then begun and stored back on the
            // singleton so the next call can end it.
            try
            {
                //Create connection

                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Saves a copy of the request; the returned path pairs the response file with it
                // later.
                requestFile = CommonUtilities.GetInstance().SaveRequestFile(inputXmlDoc);
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                outputXMLRes = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
            }
            catch (System.Exception ex)
            {
                // Exceptions are only logged; outputXMLRes stays empty, which the check after the
                // finally block turns into a false result.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Runs whether or not processing threw. For each SalesOrderAddRs whose
                // statusSeverity is Error, it appends the echoed requestID and QuickBooks'
                // statusMessage, then saves the raw response beside the request file.
                if (outputXMLRes != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(outputXMLRes);
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/SalesOrderAddRs"))
                    {
                        string result = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (result == "Error")
                        {
                            string refnumb = string.Empty;
                            try
                            {
                                // A missing requestID attribute leaves the location blank instead
                                // of aborting the report.
                                refnumb = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + refnumb + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }

                    }
                    CommonUtilities.GetInstance().SaveResponseFile(outputXMLRes, requestFile);
                }
            }


            // An empty response means no answer came back, so a validation message built from this
            // order by ValidMessageofSalesOrder is appended and the call fails.
            if (outputXMLRes == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofSalesOrder(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // The check is textual, so any error-severity status fails the call, while Warn and
            // Info responses count as success.
            if (outputXMLRes.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }

        #endregion


        //To Check for Duplication before update the record 

        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            // Builds a SalesOrderQueryRq filtered by RefNumber, with IncludeRetElement limiting
            // each returned order to its TxnID. It returns the raw response text, or an empty
            // string when the call throws, the response is empty, or the response carries Error or
            // Warn severity.
            XmlDocument inputXMLDoc = new XmlDocument();
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement QBXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(QBXML);
            XmlElement QBXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            QBXML.AppendChild(QBXMLMsgsRq);
            // Same envelope and stopOnError setting as the add and modify requests.
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement SalesOrderQueryRq = inputXMLDoc.CreateElement("SalesOrderQueryRq");
            QBXMLMsgsRq.AppendChild(SalesOrderQueryRq);

            XmlElement RefNumber = inputXMLDoc.CreateElement("RefNumber");
            RefNumber.InnerText = RefNo;
            SalesOrderQueryRq.AppendChild(RefNumber);

            XmlElement IncludeRetElement = inputXMLDoc.CreateElement("IncludeRetElement");
            IncludeRetElement.InnerText = "TxnID";
            SalesOrderQueryRq.AppendChild(IncludeRetElement);

            string outputXMLRes = string.Empty;

            try
            {
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Same end-then-begin session handling as the export method, sharing the
                // singleton's ticket.
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                outputXMLRes = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDoc.OuterXml);
            }
            catch (System.Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                // Unlike the export method, a failed call here returns at once with an empty
                // result.
                return string.Empty;
            }

            //Response output

            if (outputXMLRes == string.Empty)
                return string.Empty;

            if (outputXMLRes.Contains("statusSeverity=\"Error\""))
                return string.Empty;

            // Warn severity is also treated as no match, so a non-empty string comes back only
            // when the response contains neither Error nor Warn severity text.
            if (outputXMLRes.Contains("statusSeverity=\"Warn\""))
                return string.Empty;

            return outputXMLRes;

        }

        //To Update the Sales Order in QuickBooks.
        public bool UpdateSalesOrderInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            //Get temp file path
            string m_TemPath = Application.StartupPath;
            // Same temporary-file naming and relocation as in ExportToQuickBooks.
            m_TemPath = m_TemPath + Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    m_TemPath = m_TemPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                else
                    m_TemPath = m_TemPath.Replace("Program Files", "Users\\Public\\Documents");
            }
            catch
            { }

            try
            {
                // A serialization failure ends the update before anything is sent, with the same
                // mapping message as the export method.
                ObjectXMLSerializer<SalesOrderQBEntry>.Save(this, m_TemPath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            //Load data from XML

            XmlDocument inputXmlDoc = new XmlDocument();
            inputXmlDoc.Load(m_TemPath);
            string strInputXML = inputXmlDoc.DocumentElement.InnerXml;
            // The parsed document is discarded after its inner XML is taken as text, and a fresh
            // document receives the modify envelope.
            inputXmlDoc = new XmlDocument();

            //Delete XML file path.
            File.Delete(m_TemPath);

            inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement outer = inputXmlDoc.CreateElement("QBXML");
            inputXmlDoc.AppendChild(outer);
            XmlElement inner = inputXmlDoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            // The envelope matches the add request except for the SalesOrderModRq and
            // SalesOrderMod element names.
            XmlElement invc2 = inputXmlDoc.CreateElement("SalesOrderModRq");
            inner.AppendChild(invc2);
            XmlElement invc3 = inputXmlDoc.CreateElement("SalesOrderMod");
            invc2.AppendChild(invc3);

            // A Replace whose tag is absent leaves the string unchanged, so these removals have no
            // effect when this class did not emit those tags.
            strInputXML = strInputXML.Replace("<SalesOrderPerItemREM>", string.Empty);
            strInputXML = strInputXML.Replace("</SalesOrderPerItemREM>", string.Empty);
            strInputXML = strInputXML.Replace("<SalesOrderLineAddREM />", string.Empty);
            strInputXML = strInputXML.Replace("<SalesOrderLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</SalesOrderLineAddREM>", string.Empty);

            // Add-style element names are rewritten to their Mod counterparts, because the text
            // was produced by the same serialization the add request uses.
            strInputXML = strInputXML.Replace("<ItemLineAdd>", "<ItemLineMod>");
            strInputXML = strInputXML.Replace("</ItemLineAdd>", "</ItemLineMod>");

            // Only the open and close forms are renamed. The self-closing form is different text,
            // so an empty line is still removed by the replacement just below.
            strInputXML = strInputXML.Replace("<SalesOrderLineAdd>", "<SalesOrderLineMod>");
            strInputXML = strInputXML.Replace("</SalesOrderLineAdd>", "</SalesOrderLineMod>");

            strInputXML = strInputXML.Replace("<SalesOrderLineAdd />", string.Empty);
            strInputXML = strInputXML.Replace("<BillAddressREM />", string.Empty);
            strInputXML = strInputXML.Replace("<BillAddressREM>", string.Empty);
            strInputXML = strInputXML.Replace("</BillAddressREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ShipAddressREM />", string.Empty);
            strInputXML = strInputXML.Replace("<ShipAddressREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ShipAddressREM>", string.Empty);
            strInputXML = strInputXML.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            strInputXML = strInputXML.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");
            // Every ItemRef gets a TxnLineID of -1 in front of it; in qbXML a line ID of -1 marks
            // the line as new. For example, "<SalesOrderLineMod><ItemRef>" becomes
            // "<SalesOrderLineMod><TxnLineID>-1</TxnLineID><ItemRef>".
            strInputXML = strInputXML.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            //Build modification XML file
            invc3.InnerXml = strInputXML;

            string strRefNumber = string.Empty;
            // Phone, Fax and Email are removed from the modify request the same way as in the add
            // request.
            foreach (XmlNode incmM2 in inputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRq/SalesOrderModRq/SalesOrderMod"))
            {
                XmlNode m_Phone;
                if (incmM2.SelectSingleNode("Phone") != null)
                {
                    m_Phone = inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesOrderModRq/SalesOrderMod/Phone");
                    invc3.RemoveChild(m_Phone);
                }
            }
            foreach (XmlNode incmM2 in inputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRq/SalesOrderModRq/SalesOrderMod"))
            {
                XmlNode m_Fax;
                if (incmM2.SelectSingleNode("Fax") != null)
                {
                    m_Fax = inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesOrderModRq/SalesOrderMod/Fax");
                    invc3.RemoveChild(m_Fax);
                }
            }
            foreach (XmlNode incmM2 in inputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRq/SalesOrderModRq/SalesOrderMod"))
            {
                XmlNode m_Email;
                if (incmM2.SelectSingleNode("Email") != null)
                {
                    m_Email = inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesOrderModRq/SalesOrderMod/Email");
                    invc3.RemoveChild(m_Email);
                }
            }
            foreach (XmlNode incmM2 in inputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRq/SalesOrderModRq/SalesOrderMod"))
            {
                if (incmM2.SelectSingleNode("RefNumber") != null)
                {
                    strRefNumber = incmM2.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // The label follows the export format, with "(By SalesOrderRefNumber)" as the
            // RefNumber wording.
            if (strRefNumber != string.Empty)
                invc2.SetAttribute("requestID", "RefNumber :" + strRefNumber + " RowNumber (By SalesOrderRefNumber) : " + rowcount);
            else
                invc2.SetAttribute("requestID", "Row Number : " + rowcount);

            // Captured before TxnID and EditSequence are inserted, so the returned text lacks both
            // elements, while the submitted request includes them.
            requestText = inputXmlDoc.OuterXml;

            // TxnID, holding listID, becomes the first child of SalesOrderMod, and EditSequence is
            // placed directly after it. InsertBefore returns the inserted node, so its InnerText
            // is set in the same statement; with no existing child, the reference node is null and
            // TxnID is appended.
            XmlNode firstChild = inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesOrderModRq/SalesOrderMod").FirstChild;
            XmlElement TxnID = inputXmlDoc.CreateElement("TxnID");
            inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesOrderModRq/SalesOrderMod").InsertBefore(TxnID, firstChild).InnerText = listID;

            XmlElement EditSequence = inputXmlDoc.CreateElement("EditSequence");
            inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/SalesOrderModRq/SalesOrderMod").InsertAfter(EditSequence, TxnID).InnerText = editSequence;

            string requestFile = string.Empty;
            string outputXMLRes = string.Empty;

            try
            {
                // Here the request file is saved before the session is reset, which does not
                // change what is sent.
                requestFile = CommonUtilities.GetInstance().SaveRequestFile(inputXmlDoc);
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                outputXMLRes = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
            }
            catch (System.Exception ex)
            {
                // As in the export method, failures are logged and leave an empty response, which
                // yields false below.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (outputXMLRes != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(outputXMLRes);
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/SalesOrderModRs"))
                    {
                        string result = string.Empty;
                        try
                        {
                            // The severity read is guarded, so a response node without
                            // statusSeverity is skipped instead of throwing.
                            result = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch { }
                        if (result == "Error")
                        {
                            string refnumb = string.Empty;
                            try
                            {
                                refnumb = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + refnumb + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // The raw response is saved beside the request file whenever one came back,
                    // errors included.
                    CommonUtilities.GetInstance().SaveResponseFile(outputXMLRes, requestFile);
                }
            }

            // No response at all is reported with the same validation message as the export
            // method.
            if (outputXMLRes == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofSalesOrder(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // As with export, only Error severity text fails the update; warnings pass.
            if (outputXMLRes.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }
    }

    #region SaleOrderQBEntryCollection Class

    /// <summary>
    /// SaleOrderQBEntryCollection Class
    /// </summary>
    public class SaleOrderQBEntryCollection : Collection<SalesOrderQBEntry>
    {
        /// <summary>
        /// To Find a Sales Order Entry based on date
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns>Returns Sales Order Entry</returns>
        public SalesOrderQBEntry FindSalesOrderEntry(DateTime date)
        {
            // Returns the first entry whose SalesOrderDate falls on the same calendar day,
            // ignoring time of day, or null when none matches or the collection is empty.
            foreach (SalesOrderQBEntry item in this)
                if (item.SalesOrderDate.Date == date.Date)
                    return item;
            return null;
        }

        /// <summary>
        /// To Find a Sales Order Entry based on Ref Number
        /// </summary>
        /// <param name="refNumber">Reference Number</param>
        /// <returns>Returns Sales Order Entry</returns>
        public SalesOrderQBEntry FindSalesOrderEntry(string refNumber)
        {
            // Uses an exact, case-sensitive string comparison in insertion order; a null refNumber
            // matches the first entry whose RefNumber is also null.
            foreach (SalesOrderQBEntry item in this)
                if (item.RefNumber == refNumber)
                    return item;
            return null;
        }

        /// <summary>
        /// To Find a Sales Order Entry based on Date and Ref Number
        /// </summary>
        /// <param name="date">Date</param>
        /// <param name="refNumber">Reference Number</param>
        /// <returns>Returns Sales Order Entry</returns>
        public SalesOrderQBEntry FindSalesOrderEntry(DateTime date, string refNumber)
        {
            // Both conditions must hold, so an entry with the right RefNumber on a different day
            // is skipped and the search continues; null is returned if none matches.
            foreach (SalesOrderQBEntry item in this)
                if (item.RefNumber == refNumber)
                    if (item.SalesOrderDate.Date == date.Date)
                        return item;
            return null;
        }
    }
    #endregion
}

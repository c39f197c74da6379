/*
 * Maps a credit memo's fields onto a serializable object, turns it into a qbXML request and sends
 * it through the shared request processor held by CommonUtilities. It can send the memo as a new
 * credit memo (add) or as a change to an existing one (mod). Both sending methods serialize the
 * object to a temporary file, lift the root's inner XML into a fresh request envelope, strip
 * wrapper and contact elements, open a new session, send, and add any error responses to the
 * caller's status message. A separate query method looks up a reference number and returns the raw
 * response only when it holds neither an error nor a warning severity. A collection type finds
 * entries by day, by reference number or by both, and the line type keeps Rate and RatePercent
 * mutually exclusive.
 */
using System;
using QuickBookEntities;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using BriveVel;
using Streams;

namespace BriveVel
{
    #region CreditMemoQBEntry
    /// <summary>
    /// Represents a CreditMemoQBEntry entity. 
    /// </summary>
    [XmlRoot("CreditMemoQBEntry")]
    public class CreditMemoQBEntry
    {
        /// <summary>
        /// Each field backs one serializable property. The request carries the elements in the
        /// order the serializer writes these properties, so reordering the properties can reorder
        /// the request.
        /// </summary>
        private CustomerRef m_CustomerRef;
        private ClassRef m_ClassRef;
        private ARAccountRef m_ARAccountRef;
        private TemplateRef m_TemplateRef;
        private string m_TxnDate;
        private string m_RefNumber;
        /// <summary>
        /// The three collections start empty rather than null. A memo with no addresses or lines
        /// therefore serializes an empty wrapper element, which the send methods strip out.
        /// </summary>
        private Collection<BillAddress> m_BillAddress = new Collection<BillAddress>();
        private Collection<ShipAddress> m_ShipAddress = new Collection<ShipAddress>();
        private string m_IsPending;
        private string m_PONumber;
        private TermsRef m_TermRef;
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
        private string m_Others;
        private string m_ExchangeRate;
        private string m_IncludeRetElement;
        /// <summary>
        /// Used only to match entries by day in CreditMemoQBEntryCollection. The CreditMemoDate
        /// property is marked XmlIgnore, so this value never enters a request.
        /// </summary>
        private DateTime m_CreditMemotDate;
        private string m_Phone;
        private string m_Fax;
        private string m_Email;
        private Collection<CreditMemoLineAdd> m_CreditMemoLineAdd = new Collection<CreditMemoLineAdd>();

        public CreditMemoQBEntry()
        {
        }
        public CustomerRef CustomerRef
        {
            get
            {
                return this.m_CustomerRef;
            }
            set
            {
                this.m_CustomerRef = value;
            }
        }

        public ClassRef ClassRef
        {
            get
            {
                return this.m_ClassRef;
            }
            set
            {
                this.m_ClassRef = value;
            }
        }

        public ARAccountRef ARAccountRef
        {
            get
            {
                return this.m_ARAccountRef;
            }
            set
            {
                this.m_ARAccountRef = value;
            }
        }

        public TemplateRef TemplateRef
        {
            get
            {
                return this.m_TemplateRef;
            }
            set
            {
                this.m_TemplateRef = value;
            }
        }

        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    // Returns the stored text unchanged only when it parses as a date later than
                    // DateTime.MinValue. A null value converts to MinValue, and unparsable text
                    // such as "abc" throws. Both cases return null, so the serializer omits the
                    // element instead of sending bad text.
                    if (Convert.ToDateTime(this.m_TxnDate) <= DateTime.MinValue)
                    {
                        return null;
                    }
                    else
                    {
                        return Convert.ToString(this.m_TxnDate);
                    }
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                this.m_TxnDate = value;
            }
        }

        public string RefNumber
        {
            get
            {
                return this.m_RefNumber;
            }
            set
            {
                this.m_RefNumber = value;
            }
        }

        /// <summary>
        /// The REM wrapper name is a marker. ExportToQuickBooks and UpdateCreditMemoInQuickBooks
        /// remove its opening, closing and empty tags from the text, which leaves each BillAddress
        /// as a direct child of the credit memo element.
        /// </summary>
        [XmlArray("BillAddressREM")]
        public Collection<BillAddress> BillAddress
        {
            get
            {
                return this.m_BillAddress;
            }
            set
            {
                this.m_BillAddress = value;
            }
        }

        /// <summary>
        /// Uses the same wrapper scheme as BillAddress, stripped the same way before sending.
        /// </summary>
        [XmlArray("ShipAddressREM")]
        public Collection<ShipAddress> ShipAddress
        {
            get
            {
                return this.m_ShipAddress;
            }
            set
            {
                this.m_ShipAddress = value;
            }
        }

        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string IsPending
        {
            get
            {
                return this.m_IsPending;
            }
            set
            {
                this.m_IsPending = value;
            }
        }

        public string PONumber
        {
            get
            {
                return this.m_PONumber;
            }
            set
            {
                this.m_PONumber = value;
            }
        }

        public TermsRef TermsRef
        {
            get
            {
                return this.m_TermRef;
            }
            set
            {
                this.m_TermRef = value;
            }
        }

        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string DueDate
        {
            get
            {
                try
                {
                    // Same rule as TxnDate: a null value, MinValue or unparsable text returns
                    // null, which keeps DueDate out of the request.
                    if (Convert.ToDateTime(this.m_DueDate) <= DateTime.MinValue)
                    {
                        return null;
                    }
                    else
                    {
                        return Convert.ToString(this.m_DueDate);
                    }
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                this.m_DueDate = value;
            }
        }

        public SalesRepRef SalesRepRef
        {
            get
            {
                return this.m_SalesRepRef;
            }
            set
            {
                this.m_SalesRepRef = value;
            }
        }

        public string FOB
        {
            get
            {
                return this.m_FOB;
            }
            set
            {
                this.m_FOB = value;
            }
        }

        /// <summary>
        /// Unlike TxnDate and DueDate, this getter applies no date check. Any stored text,
        /// including an empty string, is serialized as an element.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string ShipDate
        {
            get
            {
                return this.m_ShipDate;
            }
            set
            {
                this.m_ShipDate = value;
            }
        }

        public ShipMethodRef ShipMethodRef
        {
            get
            {
                return this.m_ShipMethodRef;
            }
            set
            {
                this.m_ShipMethodRef = value;
            }
        }

        public ItemSalesTaxRef ItemSalesTaxRef
        {
            get
            {
                return this.m_ItemSalesTaxRef;
            }
            set
            {
                this.m_ItemSalesTaxRef = value;
            }
        }

        public string Memo
        {
            get
            {
                return this.m_Memo;
            }
            set
            {
                this.m_Memo = value;
            }
        }

        public CustomerMsgRef CustomerMsgRef
        {
            get
            {
                return this.m_CustomerMsgRef;
            }
            set
            {
                this.m_CustomerMsgRef = value;
            }
        }

        /// <summary>
        /// The Is flags are plain strings, so their text goes into the request exactly as set.
        /// Nothing in this class converts or checks them.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string IsToBePrinted
        {
            get
            {
                return this.m_IsToBePrinted;
            }
            set
            {
                this.m_IsToBePrinted = value;
            }
        }

        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string IsToBeEmailed
        {
            get
            {
                return this.m_IsToBeEmailed;
            }
            set
            {
                this.m_IsToBeEmailed = value;
            }
        }

        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string IsTaxIncluded
        {
            get
            {
                return this.m_IsTaxIncluded;
            }
            set
            {
                this.m_IsTaxIncluded = value;
            }
        }

        public CustomerSalesTaxCodeRef CustomerSalesTaxCodeRef
        {
            get
            {
                return this.m_CustomerSalesTaxCodeRef;
            }
            set
            {
                this.m_CustomerSalesTaxCodeRef = value;
            }
        }

        /// <summary>
        /// Others and ExchangeRate carry no XmlIgnore. When set, they are serialized into the
        /// request like any other property.
        /// </summary>
        public string Others
        {
            get
            {
                return this.m_Others;
            }
            set
            {
                this.m_Others = value;
            }
        }

        public string ExchangeRate
        {
            get
            {
                return this.m_ExchangeRate;
            }
            set
            {
                this.m_ExchangeRate = value;
            }
        }

        /// <summary>
        /// Phone, Fax and Email are serialized with the other properties. The send methods then
        /// delete them from the request element, so they never reach the request processor.
        /// </summary>
        public string Phone
        {
            get
            {
                return this.m_Phone;
            }
            set
            {
                this.m_Phone = value;
            }
        }

        public string Fax
        {
            get
            {
                return this.m_Fax;
            }
            set
            {
                this.m_Fax = value;
            }
        }

        public string Email
        {
            get
            {
                return this.m_Email;
            }
            set
            {
                this.m_Email = value;
            }
        }

        /// <summary>
        /// Once the wrapper tags are stripped, each line becomes a CreditMemoLineAdd element
        /// directly under the request element. A line that serializes to an empty element is
        /// removed as well.
        /// </summary>
        [XmlArray("CreditMemoLineAddREM")]
        public Collection<CreditMemoLineAdd> CreditMemoLineAdd
        {
            get
            {
                return this.m_CreditMemoLineAdd;
            }
            set
            {
                this.m_CreditMemoLineAdd = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this value out of the serialized request.
        /// </summary>
        [XmlIgnore]
        public string IncludeRetElement
        {
            get
            {
                return this.m_IncludeRetElement;
            }
            set
            {
                this.m_IncludeRetElement = value;
            }
        }

        [XmlIgnore]
        public DateTime CreditMemoDate
        {
            get
            {
                return this.m_CreditMemotDate;
            }
            set
            {
                this.m_CreditMemotDate = value;
            }
        }

        /// <summary>
        /// Sends this memo as a CreditMemoAddRq. Returns true unless no response comes back or the
        /// response contains an Error severity, so a warning still counts as success. statusMessage
        /// is only appended to and never cleared, so a caller can collect messages over several
        /// rows. requestText receives the full request XML, and rowcount only labels the requestID.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            #region Name the request file with random name
            string currentPath = Application.StartupPath;
            // The tick count gives each call its own file name. The file lives only until its
            // content has been read back below.
            string path = currentPath + System.IO.Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            #endregion

            #region Serialize the CreditMemo data using XmlSerializer class

            // If the startup path contains Program Files, the file is redirected into the public
            // documents folder, using the XP folder layout when the OS name contains XP. Any
            // exception here, such as an unset OS name, leaves the path unchanged.
            try { if (CommonUtilities.GetInstance().OSName.Contains("XP")) { path = path.Replace("Program Files", "Documents and Settings\\All Users\\Documents"); } else { path = path.Replace("Program Files", "Users\\Public\\Documents"); } }
            catch { }
            // A serialization failure is reported as invalid mapping data and ends the call before
            // any session is touched.
            try { ObjectXMLSerializer<CreditMemoQBEntry>.Save((this), path); }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            #endregion

            #region Copy serialized data to another xmldoc
            XmlDocument CreditMemoRequestXMLDoc = new XmlDocument();
            CreditMemoRequestXMLDoc.Load(path);
            // Only the root's inner XML is kept, so the CreditMemoQBEntry root element never
            // appears in the request. The document is then replaced by a fresh one for the
            // envelope, and the temporary file is deleted.
            string strRequestXML = CreditMemoRequestXMLDoc.DocumentElement.InnerXml;
            CreditMemoRequestXMLDoc = new XmlDocument();
            System.IO.File.Delete(path);
            #endregion

            #region Create Request Structure for CreditMemo
            // The envelope is built in this order: declaration, a qbxml processing instruction
            // with the supported version, QBXML, QBXMLMsgsRq with stopOnError, then
            // CreditMemoAddRq around a single CreditMemoAdd that receives the serialized children.
            CreditMemoRequestXMLDoc.AppendChild(CreditMemoRequestXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            CreditMemoRequestXMLDoc.AppendChild(CreditMemoRequestXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = CreditMemoRequestXMLDoc.CreateElement("QBXML");
            CreditMemoRequestXMLDoc.AppendChild(outer);
            XmlElement inner = CreditMemoRequestXMLDoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            XmlElement CreditMemoitemAddRq = CreditMemoRequestXMLDoc.CreateElement("CreditMemoAddRq");
            inner.AppendChild(CreditMemoitemAddRq);
            XmlElement CreditMemoAdd = CreditMemoRequestXMLDoc.CreateElement("CreditMemoAdd");
            CreditMemoitemAddRq.AppendChild(CreditMemoAdd);
            #endregion

            #region Ammends the serialized data to Request Structure
            // Plain text replacement removes the REM wrappers in both their empty and open/close
            // forms, so collection items sit directly under CreditMemoAdd. For example, a
            // BillAddressREM holding one BillAddress becomes just that BillAddress. An empty
            // CreditMemoLineAdd element is dropped too.
            strRequestXML = strRequestXML.Replace("<CreditMemoLineAddREM />", string.Empty);
            strRequestXML = strRequestXML.Replace("<CreditMemoLineAddREM>", string.Empty);
            strRequestXML = strRequestXML.Replace("</CreditMemoLineAddREM>", string.Empty);
            strRequestXML = strRequestXML.Replace("<CreditMemoLineAdd />", string.Empty);

            strRequestXML = strRequestXML.Replace("<BillAddressREM />", string.Empty);
            strRequestXML = strRequestXML.Replace("<BillAddressREM>", string.Empty);
            strRequestXML = strRequestXML.Replace("</BillAddressREM>", string.Empty);

            strRequestXML = strRequestXML.Replace("<ShipAddressREM />", string.Empty);
            strRequestXML = strRequestXML.Replace("<ShipAddressREM>", string.Empty);
            strRequestXML = strRequestXML.Replace("</ShipAddressREM>", string.Empty);

            // Setting InnerXml parses the edited text as XML. Any replacement that leaves
            // unbalanced tags makes this assignment throw.
            CreditMemoAdd.InnerXml = strRequestXML;
            #endregion
            string RefNumber = string.Empty;
            #region Phone has to removed
            // Each of these three loops visits the single CreditMemoAdd node and removes the named
            // child if the serializer wrote one.
            foreach (XmlNode Node in CreditMemoRequestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditMemoAddRq/CreditMemoAdd"))
            {
                if (Node.SelectSingleNode("Phone") != null)
                {
                    XmlNode xmln = CreditMemoRequestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditMemoAddRq/CreditMemoAdd/Phone");
                    CreditMemoAdd.RemoveChild(xmln);

                }
            }
            #endregion

            #region Fax has to removed
            foreach (XmlNode Node in CreditMemoRequestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditMemoAddRq/CreditMemoAdd"))
            {
                if (Node.SelectSingleNode("Fax") != null)
                {
                    XmlNode xmln = CreditMemoRequestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditMemoAddRq/CreditMemoAdd/Fax");
                    CreditMemoAdd.RemoveChild(xmln);
                }
            }
            #endregion

            #region Email has to removed
            foreach (XmlNode Node in CreditMemoRequestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditMemoAddRq/CreditMemoAdd"))
            {
                if (Node.SelectSingleNode("Email") != null)
                {
                    XmlNode xmln = CreditMemoRequestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditMemoAddRq/CreditMemoAdd/Email");
                    CreditMemoAdd.RemoveChild(xmln);
                }
            }
            #endregion

            // The reference number is read back from the built request so the requestID can name
            // it. In this method, a memo without a RefNumber gets no requestID at all.
            foreach (XmlNode Node in CreditMemoRequestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditMemoAddRq/CreditMemoAdd"))
            {
                if (Node.SelectSingleNode("RefNumber") != null)
                {
                    RefNumber = Node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            if (RefNumber != string.Empty)
                CreditMemoitemAddRq.SetAttribute("requestID", "RefNumber :" + RefNumber + " RowNumber (By Refnumber) : " + rowcount);

            // requestText is set before sending, so the caller has the request text even when the
            // send fails.
            requestText = CreditMemoRequestXMLDoc.OuterXml;
            string output = string.Empty;
            string requestXML = string.Empty;
            try
            {
                // The previous session ticket is closed first, with failures ignored, so each send
                // runs in a session it has just opened. The new ticket replaces the shared one in
                // CommonUtilities, and the session stays open after the method returns.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch { }
                // The value returned by SaveRequestFile is kept only to pair the saved response
                // with it later.
                requestXML = CommonUtilities.GetInstance().SaveRequestFile(CreditMemoRequestXMLDoc);
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                output = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, CreditMemoRequestXMLDoc.OuterXml);
            }
            catch (Exception ex)
            {
                // A failure to open the session or process the request is logged and leaves output
                // empty. The check after the finally block turns that into a false result.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Runs whether or not sending threw. For each CreditMemoAddRs whose statusSeverity
                // is Error, its requestID and statusMessage are added to statusMessage. A missing
                // statusSeverity or requestID attribute leaves that value empty instead of ending
                // the loop.
                if (output != string.Empty)
                {
                    XmlDocument CreditMemoResponseXMLDoc = new XmlDocument();
                    CreditMemoResponseXMLDoc.LoadXml(output);
                    foreach (XmlNode oNode in CreditMemoResponseXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CreditMemoAddRs"))
                    {
                        string resStatusSeverity = string.Empty;
                        try { resStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString(); }
                        catch { }
                        if (resStatusSeverity == "Error")
                        {
                            string reqtStatusMessage = string.Empty;
                            try { reqtStatusMessage = oNode.Attributes["requestID"].Value.ToString(); }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + reqtStatusMessage + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // The response is saved whenever one came back, whether or not it holds an
                    // error.
                    CommonUtilities.GetInstance().SaveResponseFile(output, requestXML);
                }
            }
            // No response means the request never completed, so the validation text from
            // ValidateMessageOfCreditMemo is appended to explain the failure.
            if (output == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfCreditMemo(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // This substring check scans the whole response, so an Error severity anywhere fails
            // the call. Warn and Info results return true.
            if (output.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Queries credit memos by reference number, asking only for TxnID back, and returns the
        /// raw response XML. It returns an empty string when the call throws, when no response
        /// comes back, or when the response contains an Error or Warn severity. Any non-empty
        /// result is therefore a response without those severities.
        /// </summary>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            XmlDocument CreditMemoQueryRqXmlDoc = new XmlDocument();
            // The envelope matches the one in ExportToQuickBooks but carries a CreditMemoQueryRq,
            // with RefNumber and IncludeRetElement as children in that order.
            CreditMemoQueryRqXmlDoc.AppendChild(CreditMemoQueryRqXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            CreditMemoQueryRqXmlDoc.AppendChild(CreditMemoQueryRqXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = CreditMemoQueryRqXmlDoc.CreateElement("QBXML");
            CreditMemoQueryRqXmlDoc.AppendChild(outer);
            XmlElement inner = CreditMemoQueryRqXmlDoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            XmlElement ReceivePaymentQueryRq = CreditMemoQueryRqXmlDoc.CreateElement("CreditMemoQueryRq");
            inner.AppendChild(ReceivePaymentQueryRq);
            XmlElement RefNumber = CreditMemoQueryRqXmlDoc.CreateElement("RefNumber");
            RefNumber.InnerText = RefNo;
            ReceivePaymentQueryRq.AppendChild(RefNumber);
            XmlElement IncludeRetElement = CreditMemoQueryRqXmlDoc.CreateElement("IncludeRetElement");
            // IncludeRetElement limits the returned data to TxnID.
            IncludeRetElement.InnerText = "TxnID";
            ReceivePaymentQueryRq.AppendChild(IncludeRetElement);
            string output = string.Empty;
            try
            {
                // As in the export, a failure in EndSession here is ignored.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Replaces the shared ticket with a new session, which stays open after return.
                // The next send or query closes it before opening its own.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                output = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, CreditMemoQueryRqXmlDoc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return string.Empty;
            }
            if (output == string.Empty)
                return string.Empty;
            if (output.Contains("statusSeverity=\"Error\""))
                return string.Empty;
            // A warning also yields an empty string here. The add and mod methods, by contrast,
            // treat a warning response as success.
            if (output.Contains("statusSeverity=\"Warn\""))
                return string.Empty;
            return output;
        }

        /// <summary>
        /// Sends this memo as a CreditMemoModRq for the transaction given by listID and
        /// editSequence. The body is built as in ExportToQuickBooks, then its add elements are
        /// renamed to mod elements. Success, failure and statusMessage handling follow the same
        /// rules as the add path.
        /// </summary>
        public bool UpdateCreditMemoInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            #region Name the request file with random name
            string currentPath = Application.StartupPath;
            string path = currentPath + System.IO.Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            #endregion

            #region Serialize the CreditMemo data using XmlSerializer class
            try { if (CommonUtilities.GetInstance().OSName.Contains("XP")) { path = path.Replace("Program Files", "Documents and Settings\\All Users\\Documents"); } else { path = path.Replace("Program Files", "Users\\Public\\Documents"); } }
            catch { }
            try { ObjectXMLSerializer<CreditMemoQBEntry>.Save((this), path); }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            #endregion

            #region Copy serialized data to another xmldoc
            XmlDocument CreditMemoRequestXMLDoc = new XmlDocument();
            CreditMemoRequestXMLDoc.Load(path);
            string strRequestXML = CreditMemoRequestXMLDoc.DocumentElement.InnerXml;
            CreditMemoRequestXMLDoc = new XmlDocument();
            System.IO.File.Delete(path);
            #endregion

            #region Create Request Structure for CreditMemo
            CreditMemoRequestXMLDoc.AppendChild(CreditMemoRequestXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            CreditMemoRequestXMLDoc.AppendChild(CreditMemoRequestXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = CreditMemoRequestXMLDoc.CreateElement("QBXML");
            CreditMemoRequestXMLDoc.AppendChild(outer);
            XmlElement inner = CreditMemoRequestXMLDoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            XmlElement CreditMemoitemAddRq = CreditMemoRequestXMLDoc.CreateElement("CreditMemoModRq");
            inner.AppendChild(CreditMemoitemAddRq);
            XmlElement CreditMemoAdd = CreditMemoRequestXMLDoc.CreateElement("CreditMemoMod");
            CreditMemoitemAddRq.AppendChild(CreditMemoAdd);
            #endregion

            #region Ammends the serialized data to Request Structure
            // Besides the wrappers stripped in ExportToQuickBooks, this method also removes
            // CreditMemoPerItemREM tags wherever they appear in the text.
            strRequestXML = strRequestXML.Replace("<CreditMemoPerItemREM>", string.Empty);
            strRequestXML = strRequestXML.Replace("</CreditMemoPerItemREM>", string.Empty);
            strRequestXML = strRequestXML.Replace("<CreditMemoLineAddREM />", string.Empty);
            strRequestXML = strRequestXML.Replace("<CreditMemoLineAddREM>", string.Empty);
            strRequestXML = strRequestXML.Replace("</CreditMemoLineAddREM>", string.Empty);
            strRequestXML = strRequestXML.Replace("<CreditMemoLineAdd />", string.Empty);

            strRequestXML = strRequestXML.Replace("<BillAddressREM />", string.Empty);
            strRequestXML = strRequestXML.Replace("<BillAddressREM>", string.Empty);
            strRequestXML = strRequestXML.Replace("</BillAddressREM>", string.Empty);

            strRequestXML = strRequestXML.Replace("<ShipAddressREM />", string.Empty);
            strRequestXML = strRequestXML.Replace("<ShipAddressREM>", string.Empty);
            strRequestXML = strRequestXML.Replace("</ShipAddressREM>", string.Empty);

            // The serializer always writes the add element names, so each add tag pair is renamed
            // to its mod counterpart by text replacement. Only exact tag text with no attributes
            // is matched.
            strRequestXML = strRequestXML.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            strRequestXML = strRequestXML.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");

            strRequestXML = strRequestXML.Replace("<CreditMemoLineAdd>", "<CreditMemoLineMod>");
            strRequestXML = strRequestXML.Replace("</CreditMemoLineAdd>", "</CreditMemoLineMod>");

            strRequestXML = strRequestXML.Replace("<ItemLineAdd>", "<ItemLineMod>");
            strRequestXML = strRequestXML.Replace("</ItemLineAdd>", "</ItemLineMod>");
            // A TxnLineID of -1 is inserted in front of every opening ItemRef tag, so two lines
            // that each carry an ItemRef get two such elements. This affects every ItemRef
            // occurrence in the body, not only those inside line elements.
            strRequestXML = strRequestXML.Replace("<ItemRef>","<TxnLineID>-1</TxnLineID><ItemRef>");
            CreditMemoAdd.InnerXml = strRequestXML;
            #endregion

            #region Phone has to removed
            // Removes Phone, Fax and Email as in the add request, this time from the CreditMemoMod
            // element.
            foreach (XmlNode Node in CreditMemoRequestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditMemoModRq/CreditMemoMod"))
            {
                if (Node.SelectSingleNode("Phone") != null)
                {
                    XmlNode xmln = CreditMemoRequestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditMemoModRq/CreditMemoMod/Phone");
                    CreditMemoAdd.RemoveChild(xmln);

                }
            }
            #endregion

            #region Fax has to removed
            foreach (XmlNode Node in CreditMemoRequestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditMemoModRq/CreditMemoMod"))
            {
                if (Node.SelectSingleNode("Fax") != null)
                {
                    XmlNode xmln = CreditMemoRequestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditMemoModRq/CreditMemoMod/Fax");
                    CreditMemoAdd.RemoveChild(xmln);
                }
            }
            #endregion

            #region Email has to removed
            foreach (XmlNode Node in CreditMemoRequestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditMemoModRq/CreditMemoMod"))
            {
                if (Node.SelectSingleNode("Email") != null)
                {
                    XmlNode xmln = CreditMemoRequestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditMemoModRq/CreditMemoMod/Email");
                    CreditMemoAdd.RemoveChild(xmln);
                }
            }
            #endregion

            string RefNumber = string.Empty;
            foreach (XmlNode Node in CreditMemoRequestXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditMemoModRq/CreditMemoMod"))
            {
                if (Node.SelectSingleNode("RefNumber") != null)
                {
                    RefNumber = Node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // Unlike the add path, a memo without a RefNumber still gets a requestID naming the
            // row, so an error response can be located either way.
            if (RefNumber != string.Empty)
                CreditMemoitemAddRq.SetAttribute("requestID", "RefNumber :" + RefNumber + " RowNumber (By CreditMemoRefNumber) : " + rowcount);
            else
                CreditMemoitemAddRq.SetAttribute("requestID", "Row Number : " + rowcount);

            #region Adding TxnID 
            // requestText is captured here, before TxnID and EditSequence are inserted. The text
            // returned to the caller therefore lacks those two elements, while the request
            // actually sent contains them.
            requestText = CreditMemoRequestXMLDoc.OuterXml;
            // TxnID goes in front of the first child and EditSequence right after it, which puts
            // both at the start of CreditMemoMod. If CreditMemoMod has no children, InsertBefore
            // with a null reference appends TxnID at the end instead.
            XmlNode firstNode = CreditMemoRequestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditMemoModRq/CreditMemoMod").FirstChild;
            XmlElement TxnID = CreditMemoRequestXMLDoc.CreateElement("TxnID");
            CreditMemoRequestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditMemoModRq/CreditMemoMod").InsertBefore(TxnID, firstNode).InnerText = listID;
            #endregion

            #region Adding EditSequence
            XmlElement EditSequence = CreditMemoRequestXMLDoc.CreateElement("EditSequence");
            CreditMemoRequestXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditMemoModRq/CreditMemoMod").InsertAfter(EditSequence, TxnID).InnerText = editSequence;
            #endregion

            string output = string.Empty;
            string requestXML = string.Empty;
            try
            {
                // Here the request file is saved before the old session is ended, the reverse of
                // the order in ExportToQuickBooks.
                requestXML = CommonUtilities.GetInstance().SaveRequestFile(CreditMemoRequestXMLDoc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                output = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, CreditMemoRequestXMLDoc.OuterXml);
            }
            catch (Exception ex)
            {
                // As in the add path, a failure is only logged, and the empty output is reported
                // after the finally block.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Collects errors the same way as the add path, but reads CreditMemoModRs nodes
                // instead of CreditMemoAddRs.
                if (output != string.Empty)
                {
                    XmlDocument CreditMemoResponseXMLDoc = new XmlDocument();
                    CreditMemoResponseXMLDoc.LoadXml(output);
                    foreach (XmlNode oNode in CreditMemoResponseXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CreditMemoModRs"))
                    {
                        string resStatusSeverity = string.Empty;
                        try { resStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString(); }
                        catch { }
                        if (resStatusSeverity == "Error")
                        {
                            string reqtStatusMessage = string.Empty;
                            try { reqtStatusMessage = oNode.Attributes["requestID"].Value.ToString(); }
                            catch { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + reqtStatusMessage + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(output, requestXML);
                }
            }
            if (output == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                // An empty output gets the same validation text that the add path uses.
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfCreditMemo(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            if (output.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// It is collection of CreditMemoQBEntry entities. 
    /// </summary>
    public class CreditMemoQBEntryCollection : Collection<CreditMemoQBEntry>
    {
        /// <summary>
        /// Returns the first entry whose CreditMemoDate falls on the same calendar day, or null
        /// when none does, searching in insertion order. Time of day is ignored, so an entry at
        /// 14:30 matches a query at 09:00 on the same day.
        /// </summary>
        public CreditMemoQBEntry FindCreditMemoEntry(DateTime date)
        {
            foreach (CreditMemoQBEntry qbEntry in this)
            {
                if (qbEntry.CreditMemoDate.Date == date.Date)
                    return qbEntry;
            }
            return null;
        }

        /// <summary>
        /// Uses string equality, which is ordinal and case-sensitive, so ABC does not match abc. A
        /// null refNumber matches the first entry whose RefNumber is null.
        /// </summary>
        public CreditMemoQBEntry FindCreditMemoEntry(string refNumber)
        {
            foreach (CreditMemoQBEntry qbEntry in this)
            {
                if (qbEntry.RefNumber == refNumber)
                    return qbEntry;
            }
            return null;
        }

        /// <summary>
        /// Both the reference number and the calendar day must match. An entry with the right
        /// number on another day is skipped and the search continues, so a later entry with the
        /// same number can still be returned.
        /// </summary>
        public CreditMemoQBEntry FindCreditMemoEntry(DateTime date,string refNumber)
        {
            foreach (CreditMemoQBEntry qbEntry in this)
            {
                if (qbEntry.RefNumber == refNumber)
                    if (qbEntry.CreditMemoDate.Date == date.Date)
                        return qbEntry;
            }
            return null;
        }
    }
    #endregion

    #region CreditMemoLineAdd
    /// <summary>
    /// Represents the CreditMemoLineAdd properties. 
    /// </summary>
    [XmlRoot("CreditMemoLineAdd")]
    public class CreditMemoLineAdd
    {
        /// <summary>
        /// Each line serializes to one CreditMemoLineAdd element, which the mod path renames to
        /// CreditMemoLineMod. Values are stored without checks, apart from the Rate and RatePercent
        /// pairing.
        /// </summary>
        private QuickBookEntities.ItemRef m_ItemRef;
        private string m_Desc;
        private string m_Quantity;
        private string m_UnitOfMeasure;
        private string m_Rate;
        private string m_RatePercent;
        private QuickBookEntities.PriceLevelRef m_PriceLevelRef;
        private string m_Amount;
        private QuickBookEntities.InventorySiteRef m_InventorySiteRef;
        private SalesTaxCodeRef m_SalesTaxCodeRef;
        private OverrideItemAccountRef m_OverrideAccountRef;
        private string m_Other1;
        private string m_Other2;
        private DataExt m_DataExt;

        public CreditMemoLineAdd()
        {
        }

        /// <summary>
        /// In the mod path, this element is where a TxnLineID of -1 is inserted in front of the
        /// item reference.
        /// </summary>
        public ItemRef ItemRef
        {
            get
            {
                return this.m_ItemRef;
            }
            set
            {
                this.m_ItemRef = value;
            }
        }

        public string Desc
        {
            get
            {
                return this.m_Desc;
            }
            set
            {
                this.m_Desc = value;
            }
        }

        public string Quantity
        {
            get
            {
                return this.m_Quantity;
            }
            set
            {
                this.m_Quantity = value;
            }
        }

        public string UnitOfMeasure
        {
            get
            {
                return this.m_UnitOfMeasure;
            }
            set
            {
                this.m_UnitOfMeasure = value;
            }
        }

        public string Rate
        {
            get
            {
                return this.m_Rate;
            }
            set
            {
                this.m_Rate = value;
                // Setting Rate clears RatePercent and the reverse, so at most one of them is
                // non-null and the last one set wins. For example, setting Rate to 10 and then
                // RatePercent to 5 leaves Rate null, and the null value is left out of the
                // serialized line.
                this.m_RatePercent = null;
            }
        }

        public string RatePercent
        {
            get
            {
                return this.m_RatePercent;
            }
            set
            {
                this.m_RatePercent = value;
                // Mirrors the Rate setter, clearing Rate so only the percentage is sent.
                this.m_Rate = null;
            }
        }

        public PriceLevelRef PriceLevelRef
        {
            get
            {
                return this.m_PriceLevelRef;
            }
            set
            {
                this.m_PriceLevelRef = value;
            }
        }

        /// <summary>
        /// Amount is stored as text independently of Quantity and Rate. Nothing here computes or
        /// compares it.
        /// </summary>
        public string Amount
        {
            get
            {
                return this.m_Amount;
            }
            set
            {
                this.m_Amount = value;
            }
        }

        public InventorySiteRef InventorySiteRef
        {
            get
            {
                return this.m_InventorySiteRef;
            }
            set
            {
                this.m_InventorySiteRef = value;
            }
        }

        public SalesTaxCodeRef SalesTaxCodeRef
        {
            get
            {
                return this.m_SalesTaxCodeRef;
            }
            set
            {
                this.m_SalesTaxCodeRef = value;
            }
        }

        public OverrideItemAccountRef OverrideItemAccountRef
        {
            get
            {
                return this.m_OverrideAccountRef;
            }
            set
            {
                this.m_OverrideAccountRef = value;
            }
        }

        /// <summary>
        /// Other1 and Other2 carry no XmlIgnore. When set, they are serialized into the line
        /// element along with the other properties.
        /// </summary>
        public string Other1
        {
            get
            {
                return this.m_Other1;
            }
            set
            {
                this.m_Other1 = value;
            }
        }

        public string Other2
        {
            get
            {
                return this.m_Other2;
            }
            set
            {
                this.m_Other2 = value;
            }
        }

        public DataExt DataExt
        {
            get
            {
                return this.m_DataExt;
            }
            set
            {
                this.m_DataExt = value;
            }
        }
    }
    #endregion
}

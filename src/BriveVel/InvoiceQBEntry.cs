/*
 * Holds the fields of one invoice and sends them to QuickBooks as a qbXML request, either to add a
 * new invoice or to modify an existing one, and can also look up an invoice by reference number.
 * Both sending methods serialize the object to a temporary XML file and keep only the root's inner
 * XML. They strip the collection wrapper tags by string replacement, remove Phone, Fax, Email,
 * LinkToTxn and, on older versions, IsFinanceCharge elements, and wrap the result in a QBXML
 * envelope. Each method then ends any session stored on the shared CommonUtilities instance, opens
 * a new one, stores its ticket there and sends the request. Errors read from the response are
 * appended to the caller's statusMessage.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;


namespace BriveVel
{
    // Class for Invoice //
    [System.Xml.Serialization.XmlRootAttribute("InVoiceQBEntry", Namespace = "", IsNullable = false)]
    public class InvoiceQBEntry
    {
        #region Private Members
        /// <summary>
        /// Reference fields are null until set. XmlSerializer leaves a null reference member out of
        /// its output, so only the parts that were assigned reach the request.
        /// </summary>
        private QuickBookEntities.CustomerRef m_CustomerRef;
        private QuickBookEntities.ClassRef m_ClassRef;
        private QuickBookEntities.ARAccountRef m_ARAccountRef;
        private QuickBookEntities.TemplateRef m_TemplateRef;
        /// <summary>
        /// Collections start empty rather than null. An empty collection serializes as a
        /// self-closing wrapper element, which the sending methods remove by exact text match.
        /// </summary>
        private Collection<QuickBookEntities.BillAddress> m_BillAddress = new Collection<QuickBookEntities.BillAddress>();
        /// <summary>
        /// Date fields hold the raw text exactly as it was set; it is only checked when read
        /// through the TxnDate, DueDate and ShipDate properties.
        /// </summary>
        private string m_TxnDate ;
        private string m_RefNumber;
        private Collection<QuickBookEntities.ShipAddress> m_ShipAddress = new Collection<QuickBookEntities.ShipAddress>();
        /// <summary>
        /// Flag fields are plain strings, so whatever text is set is written verbatim into the
        /// request without any check.
        /// </summary>
        private string m_IsPending ;
        private string m_IsFinanceCharge ;
        private string m_PONumber;
        private QuickBookEntities.TermsRef m_TermsRef;
        private string m_DueDate ;
        private QuickBookEntities.SalesRepRef m_SalesRepRef;
        private string m_FOB;
        private string m_ShipDate ;
        private QuickBookEntities.ShipMethodRef m_ShipMethodRef;
        private QuickBookEntities.ItemSalesTaxRef m_ItemSalesTaxRef;
        private string m_Memo;
        private QuickBookEntities.CustomerMsgRef m_CustomerMsgRef;
        private string m_IsToBePrinted ;
        private string m_IsToBeEmailed ;
        private string m_IsTaxIncluded ;
        private QuickBookEntities.CustomerSalesTaxCodeRef m_CustomerSalesTaxCodeRef;
        /// <summary>
        /// Read and written through the property Other, so the serialized element is named Other
        /// and not after this field.
        /// </summary>
        private string m_Others;
        private string m_ExchangeRate;
        private string m_LinkToTxnID;
        /// <summary>
        /// Never serialized, because its property carries XmlIgnore.
        /// </summary>
        private string m_IncludeRetElement;
        /// <summary>
        /// Line and line-group collections. Their items become the invoice's line elements once the
        /// REM wrappers are stripped.
        /// </summary>
        private Collection<InvoiceLineAdd> m_InvoiceLineAdd = new Collection<InvoiceLineAdd>();
        private Collection<InvoiceLineGroupAdd> m_InvoiceLineGroupAdd = new Collection<InvoiceLineGroupAdd>();
        /// <summary>
        /// Kept only in memory. The InvoiceDate property is marked XmlIgnore, so this value never
        /// reaches a request.
        /// </summary>
        private DateTime m_InvoiceDate;
        /// <summary>
        /// Phone, Fax and Email are serialized with everything else, but both sending methods
        /// delete those elements before the request goes out.
        /// </summary>
        private string m_Phone;
        private string m_Fax;
        private string m_Email;

        #endregion

        #region Constructors
        /// <summary>
        /// The System.Xml.Serialization attributes in this class only act under XmlSerializer,
        /// which needs a public parameterless constructor like this one.
        /// </summary>
        public InvoiceQBEntry()
        { }
        #endregion

        #region Public Properties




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



        public QuickBookEntities.ARAccountRef ARAccountRef
        {
            get { return m_ARAccountRef; }
            set { m_ARAccountRef = value; }
        }




        public QuickBookEntities.TemplateRef TemplateRef
        {
            get { return m_TemplateRef; }
            set { m_TemplateRef = value; }
        }
        /// <summary>
        /// The getter is the serialization filter. Null text converts to DateTime.MinValue and
        /// unparseable text such as "abc" throws, so both read back as null and the TxnDate element
        /// is omitted. Valid text is returned unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    // Convert.ToDateTime parses with the current culture, so whether a given text
                    // counts as valid depends on the machine's regional settings.
                    if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
                        return null;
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
        /// XmlArray wraps the items in a BillAddressREM element. The sending methods delete that
        /// wrapper's tags so the item elements become direct children of the invoice element.
        /// </summary>
        [System.Xml.Serialization.XmlArray("BillAddressREM")]
        public Collection<QuickBookEntities.BillAddress> BillAddress
        {
            get { return m_BillAddress; }
            set { m_BillAddress = value; }
        }
        /// <summary>
        /// Same wrapper scheme as BillAddress, under the name ShipAddressREM.
        /// </summary>
        [System.Xml.Serialization.XmlArray("ShipAddressREM")]
        public Collection<QuickBookEntities.ShipAddress> ShipAddress
        {
            get { return m_ShipAddress; }
            set { m_ShipAddress = value; }
        }

        public string IsPending
        {
            get { return m_IsPending; }
            set { m_IsPending = value; }
        }

        public string IsFinanceCharge
        {
            get { return m_IsFinanceCharge; }
            set { m_IsFinanceCharge = value; }
        }
        public string PONumber
        {
            get { return m_PONumber; }
            set { m_PONumber = value; }
        }
        public QuickBookEntities.TermsRef TermsRef
        {
            get { return m_TermsRef; }
            set { m_TermsRef = value; }
        }
        /// <summary>
        /// Same rule as TxnDate: null or unparseable text reads back as null and the element is
        /// dropped.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string DueDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_DueDate) <= DateTime.MinValue)
                        return null;
                    return Convert.ToString(m_DueDate);
                }
                catch
                {
                    return null;
                }
            }
            set { m_DueDate = value; }
        }
        public QuickBookEntities.SalesRepRef SalesRepRef
        {
            get { return m_SalesRepRef; }
            set { m_SalesRepRef = value; }
        }
        public string FOB
        {
            get { return m_FOB; }
            set { m_FOB = value; }
        }
        /// <summary>
        /// Same rule as TxnDate: null or unparseable text reads back as null and the element is
        /// dropped.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string ShipDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_ShipDate) <= DateTime.MinValue)
                        return null;
                    return Convert.ToString(m_ShipDate);
                }
                catch
                {
                    return null;
                }
            }
            set { m_ShipDate = value; }
        }
        public QuickBookEntities.ShipMethodRef ShipMethodRef
        {
            get { return m_ShipMethodRef; }
            set { m_ShipMethodRef = value; }
        }
        public QuickBookEntities.ItemSalesTaxRef ItemSalesTaxRef
        {
            get { return m_ItemSalesTaxRef; }
            set { m_ItemSalesTaxRef = value; }
        }
        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }
        public QuickBookEntities.CustomerMsgRef CustomerMsgRef
        {
            get { return m_CustomerMsgRef; }
            set { m_CustomerMsgRef = value; }
        }
        public string IsToBePrinted
        {
            get { return m_IsToBePrinted; }
            set { m_IsToBePrinted = value; }
        }
        public string IsToBeEmailed
        {
            get { return m_IsToBeEmailed; }
            set { m_IsToBeEmailed = value; }
        }
        public string IsTaxIncluded
        {
            get { return m_IsTaxIncluded; }
            set { m_IsTaxIncluded = value; }
        }
        public QuickBookEntities.CustomerSalesTaxCodeRef CustomerSalesTaxCodeRef
        {
            get { return m_CustomerSalesTaxCodeRef; }
            set { m_CustomerSalesTaxCodeRef = value; }
        }
        /// <summary>
        /// The element is serialized under the name Other.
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
        public string LinkToTxnID
        {
            get { return m_LinkToTxnID; }
            set { m_LinkToTxnID = value; }
        }
        public string Phone
        {
            get { return m_Phone; }
            set { m_Phone = value; }
        }
        public string Fax
        {
            get { return m_Fax; }
            set { m_Fax = value; }
        }
        public string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }

        /// <summary>
        /// Items are wrapped in InvoiceLineAddREM. The add path strips the wrapper, and the update
        /// path also renames each item to InvoiceLineMod.
        /// </summary>
        [System.Xml.Serialization.XmlArray("InvoiceLineAddREM")]
        public Collection<InvoiceLineAdd> InvoiceLineAdd
        {
            get { return m_InvoiceLineAdd; }
            set { m_InvoiceLineAdd = value; }
        }

        /// <summary>
        /// Wrapped in InvoiceLineGroupAddREM. The update path renames the items to
        /// InvoiceLineGroupMod.
        /// </summary>
        [System.Xml.Serialization.XmlArray("InvoiceLineGroupAddREM")]
        public Collection<InvoiceLineGroupAdd> InvoiceLineGroupAdd
        {
            get { return m_InvoiceLineGroupAdd; }
            set { m_InvoiceLineGroupAdd = value; }
        }
        /// <summary>
        /// Excluded from serialization, so it never appears in either send request.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string IncludeRetElement
        {
            get { return m_IncludeRetElement; }
            set { m_IncludeRetElement = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public DateTime InvoiceDate
        {
            get { return m_InvoiceDate; }
            set { m_InvoiceDate = value; }
        }
        #endregion


        #region UserDefinedFunctions

        /// <summary>
        /// Sends this invoice as an InvoiceAdd request. Returns false on a serialization failure,
        /// an empty response or any Error severity; warnings still count as success. statusMessage
        /// is only appended to, never cleared, and requestText receives the request as sent.
        /// rowcount only labels the requestID, and AppName names the application when the session
        /// opens.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {




            // Create a Default Empty Invoice Request
            string strCurrentFilePath = System.Windows.Forms.Application.StartupPath;
            // The temporary file is named after the current tick count with an .xml extension and
            // placed in the start-up folder.
            char ch = System.IO.Path.DirectorySeparatorChar;
            string filename = strCurrentFilePath + ch + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // When the start-up path contains Program Files, the file goes to the public
                // documents folder, chosen by whether the OS name contains XP. Other paths are
                // left unchanged, and a failure here keeps the start-up path.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    filename = filename.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                else
                    filename = filename.Replace("Program Files", "Users\\Public\\Documents");
            }
            catch
            {
            }

            try
            {
                // A serialization failure is the only failure reported as invalid mapping data. It
                // returns before any file is read or any session is touched.
                ObjectXMLSerializer<InvoiceQBEntry>.Save(this, filename);
            }

            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;

            }
            XmlDocument doc = new XmlDocument();
            // Only the root's children are kept, so the InVoiceQBEntry root element itself never
            // reaches the request. The temporary file is deleted right after reading.
            doc.Load(filename);
            string strRequest = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            System.IO.File.Delete(filename);
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // SuportedVersion is written into the qbxml processing instruction, and it also
            // decides below whether IsFinanceCharge survives.
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement inner = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            // With stopOnError, QuickBooks stops processing the message set at the first request
            // that fails.
            inner.SetAttribute("onError", "stopOnError");
            XmlElement invoiceAddRq = doc.CreateElement("InvoiceAddRq");
            inner.AppendChild(invoiceAddRq);

            XmlElement invoiceAdd = doc.CreateElement("InvoiceAdd");
            invoiceAddRq.AppendChild(invoiceAdd);



            // Wrapper tags are removed by exact text: the self-closing form left by an empty
            // collection, and the opening and closing pair around items. A wrapper written any
            // other way stays in the text.
            strRequest = strRequest.Replace("<InvoiceLineAddREM />", string.Empty);
            strRequest = strRequest.Replace("<InvoiceLineAddREM>", string.Empty);
            strRequest = strRequest.Replace("</InvoiceLineAddREM>", string.Empty);

            // Self-closing InvoiceLineGroupAdd and InvoiceLineAdd elements are items with nothing
            // set, and they are dropped here as well.
            strRequest = strRequest.Replace("<InvoiceLineGroupAdd />", string.Empty);
            strRequest = strRequest.Replace("<InvoiceLineAdd />", string.Empty);
            strRequest = strRequest.Replace("<InvoiceLineGroupAddREM />", string.Empty);
            strRequest = strRequest.Replace("<InvoiceLineGroupAddREM>", string.Empty);
            strRequest = strRequest.Replace("</InvoiceLineGroupAddREM>", string.Empty);
            strRequest = strRequest.Replace("<BillAddressREM />", string.Empty);
            strRequest = strRequest.Replace("<BillAddressREM>", string.Empty);
            strRequest = strRequest.Replace("</BillAddressREM>", string.Empty);
            strRequest = strRequest.Replace("<ShipAddressREM />", string.Empty);
            strRequest = strRequest.Replace("<ShipAddressREM>", string.Empty);
            strRequest = strRequest.Replace("</ShipAddressREM>", string.Empty);


            // Assigning InnerXml parses the cleaned text as the child content of InvoiceAdd.
            invoiceAdd.InnerXml = strRequest;
            string strrefNumber = string.Empty;
            // The path matches the single InvoiceAdd element, so each of these three loops runs
            // once and removes the Phone, Fax or Email child if one is present.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd"))
            {
                if (node.SelectSingleNode("Phone") != null)
                {
                    XmlNode findNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd/Phone");
                    invoiceAdd.RemoveChild(findNode);
                }
            }

            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd"))
            {
                if (node.SelectSingleNode("Fax") != null)
                {
                    XmlNode findNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd/Fax");
                    invoiceAdd.RemoveChild(findNode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd"))
            {
                if (node.SelectSingleNode("Email") != null)
                {
                    XmlNode findNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd/Email");
                    invoiceAdd.RemoveChild(findNode);
                }
            }
            // RefNumber is read only to label the request; it is not changed.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    strrefNumber = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // QuickBooks returns requestID in the response, where it becomes the error location
            // text. For example, RefNumber INV1 on row 5 gives "RefNumber :INV1 RowNumber (By
            // Refnumber) : 5", and with no RefNumber it gives "Row Number : 5".
            if (strrefNumber != string.Empty)
            {
                invoiceAddRq.SetAttribute("requestID", "RefNumber :" + strrefNumber + " RowNumber (By Refnumber) : " + rowcount);
            }

            else
            {
                invoiceAddRq.SetAttribute("requestID", "Row Number : " + rowcount);
            }
            // For each line that holds a LinkToTxn, the first LinkToTxn still left in the document
            // is removed, so n such lines remove n of these elements from the request.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd/InvoiceLineAdd"))
            {
                if (node.SelectSingleNode("LinkToTxn") != null)
                {
                    XmlNode invoiceLineAdd = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd/InvoiceLineAdd/LinkToTxn");
                    invoiceLineAdd.ParentNode.RemoveChild(invoiceLineAdd);
                }
            }
            try
            {
                // defMacro is set from each line whose LinkToTxn has a TxnID, so the last such
                // line wins. A line with a null LinkToTxn throws, and the empty catch ends the
                // loop while keeping any value already set.
                for (int invoicecount = 0; invoicecount < this.InvoiceLineAdd.Count; invoicecount++)
                {
                    if (this.InvoiceLineAdd[invoicecount].LinkToTxn.TxnID != null)
                    {
                        invoiceAdd.SetAttribute("defMacro", "TxnID:" + this.InvoiceLineAdd[invoicecount].LinkToTxn.TxnID);
                    }
                }
            }
            catch
            {

            }
            // A MajorVersion of 18 or below removes IsFinanceCharge. The trimmed MajorVersion text
            // must parse as an integer, or Convert throws out of this method.
            if (Convert.ToInt32(CommonUtilities.GetInstance().MajorVersion.Trim()) <= 18)
            {
                foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd"))
                {
                    if (node.SelectSingleNode("IsFinanceCharge") != null)
                    {
                        XmlNode findNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd/IsFinanceCharge");
                        findNode.ParentNode.RemoveChild(findNode);
                    }
                }

            }
            //Add for IsFinanceCharge

            if (Convert.ToInt32(Convert.ToDouble(CommonUtilities.GetInstance().SuportedVersion)) < 8)
            {
                // SuportedVersion is parsed as a double and rounded to an int, so "7.0" gives 7
                // and removes IsFinanceCharge while "13.0" gives 13 and keeps it. This check runs
                // whatever the MajorVersion check above did.
                foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd"))
                {
                    if (node.SelectSingleNode("IsFinanceCharge") != null)
                    {
                        XmlNode findNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceAddRq/InvoiceAdd/IsFinanceCharge");
                        findNode.ParentNode.RemoveChild(findNode);
                    }
                }
            }



            // requestText is taken after every edit, so it matches exactly what ProcessRequest
            // sends.
            requestText = doc.OuterXml;

            string invoiceFile = string.Empty;
            string strResponse = string.Empty;

            try
            {
                try
                {
                    //Close the connection to QuickBooks
                    try
                    {
                        // The session ticket lives on the shared CommonUtilities instance. A
                        // session left by an earlier call is ended first, and any failure to end
                        // it is ignored.
                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                    }
                    catch
                    { }


                    // The request is saved before the new session opens. The returned name is what
                    // pairs it with the response file saved later.
                    invoiceFile = CommonUtilities.GetInstance().SaveRequestFile(doc);


                    // qbFileOpenDoNotCare lets QuickBooks use whichever company file is open. The
                    // new ticket replaces the stored one, so the next call ends this session.
                    CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);



                    strResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);


                }

                catch (Exception exception)
                {
                    // Any failure to save, connect or send is logged and leaves strResponse empty,
                    // which the check after the finally block turns into false.
                    CommonUtilities.WriteErrorLog(exception.Message);
                    CommonUtilities.WriteErrorLog(exception.StackTrace);
                }

            }
            finally
            {
                // The response is read in finally, after the send attempt. Only InvoiceAddRs nodes
                // whose statusSeverity is Error add text to statusMessage.
                if (strResponse != string.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.LoadXml(strResponse);


                    XmlNodeList responseNodeList = responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/InvoiceAddRs");
                    foreach (XmlNode rsNode in responseNodeList)
                    {
                        string strstatusSeverity = rsNode.Attributes["statusSeverity"].Value.ToString();
                        if (strstatusSeverity == "Error")
                        {
                            string strLocation = string.Empty;
                            strLocation = string.Empty;
                            try
                            {
                                // The requestID comes back as it was sent, so the location shows
                                // the row label built above. If it is missing, the location stays
                                // blank.
                                strLocation = rsNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strLocation + "\n";
                            statusMessage = statusMessage + rsNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // The response is saved under the name that SaveRequestFile returned, pairing
                    // it with its request.
                    CommonUtilities.GetInstance().SaveResponseFile(strResponse, invoiceFile);
                }

            }
            // An empty response means nothing came back. ValidMessageofInvoice(this) adds a
            // message built from this invoice.
            if (strResponse == string.Empty)
            {
                // Show the error message
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofInvoice(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // A plain text search decides the result, so any Error severity anywhere in the
            // response fails the call, while Warn or Info severities succeed.
            if (strResponse.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Queries QuickBooks for invoices with the given RefNumber, asking only for TxnID, and
        /// returns the raw response text. An empty string stands for an exception, an empty
        /// response, or a response with Error or Warn severity. No instance state is used.
        /// </summary>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {


            XmlDocument doc = new XmlDocument();
            //Create the XML request to get the Invoice Appstract Items.

            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement inner = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            XmlElement invoiceQueryRq = doc.CreateElement("InvoiceQueryRq");
            inner.AppendChild(invoiceQueryRq);
            // The RefNumber filter is sent as the exact text given.
            XmlElement refNumber = doc.CreateElement("RefNumber");
            refNumber.InnerText = RefNo;
            invoiceQueryRq.AppendChild(refNumber);
            // IncludeRetElement limits the returned invoice data to the TxnID element.
            XmlElement includeRetElement = doc.CreateElement("IncludeRetElement");
            includeRetElement.InnerText = "TxnID";
            invoiceQueryRq.AppendChild(includeRetElement);



            string strResponse = string.Empty;
            try
            {
                //Close the connection to QuickBooks
                try
                {
                    // Same session handling as the sending methods: end the stored session, ignore
                    // any failure, then open a new one and store its ticket.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }

                //Open the Connection to QuickBooks

                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);

                // Unlike the sending methods, no request or response file is saved here.
                strResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);




            }
            catch (Exception exception)
            {
                CommonUtilities.WriteErrorLog(exception.Message);
                CommonUtilities.WriteErrorLog(exception.StackTrace);
                // An exception returns empty at once, just like an error response does.
                return string.Empty;
            }
            if (strResponse == string.Empty)
            {
                return string.Empty;
            }
            if (strResponse.Contains("statusSeverity=\"Error\""))
            {
                return string.Empty;
            }
            // Warn is treated like Error, so a caller cannot tell a warning from a failure by the
            // return value.
            if (strResponse.Contains("statusSeverity=\"Warn\""))
            {
                return string.Empty;
            }
            return strResponse;
        }


        /// <summary>
        /// Sends this invoice as an InvoiceMod for the transaction listID at version editSequence.
        /// It reuses the add path's serialization and renames the Add elements to Mod. Results
        /// follow ExportToQuickBooks: false on a serialization failure, an empty response or an
        /// Error severity, and true otherwise.
        /// </summary>
        public bool UpdateInvoiceInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            // Create a Default Empty Invoice Request
            string strCurrentFilePath = System.Windows.Forms.Application.StartupPath;
            char ch = System.IO.Path.DirectorySeparatorChar;
            // The temporary file path is chosen exactly as in ExportToQuickBooks.
            string filename = strCurrentFilePath + ch + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    filename = filename.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                else
                    filename = filename.Replace("Program Files", "Users\\Public\\Documents");
            }
            catch
            {
            }

            try
            {
                ObjectXMLSerializer<InvoiceQBEntry>.Save(this, filename);
            }

            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;

            }
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            string strRequest = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            System.IO.File.Delete(filename);
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement inner = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            XmlElement invoiceModRq = doc.CreateElement("InvoiceModRq");
            inner.AppendChild(invoiceModRq);

            XmlElement invoiceMod = doc.CreateElement("InvoiceMod");
            invoiceModRq.AppendChild(invoiceMod);



            // InvoicePerItemREM tags are stripped only on this path.
            strRequest = strRequest.Replace("<InvoicePerItemREM>", string.Empty);
            strRequest = strRequest.Replace("</InvoicePerItemREM>", string.Empty);

            // The self-closing InvoiceLineAddREM is removed before the renames. The rename
            // patterns end in ">", so they never touch InvoiceLineAddREM or InvoiceLineGroupAddREM
            // tags.
            strRequest = strRequest.Replace("<InvoiceLineAddREM />", string.Empty);
            // Line and group elements become their Mod forms, while empty self-closing ones are
            // dropped.
            strRequest = strRequest.Replace("<InvoiceLineAdd>", "<InvoiceLineMod>");
            strRequest = strRequest.Replace("</InvoiceLineAdd>", "</InvoiceLineMod>");
            strRequest = strRequest.Replace("<InvoiceLineAdd />", string.Empty);
            strRequest = strRequest.Replace("<InvoiceLineGroupAdd>", "<InvoiceLineGroupMod>");
            strRequest = strRequest.Replace("</InvoiceLineGroupAdd>", "</InvoiceLineGroupMod>");
            strRequest = strRequest.Replace("<InvoiceLineGroupAdd />", string.Empty);
            strRequest = strRequest.Replace("<InvoiceLineAddREM>", string.Empty);
            strRequest = strRequest.Replace("</InvoiceLineAddREM>", string.Empty);
            strRequest = strRequest.Replace("<InvoiceLineGroupAddREM />", string.Empty);
            strRequest = strRequest.Replace("<InvoiceLineGroupAddREM>", string.Empty);
            strRequest = strRequest.Replace("</InvoiceLineGroupAddREM>", string.Empty);
            strRequest = strRequest.Replace("<BillAddressREM />", string.Empty);
            strRequest = strRequest.Replace("<BillAddressREM>", string.Empty);
            strRequest = strRequest.Replace("</BillAddressREM>", string.Empty);
            // AppliedToTxnAdd and ItemLineAdd are renamed the same way wherever their exact tags
            // occur in the text.
            strRequest = strRequest.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            strRequest = strRequest.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");
            strRequest = strRequest.Replace("<ShipAddressREM />", string.Empty);
            strRequest = strRequest.Replace("<ShipAddressREM>", string.Empty);
            strRequest = strRequest.Replace("</ShipAddressREM>", string.Empty);
            strRequest = strRequest.Replace("<ItemLineAdd>", "<ItemLineMod>");
            strRequest = strRequest.Replace("</ItemLineAdd>", "</ItemLineMod>");
            // Every tag written exactly as <ItemRef> or <ItemGroupRef> gets a TxnLineID of -1
            // placed before it. In qbXML a TxnLineID of -1 in a mod request adds the line as a new
            // line.
            strRequest = strRequest.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            strRequest = strRequest.Replace("<ItemGroupRef>", "<TxnLineID>-1</TxnLineID><ItemGroupRef>");

            // Parsing happens here, after all the text edits, so the element lookups below see the
            // renamed Mod elements.
            invoiceMod.InnerXml = strRequest;

            // As on the add path, each of these three loops runs once and removes the Phone, Fax
            // or Email child if present.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod"))
            {
                if (node.SelectSingleNode("Phone") != null)
                {
                    XmlNode findNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod/Phone");
                    invoiceMod.RemoveChild(findNode);
                }
            }

            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod"))
            {
                if (node.SelectSingleNode("Fax") != null)
                {
                    XmlNode findNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod/Fax");
                    invoiceMod.RemoveChild(findNode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod"))
            {
                if (node.SelectSingleNode("Email") != null)
                {
                    XmlNode findNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod/Email");
                    invoiceMod.RemoveChild(findNode);
                }
            }
            string strrefNumber = string.Empty;
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    strrefNumber = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            if (strrefNumber != string.Empty)
            {
                // The label reads "(By InvoiceRefNumber)" here, so error locations show which path
                // sent the request.
                invoiceModRq.SetAttribute("requestID", "RefNumber :" + strrefNumber + " RowNumber (By InvoiceRefNumber) : " + rowcount);
            }

            else
            {
                invoiceModRq.SetAttribute("requestID", "Row Number : " + rowcount);
            }
            // The same LinkToTxn removal as the add path, applied to InvoiceLineMod after the
            // rename. No defMacro is set on this path.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod/InvoiceLineMod"))
            {
                if (node.SelectSingleNode("LinkToTxn") != null)
                {
                    XmlNode invoiceLineAdd = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod/InvoiceLineMod/LinkToTxn");
                    invoiceLineAdd.ParentNode.RemoveChild(invoiceLineAdd);
                }
            }
            // The same version gates as the add path decide whether IsFinanceCharge is removed
            // from InvoiceMod.
            if (Convert.ToInt32(CommonUtilities.GetInstance().MajorVersion.Trim()) <= 18)
            {
                foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod"))
                {
                    if (node.SelectSingleNode("IsFinanceCharge") != null)
                    {
                        XmlNode findNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod/IsFinanceCharge");
                        findNode.ParentNode.RemoveChild(findNode);
                    }
                }

            }
            //Add for IsFinanceCharge

            if (Convert.ToInt32(Convert.ToDouble(CommonUtilities.GetInstance().SuportedVersion)) < 8)
            {
                foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod"))
                {
                    if (node.SelectSingleNode("IsFinanceCharge") != null)
                    {
                        XmlNode findNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod/IsFinanceCharge");
                        findNode.ParentNode.RemoveChild(findNode);
                    }
                }
            }




            // requestText is captured before TxnID and EditSequence are inserted, so it shows the
            // request without them.
            requestText = doc.OuterXml;



            // TxnID becomes the first child of InvoiceMod and EditSequence the second, which is
            // the order qbXML expects. If InvoiceMod is empty, FirstChild is null and InsertBefore
            // appends instead.
            XmlNode firstChild = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod").FirstChild;
            XmlElement txnIDElement = doc.CreateElement("TxnID");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod").InsertBefore(txnIDElement, firstChild).InnerText = listID;
            XmlElement editSequenceElement = doc.CreateElement("EditSequence");
            // EditSequence must match the current version of the invoice in QuickBooks, or the
            // response reports an error.
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InvoiceModRq/InvoiceMod").InsertAfter(editSequenceElement, txnIDElement).InnerText = editSequence;


            string invoiceFile = string.Empty;
            string strResponse = string.Empty;

            // SaveRequestFile runs before the session calls, so the request is saved even if
            // sending fails. An EndSession failure here is ignored.
            try
            {
                invoiceFile = CommonUtilities.GetInstance().SaveRequestFile(doc);
                //Close the connection to QuickBooks
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }

                //Open the Connection to QuickBooks
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);

                strResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception exception)
            {
                // A failure is logged and leaves strResponse empty, so the call returns false with
                // the validation message.
                CommonUtilities.WriteErrorLog(exception.Message);
                CommonUtilities.WriteErrorLog(exception.StackTrace);
            }
            finally
            {
                if (strResponse != string.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.LoadXml(strResponse);

                    // Only InvoiceModRs nodes are examined, matching the request type built above.
                    XmlNodeList responseNodeList = responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/InvoiceModRs");
                    foreach (XmlNode rsNode in responseNodeList)
                    {
                        string strstatusSeverity = string.Empty;
                        try
                        {
                            // Here a missing statusSeverity reads as empty and the node is
                            // skipped, rather than throwing.
                            strstatusSeverity = rsNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }

                        if (strstatusSeverity == "Error")
                        {
                            string strLocation = string.Empty;
                            strLocation = string.Empty;
                            try
                            {
                                // The echoed requestID gives the error location, and it stays
                                // blank if absent.
                                strLocation = rsNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strLocation + "\n";
                            statusMessage = statusMessage + rsNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // The response is saved under the name that SaveRequestFile returned.
                    CommonUtilities.GetInstance().SaveResponseFile(strResponse, invoiceFile);
                }
            }

            // An empty response appends the invoice validation message and fails the call.
            if (strResponse == string.Empty)
            {
                // Show the error message
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofInvoice(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // As on the add path, a text search for an Error severity decides the result, so
            // warnings still return true.
            if (strResponse.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}

/*
 * Builds qbXML requests for vendor credits and sends them through the QuickBooks request processor
 * held by the shared CommonUtilities instance. The add and modify paths share one sequence: the
 * entry is serialized to a temporary XML file, the file is read back and deleted, the wrapper
 * elements are stripped, and the body is placed inside a QBXML envelope. A new session is then
 * opened on the shared ticket and the request is processed. Error entries in the response are
 * added to the caller's statusMessage. A separate query looks up a credit by RefNumber, and the
 * collection class finds entries by date and/or RefNumber.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using EDI.Constant;
namespace BriveVel.BillModule
{
    /// <summary>
    /// Serializable vendor credit whose public properties become the child elements of
    /// VendorCreditAdd or VendorCreditMod. The root element name matters because only its inner XML
    /// is copied into the request.
    /// </summary>
    [XmlRootAttribute("VendorCreditEntry", Namespace = "", IsNullable = false)]
    public class VendorCreditEntry
    {
        #region Private Member Variables
        private QuickBookEntities.VendorRef m_VendorRef;
        private QuickBookEntities.APAccountRef m_APAccountRef;
        /// <summary>
        /// Kept as a raw string so the TxnDate getter can decide whether the text is a usable date.
        /// </summary>
        private string m_TxnDate;
        private string m_RefNumber;
        private string m_Memo;
        private string m_IsTaxIncluded;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        private string m_ExchangeRate;
        /// <summary>
        /// Not serialized. Defaults to DateTime.MinValue and is used only for lookups in
        /// VendorCreditEntryCollection.
        /// </summary>
        private DateTime m_VendorCreditDate;
        /// <summary>
        /// Both line collections start empty rather than null, so callers can add lines without
        /// creating the collection first.
        /// </summary>
        private Collection<ExpenseLineAdd> m_ExpenseLineAdd =
                        new Collection<ExpenseLineAdd>();
        private Collection<ItemLineAdd> m_ItemLineAdd =
                        new Collection<ItemLineAdd>();

        #endregion

        #region Constructors

        public VendorCreditEntry()
        {
        }


        #endregion

        #region Public Properties

        public QuickBookEntities.VendorRef VendorRef
        {
            get { return m_VendorRef; }
            set { m_VendorRef = value; }
        }

        public QuickBookEntities.APAccountRef APAccountRef
        {
            get { return m_APAccountRef; }
            set { m_APAccountRef = value; }
        }


        /// <summary>
        /// Returns the stored text only when it parses as a date later than DateTime.MinValue. Text
        /// that is empty, unparsable or equal to MinValue gives null instead.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    // Convert.ToDateTime returns MinValue for a null string and throws for
                    // unparsable text, and the catch turns that throw into null.
                    return (Convert.ToDateTime(m_TxnDate) > DateTime.MinValue) ? Convert.ToString(m_TxnDate) : null;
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

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }


        public string IsTaxIncluded
        {
            get { return m_IsTaxIncluded; }
            set { m_IsTaxIncluded = value; }
        }

        public QuickBookEntities.SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }

        public string ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }
        /// <summary>
        /// Excluded from the XML so the date never reaches the request, which takes the date from
        /// TxnDate instead.
        /// </summary>
        [XmlIgnore]
        public DateTime VendorCreditDate
        {
            get
            {
                return (Convert.ToDateTime(m_VendorCreditDate) > DateTime.MinValue) ? m_VendorCreditDate : m_VendorCreditDate;
            }
            set { m_VendorCreditDate = value; }
        }
        /// <summary>
        /// Wraps the expense lines in an ExpenseLineAddREM element. The export methods later delete
        /// that wrapper by text replacement, so the lines end up as direct children of the request
        /// body.
        /// </summary>
        [XmlArray("ExpenseLineAddREM")]
        public Collection<ExpenseLineAdd> ExpenseLineAdd
        {
            get { return m_ExpenseLineAdd; }
            set { m_ExpenseLineAdd = value; }
        }
        [XmlArray("ItemLineAddREM")]
        public Collection<ItemLineAdd> ItemLineAdd
        {
            get { return m_ItemLineAdd; }
            set { m_ItemLineAdd = value; }
        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Export vendor credit entry information to QuickBooks
        /// </summary>
        /// <returns></returns>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount,string AppName)
        {
            // Get the directory where the executable of the application is running 
            // We will save a temp. xml file to this directory and will retrieve 
            // the content as input request from this temp. file and will make a 
            // request to QuickBooks based on the content of this input request. 
            string apppath = System.Windows.Forms.Application.StartupPath;
            // The tick count gives each call its own file name, for example a separator followed
            // by 638000000000000000.xml, appended to the startup folder.
            string filenameonly = System.IO.Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            string filename = apppath + filenameonly;

            try
            {
                // Moves the temporary file out of a Program Files path into a shared documents
                // folder, chosen by OS name. Paths without "Program Files" are left unchanged, and
                // any failure keeps the original path.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    filename = filename.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    filename = filename.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch { }

            try
            {
                // A serialization failure ends the export with false and a mapping message, before
                // any file is read or any session is touched.
                ObjectXMLSerializer<VendorCreditEntry>.Save(this, filename);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }

            // Load the serialized VendorCreditEntry object here.
            System.Xml.XmlDocument inputXmlDoc = new System.Xml.XmlDocument();
            inputXmlDoc.Load(filename);

            // Only the children of the root element are kept. The VendorCreditEntry tag itself is
            // dropped because VendorCreditAdd takes its place.
            string strInputXML = inputXmlDoc.DocumentElement.InnerXml;
            // A fresh document is needed so the envelope can be built without the serialized root.
            inputXmlDoc = new System.Xml.XmlDocument();

            // Delete the file after the xml content is retrieved from the temp. file
            System.IO.File.Delete(filename);

            // Build the input request here
            inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
            inputXmlDoc.AppendChild(qbXML);
            System.Xml.XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // stopOnError tells QuickBooks to stop processing at the first failing request in the
            // message set.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement vendorCreditAddRq = inputXmlDoc.CreateElement("VendorCreditAddRq");
            qbXMLMsgsRq.AppendChild(vendorCreditAddRq);
            System.Xml.XmlElement vendorCreditAdd = inputXmlDoc.CreateElement("VendorCreditAdd");
            vendorCreditAddRq.AppendChild(vendorCreditAdd);
            // Removes the wrapper tags but keeps their contents. The self-closing forms further
            // down remove the wrapper that an empty collection produces.
            strInputXML = strInputXML.Replace("<ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ExpenseLineAddREM/>", string.Empty);
            strInputXML = strInputXML.Replace("<ItemLineAddREM/>", string.Empty);
            strInputXML = strInputXML.Replace("<ExpenseLineAddREM />", string.Empty);
            strInputXML = strInputXML.Replace("<ItemLineAddREM />", string.Empty);

            // Assigning InnerXml parses the edited text, so any leftover markup that is not
            // well-formed throws here.
            vendorCreditAdd.InnerXml = strInputXML;
            string strRefNumber = string.Empty;
            // Only one VendorCreditAdd exists, so this takes the RefNumber from its direct child,
            // if present.
            foreach (System.Xml.XmlNode vendorCreditNode in inputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRq/VendorCreditAddRq/VendorCreditAdd"))
            {
                if (vendorCreditNode.SelectSingleNode("RefNumber") != null)
                {
                    strRefNumber = vendorCreditNode.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // For example, RefNumber VC-100 on row 7 gives the requestID "RefNumber :VC-100
            // RowNumber (By Refnumber) : 7". Without a RefNumber it becomes "Row Number : 7",
            // which is echoed back in error messages.
            if (strRefNumber != string.Empty)
            {
                vendorCreditAddRq.SetAttribute("requestID", "RefNumber :" + strRefNumber + " RowNumber (By Refnumber) : " + rowcount.ToString());
            }
            else
            {
                vendorCreditAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // The caller gets the exact request text that is about to be sent.
            requestText = inputXmlDoc.OuterXml;
            string strResp = string.Empty;
            string inputfilename = string.Empty;
            try
            {
                // The returned name is passed to SaveResponseFile later so the request and its
                // response can be stored together.
                inputfilename = CommonUtilities.GetInstance().SaveRequestFile(inputXmlDoc);
                try
                {
                    ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Any previous session on the shared ticket is closed first, and its errors are
                // ignored. A new ticket is then stored on the singleton, so later calls from other
                // methods use this session.
                CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                strResp = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
            }
            catch (Exception exc)
            {
                CommonUtilities.WriteErrorLog(exc.Message);
                CommonUtilities.WriteErrorLog(exc.StackTrace);

            }
            finally
            {
                // Runs even after an exception. In that case strResp is still empty, so nothing is
                // parsed. A response that is not well-formed would make LoadXml throw out of this
                // block.
                if (strResp != string.Empty)
                {
                    // Load the response XML here
                    System.Xml.XmlDocument outputXMLDoc = new System.Xml.XmlDocument();
                    outputXMLDoc.LoadXml(strResp);

                    // Check if there is any Error node found in response
                    foreach (System.Xml.XmlNode oWalletNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/VendorCreditAddRs"))
                    {
                        // Each VendorCreditAddRs entry whose status is Error adds its requestID
                        // and statusMessage to the caller's message.
                        string strstatusSeverity = oWalletNode.Attributes["statusSeverity"].Value.ToString();
                        if (strstatusSeverity == "Error")
                        {

                            string strRequestID = string.Empty;
                            {
                                try
                                {
                                    strRequestID = oWalletNode.Attributes["requestID"].Value.ToString();
                                }
                                catch { };
                            }

                            statusMessage = statusMessage + "\n ";
                            // A missing requestID attribute is caught above, so the location is
                            // then reported as blank.
                            statusMessage = statusMessage + "\nThe Error location is " + strRequestID + "\n";
                            statusMessage = statusMessage + oWalletNode.Attributes["statusMessage"].Value.ToString();

                        }
                    }
                    // The response is saved only when one was received, under the name returned
                    // for the request file.
                    CommonUtilities.GetInstance().SaveResponseFile(strResp, inputfilename);

                }

            }


            // There are three outcomes. An empty response, from an exception or no reply, appends
            // a validation message built from this entry and returns false. A response text
            // containing an Error severity returns false. Anything else, including warnings,
            // returns true.
            if (string.IsNullOrEmpty(strResp))
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofVendorCredit(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (strResp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Asks QuickBooks for vendor credits with the given RefNumber. Returns the raw response
        /// XML, or an empty string on an exception, an empty reply, or an Error or Warn status.
        /// </summary>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo,string AppName)
        {
            System.Xml.XmlDocument inputXmlDoc = new System.Xml.XmlDocument();
            inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
            inputXmlDoc.AppendChild(qbXML);
            System.Xml.XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // The query filters on RefNumber only, so the response can list more than one matching
            // credit.
            System.Xml.XmlElement CreditMemoQueryRq = inputXmlDoc.CreateElement("VendorCreditQueryRq");
            qbXMLMsgsRq.AppendChild(CreditMemoQueryRq);
            System.Xml.XmlElement CreateRefNumber = inputXmlDoc.CreateElement("RefNumber");
            CreateRefNumber.InnerText = RefNo;
            CreditMemoQueryRq.AppendChild(CreateRefNumber);
            // Limits each returned record to its TxnID, which keeps the response small.
            System.Xml.XmlElement IncludeRetElement = inputXmlDoc.CreateElement("IncludeRetElement");
            IncludeRetElement.InnerText = "TxnID";
            CreditMemoQueryRq.AppendChild(IncludeRetElement);
            string strResp = string.Empty;
            try
            {
                try
                {
                    ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Uses the same close-then-reopen pattern on the shared ticket as the export
                // methods.
                CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                strResp = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
            }
            catch (Exception exc)
            {
                CommonUtilities.WriteErrorLog(exc.Message);
                CommonUtilities.WriteErrorLog(exc.StackTrace);
                // Exceptions are logged and reported as an empty result, the same as "not found".
                return string.Empty;
            }
            // Because Warn also gives an empty string, a caller cannot tell a warning apart from a
            // failure or a missing match.
            if (string.IsNullOrEmpty(strResp))
            {
                return string.Empty;
            }
            else if (strResp.Contains("statusSeverity=\"Error\""))
            {
                return string.Empty;
            }
            else if (strResp.Contains("statusSeverity=\"Warn\""))
            {
                return string.Empty;
            }
            else
                return strResp;
        }

        /// <summary>
        /// Modifies an existing vendor credit. It builds the same body as ExportToQuickBooks,
        /// renames the Add elements to Mod, and adds the TxnID and EditSequence passed in as listID
        /// and editSequence. It returns the same three outcomes as the export.
        /// </summary>
        public bool UpdateVendorCreditInQuickBooks(ref string statusMessage, ref string requestText, int rowcount,string AppName,string listID,string editSequence)
        {
            // Get the directory where the executable of the application is running 
            // We will save a temp. xml file to this directory and will retrieve 
            // the content as input request from this temp. file and will make a 
            // request to QuickBooks based on the content of this input request. 
            string apppath = System.Windows.Forms.Application.StartupPath;
            string filenameonly = System.IO.Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            string filename = apppath + filenameonly;
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    filename = filename.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    filename = filename.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch { }
            try
            {
                ObjectXMLSerializer<VendorCreditEntry>.Save(this, filename);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }

            // Load the serialized VendorCreditEntry object here.
            System.Xml.XmlDocument inputXmlDoc = new System.Xml.XmlDocument();
            inputXmlDoc.Load(filename);

            string strInputXML = inputXmlDoc.DocumentElement.InnerXml;
            inputXmlDoc = new System.Xml.XmlDocument();

            // Delete the file after the xml content is retrieved from the temp. file
            System.IO.File.Delete(filename);

            // Build the input request here
            inputXmlDoc.AppendChild(inputXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXmlDoc.AppendChild(inputXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML = inputXmlDoc.CreateElement("QBXML");
            inputXmlDoc.AppendChild(qbXML);
            System.Xml.XmlElement qbXMLMsgsRq = inputXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // The local variables keep their Add names but hold the VendorCreditModRq and
            // VendorCreditMod elements.
            System.Xml.XmlElement vendorCreditAddRq = inputXmlDoc.CreateElement("VendorCreditModRq");
            qbXMLMsgsRq.AppendChild(vendorCreditAddRq);
            System.Xml.XmlElement vendorCreditAdd = inputXmlDoc.CreateElement("VendorCreditMod");
            vendorCreditAddRq.AppendChild(vendorCreditAdd);
            // Strips the same wrappers as the export. This list also removes
            // VendorCreditPerItemREM and empty ExpenseLineAdd elements.
            strInputXML = strInputXML.Replace("<VendorCreditPerItemREM>", string.Empty);
            strInputXML = strInputXML.Replace("</VendorCreditPerItemREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ExpenseLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ExpenseLineAdd />", string.Empty);
            strInputXML = strInputXML.Replace("<ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("</ItemLineAddREM>", string.Empty);
            strInputXML = strInputXML.Replace("<ExpenseLineAddREM/>", string.Empty);
            strInputXML = strInputXML.Replace("<ItemLineAddREM/>", string.Empty);
            strInputXML = strInputXML.Replace("<ExpenseLineAddREM />", string.Empty);
            strInputXML = strInputXML.Replace("<ItemLineAddREM />", string.Empty);
            // Every Add element for lines and applied transactions is renamed to its Mod form,
            // because the modify request expects those names.
            strInputXML = strInputXML.Replace("<VendorCreditLineAdd>", "<VendorCreditLineMod>");
            strInputXML = strInputXML.Replace("</VendorCreditLineAdd>", "</VendorCreditLineMod>");
            strInputXML = strInputXML.Replace("<ItemLineAdd>", "<ItemLineMod>");
            strInputXML = strInputXML.Replace("</ItemLineAdd>", "</ItemLineMod>");
            strInputXML = strInputXML.Replace("<ExpenseLineAdd>", "<ExpenseLineMod>");
            strInputXML = strInputXML.Replace("</ExpenseLineAdd>", "</ExpenseLineMod>");
            // Each line gets a TxnLineID of -1, which in qbXML marks a line to be added rather
            // than an existing line to be edited. Item lines get it before ItemRef, and expense
            // lines get it as their first child.
            strInputXML = strInputXML.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            strInputXML = strInputXML.Replace("<ExpenseLineMod>", "<ExpenseLineMod><TxnLineID>-1</TxnLineID>");
            // Note that this replacement, like the ItemRef one, matches text anywhere in the body,
            // not only inside the lines.
            strInputXML = strInputXML.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            strInputXML = strInputXML.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");

            vendorCreditAdd.InnerXml = strInputXML;
            string strRefNumber = string.Empty;
            foreach (System.Xml.XmlNode vendorCreditNode in inputXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRq/VendorCreditModRq/VendorCreditMod"))
            {
                if (vendorCreditNode.SelectSingleNode("RefNumber") != null)
                {
                    strRefNumber = vendorCreditNode.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // Same requestID format as the export, but the label reads "By VendorCreditRefNumber".
            if (strRefNumber != string.Empty)
            {
                vendorCreditAddRq.SetAttribute("requestID", "RefNumber :" + strRefNumber + " RowNumber (By VendorCreditRefNumber) : " + rowcount.ToString());
            }
            else
            {
                vendorCreditAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // requestText is taken before TxnID and EditSequence are inserted, so the text given
            // to the caller holds neither.
            requestText = inputXmlDoc.OuterXml;

            // TxnID must be the first child of VendorCreditMod. If the body is empty, FirstChild
            // is null and InsertBefore appends at the end instead.
            System.Xml.XmlNode tempNode = inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorCreditModRq/VendorCreditMod").FirstChild;

            System.Xml.XmlElement tempElement = inputXmlDoc.CreateElement("TxnID");
            // InsertBefore returns the inserted node, so the chained InnerText call sets TxnID to
            // listID.
            inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorCreditModRq/VendorCreditMod").InsertBefore(tempElement, tempNode).InnerText = listID;

            System.Xml.XmlElement tempElement2 = inputXmlDoc.CreateElement("EditSequence");
            // EditSequence is placed directly after TxnID. QuickBooks uses it to check that the
            // record has not changed since it was read.
            inputXmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorCreditModRq/VendorCreditMod").InsertAfter(tempElement2, tempElement).InnerText = editSequence;
            string strResp = string.Empty;
            string inputfilename = string.Empty;
            try
            {
                inputfilename = CommonUtilities.GetInstance().SaveRequestFile(inputXmlDoc);
                try
                {
                    ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                // The request is sent with TxnID and EditSequence included, unlike requestText.
                strResp = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXmlDoc.OuterXml);
            }
            catch (Exception exc)
            {
                CommonUtilities.WriteErrorLog(exc.Message);
                CommonUtilities.WriteErrorLog(exc.StackTrace);

            }
            finally
            {
                // Parses VendorCreditModRs entries the same way the export parses
                // VendorCreditAddRs entries.
                if (strResp != string.Empty)
                {
                    // Load the response XML here
                    System.Xml.XmlDocument outputXMLDoc = new System.Xml.XmlDocument();
                    outputXMLDoc.LoadXml(strResp);

                    // Check if there is any Error node found in response
                    foreach (System.Xml.XmlNode oWalletNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/VendorCreditModRs"))
                    {
                        // A missing statusSeverity attribute leaves this empty, so that entry is
                        // skipped rather than throwing.
                        string strstatusSeverity = string.Empty;
                        try
                        {
                            strstatusSeverity = oWalletNode.Attributes["statusSeverity"].Value.ToString();
                        }catch{}
                        if (strstatusSeverity == "Error")
                        {
                            string strRequestID = string.Empty;
                            {
                                try
                                {
                                    strRequestID = oWalletNode.Attributes["requestID"].Value.ToString();
                                }
                                catch { };
                            }

                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strRequestID + "\n";
                            statusMessage = statusMessage + oWalletNode.Attributes["statusMessage"].Value.ToString();

                        }
                    }
                    // The response file is saved alongside the request, using the request file's
                    // name.
                    CommonUtilities.GetInstance().SaveResponseFile(strResp, inputfilename);

                }

            }


            // The decision is the same as in the export: empty means false plus a validation
            // message, an Error severity means false, and anything else means true.
            if (string.IsNullOrEmpty(strResp))
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofVendorCredit(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (strResp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
    }
    /// <summary>
    /// In-memory list of vendor credit entries with linear lookups. Each lookup returns the first
    /// match in insertion order, or null.
    /// </summary>
    public class VendorCreditEntryCollection : Collection<VendorCreditEntry>
    {
        /// <summary>
        /// Compares calendar dates only, so an entry dated 2:00 PM matches a query for the same day
        /// at midnight. Entries that never had a date set hold DateTime.MinValue.
        /// </summary>
        public VendorCreditEntry FindVendorCreditEntry(DateTime date)
        {
            foreach (VendorCreditEntry creditMemoEntry in this)
            {
                // .Date removes the time part on both sides before comparing.
                if (creditMemoEntry.VendorCreditDate.Date == date.Date)
                {
                    return creditMemoEntry;
                }
            }

            return null;
        }

        /// <summary>
        /// The string comparison is exact and case-sensitive. A null refNumber matches the first
        /// entry whose RefNumber is null.
        /// </summary>
        public VendorCreditEntry FindVendorCreditEntry(string refNumber)
        {
            

            foreach (VendorCreditEntry creditMemoEntry in this)
            {
                if (creditMemoEntry.RefNumber == refNumber)
                {
                    return creditMemoEntry;
                }
            }

            return null;
        }

        /// <summary>
        /// An entry must match both the RefNumber and the calendar date. An entry with the right
        /// RefNumber but another date is passed over, and the search continues.
        /// </summary>
        public VendorCreditEntry FindVendorCreditEntry(DateTime date, string refNumber)
        {
            foreach (VendorCreditEntry creditMemoEntry in this)
            {
                // The RefNumber check comes first, so the date is compared only for entries whose
                // RefNumber matches.
                if (creditMemoEntry.RefNumber == refNumber)
                {
                    if (creditMemoEntry.VendorCreditDate.Date == date.Date)
                    {
                        return creditMemoEntry;
                    }
                }
            }

            return null;
        }

    }
    
}

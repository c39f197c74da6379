/*
 * Holds one vendor bill as XML-serializable properties and sends it to QuickBooks as a qbXML add
 * or modify request, or queries for an existing bill by reference number. ExportToQuickBooks and
 * UpdateBillInQuickBooks follow the same path: serialize this object to a temporary file, read
 * back the root's inner XML, strip or rename tags with string replacement, wrap the text in a
 * QBXML envelope, then end the stored session, begin a new one and process the request. Session
 * ticket, request processor, qbXML version and request and response logging all come from
 * CommonUtilities.GetInstance(), and the new session is left open until the next call ends it.
 * BillEntryCollection finds bills by date and reference number, and ExpenseLineAdd and ItemLineAdd
 * are the line types serialized inside a bill.
 */
using System;
using Interop.QBXMLRP2;
using System.IO;
using System.Xml;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using QuickBookEntities;

namespace BriveVel
{
    /// <summary>
    /// The root element name never reaches QuickBooks, because both send methods keep only the
    /// root's inner XML and place it under BillAdd or BillMod.
    /// </summary>
    [XmlRoot("BillEntry", Namespace = "", IsNullable = false)]
    public class BillEntry
    {
        private VendorRef m_VendorRef;
        private APAccountRef m_APAccountRef;
        /// <summary>
        /// Dates are kept as raw strings, and the TxnDate and DueDate getters decide whether they
        /// are serialized at all.
        /// </summary>
        private string m_TxnDate;
        private string m_DueDate;
        private string m_RefNumber;
        private TermsRef m_TermsRef;
        private string m_Memo;
        private string m_IsTaxIncluded;
        private SalesTaxCodeRef m_SalesTaxCodeRef;
        private string m_ExchangeRate;
        private string m_LinkToTxnID;
        /// <summary>
        /// This value is not serialized, because BillDate carries XmlIgnore. In this file it is
        /// read only by the BillEntryCollection lookups.
        /// </summary>
        private DateTime m_BillDate;
 
        /// <summary>
        /// Both line collections start empty rather than null. An unused one therefore serializes
        /// as an empty wrapper element, which the send methods remove.
        /// </summary>
        private Collection<ExpenseLineAdd> m_ExpenseLineAdd = new Collection<ExpenseLineAdd>();
        private Collection<ItemLineAdd> m_ItemLineAdd = new Collection<ItemLineAdd>();

        public BillEntry()
        {
        }

        public VendorRef VendorRef
        {
            get { return m_VendorRef; }
            set { m_VendorRef = value; }
        }

        public APAccountRef APAccountRef
        {
            get { return m_APAccountRef; }
            set { m_APAccountRef = value; }
        }

        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            // Returns null when the stored text is null, since Convert.ToDateTime then gives
            // DateTime.MinValue. It also returns null when the text cannot be parsed, since the
            // FormatException is caught. A null value makes XmlSerializer leave the element out.
            // Examples: an empty string and the text abc both give null. A parsable date is
            // returned as the original text, not reformatted.
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
                        return null;
                    return Convert.ToString(m_TxnDate);
                }
                catch
                { return null; }
            }
            set { m_TxnDate = value; }
        }

        [XmlElement(DataType = "string")]
        public string DueDate
        {
            // Same rule as TxnDate: a null, unparsable or minimum date leaves DueDate out of the
            // request, and any other value is sent as typed.
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_DueDate) <= DateTime.MinValue)
                        return null;
                    return Convert.ToString(m_DueDate);
                }
                catch
                { return null; }
            }
            set { m_DueDate = value; }
        }

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public TermsRef TermsRef
        {
            get { return m_TermsRef; }
            set { m_TermsRef = value; }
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

        public SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }

        public string ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        [XmlIgnore]
        public DateTime BillDate
        {
            // Every branch returns the stored value unchanged. That includes DateTime.MinValue,
            // the default when BillDate was never set.
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_BillDate) <= DateTime.MinValue)
                        return m_BillDate;
                    return m_BillDate;
                }
                catch
                { return m_BillDate; }
            }
            set { m_BillDate = value; }
        }

        public string LinkToTxnID
        {
            get { return m_LinkToTxnID; }
            set { m_LinkToTxnID = value; }
        }

        /// <summary>
        /// XmlArray writes an ExpenseLineAddREM element holding one ExpenseLineAdd child per line.
        /// The send methods strip the wrapper tags so the lines sit directly under BillAdd or
        /// BillMod.
        /// </summary>
        [XmlArray("ExpenseLineAddREM")]
        public Collection<ExpenseLineAdd> ExpenseLineAdd
        {
            get { return m_ExpenseLineAdd; }
            set { m_ExpenseLineAdd = value; }
        }

        /// <summary>
        /// Same wrapping as the expense lines: ItemLineAddREM surrounds one ItemLineAdd element per
        /// item line.
        /// </summary>
        [XmlArray("ItemLineAddREM")]
        public Collection<ItemLineAdd> ItemLineAdd
        {
            get { return m_ItemLineAdd; }
            set { m_ItemLineAdd = value; }
        }

        /// <summary>
        /// Sends this bill as a single BillAddRq. Returns true when QuickBooks answered with no
        /// Error severity, so a Warn response counts as success. This method only appends to
        /// statusMessage and never clears it. requestText receives the full request XML, and
        /// rowcount is used only to label the request ID.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage,ref string requestText,int rowcount, string AppName)
        {
            string startUPPath = System.Windows.Forms.Application.StartupPath;
            // The temp file name is the current tick count plus .xml under the startup folder.
            // When that path contains Program Files, the segment is swapped for the public
            // documents folder, using the XP form or the later form. If reading OSName throws, the
            // catch keeps the startup-folder path.
            string TempPath = startUPPath + Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    TempPath = TempPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    TempPath = TempPath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }
            try
            {
                // Any exception from saving ends the export with the mapping message and false,
                // and nothing is sent to QuickBooks.
                ObjectXMLSerializer<BillEntry>.Save(this, TempPath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(TempPath);
            // Only the children of the BillEntry root are kept, as text. The temp file is deleted
            // once read, and doc is replaced so the same variable can hold the request envelope.
            string innerXml = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(TempPath);
            XmlDeclaration xmldecl;
            // The envelope is an XML declaration, a qbxml processing instruction with the version
            // from CommonUtilities, then QBXML, QBXMLMsgsRq, BillAddRq and BillAdd, nested in that
            // order.
            xmldecl = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
            doc.AppendChild(xmldecl);
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement BillAddRq = doc.CreateElement("BillAddRq");
            qbXMLMsgsRq.AppendChild(BillAddRq);
            XmlElement BillAdd = doc.CreateElement("BillAdd");
            BillAddRq.AppendChild(BillAdd);

            // Removing the wrapper tags turns the serialized collections into repeated
            // ExpenseLineAdd and ItemLineAdd elements directly under BillAdd. Each Replace call
            // removes every occurrence, and the self-closing forms further down cover empty
            // collections.
            innerXml = innerXml.Replace("<ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ItemLineAddREM>", string.Empty);

            innerXml = innerXml.Replace("<ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ItemLineAddREM>", string.Empty);

            innerXml = innerXml.Replace("<ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ItemLineAddREM>", string.Empty);

            innerXml = innerXml.Replace("<ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ItemLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("<ExpenseLineAddREM/>", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM/>", string.Empty);
            innerXml = innerXml.Replace("<ExpenseLineAddREM />", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM />", string.Empty);
            
            // A line whose properties are all null serializes as an empty element, and that
            // element is dropped here.
            innerXml = innerXml.Replace("<ItemLineAdd />", string.Empty);
            innerXml = innerXml.Replace("<ExpenseLineAdd />", string.Empty);           
            // Assigning InnerXml parses the edited text into children of BillAdd. A parse error
            // here is not caught in this method and propagates to the caller.
            BillAdd.InnerXml = innerXml;
            string RefNumber = string.Empty;
            // There is only one BillAdd, so this reads its first RefNumber child, if one was
            // serialized.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/BillAddRq/BillAdd"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    RefNumber = node.SelectSingleNode("RefNumber").InnerText.ToString();                    
                }
            }
            
            // Example: RefNumber 1001 with rowcount 5 gives "RefNumber :1001 RowNumber (By
            // Refnumber) : 5", and without a RefNumber the ID is "Row Number : 5". The error
            // handling below reads this ID back from the response as the error location.
            if (RefNumber != string.Empty)
            {
                BillAddRq.SetAttribute("requestID", "RefNumber :" +RefNumber+" RowNumber (By Refnumber) : " +rowcount.ToString());
            }
            else
            {
                BillAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }

            // Each pass removes the first LinkToTxn still in the document. Linked lines earlier in
            // the list were already stripped, so that first one is the current line's own. After
            // the loop no ItemLineAdd keeps a LinkToTxn element.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/BillAddRq/BillAdd/ItemLineAdd"))
            {
                if (node.SelectSingleNode("LinkToTxn")!=null)
                {
                    XmlNode Node = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillAddRq/BillAdd/ItemLineAdd/LinkToTxn");
                    Node.ParentNode.RemoveChild(Node);
                }
            }
            // Any exception while reading the in-memory lines is swallowed, and the request then
            // goes out without defMacro. Example: a line whose LinkToTxn.TxnID is X gives BillAdd
            // the attribute defMacro="TxnID:X".
            try
            {
                // Item lines without a LinkToTxn are skipped. When several lines carry a TxnID,
                // the last one sets the attribute.
                for (int i = 0; i < this.ItemLineAdd.Count; i++)
                {
                    if (this.ItemLineAdd[i].LinkToTxn != null && this.ItemLineAdd[i].LinkToTxn.TxnID != null)
                    {
                        BillAdd.SetAttribute("defMacro", "TxnID:"+this.ItemLineAdd[i].LinkToTxn.TxnID);
                    }

                }
                    
            }
            catch
            {

            }
            // requestText is captured after every edit, so it matches the XML sent below.
            requestText = doc.OuterXml;
            string SaveRequestxml = string.Empty;
            string responseXMLprint = string.Empty;
            try
            {
                try
                {
                    // Ends the ticket stored by any earlier call, and a failure to end it is
                    // ignored.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                
                // The request is saved before the new session begins. The returned value is passed
                // with the response to SaveResponseFile so the two files can be paired.
                SaveRequestxml = CommonUtilities.GetInstance().SaveRequestFile(doc);
                // The new ticket replaces the stored one and stays open after this method returns.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                responseXMLprint = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                // After any exception the response stays empty. The check after finally then
                // reports it through ValidMessageofBill.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                
                // This block runs even after an exception and does nothing when the response is
                // empty. For each BillAddRs whose statusSeverity is Error, it appends the error
                // location and statusMessage.
                if (responseXMLprint != string.Empty)
                {
                    XmlDocument outputXMLDocPrint = new XmlDocument();
                    outputXMLDocPrint.LoadXml(responseXMLprint);
                    foreach (XmlNode oNodePrint in outputXMLDocPrint.SelectNodes("/QBXML/QBXMLMsgsRs/BillAddRs"))
                    {
                        string responseStatusPrint = oNodePrint.Attributes["statusSeverity"].Value.ToString();
                        if (responseStatusPrint == "Error")
                        {
                            string Loc = string.Empty;
                            try
                            {
                                // A missing requestID leaves the location empty instead of
                                // failing.
                                Loc = oNodePrint.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {

                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + Loc + "\n";
                            statusMessage = statusMessage + oNodePrint.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(responseXMLprint, SaveRequestxml);
                }
            }
            // An empty response means nothing came back, so the bill's validation text is appended
            // and the result is false. An Error severity anywhere in the raw text gives false, and
            // anything else gives true.
            if (responseXMLprint == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofBill(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (responseXMLprint.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds a BillQueryRq for the given RefNumber that asks only for TxnID, and returns the
        /// raw response XML. Returns an empty string on an exception, an empty response, or an
        /// Error or Warn severity, so the TxnID must be read from the returned text. The bill's own
        /// properties are not used.
        /// </summary>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
            doc.AppendChild(xmldecl);
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement paymentQueryRq = doc.CreateElement("BillQueryRq");
            qbXMLMsgsRq.AppendChild(paymentQueryRq);

            // RefNo is set as element text, so XmlDocument escapes characters such as & and < in
            // it.
            XmlElement txnIdorRefNumber = doc.CreateElement("RefNumber");

            txnIdorRefNumber.InnerText = RefNo;
            paymentQueryRq.AppendChild(txnIdorRefNumber);

            XmlElement includeRetElementList = doc.CreateElement("IncludeRetElement");

            includeRetElementList.InnerText = "TxnID";
            paymentQueryRq.AppendChild(includeRetElementList);

            string responseXML = string.Empty;
            try
            {
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Like the send methods, this ends the stored session and leaves a new one open in
                // its place.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                responseXML = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return string.Empty;
            }
            if (responseXML == string.Empty)
            {
                return string.Empty;
            }
            else if (responseXML.Contains("statusSeverity=\"Error\""))
            {
                return string.Empty;
            }
            else if (responseXML.Contains("statusSeverity=\"Warn\""))
            {
                return string.Empty;
            }
            else
            {
                return responseXML;
            }
        }
        /// <summary>
        /// Sends this bill as a BillModRq for transaction listID at editSequence, and every
        /// serialized line is turned into a modify line with TxnLineID -1. Result and statusMessage
        /// follow the same rules as ExportToQuickBooks. The difference is that a BillModRs without
        /// statusSeverity is skipped in the message loop instead of throwing.
        /// </summary>
        public bool UpdateBillInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            string startUPPath = System.Windows.Forms.Application.StartupPath;
            string TempPath = startUPPath + Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    TempPath = TempPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    TempPath = TempPath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }
            try
            {
                ObjectXMLSerializer<BillEntry>.Save(this, TempPath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(TempPath);
            string innerXml = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(TempPath);
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
            doc.AppendChild(xmldecl);
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement BillModRq = doc.CreateElement("BillModRq");
            qbXMLMsgsRq.AppendChild(BillModRq);
            XmlElement BillMod = doc.CreateElement("BillMod");
            BillModRq.AppendChild(BillMod);

            // BillPerItemREM wrappers are stripped here, along with the two line wrappers.
            innerXml = innerXml.Replace("<BillPerItemREM>", string.Empty);
            innerXml = innerXml.Replace("</BillPerItemREM>", string.Empty);
            innerXml = innerXml.Replace("<ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ItemLineAddREM>", string.Empty);

            innerXml = innerXml.Replace("<ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ItemLineAddREM>", string.Empty);

            innerXml = innerXml.Replace("<ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ItemLineAddREM>", string.Empty);

            innerXml = innerXml.Replace("<ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ExpenseLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("</ItemLineAddREM>", string.Empty);
            innerXml = innerXml.Replace("<ExpenseLineAddREM/>", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM/>", string.Empty);
            innerXml = innerXml.Replace("<ExpenseLineAddREM />", string.Empty);
            innerXml = innerXml.Replace("<ItemLineAddREM />", string.Empty);

            // Renaming from Add to Mod replaces exact opening and closing tags only. Self-closing
            // tags such as <ItemLineAdd /> keep their names and are removed further down.
            innerXml = innerXml.Replace("<BillLineAdd>", "<BillLineMod>");
            innerXml = innerXml.Replace("</BillLineAdd>", "</BillLineMod>");

            innerXml = innerXml.Replace("<ItemLineAdd>", "<ItemLineMod>");
            innerXml = innerXml.Replace("</ItemLineAdd>", "</ItemLineMod>");

            innerXml = innerXml.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            innerXml = innerXml.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");

            innerXml = innerXml.Replace("<ExpenseLineAdd>", "<ExpenseLineMod>");
            innerXml = innerXml.Replace("</ExpenseLineAdd>", "</ExpenseLineMod>");

            // TxnLineID -1 goes before every <ItemRef> opening tag in the text and first inside
            // every ExpenseLineMod. The ExpenseLineMod insertion depends on the rename above
            // having run first. An item line without an ItemRef gets no TxnLineID.
            innerXml = innerXml.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            innerXml = innerXml.Replace("<ExpenseLineMod>", "<ExpenseLineMod><TxnLineID>-1</TxnLineID>");
            innerXml = innerXml.Replace("<ItemLineAdd />", string.Empty);
            innerXml = innerXml.Replace("<ExpenseLineAdd />", string.Empty);           
            BillMod.InnerXml = innerXml;
            string RefNumber = string.Empty;
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/BillModRq/BillMod"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    RefNumber = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }

            if (RefNumber != string.Empty)
            {
                // Same ID format as the add path, labelled By BillRefNumber. Example: RefNumber
                // 1001 with rowcount 5 gives "RefNumber :1001 RowNumber (By BillRefNumber) : 5".
                BillModRq.SetAttribute("requestID", "RefNumber :" + RefNumber + " RowNumber (By BillRefNumber) : " + rowcount.ToString());
            }
            else
            {
                BillModRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // requestText is taken here, before the LinkToTxn removal and the TxnID and
            // EditSequence insertion. It therefore differs from the XML that is actually sent.
            requestText = doc.OuterXml;

            // Same removal as in ExportToQuickBooks, applied to ItemLineMod elements. No defMacro
            // attribute is set on this path.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/BillModRq/BillMod/ItemLineMod"))
            {
                if (node.SelectSingleNode("LinkToTxn")!=null)
                {
                    XmlNode Node = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillModRq/BillMod/ItemLineMod/LinkToTxn");
                    Node.ParentNode.RemoveChild(Node);
                }
            }
            // TxnID, holding listID, becomes the first child of BillMod, and EditSequence becomes
            // the second, ahead of the serialized fields. If BillMod had no children, InsertBefore
            // with a null reference node would append instead.
            XmlNode firstchildnode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillModRq/BillMod").FirstChild;
            XmlElement TxnID = doc.CreateElement("TxnID");
            XmlNode childNodeTxnIDReq = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillModRq/BillMod").InsertBefore(TxnID, firstchildnode);
            childNodeTxnIDReq.InnerText = listID;

            XmlElement EditSequence = doc.CreateElement("EditSequence");
            XmlNode childNodeEditSequenceReq = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillModRq/BillMod").InsertAfter(EditSequence, TxnID);
            childNodeEditSequenceReq.InnerText = editSequence;

            string SaveRequestxml = string.Empty;
            string responseXML = string.Empty;
            try
            {
                // Unlike the add path, the request file is saved before the stored session is
                // ended.
                SaveRequestxml = CommonUtilities.GetInstance().SaveRequestFile(doc);
                // As in the add path, a failure to end the session is ignored.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }

                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                responseXML = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (responseXML != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(responseXML);
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/BillModRs"))
                    {
                        string responseStatus = String.Empty;
                        // A missing statusSeverity leaves responseStatus empty, so that response
                        // is not treated as an error.
                        try
                        {
                            responseStatus = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {

                        }
                        if (responseStatus == "Error")
                        {
                            string Loc = String.Empty;
                            try
                            {
                               Loc= oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {

                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage +"\nThe Error location is "+Loc+"\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(responseXML, SaveRequestxml);
                }
            }
            // Both an empty response and an Error severity return false. The Error check scans the
            // raw text, so an Error in any BillModRs fails the whole call.
            if (responseXML == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofBill(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (responseXML.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }

    }
    /// <summary>
    /// Linear lookups that return the first matching bill in collection order, or null when none
    /// matches.
    /// </summary>
    public class BillEntryCollection : Collection<BillEntry>
    {
        /// <summary>
        /// Matches on the calendar date only, because .Date drops the time. Example: a bill at
        /// 15:30 matches a search for midnight of the same day. A bill whose BillDate was never set
        /// matches only DateTime.MinValue.
        /// </summary>
        public BillEntry FindBillEntry(DateTime date)
        {
            foreach (BillEntry item in this)
            {
                if (item.BillDate.Date == date.Date)
                {
                    return item;
                }
            }
            return null;

        }
        /// <summary>
        /// Uses string ==, which is ordinal and case-sensitive. A null refNumber matches bills
        /// whose RefNumber is null.
        /// </summary>
        public BillEntry FindBillEntry(string refNumber)
        {
            foreach (BillEntry item in this)
            {
                if (item.RefNumber == refNumber)
                {
                    return item;
                }
            }
            return null;

        }
        /// <summary>
        /// Both the reference number and the calendar date must match. With duplicates, the first
        /// bill in collection order wins.
        /// </summary>
        public BillEntry FindBillEntry(DateTime date,string refNumber)
        {
            foreach (BillEntry item in this)
            {
                if (item.RefNumber == refNumber)
                {
                    if (item.BillDate.Date == date.Date)
                    {
                        return item;
                    }
                }
            }
            return null;

        }
    }

    /// <summary>
    /// One expense line. Each non-null property becomes a child element named after the property,
    /// and null properties are omitted.
    /// </summary>
    [XmlRoot("ExpenseLineAdd", Namespace = "", IsNullable = false)]
    public class ExpenseLineAdd
    {
        private AccountRef m_AccountRef;
        /// <summary>
        /// Amounts and other values are strings, so they are sent exactly as given, with no numeric
        /// formatting.
        /// </summary>
        private string m_Amount;
        private string m_Memo;
        private CustomerRef m_CustomerRef;
        private ClassRef m_ClassRef;
        private SalesTaxCodeRef m_SalesTaxCodeRef;
        private string m_BillableStatus;

        public ExpenseLineAdd()
        {
        }

        public AccountRef AccountRef
        {
            get { return m_AccountRef; }
            set { m_AccountRef = value; }
        }

        public string Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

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

        public SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }

        public string BillableStatus
        {
            get { return m_BillableStatus; }
            set { m_BillableStatus = value; }
        }
    }

    /// <summary>
    /// One item line, serialized the same way as ExpenseLineAdd and found under ItemLineAddREM
    /// before the wrapper is stripped.
    /// </summary>
    [XmlRoot("ItemLineAdd", Namespace = "", IsNullable = false)]
    public class ItemLineAdd
    {
        private ItemRef m_ItemRef;
        private InventorySiteRef m_InventorySiteRef;
        private string m_Description;
        private string m_Quantity;
        private string m_UnitOfMeasure;
        private string m_Cost;
        private string m_Amount;
        private CustomerRef m_CustomerRef;
        private ClassRef m_ClassRef;
        private SalesTaxCodeRef m_SalesTaxCodeRef;
        private string m_BillableStatus;
        private OverrideItemAccountRef m_OverrideItemAccount;
        private LinkToTxn m_LinkToTxn;

        public ItemLineAdd()
        {
        }

        public ItemRef ItemRef
        {
            get { return m_ItemRef; }
            set { m_ItemRef = value; }
        }

        public InventorySiteRef InventorySiteRef
        {
            get { return m_InventorySiteRef; }
            set { m_InventorySiteRef = value; }
        }

        /// <summary>
        /// Serializes as an element named Desc, after the property, even though the field is
        /// m_Description.
        /// </summary>
        public string Desc
        {
            get { return m_Description; }
            set { m_Description = value; }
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

        public string Cost
        {
            get { return m_Cost; }
            set { m_Cost = value; }
        }

        public string Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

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

        public SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }

        public string BillableStatus
        {
            get { return m_BillableStatus; }
            set { m_BillableStatus = value; }
        }
        public OverrideItemAccountRef OverrideItemAccountRef
        {
            get { return m_OverrideItemAccount; }
            set { m_OverrideItemAccount = value; }
        }
        /// <summary>
        /// LinkToTxn is serialized, but both send methods delete it from the request.
        /// ExportToQuickBooks reads its TxnID from this object to set the defMacro attribute.
        /// </summary>
        public LinkToTxn LinkToTxn
        {
            get { return m_LinkToTxn; }
            set { m_LinkToTxn = value; }
        }
    }
}

/*
 * Represents one inventory transfer between two inventory sites and sends it to QuickBooks as
 * qbXML through the QBXMLRP2 request processor. An entry is filled through its properties and
 * serialized to a temporary XML file. The root's inner XML is then spliced into a request
 * envelope: ExportToQuickBooks wraps it in an add request, and UpdateTransferInventoryInQuickBooks
 * wraps it in a modify request that also carries a TxnID and an EditSequence.
 * CheckAndGetRefNoExistsInQuickBooks queries by reference number and hands back the raw response,
 * from which a caller can take those values for an update. All three share the session ticket and
 * processor held by CommonUtilities, and each ends any earlier session before beginning its own.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

using System.Collections.ObjectModel;
using QuickBookEntities;
using Interop.QBXMLRP2;
using System.IO;
using System.Windows.Forms;


namespace BriveVel
{
    /// <summary>
    /// The root name matters only for the temporary file. The export methods keep just the root's
    /// inner XML, so the element names of the properties below become the children of the add or
    /// modify element.
    /// </summary>
    [XmlRoot("TransferInventoryQBEntry", Namespace = "", IsNullable = false)]
    public class TransferInventoryQBEntry
    {
        #region Private Members

        string m_TxnDate;
        string m_RefNumber;
        /// <summary>
        /// Both site references stay null until set, and a null reference is left out of the
        /// serialized request.
        /// </summary>
        FromInventorySiteRef m_FromInventorySiteRef = null;
        ToInventorySiteRef m_ToInventorySiteRef = null;
        string m_Memo;
        string m_ExternalGUID;
        /// <summary>
        /// Created empty so that lines can be added without assigning the property first. If the
        /// setter assigns null, the serializer writes no wrapper element.
        /// </summary>
        Collection<TransferInventoryLineAdd> m_TransferInventoryLineAdd = new Collection<TransferInventoryLineAdd>();

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the stored text only when Convert.ToDateTime reads it as a date after
        /// DateTime.MinValue. A null value converts to MinValue, and text such as "abc" throws, so
        /// both give null. The serializer then leaves TxnDate out of the request instead of sending
        /// text that failed the date check.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(this.m_TxnDate) > DateTime.MinValue)
                    {
                        return Convert.ToString(this.m_TxnDate);
                    }
                    else
                        return null;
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

        public FromInventorySiteRef FromInventorySiteRef
        {
            get
            {
                return this.m_FromInventorySiteRef;
            }
            set
            {
                this.m_FromInventorySiteRef = value;
            }
        }

        public ToInventorySiteRef ToInventorySiteRef
        {
            get
            {
                return this.m_ToInventorySiteRef;
            }
            set
            {
                this.m_ToInventorySiteRef = value;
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
        public string ExternalGUID
        {
            get
            {
                return this.m_ExternalGUID;
            }
            set
            {
                this.m_ExternalGUID = value;
            }
        }
        /// <summary>
        /// Serializes the lines as TransferInventoryLineAdd elements inside a
        /// TransferInventoryLineAddREM wrapper. Both request builders strip the wrapper's tags, so
        /// each line sits directly under the add or modify element.
        /// </summary>
        [XmlArray("TransferInventoryLineAddREM")]
        public Collection<TransferInventoryLineAdd> TransferInventoryLineAdd
        {
            get
            {
                return this.m_TransferInventoryLineAdd;
            }
            set
            {
                this.m_TransferInventoryLineAdd = value;
            }
        }

        #endregion

        /// <summary>
        /// Sends this entry as one TransferInventoryAddRq. It returns false when serialization
        /// fails, when no response arrives, or when the response text contains an Error severity,
        /// and true for any other response, so warnings count as success. statusMessage only ever
        /// has text appended to it, and requestText receives the request as sent. rowcount only
        /// labels the request, so that errors can be traced to a source row.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            #region saving xml Invoices
            string startUpPath = Application.StartupPath;
            // The temporary file is named after DateTime.Now.Ticks under the application folder,
            // and it is deleted as soon as its contents have been read back.
            string newFilePath =
                startUpPath + Path.DirectorySeparatorChar.ToString()
                + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // Any "Program Files" in the path is replaced by the shared public documents
                // folder, using the XP layout when OSName contains XP. A path without that text is
                // unchanged, and a failure while reading OSName keeps the original path.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    newFilePath = newFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    newFilePath = newFilePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }
            try
            {
                // Any serialization failure is reported as invalid mapping data and ends the
                // export before anything is sent.
                ObjectXMLSerializer<TransferInventoryQBEntry>.Save(this, newFilePath);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }



            XmlDocument doc = new XmlDocument();
            doc.Load(newFilePath);
            // Keeps only the children of the serialized root, dropping the root element and the
            // XML declaration, so that they can become the content of the add element.
            string ItemsText = doc.DocumentElement.InnerXml;

            // The same variable now starts the request envelope, and the temporary file can be
            // removed because its text is held in ItemsText.
            doc = new XmlDocument();

            File.Delete(newFilePath);

            //// (1) Prepare the signon message

            //// Create the XML document
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);

            XmlElement inner = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            // stopOnError makes the processor stop at the first failing request in this message
            // set, which here holds only one request.
            inner.SetAttribute("onError", "stopOnError");

            XmlElement ItemInventoryAddRq = doc.CreateElement("TransferInventoryAddRq");
            inner.AppendChild(ItemInventoryAddRq);
            //// Create the XML request line

            XmlElement ItemInventoryAdd = doc.CreateElement("TransferInventoryAdd");
            ItemInventoryAddRq.AppendChild(ItemInventoryAdd);
            // Removes the wrapper in both of its forms: the self-closing tag that an empty line
            // collection produces, and the open/close pair around the lines. This leaves the
            // TransferInventoryLineAdd elements directly inside TransferInventoryAdd.
            ItemsText = ItemsText.Replace("<TransferInventoryLineAddREM />", string.Empty);
            ItemsText = ItemsText.Replace("<TransferInventoryLineAddREM>", string.Empty);
            ItemsText = ItemsText.Replace("</TransferInventoryLineAddREM>", string.Empty);
            // Assigning InnerXml parses the text, so a fragment that is not well formed throws
            // here, and the exception reaches the caller.
            ItemInventoryAdd.InnerXml = ItemsText;

            string RefNumberDuplicate = string.Empty;
            // Only one TransferInventoryAdd exists, so the loop finds at most one RefNumber. An
            // entry without a RefNumber keeps the empty value.
            foreach (XmlNode item in doc.SelectNodes("/QBXML/QBXMLMsgsRq/TransferInventoryAddRq/TransferInventoryAdd"))
            {

                if (item.SelectSingleNode("RefNumber") != null)
                {
                    RefNumberDuplicate = item.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }

            // The requestID is echoed back in the response. For RefNumber T-100 and rowcount 7 it
            // reads "RefNumber :T-100 RowNumber (By Refnumber) : 7"; without a RefNumber it reads
            // "Row Number : 7".
            if (RefNumberDuplicate != string.Empty)
            {
                ItemInventoryAddRq.SetAttribute("requestID", "RefNumber :" + RefNumberDuplicate + " RowNumber (By Refnumber) : " + rowcount.ToString());
            }
            else
            {

                ItemInventoryAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // Captured before sending, so the caller has the complete request text even when the
            // call fails.
            requestText = doc.OuterXml;
            string resp = string.Empty;
            string fileName = string.Empty;
            #region QBCommunicationStart
            try
            {
                // Ends the session held in the shared ticket before opening a new one, and ignores
                // any error from that call.
                try
                {
                    #region EndSession
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                    #endregion
                }
                catch
                {
                }

                // The returned file name is kept so that the response can later be saved under the
                // same name, pairing the two files.
                fileName = CommonUtilities.GetInstance().SaveRequestFile(doc);

                // The new ticket replaces the shared one, so the next call here or elsewhere ends
                // this session. qbFileOpenDoNotCare accepts the company file in either single-user
                // or multi-user mode.
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                //// Do the request
                resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                // Failures to connect or to process the request are only logged. resp stays empty,
                // and the checks after the finally block turn that into a false return.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {
                // Runs whether or not an exception occurred, so any response received is examined
                // and saved before the method returns.
                if (resp != string.Empty)
                {
                    XmlDocument respXmlDoc = new XmlDocument();
                    respXmlDoc.LoadXml(resp);
                    foreach (XmlNode ItemRet in respXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/TransferInventoryAddRs"))
                    {
                        // Each add response with Error severity appends its echoed requestID and
                        // the processor's message to statusMessage.
                        string status = ItemRet.Attributes["statusSeverity"].Value.ToString();
                        if (status == "Error")
                        {
                            string locationError = string.Empty;
                            /// Get Error Number.
                            try
                            {
                                locationError = ItemRet.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + locationError + "\n";
                            statusMessage += ItemRet.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(resp, fileName);
                }
            }



            ////// End of transmission
            #endregion QB



            if (resp == string.Empty)
            {
                // When no response arrived, the message comes from
                // ValidMessageofTransferInventory, which is given this entry.
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofTransferInventory(this);
                statusMessage += "\n ";
                return false;
            }
            else if (resp.Contains("statusSeverity=\"Error\""))
            {
                // A plain text search catches any element in the response with Error severity,
                // including ones the loop above does not visit. Warn severities fall through to
                // true.
                return false;
            }

            #endregion
            return true;
        }


        /// <summary>
        /// Queries transfers by reference number, asks only for TxnID, and returns the raw response
        /// text. An empty result covers several cases: the call failed, no response came back, or
        /// the status was Error or Warn. This entry's own fields are not used, and no request or
        /// response file is saved.
        /// </summary>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            XmlDocument doc = new XmlDocument();

            //// Create the XML document
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);

            XmlElement inner = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");

            // The element is a query request, and it carries only RefNumber and
            // IncludeRetElement.
            XmlElement ItemInventoryQueryRq = doc.CreateElement("TransferInventoryQueryRq");
            inner.AppendChild(ItemInventoryQueryRq);
            //// Create the XML request line
            XmlElement FullNameElement = doc.CreateElement("RefNumber");
            // RefNo is set as element text, so the DOM escapes any markup characters in it.
            FullNameElement.InnerText = RefNo;
            ItemInventoryQueryRq.AppendChild(FullNameElement);

            XmlElement IncludeRetElement = doc.CreateElement("IncludeRetElement");
            // Limits each returned record to its TxnID.
            IncludeRetElement.InnerText = "TxnID";
            ItemInventoryQueryRq.AppendChild(IncludeRetElement);

            //// (2) Perform the request and obtain a response from QuickBooks
            string resp = string.Empty;
            // A failing EndSession is ignored, for example when no session was open.
            try
            {
                #region QBCommunicationStart

                #region EndSession
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                #endregion

                ////// Start a session
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                ////// Do the request -- using response
                resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
                #endregion
            }
            catch (Exception e)
            {
                // A failure to begin the session or to process the request is logged and reported
                // as an empty result.
                CommonUtilities.WriteErrorLog(e.Message);
                CommonUtilities.WriteErrorLog(e.StackTrace);
                return string.Empty;
            }


            ////// End of transmission

            //// (3) Interpret the response message

            if (resp == string.Empty)
            {
                return string.Empty;
            }
            else if (resp.Contains("statusSeverity=\"Error\""))
            {
                return string.Empty;
            }
            else if (resp.Contains("statusSeverity=\"Warn\""))
            {
                return string.Empty;
            }
            // The successful response is returned unparsed; the caller reads TxnID from it.
            return resp;
        }

        /// <summary>
        /// Sends this entry as a TransferInventoryModRq for the existing transaction whose ID
        /// arrives in listID, with editSequence as its EditSequence. The return value,
        /// statusMessage and requestText behave as in ExportToQuickBooks. The lines are sent as
        /// modify lines marked as new rather than matched to existing lines.
        /// </summary>
        public bool UpdateTransferInventoryInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            #region saving xml Invoices
            string startUpPath = Application.StartupPath;
            string newFilePath =
                startUpPath + Path.DirectorySeparatorChar.ToString()
                + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    newFilePath = newFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    newFilePath = newFilePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }
            try
            {
                ObjectXMLSerializer<TransferInventoryQBEntry>.Save(this, newFilePath);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }



            XmlDocument doc = new XmlDocument();
            doc.Load(newFilePath);
            string ItemsText = doc.DocumentElement.InnerXml;

            doc = new XmlDocument();

            File.Delete(newFilePath);

            //// (1) Prepare the signon message

            //// Create the XML document
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);

            XmlElement inner = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");

            // Builds the same envelope as the export method, but with TransferInventoryModRq and
            // TransferInventoryMod elements.
            XmlElement ItemInventoryAddRq = doc.CreateElement("TransferInventoryModRq");
            inner.AppendChild(ItemInventoryAddRq);
            //// Create the XML request line

            XmlElement ItemInventoryAdd = doc.CreateElement("TransferInventoryMod");
            ItemInventoryAddRq.AppendChild(ItemInventoryAdd);
            ItemsText = ItemsText.Replace("<TransferInventoryLineAddREM />", string.Empty);
            ItemsText = ItemsText.Replace("<TransferInventoryLineAddREM>", string.Empty);
            ItemsText = ItemsText.Replace("</TransferInventoryLineAddREM>", string.Empty);
            // A modify request takes Mod lines; TxnLineID -1 sends each as a new line.
            ItemsText = ItemsText.Replace("<TransferInventoryLineAdd>", "<TransferInventoryLineMod>").Replace("</TransferInventoryLineAdd>", "</TransferInventoryLineMod>");
            // Every <ItemRef> tag in the text gets a TxnLineID placed before it, so a line without
            // an ItemRef gets none.
            ItemsText = ItemsText.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            ItemInventoryAdd.InnerXml = ItemsText;

            string RefNumberDuplicate = string.Empty;
            foreach (XmlNode item in doc.SelectNodes("/QBXML/QBXMLMsgsRq/TransferInventoryModRq/TransferInventoryMod"))
            {

                if (item.SelectSingleNode("RefNumber") != null)
                {
                    RefNumberDuplicate = item.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }

            if (RefNumberDuplicate != string.Empty)
            {
                // Uses the same requestID scheme as the export, with a different label for the row
                // number.
                ItemInventoryAddRq.SetAttribute("requestID", "RefNumber :" + RefNumberDuplicate + " RowNumber (By TransferInventoryRefNumber) : " + rowcount.ToString());
            }
            else
            {

                ItemInventoryAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // Captured before TxnID and EditSequence are inserted, so requestText does not contain
            // those two elements.
            requestText = doc.OuterXml;

            //// Put the TxnID in front of the request
            XmlNode referenceNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/TransferInventoryModRq/TransferInventoryMod").FirstChild;
            // TxnID goes before the first serialized child and EditSequence right after it, so the
            // modify element opens with TxnID, then EditSequence, then the entry's fields. If the
            // element has no children, FirstChild is null and InsertBefore appends instead.
            XmlElement listIDElement = doc.CreateElement("TxnID");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/TransferInventoryModRq/TransferInventoryMod").InsertBefore(listIDElement, referenceNode).InnerText = listID;

            //// Add the Edit Sequence into the request 
            XmlElement editElem = doc.CreateElement("EditSequence");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/TransferInventoryModRq/TransferInventoryMod").InsertAfter(editElem, listIDElement).InnerText = editSequence;

            string fileName = string.Empty;
            string resp = string.Empty;
            #region QBCommunicationStart
            try
            {
                fileName = CommonUtilities.GetInstance().SaveRequestFile(doc);
                #region EndSession
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                #endregion

                ////// Start a session
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                ////// Do the request -- using response
                resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception e)
            {
                CommonUtilities.WriteErrorLog(e.Message);
                CommonUtilities.WriteErrorLog(e.StackTrace);

            }
            finally
            {
                if (resp != string.Empty)
                {
                    XmlDocument respXmlDoc = new XmlDocument();
                    respXmlDoc.LoadXml(resp);
                    foreach (XmlNode ItemRet in respXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/TransferInventoryModRs"))
                    {
                        string status = string.Empty;
                        // A missing statusSeverity attribute is tolerated here and leaves status
                        // empty, so that response adds nothing to statusMessage.
                        try
                        {
                            status = ItemRet.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }

                        if (status == "Error")
                        {
                            string locationError = string.Empty;
                            /// Get Error Number.
                            try
                            {
                                locationError = ItemRet.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + locationError + "\n";
                            statusMessage += ItemRet.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(resp, fileName);
                }
            }



            ////// End of transmission
            #endregion QB




            if (resp == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofTransferInventory(this);
                statusMessage += "\n ";
                return false;
            }
            else if (resp.Contains("statusSeverity=\"Error\""))
            {
                // As in the export, any Error severity in the text fails the update, even one the
                // loop did not report.
                return false;
            }

            #endregion
            return true;
        }



    }

    /// <summary>
    /// A list of entries with a lookup by reference number.
    /// </summary>
    public class TransferInventoryQBEntryCollection : Collection<TransferInventoryQBEntry>
    {
        /// <summary>
        /// Returns the first entry whose RefNumber equals refNumber under ordinal, case-sensitive
        /// string equality. It returns null when nothing matches or the collection is empty, and a
        /// null refNumber matches an entry whose RefNumber is null.
        /// </summary>
        public TransferInventoryQBEntry FindTransferInventoryQBEntry(string refNumber)
        {
            foreach (TransferInventoryQBEntry TransferInventoryQBEntryIn in this)
            {

                if (TransferInventoryQBEntryIn.RefNumber == refNumber)
                {
                    return TransferInventoryQBEntryIn;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// One line of a transfer: the item and the quantity to move. The root attribute applies only
    /// when a line is serialized on its own; inside an entry, the array item takes its element name
    /// from the type.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("TransferInventoryLineAdd", Namespace = "", IsNullable = false)]
    public class TransferInventoryLineAdd
    {
        #region Private Members

        ItemRef m_ItemRef = null;
        /// <summary>
        /// The quantity is kept as text and written to the request unchanged, so no numeric check
        /// happens here.
        /// </summary>
        string m_QuantityToTransfer;

        #endregion

        #region Public Properties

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

        public string QuantityToTransfer
        {
            get
            {
                return this.m_QuantityToTransfer;
            }
            set
            {
                this.m_QuantityToTransfer = value;
            }
        }

        #endregion
    }
}

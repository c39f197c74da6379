/*
 * Builds qbXML requests for a QuickBooks bill payment check from this object's own XML
 * serialization. It sends them through the shared request processor to add a check, modify one, or
 * look one up by reference number. The add and modify paths serialize the object to a temporary
 * file, read back the root's inner XML, strip or rename wrapper tags, and place the result inside
 * a QBXML envelope tagged with a requestID. The session ticket is held in the CommonUtilities
 * instance: each send ends the stored session, begins a new one and stores the new ticket there.
 * QuickBooks errors are appended to statusMessage and make the send methods return false.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using QuickBookEntities;
using Interop.QBXMLRP2;

namespace BriveVel
{
    /// <summary>
    /// The root element's own name never reaches QuickBooks, because the send methods keep only the
    /// root's inner XML. The serialized public properties become the child elements of the request.
    /// </summary>
    [XmlRoot("BillPaymentCheckQBEntry", Namespace = "", IsNullable = false)]
    public class BillPaymentCheckQBEntry
    {
        #region Member Variables
        PayeeEntityRef m_PayeeEntityRef;
        APAccountRef m_APAccountRef;
        string m_TxnDate;
        BankAccountRef m_BankAccountRef;
        string m_IsToBePrinted;
        string m_RefNumber;
        string m_Memo;
        string m_ExchangeRate;
        DateTime m_BillDate;
        string m_ApplyToBillRef;
        /// <summary>
        /// Starts as an empty collection rather than null. A check with no applied transactions
        /// therefore still serializes as an empty "&lt;AppliedToTxnAddREM /&gt;" element, which the
        /// send methods then delete.
        /// </summary>
        Collection<AppliedToTxnAdd> m_AppliedToTxnAdd = new Collection<AppliedToTxnAdd>();
        #endregion

        #region Constructor
        public BillPaymentCheckQBEntry()
        {
        }
        #endregion

        #region XmlIgnore Public Property
        /// <summary>
        /// Excluded from serialization, so this value never appears in the request XML.
        /// </summary>
        [XmlIgnore]
        public string ApplyToBillRef
        {
            get
            {
                return this.m_ApplyToBillRef;
            }
            set
            {
                this.m_ApplyToBillRef = value;
            }
        }
        #endregion

        #region Public Properties
        public PayeeEntityRef PayeeEntityRef
        {
            get { return this.m_PayeeEntityRef; }
            set { this.m_PayeeEntityRef = value; }
        }

        public APAccountRef APAccountRef
        {
            get { return this.m_APAccountRef; }
            set { this.m_APAccountRef = value; }
        }

        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            // Returns null when the stored text cannot be converted to a date or converts to
            // DateTime.MinValue. XmlSerializer leaves a null string out of its output, so no
            // TxnDate element is sent. For example, null or "abc" both yield no element. A valid
            // later date is returned as the original text, not reformatted.
            get 
            {
                try
                {
                    if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
                        return null;
                    else
                        return Convert.ToString(m_TxnDate);
                }
                catch
                {
                    return null;
                }
            }
            set 
            { 
                m_TxnDate = value; 
            }
        }

        public BankAccountRef BankAccountRef
        {
            get { return this.m_BankAccountRef; }
            set { this.m_BankAccountRef = value; }

        }

        [XmlElement(DataType = "string")]
        public string IsToBePrinted
        {
            get { return this.m_IsToBePrinted; }
            set { this.m_IsToBePrinted = value; }
        }

        public string RefNumber
        {
            get { return this.m_RefNumber; }
            set { this.m_RefNumber = value; }
        }

        public string Memo
        {
            get { return this.m_Memo; }
            set { this.m_Memo = value; }
        }

        public string ExchangeRate
        {
            get { return this.m_ExchangeRate; }
            set { this.m_ExchangeRate = value; }
        }

        /// <summary>
        /// Items serialize inside an AppliedToTxnAddREM wrapper element. The send methods delete
        /// that wrapper's tags so each AppliedToTxnAdd becomes a direct child of the add or modify
        /// element.
        /// </summary>
        [XmlArray("AppliedToTxnAddREM")]
        public Collection<AppliedToTxnAdd> AppliedToTxnAdd
        {
            get { return this.m_AppliedToTxnAdd; }
            set { this.m_AppliedToTxnAdd = value; }
        }
        /// <summary>
        /// Not sent to QuickBooks; BillPaymentCheckQBEntryCollection uses it as the key for its
        /// date lookups.
        /// </summary>
        [XmlIgnore]
        public DateTime BillDate
        {
            get { return m_BillDate; }
            set { m_BillDate = value; }
        }
 
        #endregion
        /// <summary>
        /// Export billpayment
        /// </summary>
        /// <param name="statusMessage"></param>
        /// <param name="requestText"></param>
        /// <param name="rowcount"></param>
        /// <param name="AppName"></param>
        /// <returns></returns>
        #region public Methods
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            
            // The temporary file is named by the current tick count under the application's
            // startup folder. When that path contains "Program Files", the segment is swapped for
            // the shared public documents folder, chosen by whether the OS name contains "XP". Any
            // failure in that choice is ignored and the unswapped path is kept.
            string filepath = Application.StartupPath;
            string path = filepath + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    path = path.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    path = path.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
               
            }

            try
            {
                // This is the step that turns the properties into XML. If it throws, the mapping
                // is reported as invalid, false is returned and nothing is sent to QuickBooks.
                ObjectXMLSerializer<BillPaymentCheckQBEntry>.Save(this, path);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }


            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            // Only the children of the serialized root are kept; the root element itself is
            // dropped before the text is re-wrapped.
            string strRequest = doc.DocumentElement.InnerXml;

            doc = new XmlDocument();

            // The temporary file is removed once its content has been read into strRequest.
            System.IO.File.Delete(path);
            

            //write the xml decleration
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);

            doc.AppendChild(xmldecl);

            //Write the Process instruction
            XmlProcessingInstruction pi;
            pi = doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\"");
            doc.AppendChild(pi);
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement iteminventoryaddrq = doc.CreateElement("BillPaymentCheckAddRq");
            qbXMLMsgsRq.AppendChild(iteminventoryaddrq);
            XmlElement iteminventoryadd = doc.CreateElement("BillPaymentCheckAdd");
            iteminventoryaddrq.AppendChild(iteminventoryadd);

            // Removes the wrapper tags in both empty and open/close forms. For example
            // "<AppliedToTxnAddREM><AppliedToTxnAdd>…</AppliedToTxnAdd></AppliedToTxnAddREM>"
            // becomes "<AppliedToTxnAdd>…</AppliedToTxnAdd>", and "<AppliedToTxnAddREM />"
            // vanishes. SetCreditREM wrappers are treated the same way.
            strRequest = strRequest.Replace("<AppliedToTxnAddREM />", string.Empty);
            strRequest = strRequest.Replace("<AppliedToTxnAddREM>", string.Empty);
            strRequest = strRequest.Replace("</AppliedToTxnAddREM>", string.Empty);
            strRequest = strRequest.Replace("<SetCreditREM />", string.Empty);
            strRequest = strRequest.Replace("<SetCreditREM>", string.Empty);
            strRequest = strRequest.Replace("</SetCreditREM>", string.Empty);

            // Assigning InnerXml parses the edited text into nodes under BillPaymentCheckAdd, so
            // the replacements above must leave well-formed XML.
            iteminventoryadd.InnerXml = strRequest;
            string RefNumber = string.Empty;

            // The path matches the single element just built. If it has a RefNumber child, that
            // text goes into the requestID.
            foreach (XmlNode childNode in doc.SelectNodes("/QBXML/QBXMLMsgsRq/BillPaymentCheckAddRq/BillPaymentCheckAdd"))
            {
                if (childNode.SelectSingleNode("RefNumber") != null)
                {
                    RefNumber = childNode.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // For RefNumber "1001" and rowcount 5, the attribute reads "RefNumber :1001 RowNumber
            // (By Refnumber) : 5". With no RefNumber it reads "Row Number : 5". This value is what
            // is later reported as the error location.
            if (RefNumber != string.Empty)
            {
                iteminventoryaddrq.SetAttribute("requestID", "RefNumber :" + RefNumber + " RowNumber (By Refnumber) : " + rowcount.ToString());
            }
            else
            {
                iteminventoryaddrq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // Filled before sending, so the caller receives the full request text even when the
            // send fails.
            requestText = doc.OuterXml;
            string reqFilePath = string.Empty;
            string responseStr = string.Empty;
            try
            {
                try
                {
                    // Ends whatever session the shared ticket refers to before a new one is begun.
                    // Any failure in ending it is ignored.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                {
                }
                // The returned path is kept so the response file can be saved alongside this
                // request file.
                reqFilePath = CommonUtilities.GetInstance().SaveRequestFile(doc);
                // The new ticket is stored back into the shared instance, so the next call ends
                // this session first.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                responseStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                // Exceptions are only logged. responseStr stays empty and is handled below as a
                // failed send.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {


                // Runs whether or not sending threw. Each BillPaymentCheckAddRs with
                // statusSeverity "Error" appends its requestID as the location, followed by its
                // statusMessage. Other severities add nothing to statusMessage.
                if (responseStr != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(responseStr);
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/BillPaymentCheckAddRs"))
                    {
                        string strStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();

                        if (strStatusSeverity == "Error")
                        {
                            string errorRecordId = string.Empty;
                            try
                            {
                                errorRecordId = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + errorRecordId + "\n";
                            statusMessage += oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }

                    CommonUtilities.GetInstance().SaveResponseFile(responseStr, reqFilePath);
                }
                
            }

            

            // An empty response means nothing came back. In that case the text from
            // ValidateMessageOfBillPaymentCheck for this object is appended instead.
            if (responseStr == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidateMessageOfBillPaymentCheck(this);
                statusMessage += "\n ";
                return false;
            }

            // Any Error severity in the raw response fails the export; a response with only
            // warnings still returns true.
            if (responseStr.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Asks QuickBooks for bill payment checks whose RefNumber equals RefNo. It returns the raw
        /// response text when that text contains neither Error nor Warn severity. It returns an
        /// empty string when sending throws, nothing comes back, or either severity appears.
        /// </summary>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {


            XmlDocument doc = new XmlDocument();
            //write the xml decleration
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);

            doc.AppendChild(xmldecl);

            //Write the Process instruction
            XmlProcessingInstruction pi;
            pi = doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\"");
            doc.AppendChild(pi);
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement BillPaymentCheckQueryRq = doc.CreateElement("BillPaymentCheckQueryRq");
            qbXMLMsgsRq.AppendChild(BillPaymentCheckQueryRq);
            XmlElement RefNumber = doc.CreateElement("RefNumber");
            RefNumber.InnerText = RefNo;
            BillPaymentCheckQueryRq.AppendChild(RefNumber);

            // Limits each returned record to its TxnID field.
            XmlElement IncludeRetElement = doc.CreateElement("IncludeRetElement");
            IncludeRetElement.InnerText = "TxnID";
            BillPaymentCheckQueryRq.AppendChild(IncludeRetElement);

            string responseStr = string.Empty;
            try
            {

                // As in the export, a failure closing the previous session is ignored.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // As in the send methods, the shared ticket is replaced by the new session's
                // ticket.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                responseStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

                return string.Empty;
            }

            if (responseStr == string.Empty)
            {
                return string.Empty;
            }
            if (responseStr.Contains("statusSeverity=\"Error\""))
            {
                return string.Empty;
            }
            // A Warn result gives the same empty string as a failed query.
            if (responseStr.Contains("statusSeverity=\"Warn\""))
            {
                return string.Empty;
            }

            return responseStr;
        }

        /// <summary>
        /// Sends this object as a modification of an existing check, writing listID as TxnID and
        /// editSequence as EditSequence. Serialization, envelope, session and error handling follow
        /// the export path, but with Mod element names.
        /// </summary>
        public bool UpdateBillPaymentCheckInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {

            string filepath = Application.StartupPath;
            string path = filepath + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    path = path.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    path = path.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
               
            }
            try
            {
                ObjectXMLSerializer<BillPaymentCheckQBEntry>.Save(this, path);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            string strRequest = doc.DocumentElement.InnerXml;

            doc = new XmlDocument();

            System.IO.File.Delete(path);

            //write the xml decleration
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);

            doc.AppendChild(xmldecl);

            //Write the Process instruction
            XmlProcessingInstruction pi;
            pi = doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\"");
            doc.AppendChild(pi);
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement iteminventoryaddrq = doc.CreateElement("BillPaymentCheckModRq");
            qbXMLMsgsRq.AppendChild(iteminventoryaddrq);
            XmlElement iteminventoryadd = doc.CreateElement("BillPaymentCheckMod");
            iteminventoryaddrq.AppendChild(iteminventoryadd);


            // These rewrites turn the add-shaped serialization into modify shape.
            // BillPaymentCheckPerItemREM, AppliedToTxnAddREM and SetCreditREM wrappers are
            // dropped. Line elements and AppliedToTxnAdd are renamed from Add to Mod.
            strRequest = strRequest.Replace("<BillPaymentCheckPerItemREM>", string.Empty);
            strRequest = strRequest.Replace("</BillPaymentCheckPerItemREM>", string.Empty);

            strRequest = strRequest.Replace("<BillPaymentCheckLineAdd>", "<BillPaymentCheckLineMod>");
            strRequest = strRequest.Replace("</BillPaymentCheckLineAdd>", "</BillPaymentCheckLineMod>");
            strRequest = strRequest.Replace("<ItemLineAdd>", "<ItemLineMod>");
            strRequest = strRequest.Replace("</ItemLineAdd>", "</ItemLineMod>");

            strRequest = strRequest.Replace("<AppliedToTxnAddREM />", string.Empty);
            strRequest = strRequest.Replace("<AppliedToTxnAddREM>", string.Empty);
            strRequest = strRequest.Replace("</AppliedToTxnAddREM>", string.Empty);
            strRequest = strRequest.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            strRequest = strRequest.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");

            strRequest = strRequest.Replace("<SetCreditREM />", string.Empty);
            strRequest = strRequest.Replace("<SetCreditREM>", string.Empty);
            strRequest = strRequest.Replace("</SetCreditREM>", string.Empty);
            // Every exact "<ItemRef>" opening tag gains a TxnLineID before it. For example
            // "<ItemRef>X</ItemRef>" becomes "<TxnLineID>-1</TxnLineID><ItemRef>X</ItemRef>".
            strRequest = strRequest.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");

            iteminventoryadd.InnerXml = strRequest;

            string RefNumber = string.Empty;

            foreach (XmlNode childNode in doc.SelectNodes("/QBXML/QBXMLMsgsRq/BillPaymentCheckModRq/BillPaymentCheckMod"))
            {
                if (childNode.SelectSingleNode("RefNumber") != null)
                {
                    RefNumber = childNode.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            if (RefNumber != string.Empty)
            {
                // Built the same way as in the export, but labelled "(By
                // BillPaymentCheckRefNumber)".
                iteminventoryaddrq.SetAttribute("requestID", "RefNumber :" + RefNumber + " RowNumber (By BillPaymentCheckRefNumber) : " + rowcount.ToString());
            }
            else
            {
                iteminventoryaddrq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // Captured before TxnID and EditSequence are inserted, so requestText does not contain
            // those two elements.
            requestText = doc.OuterXml;
            // TxnID is inserted before the first child so it leads the modify element, and
            // EditSequence goes directly after it. InsertBefore and InsertAfter return the
            // inserted node, whose text is then set. If the element had no children, firstNode
            // would be null and InsertBefore would append TxnID at the end.
            XmlNode firstNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillPaymentCheckModRq/BillPaymentCheckMod").FirstChild;

            XmlElement ListIDNode = doc.CreateElement("TxnID");
            XmlNode createAboveListIDNode =
                doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillPaymentCheckModRq/BillPaymentCheckMod").InsertBefore(ListIDNode, firstNode);
            createAboveListIDNode.InnerText = listID;

            XmlElement editSequenceNode = doc.CreateElement("EditSequence");
            XmlNode createAboveEditSequenceNode =
                doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillPaymentCheckModRq/BillPaymentCheckMod").InsertAfter(editSequenceNode, ListIDNode);
            createAboveEditSequenceNode.InnerText = editSequence;

            string reqFilePath = string.Empty;
            string responseStr = string.Empty;
            try
            {
                // Here the request file is saved before the old session is ended, and an
                // EndSession failure is ignored.
                reqFilePath = CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                responseStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {


                if (responseStr != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(responseStr);
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/BillPaymentCheckModRs"))
                    {
                        // Unlike the export, a missing statusSeverity attribute is caught here. It
                        // leaves the severity empty, so that result adds nothing to statusMessage.
                        string strStatusSeverity = string.Empty;
                        try
                        {
                            strStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }

                        if (strStatusSeverity == "Error")
                        {

                            string errorRecordId = string.Empty;
                            try
                            {
                                errorRecordId = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + errorRecordId + "\n";
                            statusMessage += oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }

                    CommonUtilities.GetInstance().SaveResponseFile(responseStr, reqFilePath);
                }
            }



            // As in the export, an empty response appends the validation message for this object
            // and returns false.
            if (responseStr == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidateMessageOfBillPaymentCheck(this);
                statusMessage += "\n ";
                return false;
            }

            if (responseStr.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }

        #endregion


    }
}

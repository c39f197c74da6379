/*
 * Holds one credit-card bill payment mapped for QuickBooks, serializes it with XmlSerializer and
 * wraps the result in a qbXML request sent through the shared QuickBooks request processor held by
 * CommonUtilities. ExportToQuickBooks sends it as an add request, and
 * UpdateBillPaymentCreditCardInQuickBooks rewrites the same serialized body into a modify request
 * keyed by a transaction id and edit sequence. Both follow one path: temp file, tag stripping,
 * session restart, send, then parsing the response into the caller's status message.
 * CheckAndGetRefNoExistsInQuickBooks queries by reference number. Each send ends the session
 * ticket CommonUtilities holds and stores a fresh one there, so all three calls share that ticket,
 * while a collection type finds entries by bill date, reference number or both.
 */
using System;
using System.Collections.ObjectModel;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using QuickBookEntities;
using System.IO;
using Interop.QBXMLRP2;

namespace BriveVel
{
    /// <summary>
    /// The root element name only matters inside the temp file: the export methods keep just the
    /// root's inner XML, so each serialized public property becomes a direct child of the Add or
    /// Mod element in the request.
    /// </summary>
    [XmlRoot("BillPaymentCreditCardQBEntry", Namespace = "", IsNullable = false)]
    public class BillPaymentCreditCardQBEntry
    {
        /// <summary>
        /// These references and strings are serialized as they stand into the request body;
        /// XmlSerializer leaves out a member that is null, so the request then has no element for
        /// it.
        /// </summary>
        private PayeeEntityRef m_PayeeEntityRef;
        private QuickBookEntities.APAccountRef m_APAccountRef;
        /// <summary>
        /// Kept as the raw string the caller set; the TxnDate getter decides whether it is written
        /// at all.
        /// </summary>
        private string m_TxnDate;
        private QuickBookEntities.CreditCardAccountRef m_CreditCardAccountRef;
        private string m_RefNumber;
        private string m_Memo;
        private string m_ExchangeRate;
        private DateTime m_BillDate;


        /// <summary>
        /// Starts as an empty collection, so the getter and the serializer never see a null list
        /// unless a caller assigns null through the setter.
        /// </summary>
        private Collection<AppliedToTxnAdd> m_AppliedToTxnAdd = new Collection<AppliedToTxnAdd>();
        public BillPaymentCreditCardQBEntry()
        {
        }
        public PayeeEntityRef PayeeEntityRef
        {
            get
            {
                return m_PayeeEntityRef;
            }
            set
            {
                m_PayeeEntityRef = value;
            }
        }

        public QuickBookEntities.APAccountRef APAccountRef
        {
            get
            {
                return m_APAccountRef;
            }
            set
            {
                m_APAccountRef = value;
            }
        }

        /// <summary>
        /// DataType string makes the serializer write the text returned by the getter unchanged
        /// rather than formatting it as a date type.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string TxnDate
        {
            // Returning null makes XmlSerializer drop the TxnDate element, so a missing or
            // unreadable date never reaches the request.
            get
            {
                try
                {

                    // Convert.ToDateTime turns a null string into DateTime.MinValue, so null ends
                    // up in this branch; text that does not parse throws and is caught below, also
                    // giving null. A parseable value is returned as the original text, not
                    // reformatted.
                    if (System.Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
                    {

                        return null;

                    }
                    else
                    {

                        return System.Convert.ToString(m_TxnDate);

                    }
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

        public QuickBookEntities.CreditCardAccountRef CreditCardAccountRef
        {
            get
            {
                return m_CreditCardAccountRef;
            }
            set
            {
                m_CreditCardAccountRef = value;
            }
        }

        public string RefNumber
        {
            get
            {
                return m_RefNumber;
            }
            set
            {
                m_RefNumber = value;
            }
        }

        public string Memo
        {
            get
            {
                return m_Memo;
            }
            set
            {
                m_Memo = value;
            }
        }

        public string ExchangeRate
        {
            get
            {
                return m_ExchangeRate;
            }
            set
            {
                m_ExchangeRate = value;
            }
        }

        /// <summary>
        /// Serialized as an AppliedToTxnAddREM wrapper holding one AppliedToTxnAdd element per
        /// item; both export methods strip the wrapper tags so the items sit directly under the
        /// request element.
        /// </summary>
        [System.Xml.Serialization.XmlArray("AppliedToTxnAddREM")]
        public Collection<AppliedToTxnAdd> AppliedToTxnAdd
        {
            get
            {
                return m_AppliedToTxnAdd;
            }
            set
            {
                m_AppliedToTxnAdd = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps BillDate out of the request; it serves the
        /// FindBillPaymentCreditCardQBEntry lookups, which compare only its date part.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime BillDate
        {

            get
            {

                return m_BillDate;

            }
            set
            {
                m_BillDate = value;
            }

        }

        //To Export to QuickBooks.
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            // The temp file name is the startup folder plus the current tick count and .xml, so
            // calls made at different ticks get different files.
            string currentDir = Application.StartupPath;
            string tempFileName = currentDir + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";

            try
            {
                // When the program runs from a Program Files path, the temp file is moved to the
                // shared public documents folder, with the XP check choosing the older folder
                // layout. Any failure here, such as a null OSName, is swallowed and the original
                // path is kept.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    tempFileName = tempFileName.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    tempFileName = tempFileName.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            try
            {
                // If serialization throws, the message is appended and the method returns false
                // before any session is touched or anything is sent.
                ObjectXMLSerializer<BillPaymentCreditCardQBEntry>.Save(this, tempFileName);
            }
            catch 
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument itemDoc = new XmlDocument();
            // Only the root's inner XML is kept; itemDoc is then replaced by a new document and
            // the temp file is deleted, so the file lives just long enough to be read back.
            itemDoc.Load(tempFileName);
            string inner = itemDoc.DocumentElement.InnerXml;
            itemDoc = new XmlDocument();
            File.Delete(tempFileName);
            //Add qbxml and other Required nodes to create request XML
            itemDoc.AppendChild(itemDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // SuportedVersion from CommonUtilities sets the qbXML version in the processing
            // instruction, so the request follows that shared setting.
            itemDoc.AppendChild(itemDoc.CreateProcessingInstruction("qbxml", "version=\""+CommonUtilities.GetInstance().SuportedVersion+"\""));

            XmlElement qbXML = itemDoc.CreateElement("QBXML");
            itemDoc.AppendChild(qbXML);

            XmlElement qbXMLMsgsRq = itemDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // stopOnError tells QuickBooks to stop at the first failing request in the message
            // set; this set holds only one request.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement billPaymentCreditCardAddRq = itemDoc.CreateElement("BillPaymentCreditCardAddRq");
            qbXMLMsgsRq.AppendChild(billPaymentCreditCardAddRq);

            XmlElement listElement = itemDoc.CreateElement("BillPaymentCreditCardAdd");
            billPaymentCreditCardAddRq.AppendChild(listElement);

            // These replacements drop the wrapper tags the serializer writes around collections,
            // in both self-closing and open/close form, leaving the item elements in place. They
            // match exact text, so a wrapper tag carrying attributes would stay.
            inner = inner.Replace("<AppliedToTxnAddREM />", string.Empty);
            inner = inner.Replace("<AppliedToTxnAddREM>", string.Empty);
            inner = inner.Replace("</AppliedToTxnAddREM>", string.Empty);
            inner = inner.Replace("<SetCreditREM />", string.Empty);
            inner = inner.Replace("<SetCreditREM>", string.Empty);
            inner = inner.Replace("</SetCreditREM>", string.Empty);
            listElement.InnerXml = inner;
            string countvalue = string.Empty;
            // Only one Add element exists, so this loop just reads its RefNumber text if that
            // child is present.
            foreach (XmlNode vendorad in itemDoc.SelectNodes("/QBXML/QBXMLMsgsRq/BillPaymentCreditCardAddRq/BillPaymentCreditCardAdd"))
            {
                if (vendorad.SelectSingleNode("RefNumber") != null)
                {
                    countvalue = vendorad.SelectSingleNode("RefNumber").InnerText.ToString();
                }

            }
            if (countvalue != string.Empty)
            {
                // requestID is echoed in the response so an error can be traced to a source row;
                // for RefNumber A1 and rowcount 5 it reads "RefNumber :A1 RowNumber (By Refnumber)
                // : 5", and without a RefNumber it reads "Row Number : 5".
                billPaymentCreditCardAddRq.SetAttribute("requestID", "RefNumber :" + countvalue + " RowNumber (By Refnumber) : " + rowcount.ToString());
            }
            else
            {
                billPaymentCreditCardAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // Set before sending, so the caller gets the full request text even when the send
            // fails.
            requestText = itemDoc.OuterXml;

            //Fetching Response by sending request to Quickbooks
            string resp = string.Empty;
            string XmlFileName = string.Empty;
            try
            {
                // The held ticket is ended first with any error ignored, so a stale or absent
                // session does not block the send; the new ticket from BeginSession is stored back
                // in CommonUtilities for later calls.
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                {
                }
                // The file name returned here is reused below to pair the saved response with this
                // request.
                XmlFileName = CommonUtilities.GetInstance().SaveRequestFile(itemDoc);
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, itemDoc.OuterXml);

            }
            catch (Exception Ex)
            {
                // A failure in BeginSession or ProcessRequest leaves resp empty; it is only logged
                // here, and the empty resp drives the false return below.
                CommonUtilities.WriteErrorLog(Ex.Message);
                CommonUtilities.WriteErrorLog(Ex.StackTrace);
            }
            finally
            {

                //Reading error or success messages
                if (resp != string.Empty)
                {
                    // This runs in finally, so it also runs after an exception; with an empty resp
                    // nothing is parsed or saved.
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(resp);

                    foreach (XmlNode oNodes in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/BillPaymentCreditCardAddRs"))
                    {
                        string resStatusSeverity = string.Empty;
                        try
                        {
                            // A missing statusSeverity attribute leaves the severity empty, and
                            // that node adds nothing to the message.
                            resStatusSeverity = oNodes.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        { }
                        if (resStatusSeverity == "Error")
                        {
                            // For each Error response the caller's message gains the requestID,
                            // which is the location text built above, and QuickBooks'
                            // statusMessage.
                            string resStatusMessage = oNodes.Attributes["requestID"].Value.ToString();
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + resStatusMessage + "\n";
                            statusMessage = statusMessage + oNodes.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    //Saving response xml file.
                    CommonUtilities.GetInstance().SaveResponseFile(resp, XmlFileName);
                }
            }

            // When no response came back, ValidateMessageOfBillPaymentCreditCard is given this
            // entry and its text is appended to the message.
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfBillPaymentCreditCard(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // Error severity text anywhere in the response fails the call; responses with only
            // Warn or Info severity return true.
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }

        //To check if BillPaymentCreditCard refno exists.
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            //Create the request XML document to get all the refno from Quickbooks
            XmlDocument requestXmlDoc = new XmlDocument();
            // The query uses the same envelope as the add request, with RefNumber as the filter
            // and IncludeRetElement limiting the returned fields to TxnID.
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement billPaymentCreditCardQueryRq = requestXmlDoc.CreateElement("BillPaymentCreditCardQueryRq");
            qbXMLMsgsRq.AppendChild(billPaymentCreditCardQueryRq);
            XmlElement InvRefNum = requestXmlDoc.CreateElement("RefNumber");
            InvRefNum.InnerText = RefNo;
            billPaymentCreditCardQueryRq.AppendChild(InvRefNum);
            XmlElement includeRetElement = requestXmlDoc.CreateElement("IncludeRetElement");
            includeRetElement.InnerText = "TxnID";
            billPaymentCreditCardQueryRq.AppendChild(includeRetElement);
            string resp = string.Empty;
            //Fetching Response by sending request to Quickbooks
            try
            {
                // Same session restart as the export path: the old ticket is ended with errors
                // ignored and a new ticket replaces it in CommonUtilities.
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXmlDoc.OuterXml);
            }
            catch (Exception ex)
            {
                // Unlike the export methods, a failed send here returns at once and writes no
                // request or response file.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return string.Empty;
            }

            // The raw response is returned only when it is non-empty and carries neither Error nor
            // Warn severity; every other outcome, including a thrown exception, gives an empty
            // string.
            if (resp == string.Empty)
            {
                return string.Empty;
            }
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return string.Empty;
            }

            if (resp.Contains("statusSeverity=\"Warn\""))
            {
                return string.Empty;
            }
            return resp;
        }

        //To update an existing BillPaymentCreditCard in QuickBooks.
        public bool UpdateBillPaymentCreditCardInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            // Temp file naming and the Program Files redirection match ExportToQuickBooks.
            string currentDir = Application.StartupPath;
            string tempFileName = currentDir + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";

            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    tempFileName = tempFileName.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    tempFileName = tempFileName.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }
            try
            {
                ObjectXMLSerializer<BillPaymentCreditCardQBEntry>.Save(this, tempFileName);
            }
            catch 
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument itemDoc = new XmlDocument();
            itemDoc.Load(tempFileName);
            string inner = itemDoc.DocumentElement.InnerXml;
            itemDoc = new XmlDocument();
            File.Delete(tempFileName);
            //Add qbxml and other Required nodes to create request XML
            itemDoc.AppendChild(itemDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            itemDoc.AppendChild(itemDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement qbXML = itemDoc.CreateElement("QBXML");
            itemDoc.AppendChild(qbXML);

            XmlElement qbXMLMsgsRq = itemDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // The variable keeps its Add name, but the element created is
            // BillPaymentCreditCardModRq, and the child below is BillPaymentCreditCardMod.
            XmlElement billPaymentCreditCardAddRq = itemDoc.CreateElement("BillPaymentCreditCardModRq");
            qbXMLMsgsRq.AppendChild(billPaymentCreditCardAddRq);

            XmlElement listElement = itemDoc.CreateElement("BillPaymentCreditCardMod");
            billPaymentCreditCardAddRq.AppendChild(listElement);

            // Besides the wrapper stripping done for adds, the body is turned into a modify body:
            // BillPaymentCreditCardPerItemREM wrappers are dropped and ItemLineAdd,
            // BillPaymentCreditCardLineAdd and AppliedToTxnAdd tags are renamed to their Mod
            // forms.
            inner = inner.Replace("<BillPaymentCreditCardPerItemREM>", string.Empty);
            inner = inner.Replace("</BillPaymentCreditCardPerItemREM>", string.Empty);
            inner = inner.Replace("<AppliedToTxnAddREM />", string.Empty);
            inner = inner.Replace("<AppliedToTxnAddREM>", string.Empty);
            inner = inner.Replace("</AppliedToTxnAddREM>", string.Empty);
            inner = inner.Replace("<SetCreditREM />", string.Empty);
            inner = inner.Replace("<SetCreditREM>", string.Empty);
            inner = inner.Replace("</SetCreditREM>", string.Empty);
            inner = inner.Replace("<ItemLineAdd>", "<ItemLineMod>");
            inner = inner.Replace("</ItemLineAdd>", "</ItemLineMod>");
            
            inner = inner.Replace("<BillPaymentCreditCardLineAdd>", "<BillPaymentCreditCardLineMod>");
            inner = inner.Replace("</BillPaymentCreditCardLineAdd>", "</BillPaymentCreditCardLineMod>");
            inner = inner.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            inner = inner.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");

            // Each plain ItemRef opening tag gets a TxnLineID of -1 in front of it, which a qbXML
            // modify request reads as a new line; an ItemRef tag with attributes would not match.
            inner = inner.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            listElement.InnerXml = inner;
            string countvalue = string.Empty;
           
            foreach (XmlNode vendorad in itemDoc.SelectNodes("/QBXML/QBXMLMsgsRq/BillPaymentCreditCardModRq/BillPaymentCreditCardMod"))
            {
                if (vendorad.SelectSingleNode("RefNumber") != null)
                {
                    countvalue = vendorad.SelectSingleNode("RefNumber").InnerText.ToString();
                }

            }
            if (countvalue != string.Empty)
            {
                // Same requestID format as the add path, with "By BillPaymentCreditCardRefNumber"
                // in the row label.
                billPaymentCreditCardAddRq.SetAttribute("requestID", "RefNumber :" + countvalue + " RowNumber (By BillPaymentCreditCardRefNumber) : " + rowcount.ToString());
            }
            else
            {
                billPaymentCreditCardAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // requestText is captured before TxnID and EditSequence are inserted, so the text
            // handed back lacks those two elements while the request actually sent has them.
            requestText = itemDoc.OuterXml;

            // TxnID, holding listID, goes in as the Mod element's first child and EditSequence
            // right after it, so both come before the serialized fields; InsertBefore and
            // InsertAfter return the inserted node, whose InnerText is then set.
            XmlNode firstChild = itemDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillPaymentCreditCardModRq/BillPaymentCreditCardMod").FirstChild;
            XmlElement tnxid = itemDoc.CreateElement("TxnID");
            itemDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillPaymentCreditCardModRq/BillPaymentCreditCardMod").InsertBefore(tnxid, firstChild).InnerText = listID;

            XmlElement editseq = itemDoc.CreateElement("EditSequence");
            itemDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/BillPaymentCreditCardModRq/BillPaymentCreditCardMod").InsertAfter(editseq, tnxid).InnerText = editSequence;

            //Fetching Response by sending request to Quickbooks
            string resp = string.Empty;
            string XmlFileName = string.Empty;
            try
            {
                // Here the request file is saved before the session is restarted. As in the add
                // path, a failing EndSession is swallowed.
                XmlFileName = CommonUtilities.GetInstance().SaveRequestFile(itemDoc);
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                // A failure in any of these calls leaves resp empty; it is logged in the catch and
                // leads to the false return below.
                resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, itemDoc.OuterXml);

            }
            catch (Exception Ex)
            {
                CommonUtilities.WriteErrorLog(Ex.Message);
                CommonUtilities.WriteErrorLog(Ex.StackTrace);
            }
            finally
            {

                //Reading error or success messages
                if (resp != string.Empty)
                {
                    // Response handling mirrors the add path but reads BillPaymentCreditCardModRs
                    // elements; here a missing requestID leaves the location text empty instead of
                    // throwing.
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(resp);

                    foreach (XmlNode oNodes in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/BillPaymentCreditCardModRs"))
                    {
                        string resStatusSeverity = string.Empty;
                        try
                        {
                            resStatusSeverity = oNodes.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        { }
                        if (resStatusSeverity == "Error")
                        {
                            string resStatusMessage = string.Empty;
                            try
                            {
                                resStatusMessage = oNodes.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + resStatusMessage + "\n";
                            statusMessage = statusMessage + oNodes.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    //Saving response xml file.
                    CommonUtilities.GetInstance().SaveResponseFile(resp, XmlFileName);
                }
            }


            // Same outcome rules as ExportToQuickBooks: an empty response appends the validation
            // message and returns false, Error severity returns false, and anything else returns
            // true.
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfBillPaymentCreditCard(this);
                statusMessage = statusMessage + "\n ";

                return false;
            }
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }
    }

    #region BillPaymentCreditCardQBEntryCollection Class
    // Collection class for type BillPaymentCreditCardQBEntry
    public class BillPaymentCreditCardQBEntryCollection : System.Collections.ObjectModel.Collection<BillPaymentCreditCardQBEntry>
    {
        //To find BillPaymentCreditCard by Date
        public BillPaymentCreditCardQBEntry FindBillPaymentCreditCardQBEntry(DateTime date)
        {
            // Returns the first entry whose BillDate falls on the same calendar day as date,
            // ignoring time of day, or null when none matches or the collection is empty.
            foreach (BillPaymentCreditCardQBEntry BillPaymentCreditCardEntry in this)
            {
                if (BillPaymentCreditCardEntry.BillDate.Date == date.Date)
                {
                    return BillPaymentCreditCardEntry;
                }
            }
            return null;

        }

        //To find BillPaymentCreditCard by Refnumber
        public BillPaymentCreditCardQBEntry FindBillPaymentCreditCardQBEntry(string refNumber)
        {
            // Uses string equality, which is case-sensitive and ordinal, and the first match wins,
            // so duplicate reference numbers resolve to the earliest entry; a null refNumber
            // matches an entry whose RefNumber is null.
            foreach (BillPaymentCreditCardQBEntry BillPaymentCreditCardEntry in this)
            {
                if (BillPaymentCreditCardEntry.RefNumber == refNumber)
                {
                    return BillPaymentCreditCardEntry;
                }
            }
            return null;

        }

        //To find BillPaymentCreditCard by Date and Refnumber
        public BillPaymentCreditCardQBEntry FindBillPaymentCreditCardQBEntry(DateTime date, string refNumber)
        {
            // Both the reference number and the BillDate day must match; an entry with the right
            // number but another day is skipped and the search goes on.
            foreach (BillPaymentCreditCardQBEntry BillPaymentCreditCardEntry in this)
            {
                if (BillPaymentCreditCardEntry.RefNumber == refNumber)
                {
                    if (BillPaymentCreditCardEntry.BillDate.Date == date.Date)
                    {
                        return BillPaymentCreditCardEntry;
                    }
                }
            }
            return null;

        }

    }
    #endregion


}

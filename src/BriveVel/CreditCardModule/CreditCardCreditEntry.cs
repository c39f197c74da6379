/*
 * Models a credit card credit for QuickBooks and sends it through the qbXML request processor,
 * either as a new transaction or as a change to an existing one. ExportToQuickBooks and
 * UpdateCreditCardCreditInQuickBooks each follow the same path: they serialize the entry and its
 * ExpenseLineAdd and ItemLineAdd lines to a temporary XML file, read the body back, edit the tags
 * as text, wrap the result in a qbXML envelope, send it in a fresh session and append any errors
 * to the ref statusMessage. CheckAndGetRefNoExistsInQuickBooks queries by reference number and
 * returns the raw response only when it carries no error or warning. The request processor and
 * session ticket live on the shared CommonUtilities instance, so each call first ends whatever
 * session the previous call left open. CreditCardCreditEntryCollection looks entries up by date,
 * reference number or both.
 */
using System;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BriveVel.CreditCardModule
{
    /// <summary>
    /// The serializer writes each public property as a child element named after the property. The
    /// export methods then drop this root element and keep only its children, so the root name
    /// never reaches QuickBooks.
    /// </summary>
    [XmlRoot("CreditCardCreditEntry", Namespace = "", IsNullable = false)]
    public class CreditCardCreditEntry
    {

        private QuickBookEntities.AccountRef m_AccountRef;
        private PayeeEntityRef m_PayeeEntityRef;
        /// <summary>
        /// Kept as raw text; the TxnDate getter decides whether it is written at all.
        /// </summary>
        private string m_TxnDate;
        private string m_RefNumber;
        private string m_Memo;
        private string m_IsTaxIncluded;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        private string m_ExchangeRate;
        /// <summary>
        /// Never serialized, because the property is XmlIgnore; it serves the date lookups in
        /// CreditCardCreditEntryCollection.
        /// </summary>
        private DateTime m_CreditCardCreditDate;
        /// <summary>
        /// Both line collections start empty rather than null, so the serializer always writes
        /// their wrapper elements, which the export methods strip out afterwards.
        /// </summary>
        private Collection<ExpenseLineAdd> m_ExpenseLineAdd = new Collection<ExpenseLineAdd>();
        private Collection<ItemLineAdd> m_ItemLineAdd = new Collection<ItemLineAdd>();

        public CreditCardCreditEntry()
        {
        }

        public QuickBookEntities.AccountRef AccountRef
        {
            get
            {
                return m_AccountRef;
            }
            set
            {
                m_AccountRef = value;
            }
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


        /// <summary>
        /// The value is written as plain text, so any format the caller stores is passed to
        /// QuickBooks unchanged.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                // Convert.ToDateTime returns DateTime.MinValue for null, so an unset date gives
                // null and XmlSerializer leaves the TxnDate element out. Text that cannot be
                // parsed, including an empty string, throws and also yields null. Any parseable
                // value is returned exactly as stored, not reformatted.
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


        /// <summary>
        /// Stored and written as text with no check on its value.
        /// </summary>
        public string IsTaxIncluded
        {
            get
            {
                return m_IsTaxIncluded;
            }
            set
            {
                m_IsTaxIncluded = value;
            }
        }
        public QuickBookEntities.SalesTaxCodeRef SalesTaxCodeRef
        {
            get
            {
                return m_SalesTaxCodeRef;
            }
            set
            {
                m_SalesTaxCodeRef = value;
            }
        }


        /// <summary>
        /// Stored and written as text with no check on its value.
        /// </summary>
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
        /// XmlIgnore keeps this date out of the request. The getter returns the stored field on
        /// every path, including the DateTime.MinValue case and the catch.
        /// </summary>
        [XmlIgnore]
        public DateTime CreditCardCreditDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_CreditCardCreditDate) <= DateTime.MinValue)
                        return m_CreditCardCreditDate;
                    else
                        return m_CreditCardCreditDate;
                }
                catch
                {
                    return m_CreditCardCreditDate;
                }
            }
            set
            {
                m_CreditCardCreditDate = value;
            }
        }



        /// <summary>
        /// The serializer wraps the lines in one ExpenseLineAddREM element with an ExpenseLineAdd
        /// child per line. The export methods delete the wrapper tags so that each line sits
        /// directly under the add or mod element.
        /// </summary>
        [XmlArray("ExpenseLineAddREM")]
        public Collection<ExpenseLineAdd> ExpenseLineAdd
        {
            get
            {
                return m_ExpenseLineAdd;
            }
            set
            {
                m_ExpenseLineAdd = value;
            }
        }

        /// <summary>
        /// Wrapped in ItemLineAddREM in the same way; the export methods remove that wrapper too.
        /// </summary>
        [XmlArray("ItemLineAddREM")]
        public Collection<ItemLineAdd> ItemLineAdd
        {
            get
            {
                return m_ItemLineAdd;
            }
            set
            {
                m_ItemLineAdd = value;
            }
        }

        #region QuickBook Methods
        /// <summary>
        /// Sends this entry as a CreditCardCreditAddRq and returns true when the response carries
        /// no Error severity. statusMessage is only appended to, never reset. requestText receives
        /// the full request. rowcount only labels the requestID, and AppName names the session
        /// passed to BeginSession.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            // The temporary file is named after the current tick count, so calls made in quick
            // succession get different names.
            string filePath = Application.StartupPath + System.IO.Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // When StartupPath lies under Program Files, that segment is swapped for the
                // public documents folder chosen by the OS name. For example, C:\Program
                // Files\App\123.xml becomes C:\Users\Public\Documents\App\123.xml. Any exception
                // here leaves the original path unchanged.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    filePath = filePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    filePath = filePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch (Exception ex)
            {
            }
            try
            {
                // ObjectXMLSerializer must write this object as XML to filePath, because the file
                // is loaded back below. If it throws, the method returns false with a mapping
                // message before any session work begins.
                ObjectXMLSerializer<CreditCardCreditEntry>.Save(this, filePath);
            }
            catch (Exception ex)
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument doc = new XmlDocument();
            // With a null resolver, no external DTD or entity is fetched while the file is loaded.
            doc.XmlResolver = null;
            doc.Load(filePath);
            // InnerXml drops the CreditCardCreditEntry root and keeps its child elements as one
            // string, which is then edited as text.
            string xmlMsg = doc.DocumentElement.InnerXml;
            // The document is replaced and the temporary file deleted before the envelope is
            // built; nothing later reads the file.
            doc = new XmlDocument();
            System.IO.File.Delete(filePath);
            // The envelope is an ISO-8859-1 declaration, then a qbxml processing instruction
            // carrying the SuportedVersion value, then
            // QBXML/QBXMLMsgsRq/CreditCardCreditAddRq/CreditCardCreditAdd.
            XmlDeclaration qbXMLDec = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
            doc.AppendChild(qbXMLDec);
            XmlProcessingInstruction qbWithVersion = doc.CreateProcessingInstruction("qbxml", "version=\"" +
                CommonUtilities.GetInstance().SuportedVersion + "\"");
            doc.AppendChild(qbWithVersion);
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // stopOnError asks QuickBooks to stop processing the message set at the first failing
            // request.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement CreditCardCreditAddRq = doc.CreateElement("CreditCardCreditAddRq");
            qbXMLMsgsRq.AppendChild(CreditCardCreditAddRq);

            XmlElement CreditCardCreditAddElement = doc.CreateElement("CreditCardCreditAdd");
            CreditCardCreditAddRq.AppendChild(CreditCardCreditAddElement);

            // Removing the wrapper tags leaves the ExpenseLineAdd and ItemLineAdd elements as
            // direct children of CreditCardCreditAdd. Only these exact tag texts are matched.
            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ExpenseLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ItemLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ItemLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ExpenseLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ItemLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ItemLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ExpenseLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ItemLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ItemLineAddREM>", string.Empty);


            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ExpenseLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ItemLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ItemLineAddREM>", string.Empty);

            // An empty collection serializes as a self-closing wrapper. Both spellings, with and
            // without the space, are removed, so no empty wrapper reaches QuickBooks.
            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM/>", string.Empty);
            xmlMsg = xmlMsg.Replace("<ItemLineAddREM/>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM />", string.Empty);
            xmlMsg = xmlMsg.Replace("<ItemLineAddREM />", string.Empty);

            // Setting InnerXml parses the edited string into nodes under CreditCardCreditAdd.
            // Malformed text throws an XmlException out of this method to the caller.
            CreditCardCreditAddElement.InnerXml = xmlMsg;
            string refnumber = string.Empty;
            // There is only one CreditCardCreditAdd, so this loop reads at most one RefNumber. An
            // entry without a RefNumber leaves refnumber empty.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardCreditAddRq/CreditCardCreditAdd"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    refnumber = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // With the statement feature on, BillableStatus is removed from any expense or item
            // line that has no CustomerRef. Lines that do have a CustomerRef keep it.
            if (CommonUtilities.GetInstance().IsStatementFeature() == true)
            {
                foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardCreditAddRq/CreditCardCreditAdd/ExpenseLineAdd"))
                {
                    if (node.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode myNode = node.SelectSingleNode("BillableStatus");
                        if (myNode != null)
                            node.RemoveChild(myNode);
                    }
                }
                foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardCreditAddRq/CreditCardCreditAdd/ItemLineAdd"))
                {
                    if (node.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode myNode = node.SelectSingleNode("BillableStatus");
                        if (myNode != null)
                            node.RemoveChild(myNode);
                    }
                }
            }
            // For example, RefNumber CC-17 on row 5 gives the requestID "RefNumber :CC-17
            // RowNumber (By Refnumber) : 5". Without a RefNumber, the requestID is "Row Number :
            // 5".
            if (refnumber != string.Empty)
            {
                CreditCardCreditAddRq.SetAttribute("requestID", "RefNumber :" + refnumber + " RowNumber (By Refnumber) : " + rowcount.ToString());
            }
            else
            {
                CreditCardCreditAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // requestText is set before sending, so the caller gets the request text even when the
            // send fails.
            requestText = doc.OuterXml;
            string requestfilepath = string.Empty;
            string responseXmlStr = string.Empty;
            try
            {
                // The order matters. The request is saved first. Then the session on the shared
                // ticket is ended, with errors ignored, a new session is begun and its ticket
                // stored, and the request is processed. If any of these steps throws, the error is
                // logged and responseXmlStr stays empty.
                requestfilepath = CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                responseXmlStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // The finally block runs even after a logged exception, and does nothing when the
                // response is empty. Otherwise, each CreditCardCreditAddRs with Error severity
                // appends its location and message, and the response is saved against the request
                // file path.
                if (responseXmlStr != string.Empty)
                {
                    XmlDocument outputXMLDocOut = new XmlDocument();
                    outputXMLDocOut.XmlResolver = null;
                    outputXMLDocOut.LoadXml(responseXmlStr);
                    foreach (XmlNode aNode in outputXMLDocOut.SelectNodes("/QBXML/QBXMLMsgsRs/CreditCardCreditAddRs"))
                    {
                        string reqstatusSeverity = aNode.Attributes["statusSeverity"].Value.ToString();
                        if (reqstatusSeverity == "Error")
                        {
                            string location = string.Empty;
                            try
                            {
                                // A missing requestID attribute leaves location empty instead of
                                // failing.
                                location = aNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + location + "\n";
                            statusMessage += aNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(responseXmlStr, requestfilepath);
                }
            }

            // An empty response means no answer came back, so a message from
            // ValidMessageofCreditCardCredit about this entry is appended. Otherwise the raw text
            // decides: any Error severity returns false, while Info or Warn returns true.
            if (responseXmlStr == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofCreditCardCredit(this);
                statusMessage += "\n ";
                return false;
            }
            else
            {
                if (responseXmlStr.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Asks QuickBooks for credit card credits with this RefNumber. It returns the raw response
        /// XML, or an empty string when the call throws, returns nothing, or carries an Error or
        /// Warn severity; callers cannot tell these empty cases apart. The entry's own fields are
        /// not used.
        /// </summary>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            XmlDocument requestXmlDoc = new XmlDocument();
            // Builds the same qbXML envelope as the export methods, but with a
            // CreditCardCreditQueryRq in place of the add request.
            XmlDeclaration qbXMLDec = requestXmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
            requestXmlDoc.AppendChild(qbXMLDec);
            XmlProcessingInstruction qbWithVersion = requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" +
                CommonUtilities.GetInstance().SuportedVersion + "\"");
            requestXmlDoc.AppendChild(qbWithVersion);
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement CreditCardCreditQueryRq = requestXmlDoc.CreateElement("CreditCardCreditQueryRq");
            qbXMLMsgsRq.AppendChild(CreditCardCreditQueryRq);

            XmlElement RefNumberElement = requestXmlDoc.CreateElement("RefNumber");
            RefNumberElement.InnerText = RefNo;
            CreditCardCreditQueryRq.AppendChild(RefNumberElement);

            // IncludeRetElement limits each returned record to its TxnID, which keeps the response
            // small.
            XmlElement includeRetElement = requestXmlDoc.CreateElement("IncludeRetElement");
            includeRetElement.InnerText = "TxnID";
            CreditCardCreditQueryRq.AppendChild(includeRetElement);

            string responseStr = string.Empty;
            try
            {
                // As in the export methods, a failure in EndSession, including when no session is
                // open yet, is ignored so that a new session can still begin.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch { }
                // The new ticket replaces the shared one on CommonUtilities, so a later export or
                // update ends this session before starting its own.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                responseStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, requestXmlDoc.OuterXml);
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
            else
            {
                if (responseStr.Contains("statusSeverity=\"Error\""))
                {

                    return string.Empty;
                }
                else if (responseStr.Contains("statusSeverity=\"Warn\""))
                {
                    return string.Empty;
                }
                else
                {
                    return responseStr;
                }
            }

        }


        /// <summary>
        /// Sends this entry as a CreditCardCreditModRq that changes the transaction whose TxnID is
        /// listID, using editSequence as its EditSequence. It follows ExpenseLineAdd's export steps
        /// with tag renaming and the ID insertion added. The return value and statusMessage rules
        /// are the same as for ExportToQuickBooks.
        /// </summary>
        public bool UpdateCreditCardCreditInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            string filePath = Application.StartupPath + System.IO.Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";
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
            catch (Exception ex)
            {
            }
            try
            {
                ObjectXMLSerializer<CreditCardCreditEntry>.Save(this, filePath);
            }
            catch (Exception ex)
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filePath);
            string xmlMsg = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            System.IO.File.Delete(filePath);
            XmlDeclaration qbXMLDec = doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null);
            doc.AppendChild(qbXMLDec);
            XmlProcessingInstruction qbWithVersion = doc.CreateProcessingInstruction("qbxml", "version=\"" +
                CommonUtilities.GetInstance().SuportedVersion + "\"");
            doc.AppendChild(qbWithVersion);
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // Despite their names, CreditCardCreditAddRq and CreditCardCreditAddElement hold the
            // ModRq and Mod elements here.
            XmlElement CreditCardCreditAddRq = doc.CreateElement("CreditCardCreditModRq");
            qbXMLMsgsRq.AppendChild(CreditCardCreditAddRq);

            XmlElement CreditCardCreditAddElement = doc.CreateElement("CreditCardCreditMod");
            CreditCardCreditAddRq.AppendChild(CreditCardCreditAddElement);

            // CreditCardCreditPerItemREM wrapper tags are removed as well, along with the same
            // line wrappers as in the add request.
            xmlMsg = xmlMsg.Replace("<CreditCardCreditPerItemREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</CreditCardCreditPerItemREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ExpenseLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ItemLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ItemLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ExpenseLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ItemLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ItemLineAddREM>", string.Empty);


            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ExpenseLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ItemLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ItemLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ExpenseLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ItemLineAddREM>", string.Empty);
            xmlMsg = xmlMsg.Replace("</ItemLineAddREM>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM/>", string.Empty);
            xmlMsg = xmlMsg.Replace("<ItemLineAddREM/>", string.Empty);

            xmlMsg = xmlMsg.Replace("<ExpenseLineAddREM />", string.Empty);
            xmlMsg = xmlMsg.Replace("<ItemLineAddREM />", string.Empty);
            // Add tags become their Mod counterparts; for example, <ExpenseLineAdd> becomes
            // <ExpenseLineMod>. Only exact tag text is matched, so a tag that carries attributes
            // would keep its Add name.
            xmlMsg = xmlMsg.Replace("<ItemLineAdd>", "<ItemLineMod>");
            xmlMsg = xmlMsg.Replace("</ItemLineAdd>", "</ItemLineMod>");
            xmlMsg = xmlMsg.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            xmlMsg = xmlMsg.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");
            xmlMsg = xmlMsg.Replace("<CreditCardCreditLineAdd>", "<CreditCardCreditLineMod>");
            xmlMsg = xmlMsg.Replace("</CreditCardCreditLineAdd>", "</CreditCardCreditLineMod>");
            xmlMsg = xmlMsg.Replace("<ExpenseLineAdd>", "<ExpenseLineMod>");
            xmlMsg = xmlMsg.Replace("</ExpenseLineAdd>", "</ExpenseLineMod>");
            // Every ItemRef start tag, and the start of every ExpenseLineMod, gets a TxnLineID of
            // -1; in qbXML, -1 marks a line to be added. The ExpenseLineMod insertion only finds
            // its target because the renaming above runs first.
            xmlMsg = xmlMsg.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            xmlMsg = xmlMsg.Replace("<ExpenseLineMod>", "<ExpenseLineMod><TxnLineID>-1</TxnLineID>");

            CreditCardCreditAddElement.InnerXml = xmlMsg;
            string refnumber = string.Empty;
            // The search path uses the Mod names, which exist only after the InnerXml assignment.
            // At most one RefNumber is read.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardCreditModRq/CreditCardCreditMod"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    refnumber = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // For example, RefNumber CC-17 on row 5 gives the requestID "RefNumber :CC-17
            // RowNumber (By CreditCardCreditRefNumber) : 5".
            if (refnumber != string.Empty)
            {
                CreditCardCreditAddRq.SetAttribute("requestID", "RefNumber :" + refnumber + " RowNumber (By CreditCardCreditRefNumber) : " + rowcount.ToString());
            }
            else
            {
                CreditCardCreditAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // Uses the same BillableStatus rule as the add request, but matches ExpenseLineMod and
            // ItemLineMod, the names produced by the renaming above.
            if (CommonUtilities.GetInstance().IsStatementFeature() == true)
            {
                foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardCreditModRq/CreditCardCreditMod/ExpenseLineMod"))
                {
                    if (node.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode myNode = node.SelectSingleNode("BillableStatus");
                        if (myNode != null)
                            node.RemoveChild(myNode);
                    }
                }
                foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardCreditModRq/CreditCardCreditMod/ItemLineMod"))
                {
                    if (node.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode myNode = node.SelectSingleNode("BillableStatus");
                        if (myNode != null)
                            node.RemoveChild(myNode);
                    }
                }
            }
            // requestText is captured before TxnID and EditSequence are inserted, so the text
            // handed back to the caller has neither element.
            requestText = doc.OuterXml;

            // TxnID becomes the first child of CreditCardCreditMod, and EditSequence follows right
            // after it. InsertBefore and InsertAfter return the inserted node, whose InnerText is
            // then set. If the Mod element has no children, firstChild is null and InsertBefore
            // appends TxnID at the end.
            XmlNode firstChild = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditCardCreditModRq/CreditCardCreditMod").FirstChild;
            XmlNode oDAddedElement = doc.CreateElement("TxnID");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditCardCreditModRq/CreditCardCreditMod").InsertBefore(oDAddedElement, firstChild).InnerText = listID;
            XmlNode oDAddedEditSequenceElement = doc.CreateElement("EditSequence");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditCardCreditModRq/CreditCardCreditMod").InsertAfter(oDAddedEditSequenceElement, oDAddedElement).InnerText = editSequence;

            string requestfilepath = string.Empty;
            string responseXmlStr = string.Empty;
            try
            {
                // Uses the same save, end, begin and process order as the add request, with the
                // same shared ticket.
                requestfilepath = CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                responseXmlStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (responseXmlStr != string.Empty)
                {
                    XmlDocument outputXMLDocOut = new XmlDocument();
                    outputXMLDocOut.XmlResolver = null;
                    outputXMLDocOut.LoadXml(responseXmlStr);
                    foreach (XmlNode aNode in outputXMLDocOut.SelectNodes("/QBXML/QBXMLMsgsRs/CreditCardCreditModRs"))
                    {
                        // A missing statusSeverity attribute is caught and leaves the severity
                        // empty, so that response element is not reported as an error.
                        string reqstatusSeverity = string.Empty;
                        try
                        {
                            reqstatusSeverity = aNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch { }
                        if (reqstatusSeverity == "Error")
                        {
                            string location = string.Empty;
                            try
                            {
                                location = aNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage += "\n ";                           
                            statusMessage += "\nThe Error location is " + location + "\n";
                            statusMessage += aNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(responseXmlStr, requestfilepath);
                }
            }

            // An empty response returns false with the entry's validation message. A response
            // containing Error severity returns false. Anything else returns true.
            if (responseXmlStr == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofCreditCardCredit(this);
                statusMessage += "\n ";
                return false;
            }
            else
            {
                if (responseXmlStr.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Each overload searches linearly in insertion order and returns the first match or null. An
    /// empty collection always yields null.
    /// </summary>
    public class CreditCardCreditEntryCollection : Collection<CreditCardCreditEntry>
    {
        public CreditCardCreditEntry FindCreditCardCreditEntry(DateTime date)
        {
            foreach (CreditCardCreditEntry cLog in this)
            {
                // Only the date parts are compared. Entries at 09:00 and 17:30 on the same day
                // both match, and the one added first is returned.
                if (cLog.CreditCardCreditDate.Date == date.Date)
                {
                    return cLog;
                }
            }
            return null;
        }

        public CreditCardCreditEntry FindCreditCardCreditEntry(string refNumber)
        {
            foreach (CreditCardCreditEntry cLog in this)
            {
                // String == is ordinal and case-sensitive, so "cc-17" does not match "CC-17". A
                // null refNumber matches an entry whose RefNumber is null.
                if (cLog.RefNumber == refNumber)
                {
                    return cLog;
                }
            }
            return null;
        }

        public CreditCardCreditEntry FindCreditCardCreditEntry(DateTime date, string refNumber)
        {
            foreach (CreditCardCreditEntry cLog in this)
            {
                // An entry must match both the reference number and the calendar day; the first
                // entry that does is returned.
                if (cLog.RefNumber == refNumber)
                {
                    if (cLog.CreditCardCreditDate.Date == date.Date)
                    {
                        return cLog;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// One expense line of the credit. Each property becomes a child element named after it, and
    /// null references or strings are left out. In the mod request, the element is renamed
    /// ExpenseLineMod and gets a TxnLineID of -1.
    /// </summary>
    [XmlRoot("ExpenseLineAdd", Namespace = "", IsNullable = false)]
    public class ExpenseLineAdd
    {
        private QuickBookEntities.AccountRef m_AccountRef;
        /// <summary>
        /// Kept as text and written unchanged; this class does no numeric check or formatting.
        /// </summary>
        private string m_Amount;
        private string m_Memo;
        private QuickBookEntities.CustomerRef m_CustomerRef;
        private QuickBookEntities.ClassRef m_ClassRef;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        /// <summary>
        /// Removed from the request when the statement feature is on and CustomerRef is null.
        /// </summary>
        private string m_BillableStatus;

        public ExpenseLineAdd()
        {
        }

        public QuickBookEntities.AccountRef AccountRef
        {
            get
            {
                return m_AccountRef;
            }
            set
            {
                m_AccountRef = value;
            }
        }

        public string Amount
        {
            get
            {
                return m_Amount;
            }
            set
            {
                m_Amount = value;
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

        public QuickBookEntities.CustomerRef CustomerRef
        {
            get
            {
                return m_CustomerRef;
            }
            set
            {
                m_CustomerRef = value;
            }
        }

        public QuickBookEntities.ClassRef ClassRef
        {
            get
            {
                return m_ClassRef;
            }
            set
            {
                m_ClassRef = value;
            }
        }

        public QuickBookEntities.SalesTaxCodeRef SalesTaxCodeRef
        {
            get
            {
                return m_SalesTaxCodeRef;
            }
            set
            {
                m_SalesTaxCodeRef = value;
            }
        }

        public string BillableStatus
        {
            get
            {
                return m_BillableStatus;
            }
            set
            {
                m_BillableStatus = value;
            }
        }
    }

    /// <summary>
    /// One item line of the credit. In the mod request, the element is renamed ItemLineMod and a
    /// TxnLineID of -1 is placed before its ItemRef.
    /// </summary>
    [XmlRoot("ItemLineAdd", Namespace = "", IsNullable = false)]
    public class ItemLineAdd
    {
        private QuickBookEntities.ItemRef m_ItemRef;
        private string m_Description;
        /// <summary>
        /// Quantity, cost and amount are kept as text and sent exactly as set.
        /// </summary>
        private string m_Quantity;
        private string m_UnitOfMeasure;
        private string m_Cost;
        private string m_Amount;
        private QuickBookEntities.CustomerRef m_CustomerRef;
        private QuickBookEntities.ClassRef m_ClassRef;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        private string m_BillableStatus;
        private QuickBookEntities.OverrideItemAccountRef m_OverrideItemAccount;

        public ItemLineAdd()
        {
        }

        public QuickBookEntities.ItemRef ItemRef
        {
            get
            {
                return m_ItemRef;
            }
            set
            {
                m_ItemRef = value;
            }
        }

        /// <summary>
        /// The element is named Desc after this property, although the value is held in
        /// m_Description.
        /// </summary>
        public string Desc
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        public string Quantity
        {
            get
            {
                return m_Quantity;
            }
            set
            {
                m_Quantity = value;
            }
        }

        public string UnitOfMeasure
        {
            get
            {
                return m_UnitOfMeasure;
            }
            set
            {
                m_UnitOfMeasure = value;
            }
        }

        public string Cost
        {
            get
            {
                return m_Cost;
            }
            set
            {
                m_Cost = value;
            }
        }

        public string Amount
        {
            get
            {
                return m_Amount;
            }
            set
            {
                m_Amount = value;
            }
        }

        public QuickBookEntities.CustomerRef CustomerRef
        {
            get
            {
                return m_CustomerRef;
            }
            set
            {
                m_CustomerRef = value;
            }
        }

        public QuickBookEntities.ClassRef ClassRef
        {
            get
            {
                return m_ClassRef;
            }
            set
            {
                m_ClassRef = value;
            }
        }

        public QuickBookEntities.SalesTaxCodeRef SalesTaxCodeRef
        {
            get
            {
                return m_SalesTaxCodeRef;
            }
            set
            {
                m_SalesTaxCodeRef = value;
            }
        }

        /// <summary>
        /// Removed from the request when the statement feature is on and CustomerRef is null, as
        /// for expense lines.
        /// </summary>
        public string BillableStatus
        {
            get
            {
                return m_BillableStatus;
            }
            set
            {
                m_BillableStatus = value;
            }
        }

        /// <summary>
        /// The element name OverrideItemAccountRef comes from this property, not from the field
        /// m_OverrideItemAccount.
        /// </summary>
        public QuickBookEntities.OverrideItemAccountRef OverrideItemAccountRef
        {
            get
            {
                return m_OverrideItemAccount;
            }
            set
            {
                m_OverrideItemAccount = value;
            }
        }
    }
} //End of namespace BriveVel

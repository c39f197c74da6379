/*
 * Holds one journal entry, meaning its header values plus its debit and credit line collections,
 * and sends it to QuickBooks through the qbXML request processor. ExportToQuickBooks and
 * UpdateJournalInQuickBooks each serialize the object to a temporary file and read back the inner
 * XML. They then rework the tags by plain text replacement and splice the result into a newly
 * built JournalEntryAddRq or JournalEntryModRq envelope. Both end any open session, begin a new
 * one on the request processor and ticket shared through CommonUtilities, send the request, and
 * copy the response's error texts into statusMessage. CheckAndGetRefNoExistsInQuickBooks looks up
 * an entry by reference number and returns the TxnID and EditSequence that the update method takes
 * as listID and editSequence.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using Interop.QBXMLRP2;
using System.Collections.ObjectModel;
using System.Collections;

namespace BriveVel
{
    /// <summary>
    /// Only the inner XML of this root element is used when a request is built, so the root name
    /// itself never reaches QuickBooks.
    /// </summary>
    [XmlRootAttribute("JournalQBEntry", Namespace = "", IsNullable = false)]
    public class JournalQBEntry
    {
        #region Private Members
        /// <summary>
        /// Stored as raw text. The TxnDate getter parses it only to decide whether to emit it.
        /// </summary>
        private string m_TxnDate;
        private string m_RefNumber;
        private string m_IsAdjustment;
        private string m_IsHomeCurrencyAdjustment;
        private string m_IsAmountsEnteredInHomeCurrency;
        private QuickBookEntities.CurrencyRef m_CurrencyRef;
        private string m_ExchangeRate;
        /// <summary>
        /// This field and the next three sit behind XmlIgnore properties. They stay in memory and
        /// are never part of a request.
        /// </summary>
        private DateTime m_JournalDate;
        private decimal m_CrAmount;
        private decimal m_DrAmount;
        private bool m_IsBalance;
        private string m_IsBillable;
        /// <summary>
        /// Both collections start out empty rather than null, so callers can Add lines straight
        /// away. An empty collection still serializes, as an empty wrapper element.
        /// </summary>
        private Collection<JournalDebitLine> m_JournalDebitLine = new Collection<JournalDebitLine>();
        private Collection<JournalCreditLine> m_JournalCreditLine = new Collection<JournalCreditLine>();
        #endregion

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to handle this type.
        /// </summary>
        public JournalQBEntry()
        {
        }

        #region Public Properties
        [XmlElementAttribute(DataType = "string")]
        public string TxnDate
        {
            get
            {
                // Convert.ToDateTime returns DateTime.MinValue for a null string, so an unset date
                // makes the getter return null and the element is left out. An empty or non-date
                // string instead makes this call throw, and that happens while the object is being
                // serialized.
                if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
                {
                    return null;
                }
                // Returns the stored text unchanged rather than a reformatted date, so QuickBooks
                // receives the date exactly as it was given.
                return Convert.ToString(m_TxnDate);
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

        [XmlElementAttribute(DataType = "string")]
        public string IsAdjustment
        {
            get
            {
                return m_IsAdjustment;
            }
            set
            {
                m_IsAdjustment = value;
            }
        }

        public string IsHomeCurrencyAdjustment
        {
            get
            {
                return m_IsHomeCurrencyAdjustment;
            }
            set
            {
                m_IsHomeCurrencyAdjustment = value;
            }
        }

        public string IsAmountsEnteredInHomeCurrency
        {
            get
            {
                return m_IsAmountsEnteredInHomeCurrency;
            }
            set
            {
                m_IsAmountsEnteredInHomeCurrency = value;
            }
        }

        public QuickBookEntities.CurrencyRef CurrencyRef
        {
            get
            {
                return m_CurrencyRef;
            }
            set
            {
                m_CurrencyRef = value;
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
        /// XmlArray puts each debit line, written as a JournalDebitLine element, inside a
        /// JournalDebitLineREM wrapper. Both send methods strip that wrapper so the lines end up as
        /// direct children of the add or mod element.
        /// </summary>
        [XmlArrayAttribute("JournalDebitLineREM")]
        public Collection<JournalDebitLine> JournalDebitLine
        {
            get
            {
                return m_JournalDebitLine;
            }
            set
            {
                m_JournalDebitLine = value;
            }
        }

        /// <summary>
        /// Same wrapping for credit lines. The JournalCreditLineREM wrapper is removed in the same
        /// way before sending.
        /// </summary>
        [XmlArrayAttribute("JournalCreditLineREM")]
        public Collection<JournalCreditLine> JournalCreditLine
        {
            get
            {
                return m_JournalCreditLine;
            }
            set
            {
                m_JournalCreditLine = value;
            }
        }

        [XmlIgnore]
        public DateTime JournalDate
        {
            get
            {
                return m_JournalDate;
            }
            set
            {
                m_JournalDate = value;
            }
        }

        [XmlIgnore]
        public decimal CrAmount
        {
            get
            {
                return m_CrAmount;
            }
            set
            {
                m_CrAmount = value;
            }
        }

        [XmlIgnore]
        public decimal DrAmount
        {
            get
            {
                return m_DrAmount;
            }
            set
            {
                m_DrAmount = value;
            }
        }

        /// <summary>
        /// Only stores a flag. Nothing in this class compares CrAmount with DrAmount.
        /// </summary>
        [XmlIgnore]
        public bool IsVarifyBalance
        {
            get
            {
                return m_IsBalance;
            }
            set
            {
                m_IsBalance = value;
            }
        }

        public string IsBillable
        {
            get
            {
                return m_IsBillable;
            }
            set
            {
                m_IsBillable = value;
            }
        }
        #endregion

        #region Public Methods

        #region Add Transaction

        /// <summary>
        /// Sends this entry as a new journal entry. statusMessage is appended to, never reset.
        /// requestText receives the outgoing XML. rowcount is used only in the requestID label, and
        /// appname is passed to BeginSession. Returns true only when a response arrives and it
        /// contains no Error severity.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string appname)
        {
            // Builds the temporary file name from the tick count, so two calls in the same tick
            // would produce the same name.
            string strApplicationPath = System.Windows.Forms.Application.StartupPath;
            string strFilepath = strApplicationPath + System.IO.Path.DirectorySeparatorChar
                                    + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // When the startup path contains "Program Files", the temporary file is moved to
                // the shared public documents folder for the detected OS. Any other path is left
                // unchanged, and a failure reading OSName is ignored.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strFilepath = strFilepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strFilepath = strFilepath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch { }
            try
            {
                // If serialization fails, the method stops here with a message. No session has
                // been opened at that point.
                ObjectXMLSerializer<JournalQBEntry>.Save(this, strFilepath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // Reads the file back and keeps only the root's inner XML, which is the sequence of
            // child elements without the JournalQBEntry root.
            doc.Load(strFilepath);
            string strreqXML = doc.DocumentElement.InnerXml;
            doc = new System.Xml.XmlDocument();
            // The temporary file is deleted as soon as its text has been read.
            System.IO.File.Delete(strFilepath);
            // qbXML envelope: an ISO-8859-1 declaration and a qbxml processing instruction whose
            // version comes from CommonUtilities.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            System.Xml.XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // stopOnError tells QuickBooks to stop processing the request at the first error.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement JournalEntryAddRq = doc.CreateElement("JournalEntryAddRq");
            qbXMLMsgsRq.AppendChild(JournalEntryAddRq);
            System.Xml.XmlElement invoiceAdd = doc.CreateElement("JournalEntryAdd");
            JournalEntryAddRq.AppendChild(invoiceAdd);

            #region Mapping
            // Removes every form of the wrapper tags, including the self-closing forms that an
            // empty collection produces. For example, an entry with no credit lines loses its
            // "<JournalCreditLineREM />" entirely.
            strreqXML = strreqXML.Replace("<JournalDebitLineREM>", string.Empty);
            strreqXML = strreqXML.Replace("<JournalDebitLineREM >", string.Empty);
            strreqXML = strreqXML.Replace("</JournalDebitLineREM>", string.Empty);
            strreqXML = strreqXML.Replace("</JournalDebitLineREM >", string.Empty);
            strreqXML = strreqXML.Replace("<JournalCreditLineREM>", string.Empty);
            strreqXML = strreqXML.Replace("<JournalCreditLineREM >", string.Empty);
            strreqXML = strreqXML.Replace("</JournalCreditLineREM>", string.Empty);
            strreqXML = strreqXML.Replace("</JournalCreditLineREM >", string.Empty);
            strreqXML = strreqXML.Replace("<JournalCreditLineREM />", string.Empty);
            strreqXML = strreqXML.Replace("<JournalDebitLineREM />", string.Empty);
            // Assigning InnerXml parses the edited text back into nodes beneath JournalEntryAdd.
            invoiceAdd.InnerXml = strreqXML;
            #endregion

            string strInvoiceAddReqId = string.Empty;
            // Finds the RefNumber so it can be used in the requestID label. For RefNumber J-17 and
            // rowcount 5, the label is "RefNumber :J-17 RowNumber (By Refnumber) : 5".
            foreach (System.Xml.XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/JournalEntryAddRq/JournalEntryAdd"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    strInvoiceAddReqId = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            if (strInvoiceAddReqId != string.Empty)
            {
                JournalEntryAddRq.SetAttribute("requestID", "RefNumber :" + strInvoiceAddReqId + " RowNumber (By Refnumber) : " + rowcount.ToString());
            }
            else
            {
                JournalEntryAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }


            // Captured before sending, so the caller has the request text even when the send
            // fails.
            requestText = doc.OuterXml;

            #region Process Request
            string filepath = string.Empty;
            string outputXMLString = string.Empty;
            // The request is saved first, and that file path is used later to save the response.
            try
            {
                // Save the request XML document in a file
                filepath = CommonUtilities.GetInstance().SaveRequestFile(doc);

                // Do the request and get the response message
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Any earlier session was ended just above, with failures ignored. A fresh session
                // is opened in whatever company file is currently open, and its ticket is stored
                // on the shared instance for later calls.
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(appname, QBFileMode.qbFileOpenDoNotCare);
                outputXMLString = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);

            }
            catch (Exception _e)
            {

                // Exceptions are logged and swallowed. outputXMLString stays empty, which sends
                // the method to the failure branch below.
                CommonUtilities.WriteErrorLog(_e.Message);
                CommonUtilities.WriteErrorLog(_e.StackTrace);
            }
            finally
            {
                // Runs after both success and a logged failure, but only parses when a response
                // actually arrived.
                if (outputXMLString != string.Empty)
                {
                    // Parse the response XML string into an XML document and save in a file
                    System.Xml.XmlDocument outputXMLDoc = new System.Xml.XmlDocument();
                    outputXMLDoc.LoadXml(outputXMLString);


                    foreach (System.Xml.XmlNode oNodes in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/JournalEntryAddRs"))
                    {
                        // Reads the statusSeverity attribute directly. Only "Error" adds text to
                        // statusMessage.
                        string statusSeverity = oNodes.Attributes["statusSeverity"].Value.ToString();
                        if (statusSeverity == "Error")
                        {
                            string strRowNo = string.Empty;
                            try
                            {
                                // requestID echoes the label set on the request, so the message
                                // shows the RefNumber and the row.
                                strRowNo = oNodes.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strRowNo + "\n";
                            statusMessage = statusMessage + oNodes.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // Saved next to the request file path returned earlier.
                    CommonUtilities.GetInstance().SaveResponseFile(outputXMLString, filepath);
                }
            }
            #endregion
            // No response at all: a validation message for this entry, obtained from
            // CommonUtilities, is added instead.
            if (outputXMLString == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofJournal(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // Any Error severity anywhere in the response text means failure. Warn and Info
            // responses return true.
            if (outputXMLString.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Colln To Ref QBID
        /// <summary>
        /// Queries journal entries by reference number. Returns an empty table when the send
        /// throws, when no response arrives, or when the response has Error or Warn severity.
        /// Otherwise it returns at most one pair, with TxnID as the key and EditSequence as the
        /// value.
        /// </summary>
        public Hashtable CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            Hashtable dictInvalidIndex = new Hashtable();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            System.Xml.XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement JournalEntryQueryRq = doc.CreateElement("JournalEntryQueryRq");
            qbXMLMsgsRq.AppendChild(JournalEntryQueryRq);

            System.Xml.XmlElement RefNumber = doc.CreateElement("RefNumber");
            RefNumber.InnerText = RefNo;
            JournalEntryQueryRq.AppendChild(RefNumber);

            string outputXMLString = string.Empty;
            try
            {
                #region GetResponse
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Same session handling as the send methods: the old ticket is ended, a new one is
                // begun, and the ticket is stored on the shared instance.
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                outputXMLString = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
                #endregion
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return dictInvalidIndex;
            }

            if (outputXMLString == string.Empty)
            {
                return dictInvalidIndex;
            }

            // The query carries no requestID. Only the severity text decides whether to keep
            // reading.
            if (outputXMLString.Contains("statusSeverity=\"Error\""))
            {
                return dictInvalidIndex;
            }

            if (outputXMLString.Contains("statusSeverity=\"Warn\""))
            {
                return dictInvalidIndex;
            }


            string strTID = string.Empty;
            string strEditS = string.Empty;
            System.Xml.XmlDocument doc1 = new System.Xml.XmlDocument();
            doc1.LoadXml(outputXMLString);

            // If several entries match, each value is overwritten, so the values from the last
            // JournalEntryRet that has them are the ones kept.
            foreach (System.Xml.XmlNode node in doc1.SelectNodes("/QBXML/QBXMLMsgsRs/JournalEntryQueryRs/JournalEntryRet"))
            {
                if (node.SelectSingleNode("TxnID") != null)
                {
                    strTID = node.SelectSingleNode("TxnID").InnerText.ToString();
                }
                if (node.SelectSingleNode("EditSequence") != null)
                {
                    strEditS = node.SelectSingleNode("EditSequence").InnerText.ToString();
                }
            }
            // A pair is added only when both values were found. An empty table therefore also
            // covers a response with no matches.
            if (strTID != string.Empty && strEditS != string.Empty)
            {
                dictInvalidIndex.Add(strTID, strEditS);
            }

            return dictInvalidIndex;

        }
        #endregion

        #region Update Journal In QuickBooks

        /// <summary>
        /// Sends this entry as a modification of an existing entry. listID becomes TxnID and
        /// editSequence becomes EditSequence, which are typically the pair returned by
        /// CheckAndGetRefNoExistsInQuickBooks. The other parameters and the return value behave as
        /// in ExportToQuickBooks.
        /// </summary>
        public bool UpdateJournalInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            string strApplicationPath = System.Windows.Forms.Application.StartupPath;
            string strFilepath = strApplicationPath + System.IO.Path.DirectorySeparatorChar
                                    + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strFilepath = strFilepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strFilepath = strFilepath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch { }
            try
            {
                ObjectXMLSerializer<JournalQBEntry>.Save(this, strFilepath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(strFilepath);
            string strreqXML = doc.DocumentElement.InnerXml;
            doc = new System.Xml.XmlDocument();
            System.IO.File.Delete(strFilepath);

            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            System.Xml.XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement JournalEntryModRq = doc.CreateElement("JournalEntryModRq");
            qbXMLMsgsRq.AppendChild(JournalEntryModRq);
            System.Xml.XmlElement invoiceAdd = doc.CreateElement("JournalEntryMod");
            JournalEntryModRq.AppendChild(invoiceAdd);

            #region Mapping
            // Only the plain opening and closing wrapper tags are removed here, with no spaced or
            // self-closing variants.
            strreqXML = strreqXML.Replace("<JournalEntryPerItemREM>", string.Empty);
            strreqXML = strreqXML.Replace("</JournalEntryPerItemREM>", string.Empty);
            strreqXML = strreqXML.Replace("<JournalDebitLineREM>", string.Empty);
            strreqXML = strreqXML.Replace("</JournalDebitLineREM>", string.Empty);
            strreqXML = strreqXML.Replace("<JournalCreditLineREM>", string.Empty);
            strreqXML = strreqXML.Replace("</JournalCreditLineREM>", string.Empty);

            strreqXML = strreqXML.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            strreqXML = strreqXML.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");
            // Turns each line into a JournalLineMod with TxnLineID -1, which qbXML treats as a new
            // line, plus its line type. For example, "<JournalDebitLine><AccountRef>..." becomes
            // "<JournalLineMod><TxnLineID>-1</TxnLineID><JournalLineType>Debit</JournalLineType><AccountRef>...".
            strreqXML = strreqXML.Replace("<JournalCreditLine>", "<JournalLineMod><TxnLineID>-1</TxnLineID><JournalLineType>Credit</JournalLineType>");
            strreqXML = strreqXML.Replace("</JournalCreditLine>", "</JournalLineMod>");

            strreqXML = strreqXML.Replace("<JournalDebitLine>", "<JournalLineMod><TxnLineID>-1</TxnLineID><JournalLineType>Debit</JournalLineType>");
            strreqXML = strreqXML.Replace("</JournalDebitLine>", "</JournalLineMod>");

            invoiceAdd.InnerXml = strreqXML;

            #endregion

            string strInvoiceAddReqId = string.Empty;
            foreach (System.Xml.XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/JournalEntryModRq/JournalEntryMod"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    strInvoiceAddReqId = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            if (strInvoiceAddReqId != string.Empty)
            {
                JournalEntryModRq.SetAttribute("requestID", "RefNumber :" + strInvoiceAddReqId + " RowNumber (By JournalEntryRefNumber) : " + rowcount.ToString());
            }
            else
            {
                JournalEntryModRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }

            // Captured before TxnID and EditSequence are inserted, so requestText does not contain
            // those two elements.
            requestText = doc.OuterXml;
            #region TxnID
            // TxnID goes in before the first child so that it leads JournalEntryMod. If there are
            // no children, FirstChild is null and InsertBefore appends it instead.
            System.Xml.XmlNode newelem = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/JournalEntryModRq/JournalEntryMod").FirstChild;
            System.Xml.XmlElement TXNNode = doc.CreateElement("TxnID");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/JournalEntryModRq/JournalEntryMod").InsertBefore(TXNNode, newelem).InnerText = listID;
            #endregion

            #region EditSequence
            System.Xml.XmlElement EditSequence = doc.CreateElement("EditSequence");
            // EditSequence goes directly after TxnID. InsertAfter returns the inserted node, which
            // is how its text gets set.
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/JournalEntryModRq/JournalEntryMod").InsertAfter(EditSequence, TXNNode).InnerText = editSequence;
            #endregion

            #region Process Request
            string filepath = string.Empty;
            string outputXMLString = string.Empty;
            try
            {
                // Save the request XML document in a file
                filepath = CommonUtilities.GetInstance().SaveRequestFile(doc);

                // Do the request and get the response message
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Ends the previous session, ignoring any failure, then opens a new one and stores
                // its ticket on the shared instance.
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                outputXMLString = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception _e)
            {
                CommonUtilities.WriteErrorLog(_e.Message);
                CommonUtilities.WriteErrorLog(_e.StackTrace);
            }
            finally
            {
                if (outputXMLString != string.Empty)
                {
                    // Parse the response XML string into an XML document and save in a file
                    System.Xml.XmlDocument outputXMLDoc = new System.Xml.XmlDocument();
                    outputXMLDoc.LoadXml(outputXMLString);

                    foreach (System.Xml.XmlNode oNodes in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/JournalEntryModRs"))
                    {
                        string statusSeverity = string.Empty;
                        try
                        {
                            // A missing statusSeverity attribute leaves the value empty, so that
                            // response node is not treated as an error.
                            statusSeverity = oNodes.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        { }
                        if (statusSeverity == "Error")
                        {
                            string strRowNo = string.Empty;
                            try
                            {
                                // The requestID attribute is optional. Without it, the location
                                // text is left blank.
                                strRowNo = oNodes.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strRowNo + "\n";
                            statusMessage = statusMessage + oNodes.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(outputXMLString, filepath);
                }
            }
            #endregion
            if (outputXMLString == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofJournal(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // Any Error severity in the raw response means failure. Warn and Info responses count
            // as success.
            if (outputXMLString.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }

        #endregion


        #endregion
    }
}

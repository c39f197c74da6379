/*
 * Models a check and its expense and item lines as XML-serializable objects and sends them to
 * QuickBooks as qbXML requests. ExportToQuickBooks and UpdateCheckInQuickBooks each serialize the
 * CheckEntry to a temporary file, reload its inner XML and strip the collection wrapper tags. They
 * then wrap the result in a CheckAddRq or CheckModRq envelope and send it through the request
 * processor held by the CommonUtilities singleton. Like CheckAndGetRefNoExistsInQuickBooks, both
 * end the stored session ticket, begin a fresh session and store the new ticket back in that
 * shared singleton before processing. CheckEntryCollection looks entries up by check date,
 * reference number or both.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;
using QuickBookEntities;


namespace BriveVel.CheckModule
{
    /// <summary>
    /// Class containing the functions and properties to 
    /// add or update a check in QuickBooks.
    /// </summary>
    [XmlRootAttribute("CheckEntry", Namespace = "", IsNullable = false)]
    public class CheckEntry
    {

        #region Private Members

        private AccountRef m_AccountRef;
        private PayeeEntityRef m_PayeeEntityRef;
        private string m_RefNumber;
        /// <summary>
        /// Kept as raw text; the TxnDate getter only validates it and never reformats it, so
        /// whatever format the caller sets is what goes into the request.
        /// </summary>
        private string m_TxnDate;
        private string m_Memo;
        /// <summary>
        /// Starts as an empty collection, so callers can add addresses without creating one; it is
        /// serialized inside an AddressREM wrapper that the send methods strip out of the request
        /// text.
        /// </summary>
        private Collection<Address> m_Address = new Collection<Address>();
        /// <summary>
        /// IsToBePrinted, IsTaxIncluded and ExchangeRate are strings, so the request carries
        /// whatever text is set, with no conversion or validation here.
        /// </summary>
        private string m_IsToBePrinted;
        private string m_IsTaxIncluded;
        private SalesTaxCodeRef m_SalesTaxCodeRef;
        private string m_ExchangeRate;
        private ApplyCheckToTxnAdd m_ApplyCheckToTxnAdd;

        /// <summary>
        /// Its property is marked XmlIgnore, so this value never reaches the request; it serves the
        /// date lookups in CheckEntryCollection. Until set it holds DateTime.MinValue.
        /// </summary>
        private DateTime m_CheckDate;

        /// <summary>
        /// Phone, Fax and Email are serialized with the check, but each send method removes the
        /// first Phone, Fax and Email element from the request body before sending.
        /// </summary>
        private string m_Phone;
        private string m_Fax;
        private string m_Email;

        /// <summary>
        /// Both line collections start empty and serialize inside ExpenseLineAddREM and
        /// ItemLineAddREM wrappers, which the send methods remove so the line elements sit directly
        /// under CheckAdd or CheckMod.
        /// </summary>
        private Collection<ExpenseLineAdd> m_ExpenseLineAdd = new Collection<ExpenseLineAdd>();
        private Collection<ItemLineAdd> m_ItemLineAdd = new Collection<ItemLineAdd>();


        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor of Check Entry Class
        /// </summary>
        public CheckEntry()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Get or Set the Account Reference of the Check
        /// </summary>
        [XmlElement("AccountRef")]
        public AccountRef AccountRef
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

        /// <summary>
        /// Get or Set the Payee Entity Reference of the Check
        /// </summary>
        [XmlElement("PayeeEntityRef")]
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
        /// Get or Set the Reference Number of the Check
        /// </summary>
        [XmlElement("RefNumber")]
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

        /// <summary>
        /// Get or Set the Transaction Date of the Check
        /// </summary>
        [XmlElement(DataType = "string", ElementName = "TxnDate")]
        public string TxnDate
        {
            // The getter decides whether TxnDate is written at all: returning null makes
            // XmlSerializer leave the element out of the request.
            get
            {
                try
                {
                    // A null stored value converts to DateTime.MinValue and returns null here;
                    // empty or unparsable text such as "abc" throws, and the catch below also
                    // returns null.
                    if (Convert.ToDateTime(m_TxnDate) <= System.DateTime.MinValue)
                    {
                        return null;
                    }
                    // A parsable value is returned as the original string, not in a normalized
                    // date format.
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

        /// <summary>
        /// Get or Set the Memo of the Check
        /// </summary>
        [XmlElement("Memo")]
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
        /// Get or Set the Addresses of the Check
        /// </summary>
        [XmlArray("AddressREM")]
        public Collection<Address> Address
        {
            get
            {
                return m_Address;
            }
            set
            {
                m_Address = value;
            }
        }

        /// <summary>
        /// Get or Set the IsToBePrinted of the Check
        /// </summary>
        [XmlElement("IsToBePrinted")]
        public string IsToBePrinted
        {
            get
            {
                return m_IsToBePrinted;
            }
            set
            {
                m_IsToBePrinted = value;
            }
        }

        /// <summary>
        /// Get or Set the value of IsTaxIncluded of the Check
        /// </summary>
        [XmlElement("IsTaxIncluded")]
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


        /// <summary>
        /// Get or Set Sales Tax Code Reference of the Check
        /// </summary>
        [XmlElement("SalesTaxCodeRef")]
        public SalesTaxCodeRef SalesTaxCodeRef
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
        /// Get or Set Exchange Rate of the Check
        /// </summary>
        [XmlElement("ExchangeRate")]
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
        /// Get or Set the Phone of the Check.
        /// </summary>
        [XmlElement("Phone")]
        public string Phone
        {
            get
            {
                return m_Phone;
            }
            set
            {
                m_Phone = value;
            }
        }

        /// <summary>
        /// Get or Set the Fax of the Check.
        /// </summary>
        [XmlElement("Fax")]
        public string Fax
        {
            get
            {
                return m_Fax;
            }
            set
            {
                m_Fax = value;
            }
        }

        /// <summary>
        /// Get or Set the Email of the Check.
        /// </summary>
        [XmlElement("Email")]
        public string Email
        {
            get
            {
                return m_Email;
            }
            set
            {
                m_Email = value;
            }
        }


        /// <summary>
        /// Get or Set the Apply CheckTo Txn to Add.
        /// </summary>
        [XmlElement("ApplyCheckToTxnAdd")]
        public ApplyCheckToTxnAdd ApplyCheckToTxnAdd
        {
            get
            {
                return m_ApplyCheckToTxnAdd;
            }
            set
            {
                m_ApplyCheckToTxnAdd = value;
            }
        }


        /// <summary>
        /// Get or Set the CheckDate of the Check.
        /// </summary>
        [XmlIgnore]
        public DateTime CheckDate
        {
            // Every branch returns the stored value unchanged, so reading this property never
            // alters the date; an unset date reads as DateTime.MinValue.
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_CheckDate) <= System.DateTime.MinValue)
                    {
                        return m_CheckDate;
                    }
                    return m_CheckDate;
                }
                catch
                {
                    return m_CheckDate;
                }
            }
            set
            {
                m_CheckDate = value;
            }
        }

        /// <summary>
        /// Get or Set Expense Line Add 
        /// Expense Line to Add to a Check.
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
        /// Get or Set Item Line Add 
        /// Item Line to Add to a Check.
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
        #endregion

        #region Public Methods

        /// <summary>Method to Export Check To QuickBooks XML file.</summary>    
        /// <returns>Returns true if check is added to QuickBooks successfully, else false.</returns>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {

            // The temporary file name is the startup folder plus the current tick count, for
            // example "C:\Program Files\Tool\<ticks>.xml"; the block below moves it out of Program
            // Files before anything is written.
            string sFilePath = System.Windows.Forms.Application.StartupPath;
            string strXMLLog;
            strXMLLog = sFilePath + System.IO.Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";

            try
            {
                // On an OS name containing "XP" the example path becomes "C:\Documents and
                // Settings\All Users\Documents\Tool\<ticks>.xml", otherwise
                // "C:\Users\Public\Documents\Tool\<ticks>.xml". A startup path without "Program
                // Files" is left as is, and any exception here is swallowed, keeping the original
                // path.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strXMLLog = strXMLLog.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strXMLLog = strXMLLog.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {

            }

            try
            {
                // Serializing the whole CheckEntry writes each property under its XmlElement or
                // XmlArray name; any failure ends the export with the invalid-mapping message and
                // false, before any session is touched.
                ObjectXMLSerializer<CheckEntry>.Save(this, strXMLLog);
            }
            catch
            {
                // The leading newline separates this message from text already in statusMessage,
                // which is appended to rather than replaced.
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }

            XmlDocument outputXMLDocOrg = new XmlDocument();
            // Only the root's InnerXml is kept, dropping the CheckEntry element so its children
            // can be placed under CheckAdd. Load is outside any try, so a read failure propagates
            // to the caller and leaves the temporary file on disk.
            outputXMLDocOrg.Load(strXMLLog);
            string strInnerXML = outputXMLDocOrg.DocumentElement.InnerXml;


            XmlDocument outputXMLDoc = new XmlDocument();


            // The temporary file only carries the serializer output and is deleted as soon as its
            // text is in memory.
            File.Delete(strXMLLog);

            // The request declares ISO-8859-1 encoding and a qbxml processing instruction whose
            // version comes from CommonUtilities.SuportedVersion.
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement outerElement = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(outerElement);

            XmlElement QBXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            outerElement.AppendChild(QBXMLMsgsRq);
            // stopOnError tells QuickBooks to stop processing the message set at the first failing
            // request.
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement CheckAddRq = outputXMLDoc.CreateElement("CheckAddRq");
            QBXMLMsgsRq.AppendChild(CheckAddRq);

            XmlElement CheckAdd = outputXMLDoc.CreateElement("CheckAdd");
            CheckAddRq.AppendChild(CheckAdd);


            #region Strip Unwanted Tags

            //Remove unwanted tags of "ExpenseLineAddREM"
            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM>", String.Empty);
            // The XmlArray wrappers are removed as plain text, leaving the ExpenseLineAdd and
            // ItemLineAdd elements as direct children of CheckAdd; each Replace call removes every
            // occurrence in the string.
            strInnerXML = strInnerXML.Replace("</ExpenseLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ItemLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ItemLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ExpenseLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ItemLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ItemLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ExpenseLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ItemLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ItemLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ExpenseLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ItemLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ItemLineAddREM>", String.Empty);

            // An empty collection serializes as a self-closing wrapper, so both the spaced and
            // unspaced spellings are removed.
            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM/>", String.Empty);
            strInnerXML = strInnerXML.Replace("<ItemLineAddREM/>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM />", String.Empty);
            strInnerXML = strInnerXML.Replace("<ItemLineAddREM />", String.Empty);

            // The same unwrapping applies to the addresses, so each Address element lands directly
            // under CheckAdd.
            strInnerXML = strInnerXML.Replace("<AddressREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</AddressREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<AddressREM />", String.Empty);

            // Self-closing ItemLineAdd or ExpenseLineAdd elements carry no data and are dropped
            // before the text is parsed.
            strInnerXML = strInnerXML.Replace("<ItemLineAdd />", String.Empty);

            strInnerXML = strInnerXML.Replace("<ExpenseLineAdd />", String.Empty);

            #endregion




            // Assigning InnerXml parses the edited text; if the stripping left malformed markup,
            // the XmlException propagates out of this method.
            CheckAdd.InnerXml = strInnerXML;

            string strRefNumber = "";
            // CheckAdd is the only node on this path, so each of these loops runs once and removes
            // the first Phone, Fax and Email child; those values never reach the request.
            foreach (XmlNode xNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckAddRq/CheckAdd"))
            {
                 if (xNode.SelectSingleNode("Phone") != null)
                {
                     XmlNode PhoneNode = outputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CheckAddRq/CheckAdd/Phone");
                     CheckAdd.RemoveChild(PhoneNode);
                }
            }

            foreach (XmlNode xNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckAddRq/CheckAdd"))
            {
                if (xNode.SelectSingleNode("Fax") != null)
                {
                    
                    XmlNode FaxNode = outputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CheckAddRq/CheckAdd/Fax");
                    CheckAdd.RemoveChild(FaxNode);
                    
                }
            }

            foreach (XmlNode xNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckAddRq/CheckAdd"))
            {
                if (xNode.SelectSingleNode("Email") != null)
                {
                    XmlNode EmailNode = outputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CheckAddRq/CheckAdd/Email");
                    CheckAdd.RemoveChild(EmailNode);
                }
            }
            // The reference number is read only to label the request; a missing element or one
            // with empty text leaves strRefNumber empty, and the row-number label is used instead.
            foreach (XmlNode node in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckAddRq/CheckAdd"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    strRefNumber = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }

            // When the statement feature is on, BillableStatus is removed from every expense or
            // item line that has no CustomerRef. A line with both CustomerRef and BillableStatus
            // keeps both, while a line with only BillableStatus loses it.
            if (CommonUtilities.GetInstance().IsStatementFeature())
            {
                foreach (XmlNode xNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckAddRq/CheckAdd/ExpenseLineAdd"))
                {
                    if (xNode.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode InvStatus = xNode.SelectSingleNode("BillableStatus");
                        if (InvStatus != null)
                            xNode.RemoveChild(InvStatus);
                    }
                }

                foreach (XmlNode xNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckAddRq/CheckAdd/ItemLineAdd"))
                {
                    if (xNode.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode InvStatus = xNode.SelectSingleNode("BillableStatus");
                        if (InvStatus != null)
                            xNode.RemoveChild(InvStatus);
                    }
                }
            }

            if (strRefNumber != string.Empty)
            {
                // QuickBooks echoes the requestID back in the response, where it becomes the error
                // location text; RefNumber "1001" on row 5 gives "RefNumber :1001 RowNumber (By
                // Refnumber) : 5".
                CheckAddRq.SetAttribute("requestID", "RefNumber :" + strRefNumber + " RowNumber (By Refnumber) : " + rowcount.ToString());
            }
            else
            {
                CheckAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }

            // requestText receives the complete request exactly as it is sent.
            requestText = outputXMLDoc.OuterXml;

            String resp = string.Empty;
            string sFilePathXMLResp = string.Empty;
            try
            {
                // SaveRequestFile's return value is kept and later passed to SaveResponseFile
                // together with the reply.
                sFilePathXMLResp = CommonUtilities.GetInstance().SaveRequestFile(outputXMLDoc);
                
               
                // The previous ticket held by the singleton is closed before a new one is opened;
                // a failure there is swallowed on its own so the send still proceeds.
                try
                {
                    ( CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                {}

                // The new ticket is written back to the shared singleton, so the next call from
                // any of these methods ends this session first. qbFileOpenDoNotCare lets
                // QuickBooks open the company file in either single-user or multi-user mode.
                CommonUtilities.GetInstance().QBSessionTicket =  CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp =  CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest( CommonUtilities.GetInstance().QBSessionTicket, outputXMLDoc.OuterXml);
            }
            catch (Exception ex)
            {
                // A failure in saving, opening the session or processing is logged and leaves resp
                // empty, which the checks after the finally block turn into a false result.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Runs after success or a logged failure. With a non-empty reply it collects error
                // text from each CheckAddRs and saves the reply, but a reply that fails to parse
                // throws out of the method from here.
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLResp = new XmlDocument();
                    outputXMLResp.LoadXml(resp);

                    foreach (XmlNode oNodes in outputXMLResp.SelectNodes("/QBXML/QBXMLMsgsRs/CheckAddRs"))
                    {
                        string strStatusSeverity = string.Empty;

                        try
                        {
                            // A response node without statusSeverity leaves the severity empty and
                            // adds nothing to statusMessage.
                            strStatusSeverity = oNodes.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        { }

                        // Only "Error" adds text; replies with other severities leave
                        // statusMessage unchanged.
                        if (strStatusSeverity == "Error")
                        {
                            string strStatusMessage = string.Empty;
                            try
                            {
                                // A missing requestID leaves the location empty, giving "The Error
                                // location is " with no label.
                                strStatusMessage = oNodes.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage += "\n ";
                            // With requestID "Row Number : 5" this adds "The Error location is Row
                            // Number : 5", followed on the next line by QuickBooks' status
                            // message.
                            statusMessage += "\nThe Error location is " + strStatusMessage + "\n";
                            statusMessage += oNodes.Attributes["statusMessage"].Value.ToString();
                        }

                    }
                    // The reply is saved whether or not it reported an error.
                    CommonUtilities.GetInstance().SaveResponseFile(resp, sFilePathXMLResp);
                }
            }

            // An empty reply means the send did not complete; ValidMessageofCheck supplies the
            // explanation appended for this check.
            if (resp == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofCheck(this);
                statusMessage += "\n ";
                return false;
            }

            // Success is decided by a plain text search of the raw reply, so a reply with only
            // warnings returns true.
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method to Check and Get RefNo Exists In QuickBooks
        /// </summary>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            // Builds a CheckQueryRq for one reference number and asks only for TxnID, so the reply
            // stays small. It returns the raw reply text, or an empty string when the send fails,
            // the reply is empty, or the reply carries an Error or Warn status. An empty result
            // therefore covers both a failed query and a reply without a clean status.
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement outerElement = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(outerElement);

            XmlElement QBXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            outerElement.AppendChild(QBXMLMsgsRq);
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement CheckQueryRq = outputXMLDoc.CreateElement("CheckQueryRq");
            QBXMLMsgsRq.AppendChild(CheckQueryRq);

            XmlElement RefNumber = outputXMLDoc.CreateElement("RefNumber");
            // InnerText escapes any markup characters in RefNo, so the reference is sent as
            // literal text.
            RefNumber.InnerText = RefNo;
            CheckQueryRq.AppendChild(RefNumber);

            XmlElement IncludeRetElement = outputXMLDoc.CreateElement("IncludeRetElement");
            IncludeRetElement.InnerText = "TxnID";
            CheckQueryRq.AppendChild(IncludeRetElement);

            string resp = string.Empty;
            // As in the export methods, a failure to end the previous session is ignored here,
            // because there may be no open session to close.
            try
            {
                try
                {
                    ( CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // As in the send methods, the fresh ticket replaces the one stored in the shared
                // singleton.
                CommonUtilities.GetInstance().QBSessionTicket =  CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp =  CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest( CommonUtilities.GetInstance().QBSessionTicket, outputXMLDoc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                // Unlike the send methods, a failure here returns at once with an empty string and
                // nothing is added to any status text.
                return string.Empty;
            }

            if (resp == string.Empty)
                return string.Empty;

            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return string.Empty;
            }
            // A Warn reply is also treated as no result, so only a reply with neither an Error nor
            // a Warn severity is returned.
            if (resp.Contains("statusSeverity=\"Warn\""))
            {
                return string.Empty;
            }

            return resp;
        }

        /// <summary>Method to Update Check In QuickBooks.</summary>
        /// <returns>Returns true if check in QuickBooks is updeted successfully, else false.</returns>
        /// <param name = "statusMessage">Gets error message</param>
        /// <param name = "requestText">Gets request text</param>
        /// <param name = "rowcount">Row Number</param>
        /// <param name = "AppName">Application name (That needs to be displyed in Quickbooks after importing)</param>
        /// <param name = "listID">Transaction Id of the Check to be modified</param>
        /// <param name = "editSequence">Edit Sequence Number of the Check to be modified</param>
        public bool UpdateCheckInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {

            // Builds the same temporary serialization as the export but wraps it in CheckModRq and
            // renames the Add line elements to their Mod forms. It then inserts TxnID and
            // EditSequence from the listID and editSequence arguments. The reply is handled as in
            // ExportToQuickBooks, with the same relocation of the temporary path out of Program
            // Files.
            string sFilePath = System.Windows.Forms.Application.StartupPath;
            string strXMLLog;
            strXMLLog = sFilePath + System.IO.Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";

            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strXMLLog = strXMLLog.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strXMLLog = strXMLLog.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            try
            {
                // A serialization failure returns false with the invalid-mapping message before
                // any session is opened.
                ObjectXMLSerializer<CheckEntry>.Save(this, strXMLLog);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }

            XmlDocument outputXMLDocOrg = new XmlDocument();
            // Load is outside any try, so a read failure propagates and the temporary file stays
            // on disk.
            outputXMLDocOrg.Load(strXMLLog);
            string strInnerXML = outputXMLDocOrg.DocumentElement.InnerXml;


            XmlDocument outputXMLDoc = new XmlDocument();
            File.Delete(strXMLLog);

            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement outerElement = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(outerElement);

            XmlElement QBXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            outerElement.AppendChild(QBXMLMsgsRq);
            // stopOnError makes QuickBooks stop at the first failing request in the message set.
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement CheckModRq = outputXMLDoc.CreateElement("CheckModRq");
            QBXMLMsgsRq.AppendChild(CheckModRq);


            XmlElement CheckMod = outputXMLDoc.CreateElement("CheckMod");
            CheckModRq.AppendChild(CheckMod);


            #region Strip Unwanted Tags

            //Remove unwanted tags of "CheckPerItemREM"
            strInnerXML = strInnerXML.Replace("<CheckPerItemREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</CheckPerItemREM>", String.Empty);

            //Remove unwanted tags of "ExpenseLineAddREM"
            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ExpenseLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ItemLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ItemLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ExpenseLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ItemLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ItemLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ExpenseLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ItemLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ItemLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ExpenseLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ItemLineAddREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</ItemLineAddREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM/>", String.Empty);
            strInnerXML = strInnerXML.Replace("<ItemLineAddREM/>", String.Empty);

            strInnerXML = strInnerXML.Replace("<ExpenseLineAddREM />", String.Empty);
            strInnerXML = strInnerXML.Replace("<ItemLineAddREM />", String.Empty);

            strInnerXML = strInnerXML.Replace("<AddressREM>", String.Empty);
            strInnerXML = strInnerXML.Replace("</AddressREM>", String.Empty);

            strInnerXML = strInnerXML.Replace("<AddressREM />", String.Empty);

            // AppliedToTxnAdd and CheckLineAdd tags are renamed to their Mod forms wherever they
            // appear in the serialized text.
            strInnerXML = strInnerXML.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            strInnerXML = strInnerXML.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");

            strInnerXML = strInnerXML.Replace("<CheckLineAdd>", "<CheckLineMod>");
            strInnerXML = strInnerXML.Replace("</CheckLineAdd>", "</CheckLineMod>");

            // The line elements must be renamed before the TxnLineID insertion below, which
            // searches for the already renamed "<ExpenseLineMod>" tag.
            strInnerXML = strInnerXML.Replace("<ItemLineAdd>", "<ItemLineMod>");
            strInnerXML = strInnerXML.Replace("</ItemLineAdd>", "</ItemLineMod>");

            strInnerXML = strInnerXML.Replace("<ExpenseLineAdd>", "<ExpenseLineMod>");
            strInnerXML = strInnerXML.Replace("</ExpenseLineAdd>", "</ExpenseLineMod>");

            // Each item line gets TxnLineID -1 before its ItemRef, and each expense line gets it
            // as its first child, so "<ExpenseLineMod><AccountRef>" becomes
            // "<ExpenseLineMod><TxnLineID>-1</TxnLineID><AccountRef>". In qbXML a TxnLineID of -1
            // asks for the line to be added as new. An item line without an ItemRef gets no
            // TxnLineID.
            strInnerXML = strInnerXML.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            strInnerXML = strInnerXML.Replace("<ExpenseLineMod>", "<ExpenseLineMod><TxnLineID>-1</TxnLineID>");

            // The renames above match only the exact "<ItemLineAdd>" and "<ExpenseLineAdd>" tags,
            // so self-closing line elements keep their Add names and are removed here.
            strInnerXML = strInnerXML.Replace("<ItemLineAdd />", String.Empty);
            strInnerXML = strInnerXML.Replace("<ExpenseLineAdd />", String.Empty);

            #endregion

            // Parsing happens here; malformed text after the replacements throws out of the
            // method.
            CheckMod.InnerXml = strInnerXML;

            string strRefNumber = "";
            // As in the add request, the first Phone, Fax and Email children are removed from
            // CheckMod, and CheckMod is the only node these loops visit.
            foreach (XmlNode xNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod"))
            {
                if (xNode.SelectSingleNode("Phone") != null)
                {
                    XmlNode PhoneNode = outputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod/Phone");
                    CheckMod.RemoveChild(PhoneNode);
                }
            }

            foreach (XmlNode xNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod"))
            {
                if (xNode.SelectSingleNode("Fax") != null)
                {

                    XmlNode FaxNode = outputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod/Fax");
                    CheckMod.RemoveChild(FaxNode);

                }
            }

            foreach (XmlNode xNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod"))
            {
                if (xNode.SelectSingleNode("Email") != null)
                {
                    XmlNode EmailNode = outputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod/Email");
                    CheckMod.RemoveChild(EmailNode);
                }
            }

            // RefNumber is read only for the requestID label; if it is missing, the row-number
            // label is used.
            foreach (XmlNode node in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    strRefNumber = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }

            if (strRefNumber != string.Empty)
            {
                // Row 5 with RefNumber "1001" gives "RefNumber :1001 RowNumber (By CheckRefNumber)
                // : 5", which differs from the add label only in the bracketed text.
                CheckModRq.SetAttribute("requestID", "RefNumber :" + strRefNumber + " RowNumber (By CheckRefNumber) : " + rowcount.ToString());
            }
            else
            {
                CheckModRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }

            // This runs after the renames, so it searches ExpenseLineMod and ItemLineMod rather
            // than the Add names; otherwise it applies the same CustomerRef rule as the export.
            if (CommonUtilities.GetInstance().IsStatementFeature())
            {
                foreach (XmlNode xNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod/ExpenseLineMod"))
                {
                    if (xNode.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode InvStatus = xNode.SelectSingleNode("BillableStatus");
                        if (InvStatus != null)
                            xNode.RemoveChild(InvStatus);
                    }
                }

                foreach (XmlNode xNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod/ItemLineMod"))
                {
                    if (xNode.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode InvStatus = xNode.SelectSingleNode("BillableStatus");
                        if (InvStatus != null)
                            xNode.RemoveChild(InvStatus);
                    }
                }
            }

            // requestText is captured before TxnID and EditSequence are inserted, so the text
            // handed back lacks those two elements, while the request actually sent includes them.
            requestText = outputXMLDoc.OuterXml;

            // TxnID goes in front of the current first child and EditSequence right after it, so
            // the pair leads CheckMod. If CheckMod has no children, firstNode is null and
            // InsertBefore appends TxnID at the end.
            XmlNode firstNode = outputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod").FirstChild;

            XmlElement ListIDNode = outputXMLDoc.CreateElement("TxnID");
            // InsertBefore returns the inserted element, so InnerText is set on the new TxnID node
            // to the listID argument.
            outputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod").InsertBefore(ListIDNode, firstNode).InnerText = listID;

            XmlElement EditSequenceNode = outputXMLDoc.CreateElement("EditSequence");
            outputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CheckModRq/CheckMod").InsertAfter(EditSequenceNode, ListIDNode).InnerText = editSequence;

            String resp = string.Empty;
            string sFilePathXMLResp = string.Empty;
            try
            {
                // Session handling and reply parsing from here on match ExportToQuickBooks, except
                // that errors are read from CheckModRs nodes.
                sFilePathXMLResp = CommonUtilities.GetInstance().SaveRequestFile(outputXMLDoc);
               

                try
                {
                    ( CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }

                CommonUtilities.GetInstance().QBSessionTicket =  CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp =  CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest( CommonUtilities.GetInstance().QBSessionTicket, outputXMLDoc.OuterXml);
            }
            catch (Exception ex)
            {
                // The logged failure leaves resp empty, which leads to the ValidMessageofCheck
                // text and a false result below.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {
                // A reply that fails to parse throws from the finally block; otherwise each
                // CheckModRs with Error severity adds its location and message.
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLResp = new XmlDocument();
                    outputXMLResp.LoadXml(resp);

                    foreach (XmlNode oNodes in outputXMLResp.SelectNodes("/QBXML/QBXMLMsgsRs/CheckModRs"))
                    {
                        string strStatusSeverity = string.Empty;

                        try
                        {
                            strStatusSeverity = oNodes.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        { }

                        if (strStatusSeverity == "Error")
                        {
                            string strStatusMessage = string.Empty;
                            try
                            {
                                strStatusMessage = oNodes.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + strStatusMessage + "\n";
                            statusMessage += oNodes.Attributes["statusMessage"].Value.ToString();
                        }

                    }
                    CommonUtilities.GetInstance().SaveResponseFile(resp, sFilePathXMLResp);
                }
            }

            // An empty reply yields the ValidMessageofCheck text and false, the same outcome as in
            // the export.
            if (resp == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofCheck(this);
                statusMessage += "\n ";
                return false;
            }

            // Only an Error severity in the raw text fails the update; warnings still return true.
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }

            return true;
        }

        #endregion
    }
    #region "Colllection Classes"
    /// <summary>
    /// A Collection of Check Entry Class.
    /// </summary>
    public class CheckEntryCollection : Collection<CheckEntry>
    {
        #region Public Methods
        /// <summary>
        ///  Function to find Check Entry based on Date
        /// </summary>
        /// <param name="date">date of check entry</param>
        /// <returns>Returns an object of check entry if found, otherwise returns null</returns>
        public CheckEntry FindCheckEntry(DateTime date)
        {
            // Returns the first entry whose CheckDate falls on the same calendar day, ignoring
            // time of day; returns null when none match or the collection is empty.
            foreach (CheckEntry checkEntry in this)
            {
                if (checkEntry.CheckDate.Date == date.Date)
                {
                    return checkEntry;
                }
            }
            return null;
        }

        /// <summary>
        ///  Function to find Check Entry based on RefNumber
        /// </summary>
        /// <param name="refNumber">Ref number of check entry</param>
        /// <returns>Returns an object of check entry if found, otherwise returns null</returns>
        public CheckEntry FindCheckEntry(string refNumber)
        {
            foreach (CheckEntry checkEntry in this)
            {
                // Uses string ==, an ordinal, case-sensitive comparison; a null refNumber matches
                // the first entry whose RefNumber is null.
                if (checkEntry.RefNumber == refNumber)
                {
                    return checkEntry;
                }
            }
            return null;
        }

        /// <summary>
        ///  Function to find Check Entry based on Check Date and RefNumber.
        /// </summary>
        /// <param name="date">date of check entry</param>
        /// <param name="refNumber">Ref number of check entry</param>
        /// <returns>Returns an object of check entry if found, otherwise returns null</returns>
        public CheckEntry FindCheckEntry(DateTime date, string refNumber)
        {
            // Both conditions must hold on the same entry; an entry with the right reference but a
            // different day is passed over and the search continues.
            foreach (CheckEntry checkEntry in this)
            {
                if (checkEntry.RefNumber == refNumber)
                {
                    if (checkEntry.CheckDate.Date == date.Date)
                    {
                        return checkEntry;
                    }
                }
            }
            return null;
        }
        #endregion
    }
    #endregion


    /// <summary>
    /// Expense Line Add in Check in QuickBooks
    /// </summary>
    [XmlRootAttribute("ExpenseLineAdd", Namespace = "", IsNullable = false)]
    public class ExpenseLineAdd
    {

        #region Private Members

        /// <summary>
        /// Each instance becomes one ExpenseLineAdd element in a CheckAdd request; in a CheckMod
        /// request it is renamed ExpenseLineMod and gets a leading TxnLineID of -1.
        /// </summary>
        private AccountRef m_AccountRef;
        private string m_Amount; //Amount of the line.
        private string m_Memo;
        private CustomerRef m_CustomerRef;
        private ClassRef m_ClassRef;
        private SalesTaxCodeRef m_SalesTaxCodeRef;
        /// <summary>
        /// Dropped from the request when the statement feature is on and this line has no
        /// CustomerRef.
        /// </summary>
        private string m_BillableStatus;
        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor of Expense Line Entry Class
        /// </summary>
        public ExpenseLineAdd()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Get or Set the Account Reference to Post to.
        /// </summary>
        [XmlElement("AccountRef")]
        public AccountRef AccountRef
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

        /// <summary>
        /// Get or Set the Amount of the Expense Line.
        /// </summary>
        [XmlElement("Amount")]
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


        /// <summary>
        /// Get or Set the Memo of the Expense Line.
        /// </summary>
        [XmlElement("Memo")]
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
        /// Get or Set the Customer Ref of the Expense Line.
        /// </summary>
        [XmlElement("CustomerRef")]
        public CustomerRef CustomerRef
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

        /// <summary>
        /// Get or Set the class Ref of the Expense Line.
        /// </summary>
        [XmlElement("ClassRef")]
        public ClassRef ClassRef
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

        /// <summary>
        /// Get or Set the Sales Tax Code Ref of the Expense Line.
        /// </summary>
        [XmlElement("SalesTaxCodeRef")]
        public SalesTaxCodeRef SalesTaxCodeRef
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
        /// Get or Set the Billable Status of the Expense Line.
        /// </summary>
        [XmlElement("BillableStatus")]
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

        #endregion
    }


    /// <summary>
    /// Item Line Add in Check in QuickBooks
    /// </summary>
    [XmlRootAttribute("ItemLineAdd", Namespace = "", IsNullable = false)]
    public class ItemLineAdd
    {

        #region Private Members

        /// <summary>
        /// Each instance becomes one ItemLineAdd element, or ItemLineMod in an update, where
        /// TxnLineID -1 is inserted before this ItemRef; a line without an ItemRef gets no
        /// TxnLineID.
        /// </summary>
        private ItemRef m_ItemRef;
        /// <summary>
        /// Serialized under the element name Desc through its property.
        /// </summary>
        private string m_Description;
        private string m_Quantity;
        private string m_UnitOfMeasure;
        private string m_Cost;
        /// <summary>
        /// Quantity, Cost and Amount are strings, so they are written to the request exactly as
        /// set, with no numeric check here.
        /// </summary>
        private string m_Amount;
        private CustomerRef m_CustomerRef;
        private ClassRef m_ClassRef;
        private SalesTaxCodeRef m_SalesTaxCodeRef;
        /// <summary>
        /// Removed from the request when the statement feature is on and the line has no
        /// CustomerRef.
        /// </summary>
        private string m_BillableStatus;

        /// <summary>
        /// Serialized as OverrideItemAccountRef through its property, whose name differs from this
        /// field's name.
        /// </summary>
        private OverrideItemAccountRef m_OverrideItemAccount;
        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor of Item Line Entry Class
        /// </summary>
        public ItemLineAdd()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Get or Set the Item Ref of the Item Line.
        /// </summary>
        [XmlElement("ItemRef")]
        public ItemRef ItemRef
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
        /// Get or Set the Description of the Item Line.
        /// </summary>
        [XmlElement("Desc")]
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

        /// <summary>
        /// Get or Set the Quantity of the Item Line.
        /// </summary>
        [XmlElement("Quantity")]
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

        /// <summary>
        /// Get or Set the Unit of Measure of the Item Line.
        /// </summary>
        [XmlElement("UnitOfMeasure")]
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

        /// <summary>
        /// Get or Set the Cost of the Item Line.
        /// </summary>
        [XmlElement("Cost")]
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


        /// <summary>
        /// Get or Set the Amount of the Item Line.
        /// </summary>
        [XmlElement("Amount")]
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

        /// <summary>
        /// Get or Set the Customer Ref of the Item Line.
        /// </summary>
        [XmlElement("CustomerRef")]
        public CustomerRef CustomerRef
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

        /// <summary>
        /// Get or Set the Class Ref of the Item Line.
        /// </summary>
        [XmlElement("ClassRef")]
        public ClassRef ClassRef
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

        /// <summary>
        /// Get or Set the Sales Tax Code Ref of the Item Line.
        /// </summary>
        [XmlElement("SalesTaxCodeRef")]
        public SalesTaxCodeRef SalesTaxCodeRef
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
        /// Get or Set the Billable Status of the Item Line.
        /// </summary>
        [XmlElement("BillableStatus")]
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
        /// Get or Set the Override Item Account Ref  of the Item Line.
        /// </summary>
        [XmlElement("OverrideItemAccountRef")]
        public OverrideItemAccountRef OverrideItemAccountRef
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
        #endregion
    }
}

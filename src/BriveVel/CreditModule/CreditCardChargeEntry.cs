/*
 * Builds QuickBooks credit card charge transactions and sends them through the shared request
 * processor held by CommonUtilities. The class holds the header fields and the expense and item
 * line collections. It is XML-serialized to a temporary file, and the root's inner XML becomes the
 * body of a qbXML request. ExportToQuickBooks sends that body as an add request.
 * UpdateCreditCardChargeInQuickBooks rewrites the same body into modify form and puts TxnID and
 * EditSequence in front of it. CheckAndGetRefNoExistsInQuickBooks queries by reference number.
 * Each of the three ends the current session, ignoring failure, and stores a newly begun ticket in
 * the shared CommonUtilities instance before processing.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using Interop.QBXMLRP2;
namespace BriveVel.CreditModule
{
    /// <summary>
    /// Only the children of this root reach QuickBooks, because the send methods keep
    /// DocumentElement.InnerXml and drop the CreditCardChargeEntry tag itself. The serializer
    /// writes the properties in the order it reflects them, and that order becomes the child
    /// element order of the request body.
    /// </summary>
    [XmlRootAttribute("CreditCardChargeEntry", Namespace = "", IsNullable = false)]
    public class CreditCardChargeEntry
    {
        QuickBookEntities.AccountRef m_AccountRef;
        PayeeEntityRef m_PayeeEntityRef;
        /// <summary>
        /// Held as raw text. The TxnDate getter decides whether it is written at all, and if it is,
        /// the text goes out exactly as it was set, not reformatted.
        /// </summary>
        string m_TxnDate;
        string m_RefNumber;
        string m_Memo;
        string m_IsTaxIncluded;
        QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        string m_ExchangeRate;
        /// <summary>
        /// Never serialized. It exists for the date-based lookups in
        /// CreditCardChargeEntryCollection.
        /// </summary>
        DateTime m_CreditCardChargeDate;

        public QuickBookEntities.AccountRef AccountRef
        {
            get { return m_AccountRef; }

            set { m_AccountRef = value; }
        }
        public PayeeEntityRef PayeeEntityRef
        {
            get { return m_PayeeEntityRef; }

            set { m_PayeeEntityRef = value; }
        }
        /// <summary>
        /// Returns null when the stored text does not parse as a date, for example "abc", which
        /// throws and is caught. It also returns null when the text parses to DateTime.MinValue,
        /// and Convert.ToDateTime(null) gives MinValue, so an unset date counts too. XmlSerializer
        /// writes no element for a null string, so in those cases TxnDate is left out of the
        /// request. Otherwise the original text is returned unchanged.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
                    {
                        return null;
                    }
                    else
                    {
                        return Convert.ToString(m_TxnDate);
                    }
                }
                catch
                {
                    return null;
                }
            }

            set { m_TxnDate = value; }
        }

        /// <summary>
        /// XmlIgnore keeps this value out of the request entirely. Every path returns the stored
        /// DateTime as it was set, and FindCreditCardChargeEntry compares its Date part.
        /// </summary>
        [XmlIgnore]
        public DateTime CreditCardChargeDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_CreditCardChargeDate) <= DateTime.MinValue)
                    {
                        return m_CreditCardChargeDate;
                    }
                    else
                    {
                        return m_CreditCardChargeDate;
                    }
                }
                catch
                {
                    return m_CreditCardChargeDate;
                }
            }

            set { m_CreditCardChargeDate = value; }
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
        /// Starts as an empty collection, so callers can add lines without a null check. An empty
        /// collection still serializes as an empty ExpenseLineAddREM element, which both send
        /// methods strip.
        /// </summary>
        Collection<ExpenseLineAdd> m_ExpenseLineAdd = new Collection<ExpenseLineAdd>();
        /// <summary>
        /// The REM wrapper name marks the array container so that plain string replacement can
        /// delete it. The ExpenseLineAdd elements inside are then left as direct children of the
        /// transaction element.
        /// </summary>
        [XmlArray("ExpenseLineAddREM")]
        public Collection<ExpenseLineAdd> ExpenseLineAdd
        {
            get { return m_ExpenseLineAdd; }
            set { m_ExpenseLineAdd = value; }
        }
        Collection<ItemLineAdd> m_ItemLineAdd = new Collection<ItemLineAdd>();
        /// <summary>
        /// Same wrapper scheme as the expense lines. Stripping ItemLineAddREM leaves each
        /// ItemLineAdd directly under the transaction element.
        /// </summary>
        [XmlArray("ItemLineAddREM")]
        public Collection<ItemLineAdd> ItemLineAdd
        {
            get { return m_ItemLineAdd; }
            set { m_ItemLineAdd = value; }
        }

        /// <summary>
        /// Serializes this entry, wraps it in CreditCardChargeAddRq and sends it. It returns true
        /// only when the response text is non-empty and contains no statusSeverity="Error".
        /// rowcount only labels the requestID, and AppName names the session. requestText receives
        /// the request as sent. statusMessage gets the error text from the response, or the
        /// validation message when no response text came back.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            string fileUrl = Application.StartupPath;
            string fullName = Path.DirectorySeparatorChar.ToString();
            // The temporary file is named by the current tick count and placed beside the
            // executable, i.e. startup path + separator + ticks + ".xml".
            string fileReqName = fileUrl + fullName + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // If the startup path contains "Program Files", that text is swapped for a shared
                // documents folder chosen by OSName. A path without that text is left unchanged,
                // and any exception while reading OSName keeps the original path.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fileReqName = fileReqName.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    fileReqName = fileReqName.Replace("Program Files", "Users\\Public\\Documents"); // Vista and windows 7
                }
            }
            catch { }
            try
            {
                // If serialization throws, the export stops here with the mapping message. The
                // file may be missing or partial, and nothing is sent.
                ObjectXMLSerializer<CreditCardChargeEntry>.Save(this, fileReqName);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument toDoc = new XmlDocument();
            // Reloading the file turns the serialized object into text. Only the root's InnerXml
            // is kept, and the file is deleted once it has been read.
            toDoc.Load(fileReqName);

            string qbItemGroupLineValues = toDoc.DocumentElement.InnerXml;
            toDoc = new XmlDocument();
            File.Delete(fileReqName);

            XmlDocument doc = new XmlDocument();
            // Envelope: an XML declaration, then the qbxml processing instruction carrying the
            // version from CommonUtilities, then QBXML/QBXMLMsgsRq with onError set to
            // stopOnError.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement inner = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            XmlElement itemServiceAddRq = doc.CreateElement("CreditCardChargeAddRq");
            inner.AppendChild(itemServiceAddRq);
            XmlElement itemServiceAdd = doc.CreateElement("CreditCardChargeAdd");
            itemServiceAddRq.AppendChild(itemServiceAdd);
            // Removes the REM wrappers in their open, close and self-closing forms, and drops
            // empty ExpenseLineAdd and ItemLineAdd elements. What remains is a flat list of header
            // fields and line elements for CreditCardChargeAdd.
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM/>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM/>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM />", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM />", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAdd />", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAdd />", string.Empty);
            // Assigning InnerXml parses the text into child nodes. A parse exception here is not
            // caught by this method and goes to the caller.
            itemServiceAdd.InnerXml = qbItemGroupLineValues;
            string refNumber = string.Empty;
            // RefNumber, when present, is used only to build the requestID label below.
            foreach (XmlNode importNodes in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardChargeAddRq/CreditCardChargeAdd"))
            {
                if (importNodes.SelectSingleNode("RefNumber") != null)
                {
                    refNumber = importNodes.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // With the statement feature on, BillableStatus is removed from any expense or item
            // line that lacks a CustomerRef, so that field only goes out on lines tied to a
            // customer. Lines that do have a CustomerRef keep it.
            if (CommonUtilities.GetInstance().IsStatementFeature())
            {
                foreach (XmlNode expensenode in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardChargeAddRq/CreditCardChargeAdd/ExpenseLineAdd"))
                {
                    if (expensenode.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode BillableStatus = expensenode.SelectSingleNode("BillableStatus");
                        if (BillableStatus != null)
                            expensenode.RemoveChild(BillableStatus);
                    }
                }
                foreach (XmlNode itemnode in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardChargeAddRq/CreditCardChargeAdd/ItemLineAdd"))
                {
                    if (itemnode.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode BillableStatus = itemnode.SelectSingleNode("BillableStatus");
                        if (BillableStatus != null)
                            itemnode.RemoveChild(BillableStatus);
                    }
                }
            }
            {
                // The requestID comes back on the response and is quoted in error messages. For
                // example, RefNumber "A12" and rowcount 5 give "RefNumber :A12 RowNumber (By
                // Refnumber) : 5". With no RefNumber the label is just "Row Number : 5".
                if (refNumber != string.Empty)
                {
                    itemServiceAddRq.SetAttribute("requestID", "RefNumber :" + refNumber + " RowNumber (By Refnumber) : " + rowcount.ToString());
                }
                else
                {
                    itemServiceAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
                }
            }
            // requestText is filled from the final request document so the caller can show or log
            // exactly what was sent.
            requestText = doc.OuterXml;
            string CheckResPath = string.Empty;
            string CheckResponse = string.Empty;
            try
            {
                // save request file
                CheckResPath = CommonUtilities.GetInstance().SaveRequestFile(doc);
                // Before this, the path returned by SaveRequestFile is stored so SaveResponseFile
                // can be called with it later.
                try
                {
                    // Ending the previous session first, and ignoring any failure, means every
                    // request runs in a new session. That session's ticket replaces the shared
                    // QBSessionTicket that the other methods also use.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);

                }
                catch { }
                // qbFileOpenDoNotCare lets the session attach in whatever mode the company file is
                // currently open.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                CheckResponse = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                // Exceptions from saving, session handling or processing are only logged.
                // CheckResponse then stays empty, and the empty-response branch below turns that
                // into a false return.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {

                // This runs after success or an exception. For each CreditCardChargeAddRs with
                // severity Error, the requestID label and QuickBooks' status message are appended
                // to statusMessage. Other severities add no text, but the response is still saved.
                if (CheckResponse != string.Empty)
                {

                    XmlDocument erroDoc = new XmlDocument();
                    erroDoc.LoadXml(CheckResponse);
                    XmlNodeList errorNodes = erroDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CreditCardChargeAddRs");
                    foreach (XmlNode errorNode in errorNodes)
                    {
                        string statusSeverity = errorNode.Attributes["statusSeverity"].Value.ToString();

                        if (statusSeverity == "Error")
                        {
                            string requestId = string.Empty;
                            try
                            {
                                requestId = errorNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + requestId + "\n";
                            statusMessage += errorNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // save response file
                    CommonUtilities.GetInstance().SaveResponseFile(CheckResponse, CheckResPath);
                }


            }

            // No response text at all, so the validation message for this entry is reported in
            // place of a QuickBooks error.
            if (CheckResponse == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofCreditCardCharge(this);
                statusMessage += "\n ";
                return false;
            }
            else if (CheckResponse.Contains("statusSeverity=\"Error\""))
            {
                // Any Error severity anywhere in the response text fails the export, even though
                // the message was already added above.
                return false;
            }
            return true;
        }
        /// <summary>
        ///  Check and Get CreditCardCharge Reference Number Exists InQuickBooks or not
        /// </summary>
        /// <param name="RefNo"></param>
        /// <param name="AppName"></param>
        /// <returns></returns>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            // Builds a CreditCardChargeQueryRq filtered by RefNumber, asking only for the TxnID of
            // each match.
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement inner = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            XmlElement query = doc.CreateElement("CreditCardChargeQueryRq");
            inner.AppendChild(query);
            XmlElement refnumber = doc.CreateElement("RefNumber");
            refnumber.InnerText = RefNo;
            query.AppendChild(refnumber);
            XmlElement includeret = doc.CreateElement("IncludeRetElement");
            // old qbxml version doesn't get advanced qbxml data so retucing the tag while query
            includeret.InnerText = "TxnID";
            query.AppendChild(includeret);
            string resp = string.Empty;
            try
            {
                try
                {
                    // Ends the previous session and begins a new one, the same way the send
                    // methods do, storing the ticket in the shared QBSessionTicket.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                resp = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                // An exception, an empty response, or a response containing Error or Warn severity
                // all produce an empty string. So an empty result covers both a failed query and
                // one that QuickBooks flags with a warning.
                return string.Empty;
            }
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
            // The whole response XML is returned. Callers must read TxnID out of it themselves.
            return resp;
        }
        /// <summary>
        /// Follows the same flow as ExportToQuickBooks but builds CreditCardChargeModRq. Line tags
        /// are renamed to their Mod forms, each line is given a TxnLineID of -1, and listID and
        /// editSequence become TxnID and EditSequence at the front of the body. It returns true
        /// under the same rule: a non-empty response with no Error severity.
        /// </summary>
        public bool UpdateCreditCardChargeInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            string fileUrl = Application.StartupPath;
            string fullName = Path.DirectorySeparatorChar.ToString();
            string fileReqName = fileUrl + fullName + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fileReqName = fileReqName.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    fileReqName = fileReqName.Replace("Program Files", "Users\\Public\\Documents"); // Vista and windows 7
                }
            }
            catch { }
            try
            {
                ObjectXMLSerializer<CreditCardChargeEntry>.Save(this, fileReqName);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument toDoc = new XmlDocument();
            toDoc.Load(fileReqName);

            string qbItemGroupLineValues = toDoc.DocumentElement.InnerXml;
            toDoc = new XmlDocument();
            File.Delete(fileReqName);

            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement inner = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            XmlElement itemServiceAddRq = doc.CreateElement("CreditCardChargeModRq");
            inner.AppendChild(itemServiceAddRq);
            XmlElement itemServiceAdd = doc.CreateElement("CreditCardChargeMod");
            itemServiceAddRq.AppendChild(itemServiceAdd);
            // Removes a CreditCardChargePerItemREM wrapper if that text is present. Otherwise this
            // step changes nothing.
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<CreditCardChargePerItemREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</CreditCardChargePerItemREM>", string.Empty);
            // Setting the Xml values

            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ExpenseLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ItemLineAddREM>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM/>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM/>", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAddREM />", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAddREM />", string.Empty);
            // Renames Add element tags to Mod tags. The AppliedToTxn and CreditCardChargeLine
            // renames only take effect when such tags appear in the text.
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAdd>", "<ItemLineMod>");
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ItemLineAdd>", "</ItemLineMod>");
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<CreditCardChargeLineAdd>", "<CreditCardChargeLineMod>");
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</CreditCardChargeLineAdd>", "</CreditCardChargeLineMod>");
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAdd>", "<ExpenseLineMod>");
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("</ExpenseLineAdd>", "</ExpenseLineMod>");
            // Puts a TxnLineID of -1 before every ItemRef tag and at the start of every
            // ExpenseLineMod. The expense replacement has to come after the rename above because
            // it matches the Mod tag. For example, <ExpenseLineMod><AccountRef> becomes
            // <ExpenseLineMod><TxnLineID>-1</TxnLineID><AccountRef>.
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineMod>", "<ExpenseLineMod><TxnLineID>-1</TxnLineID>");
            // Self-closing empty line elements did not match the open-tag renames above, so they
            // still carry Add names and are deleted here.
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ItemLineAdd />", string.Empty);
            qbItemGroupLineValues = qbItemGroupLineValues.Replace("<ExpenseLineAdd />", string.Empty);

            itemServiceAdd.InnerXml = qbItemGroupLineValues;
            string refNumber = string.Empty;
            foreach (XmlNode importNodes in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardChargeModRq/CreditCardChargeMod"))
            {
                if (importNodes.SelectSingleNode("RefNumber") != null)
                {
                    refNumber = importNodes.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            {
                // The requestID label reads "By CreditCardChargeRefNumber" here, which separates
                // update errors from add errors in statusMessage.
                if (refNumber != string.Empty)
                {
                    itemServiceAddRq.SetAttribute("requestID", "RefNumber :" + refNumber + " RowNumber (By CreditCardChargeRefNumber) : " + rowcount.ToString());
                }
                else
                {
                    itemServiceAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
                }
            }
            // Same BillableStatus rule as the add path, applied to the renamed ExpenseLineMod and
            // ItemLineMod elements.
            if (CommonUtilities.GetInstance().IsStatementFeature())
            {
                foreach (XmlNode expensenode in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardChargeModRq/CreditCardChargeMod/ExpenseLineMod"))
                {
                    if (expensenode.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode BillableStatus = expensenode.SelectSingleNode("BillableStatus");
                        if (BillableStatus != null)
                            expensenode.RemoveChild(BillableStatus);
                    }
                }
                foreach (XmlNode itemnode in doc.SelectNodes("/QBXML/QBXMLMsgsRq/CreditCardChargeModRq/CreditCardChargeMod/ItemLineMod"))
                {
                    if (itemnode.SelectSingleNode("CustomerRef") == null)
                    {
                        XmlNode BillableStatus = itemnode.SelectSingleNode("BillableStatus");
                        if (BillableStatus != null)
                            itemnode.RemoveChild(BillableStatus);
                    }
                }
            }
            requestText = doc.OuterXml;
            //UPDATE SECTION
            XmlNode NodeToInsertAfter = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditCardChargeModRq/CreditCardChargeMod").FirstChild;
            XmlElement ownerIDOrListID = doc.CreateElement("TxnID");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditCardChargeModRq/CreditCardChargeMod").InsertBefore(ownerIDOrListID, NodeToInsertAfter).InnerText = listID;
            XmlElement editSequenceText = doc.CreateElement("EditSequence");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CreditCardChargeModRq/CreditCardChargeMod").InsertAfter(editSequenceText, ownerIDOrListID).InnerText = editSequence;
            //UPDATE SECTION END
            string CheckResPath = string.Empty;
            string CheckResponse = string.Empty;
            try
            {
                // save request file
                CheckResPath = CommonUtilities.GetInstance().SaveRequestFile(doc);
                // Ends the previous session and begins a new one before processing, replacing the
                // shared ticket.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);

                }
                catch { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                CheckResponse = ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                // Logged only. An empty CheckResponse then leads to the validation-message branch
                // and a false return.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {

                if (CheckResponse != string.Empty)
                {

                    XmlDocument erroDoc = new XmlDocument();
                    erroDoc.LoadXml(CheckResponse);
                    XmlNodeList errorNodes = erroDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CreditCardChargeModRs");
                    foreach (XmlNode errorNode in errorNodes)
                    {
                        string statusSeverity = string.Empty;
                        try
                        {
                            // A response node without statusSeverity leaves the value empty, and
                            // that node adds nothing to statusMessage.
                            statusSeverity = errorNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch { }
                        if (statusSeverity == "Error")
                        {
                            string requestId = string.Empty;
                            try
                            {
                                requestId = errorNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + requestId + "\n";
                            statusMessage += errorNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // save response file
                    CommonUtilities.GetInstance().SaveResponseFile(CheckResponse, CheckResPath);
                }


            }
            // No response text, so the entry's validation message is reported and the update
            // counts as failed.
            if (CheckResponse == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofCreditCardCharge(this);
                statusMessage += "\n ";
                return false;
            }
            else if (CheckResponse.Contains("statusSeverity=\"Error\""))
            {
                // Any Error severity in the response text means the update failed.
                return false;
            }
            return true;
        }
    }
}

/*
 * Builds qbXML receive-payment requests from this object and sends them to QuickBooks through the
 * QBXMLRP2 request processor, either as an add request, a modify request, or a query by reference
 * number. The add and modify paths use the same pipeline: the object is XML-serialized to a
 * temporary file, reloaded, stripped of its root and wrapper elements, placed inside a freshly
 * built QBXML envelope, logged through the shared utility, and sent. Each send ends whatever
 * session the CommonUtilities singleton holds and begins a new one, storing the ticket back on
 * that singleton. Error text from the response is appended to the caller's status message. A
 * collection type finds entries by date, reference number, or both.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using QuickBookEntities;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Interop.QBXMLRP2;

namespace BriveVel
{
    /// <summary>
    /// The root element name only exists in the temporary file; the send methods keep just its
    /// inner XML. The serializer writes public properties in declaration order, so reordering
    /// properties here reorders the elements of the request.
    /// </summary>
    [XmlRoot("ReceivePaymentQBEntry", Namespace = "", IsNullable = false)]
    public class ReceivePaymentQBEntry
    {
        #region PrivateDataMember
        private CustomerRef m_CustomerRef;
        private ARAccountRef m_ARAccountRef;
        private string m_TxnDate;
        private string m_RefNumber;
        private string m_TotalAmount;
        private string m_ExchangeRate;
        private PaymentMethodRef m_PaymentMethodRef;
        private string m_Memo;
        private DepositToAccountRef m_DepositToAccountRef;
        private string m_IsAutoApply;
        /// <summary>
        /// Starts as an empty collection, so an entry with no applied transactions serializes to an
        /// empty AppliedToTxnAddREM element, which the send methods then delete.
        /// </summary>
        private Collection<AppliedToTxnAdd> m_AppliedToTxnAdd = new Collection<AppliedToTxnAdd>();
        private string m_IncludeRetElement;
        /// <summary>
        /// Not sent to QuickBooks; read only by the date lookups of the collection type.
        /// </summary>
        private DateTime m_ReceivePaymentDate;
        private string m_ApplyToInvoiceRef;
        private string m_LinkToTxnID;
        #endregion

        #region Public Properties
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to handle this type.
        /// </summary>
        public ReceivePaymentQBEntry()
        {

        }

        /// <summary>
        /// Ignored by the serializer, so it never reaches the request XML.
        /// </summary>
        [XmlIgnore]
        public string ApplyToInvoiceRef
        {
           get { return m_ApplyToInvoiceRef; }
           set { m_ApplyToInvoiceRef = value; }
        }

        public CustomerRef CustomerRef
        {
            get { return m_CustomerRef; }
            set { m_CustomerRef = value; }
        }

        public ARAccountRef ARAccountRef
        {
            get { return m_ARAccountRef; }
            set { m_ARAccountRef = value; }
        }

        /// <summary>
        /// The getter returns null when the stored text can't be converted to a date or converts to
        /// DateTime.MinValue, and the serializer then leaves out the TxnDate element. For example,
        /// a stored null converts to MinValue and "not a date" throws, so neither one is sent. Any
        /// other value is returned exactly as stored, not reformatted.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {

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

        public string TotalAmount
        {
            get { return m_TotalAmount; }
            set { m_TotalAmount = value; }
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

        public PaymentMethodRef PaymentMethodRef
        {
            get { return m_PaymentMethodRef; }
            set { m_PaymentMethodRef = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public DepositToAccountRef DepositToAccountRef
        {
            get { return m_DepositToAccountRef; }
            set { m_DepositToAccountRef = value; }
        }

        [XmlElement(DataType = "string")]
        public string IsAutoApply
        {
            get { return m_IsAutoApply; }
            set { m_IsAutoApply = value; }
        }

        /// <summary>
        /// The items are wrapped in an AppliedToTxnAddREM element, which the send methods remove so
        /// each AppliedToTxnAdd sits directly in the request body.
        /// </summary>
        [XmlArray("AppliedToTxnAddREM")]
        public Collection<AppliedToTxnAdd> AppliedToTxnAdd
        {
            get { return m_AppliedToTxnAdd; }
            set { m_AppliedToTxnAdd = value; }
        }

        /// <summary>
        /// Ignored by the serializer, so it is never sent.
        /// </summary>
        [XmlIgnore]
        public string IncludeRetElement
        {
            get { return m_IncludeRetElement; }
            set { m_IncludeRetElement = value; }
        }

        /// <summary>
        /// Ignored by the serializer, so it is never sent.
        /// </summary>
        [XmlIgnore]
        public DateTime ReceivePaymentDate
        {
            get { return m_ReceivePaymentDate; }
            set { m_ReceivePaymentDate = value; }
        }
        #endregion

        #region AddMethodForReceiverPayment
        
        /// <summary>
        /// Sends this entry as a ReceivePaymentAddRq. It returns true only when a non-empty
        /// response came back without the text statusSeverity="Error". On the way it appends
        /// failure details to statusMessage and sets requestText to the request sent. rowcount
        /// appears only in the requestID label, and AppName names the session.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            string applicationPath = Application.StartupPath;
            DateTime dt = DateTime.Now;
            // The temporary file is named after the current tick count, for example "<startup
            // folder>\638000000000000000.xml", so two calls at different ticks get different
            // files.
            string documentPath = applicationPath + Path.DirectorySeparatorChar + dt.Ticks.ToString() + ".xml";

            try
            {
                // When the startup path contains "Program Files", the file is moved to the public
                // documents folder, or to the All Users documents folder when OSName contains
                // "XP". If reading OSName throws, the empty catch keeps the original path.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    documentPath = documentPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }

                else
                {
                    documentPath = documentPath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            try
            {
                // If serialization fails, the method returns false with a fixed message, and
                // nothing is sent.
                ObjectXMLSerializer<ReceivePaymentQBEntry>.Save(this, documentPath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }


            XmlDocument doc = new XmlDocument();
            doc.Load(documentPath);
            // Keeps only the children of the serialized root, which become the body of
            // ReceivePaymentAdd. The temporary file is deleted once read.
            string stringXML = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(documentPath);

            //create header
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // The qbXML version in the processing instruction comes from the shared
            // SuportedVersion setting.
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbxml = doc.CreateElement("QBXML");
            doc.AppendChild(qbxml);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbxml.AppendChild(qbXMLMsgsRq);
            // stopOnError tells QuickBooks to stop at the first failing request in the message
            // set.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement receivePaymentAddRq = doc.CreateElement("ReceivePaymentAddRq");
            qbXMLMsgsRq.AppendChild(receivePaymentAddRq);
            XmlElement receivePaymentAdd = doc.CreateElement("ReceivePaymentAdd");
            receivePaymentAddRq.AppendChild(receivePaymentAdd);
            // Each wrapper is removed in both its empty self-closing form and its open/close form,
            // so its children move up a level. For example,
            // "<AppliedToTxnAddREM><AppliedToTxnAdd>…</AppliedToTxnAdd></AppliedToTxnAddREM>"
            // becomes "<AppliedToTxnAdd>…</AppliedToTxnAdd>". SetCreditREM wrappers are treated
            // the same way.
            stringXML = stringXML.Replace("<AppliedToTxnAddREM />", string.Empty);
            stringXML = stringXML.Replace("<AppliedToTxnAddREM>", string.Empty);
            stringXML = stringXML.Replace("</AppliedToTxnAddREM>", string.Empty);
            stringXML = stringXML.Replace("<SetCreditREM />", string.Empty);
            stringXML = stringXML.Replace("<SetCreditREM>", string.Empty);
            stringXML = stringXML.Replace("</SetCreditREM>", string.Empty);
          
            // Assigning InnerXml parses the edited string into child nodes of ReceivePaymentAdd.
            receivePaymentAdd.InnerXml = stringXML;
            string stringValue = string.Empty;
            // The envelope has exactly one ReceivePaymentAdd, so this loop runs once.
            foreach (XmlNode stdItemNode in doc.SelectNodes(@"/QBXML/QBXMLMsgsRq/ReceivePaymentAddRq/ReceivePaymentAdd"))
            {
                if (stdItemNode.SelectSingleNode("RefNumber") != null)
                {
                    stringValue = stdItemNode.SelectSingleNode("RefNumber").InnerText.ToString();
                }
                // Only the first AppliedToTxnAdd/TxnID gets a useMacro attribute. Its value is
                // written to the attribute at index 0 as "TxnID:" plus the element's text, so a
                // TxnID of "ABC" gives useMacro="TxnID:ABC".
                if (stdItemNode.SelectSingleNode("AppliedToTxnAdd/TxnID") != null)
                {
                    string value = stdItemNode.SelectSingleNode("AppliedToTxnAdd/TxnID").InnerText;
                    XmlAttribute att = doc.CreateAttribute("useMacro");
                    stdItemNode.SelectSingleNode("AppliedToTxnAdd/TxnID").Attributes.Append(att);
                    stdItemNode.SelectSingleNode("AppliedToTxnAdd/TxnID").Attributes[0].InnerText = "TxnID:" + value;
                }
                
              
            }
            // The requestID labels the request. The response handling below reads it back and
            // reports it as the error location. With RefNumber "1001" and rowcount 5 it reads
            // "RefNumber :1001 RowNumber (By Refnumber) : 5".
            if (stringValue != string.Empty)
                receivePaymentAddRq.SetAttribute("requestID", "RefNumber :" + stringValue + " RowNumber (By Refnumber) : " + rowcount.ToString());
            else
                receivePaymentAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
          // Captured before sending, so the caller has the exact request text even when the send
          // fails.
          requestText = doc.OuterXml;
            
            string requestID = string.Empty;
            string resp = string.Empty;
            try
            {
                // The id returned here pairs this request with the response file saved in the
                // finally block.
                requestID = CommonUtilities.GetInstance().SaveRequestFile(doc);


                try
                {
                    // Ending a session that isn't open throws, and that error is ignored. A new
                    // session is then opened with qbFileOpenDoNotCare, and its ticket is stored on
                    // the singleton for the ProcessRequest call.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);

            }
            catch (Exception Ex)
            {
                CommonUtilities.WriteErrorLog(Ex.Message);
                CommonUtilities.WriteErrorLog(Ex.StackTrace);
            }
            finally
            {
                // Runs after both success and logged failure. For each ReceivePaymentAddRs whose
                // statusSeverity is Error, it appends the echoed requestID and QuickBooks'
                // statusMessage. Warnings add nothing. Any non-empty response is saved under the
                // request's id.
                if (resp != string.Empty)
                {
                    XmlDocument doc2 = new XmlDocument();
                    doc2.LoadXml(resp);
                    foreach (XmlNode node in doc2.SelectNodes(@"/QBXML/QBXMLMsgsRs/ReceivePaymentAddRs"))
                    {
                        string StatusSeverity = node.Attributes["statusSeverity"].Value.ToString();
                        if (StatusSeverity == "Error")
                        {
                            string location = string.Empty;
                            try
                            {
                                location = node.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + location + "\n";
                            statusMessage = statusMessage + node.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                  CommonUtilities.GetInstance().SaveResponseFile(resp, requestID);

                }


              
            }

           
            // An empty response means the send threw or returned nothing. In that case the shared
            // validation text for this entry is appended instead of a QuickBooks message.
            if (resp == "")
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfReceivePayment(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // This is a plain text search of the raw response, so it matches an Error severity
            // anywhere in it.
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Sends a ReceivePaymentQueryRq that filters on RefNo and asks only for TxnID. It returns
        /// the raw response XML, or an empty string when the call throws, returns nothing, or the
        /// response contains an Error or Warn severity. A warning is therefore treated like no
        /// usable result. Like the send methods, it replaces the shared session ticket.
        /// </summary>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo ,string AppName)
        {
            XmlDocument doc = new XmlDocument();


            //create the xml 
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbxml = doc.CreateElement("QBXML");
            doc.AppendChild(qbxml);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbxml.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement receivePaymentQueryRq = doc.CreateElement("ReceivePaymentQueryRq");
            qbXMLMsgsRq.AppendChild(receivePaymentQueryRq);

            XmlElement refNumber = doc.CreateElement("RefNumber");
            refNumber.InnerText = RefNo;
            receivePaymentQueryRq.AppendChild(refNumber);

            XmlElement includeRetElement = doc.CreateElement("IncludeRetElement");
            includeRetElement.InnerText = "TxnID";
            receivePaymentQueryRq.AppendChild(includeRetElement);

            string invResponse = string.Empty;
            try
            {
               try
               {
                   CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
               }
               catch
               { }
               CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                invResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception Ex)
            {
                CommonUtilities.WriteErrorLog(Ex.Message);
                CommonUtilities.WriteErrorLog(Ex.StackTrace);
                return string.Empty;
            }

            if (invResponse == string.Empty)
                return string.Empty;

            if (invResponse.Contains("statusSeverity=\"Error\""))
                return string.Empty;
            if (invResponse.Contains("statusSeverity=\"Warn\""))
                return string.Empty;

            return invResponse;
            

            
        }
        #region UpdateMethodForReceivePayment
        /// <summary>
        /// Sends this entry as a ReceivePaymentModRq. listID is written as the TxnID of the payment
        /// being changed and editSequence as its EditSequence. Temp-file handling, logging, session
        /// reset, status messages and the return value work as in ExportToQuickBooks.
        /// </summary>
        public bool UpdateReceivePaymentInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            string applicationPath = Application.StartupPath;
            DateTime dt = DateTime.Now;
            string documentPath = applicationPath + Path.DirectorySeparatorChar + dt.Ticks.ToString() + ".xml";

            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    documentPath = documentPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }

                else
                {
                    documentPath = documentPath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            try
            {
                ObjectXMLSerializer<ReceivePaymentQBEntry>.Save(this, documentPath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }


            XmlDocument doc = new XmlDocument();
            doc.Load(documentPath);
            string stringXML = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(documentPath);

            //create header
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbxml = doc.CreateElement("QBXML");
            doc.AppendChild(qbxml);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbxml.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement receivePaymentModRq = doc.CreateElement("ReceivePaymentModRq");
            qbXMLMsgsRq.AppendChild(receivePaymentModRq);
            XmlElement receivePaymentMod = doc.CreateElement("ReceivePaymentMod");
            receivePaymentModRq.AppendChild(receivePaymentMod);
            // Besides removing the same wrappers as the add path, this turns the Add element names
            // into their Mod names. It also puts a TxnLineID of -1 in front of every ItemRef. For
            // example, "<ReceivePaymentLineAdd><ItemRef>" becomes
            // "<ReceivePaymentLineMod><TxnLineID>-1</TxnLineID><ItemRef>".
            stringXML = stringXML.Replace("<ReceivePaymentPerItemREM>", string.Empty);
            stringXML = stringXML.Replace("</ReceivePaymentPerItemREM>", string.Empty);
            stringXML = stringXML.Replace("<AppliedToTxnAddREM />", string.Empty);
            stringXML = stringXML.Replace("<AppliedToTxnAddREM>", string.Empty);
            stringXML = stringXML.Replace("</AppliedToTxnAddREM>", string.Empty);
            stringXML = stringXML.Replace("<SetCreditREM />", string.Empty);
            stringXML = stringXML.Replace("<SetCreditREM>", string.Empty);
            stringXML = stringXML.Replace("</SetCreditREM>", string.Empty);
            stringXML = stringXML.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            stringXML = stringXML.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");
            stringXML = stringXML.Replace("<ReceivePaymentLineAdd>", "<ReceivePaymentLineMod>");
            stringXML = stringXML.Replace("</ReceivePaymentLineAdd>", "</ReceivePaymentLineMod>");
            stringXML = stringXML.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");

            receivePaymentMod.InnerXml = stringXML;
            string stringValue = string.Empty;
            // Only RefNumber is read here. Unlike the add path, no useMacro attribute is added.
            foreach (XmlNode stdItemNode in doc.SelectNodes(@"/QBXML/QBXMLMsgsRq/ReceivePaymentModRq/ReceivePaymentMod"))
            {
                if (stdItemNode.SelectSingleNode("RefNumber") != null)
                {
                    stringValue = stdItemNode.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            if (stringValue != string.Empty)
                receivePaymentModRq.SetAttribute("requestID", "RefNumber :" + stringValue + " RowNumber (By ReceivePaymentRefNumber) : " + rowcount.ToString());
            else
                receivePaymentModRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            // Captured before IsAutoApply is removed and TxnID and EditSequence are inserted, so
            // requestText does not show those later changes.
            requestText = doc.OuterXml;
            //remove the auto apply tag as per requirement
            foreach (XmlNode stdItemNode in doc.SelectNodes(@"/QBXML/QBXMLMsgsRq/ReceivePaymentModRq/ReceivePaymentMod"))
            {

                // Removes IsAutoApply from the modify request whenever the serializer wrote it.
                if (stdItemNode.SelectSingleNode("IsAutoApply") != null)
                {
                    XmlNode stdICOGSAcctRef = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ReceivePaymentModRq/ReceivePaymentMod/IsAutoApply");
                    receivePaymentMod.RemoveChild(stdICOGSAcctRef);
                }

            }

     


            //add TxnID and EditSequence at the start
            XmlNode firstChild = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ReceivePaymentModRq/ReceivePaymentMod").FirstChild;
            // firstChild is taken before any insertion, so TxnID goes in at the very start of
            // ReceivePaymentMod. InsertBefore returns the inserted node, which lets its text be
            // set in the same statement.
            XmlElement txnIDElement = doc.CreateElement("TxnID");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ReceivePaymentModRq/ReceivePaymentMod")
                .InsertBefore(txnIDElement, firstChild)
                .InnerText = listID;
            // EditSequence is placed directly after TxnID, so the pair leads the modify body in
            // that order.
            XmlElement editSequenceElement = doc.CreateElement("EditSequence");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ReceivePaymentModRq/ReceivePaymentMod")
                .InsertAfter(editSequenceElement, txnIDElement)
                .InnerText = editSequence;




           

            string requestID = string.Empty;
            string resp = string.Empty;

            try
            {
                requestID = CommonUtilities.GetInstance().SaveRequestFile(doc);


                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception Ex)
            {
                CommonUtilities.WriteErrorLog(Ex.Message);
                CommonUtilities.WriteErrorLog(Ex.StackTrace);
            }
            finally
            {
                if (resp != string.Empty)
                {
                    XmlDocument doc2 = new XmlDocument();
                    doc2.LoadXml(resp);
                    foreach (XmlNode node in doc2.SelectNodes(@"/QBXML/QBXMLMsgsRs/ReceivePaymentModRs"))
                    {
                        // Unlike the add path, a missing statusSeverity attribute is caught here.
                        // The severity then stays empty and is not reported as an error.
                        string StatusSeverity = string.Empty;
                        try
                        {
                            StatusSeverity = node.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }
                        if (StatusSeverity == "Error")
                        {
                            string location = string.Empty;
                            try
                            {
                                location = node.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + location + "\n";
                            statusMessage = statusMessage + node.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(resp, requestID);

                }   
            }
                        
            if (resp == "")
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfReceivePayment(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }            
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Each lookup scans the entries in insertion order and returns the first match, or null when
    /// nothing matches or the collection is empty.
    /// </summary>
    public class ReceivePaymentQBEntryCollection : Collection<ReceivePaymentQBEntry>
    {
         /// <summary>
         /// Only the calendar dates are compared, so the time of day on either value is ignored.
         /// </summary>
         public ReceivePaymentQBEntry FindReceivePaymentEntry(DateTime date)
         {
             foreach (ReceivePaymentQBEntry receivePaymentEntry in this)
             {
                 if (receivePaymentEntry.ReceivePaymentDate.Date == date.Date)
                     return receivePaymentEntry;
             }
             return null;
         }

        /// <summary>
        /// Uses ordinal string equality, so matching is case-sensitive and a null refNumber matches
        /// an entry whose RefNumber is null.
        /// </summary>
        public ReceivePaymentQBEntry FindReceivePaymentEntry(string refNumber)
         {
             foreach (ReceivePaymentQBEntry receivePaymentEntry in this)
             {
                 if (receivePaymentEntry.RefNumber == refNumber)
                     return receivePaymentEntry;
             }
             return null;
         }

         /// <summary>
         /// An entry matches only when both its RefNumber and the date part of ReceivePaymentDate
         /// match. The first such entry wins, even if earlier entries match on one of the two.
         /// </summary>
         public ReceivePaymentQBEntry FindReceivePaymentEntry(DateTime date,string refNumber)
         {
             foreach (ReceivePaymentQBEntry receivePaymentEntry in this)
             {
                 if (receivePaymentEntry.RefNumber == refNumber)
                 {
                     if (receivePaymentEntry.ReceivePaymentDate.Date == date.Date)
                         return receivePaymentEntry;
                 }
             }
             return null;
         }
    }
}

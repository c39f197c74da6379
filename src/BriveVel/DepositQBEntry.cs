/*
 * Builds a QuickBooks deposit-add request from a serializable deposit record and sends it through
 * the shared request processor held by CommonUtilities. The record is serialized to a temporary
 * XML file, and its child elements are reloaded and placed inside a new QBXML envelope under a
 * DepositAdd element. Before sending, the shared session ticket is ended and a new session is
 * begun. Error entries in the response are appended to the caller's status message. The collection
 * type finds a deposit by the full name of its deposit-to account.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using Interop.QBXMLRP2;
using QuickBookEntities;
namespace BriveVel
{
    [XmlRoot("DepositQBEntry", Namespace = "", IsNullable = false)]
    public class DepositQBEntry
    {

        private string m_TxnDate;
        private DepositToAccountRef m_DepositToAccountRef;
        private string m_Memo;
        private CurrencyRef m_CurrencyRef;
        private string m_ExchangeRate;
        /// <summary>
        /// Starts as an empty collection, so serialization and callers can add lines without a null
        /// check unless the setter assigns null.
        /// </summary>
        private Collection<DepositLineAdd> m_DepositLineAdd = new Collection<DepositLineAdd>();
        private DateTime m_DepositDate;

        public DepositQBEntry()
        {

        }

        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    // Text that cannot be parsed, or parses to DateTime.MinValue or earlier, reads
                    // back as null, so XmlSerializer leaves TxnDate out of the request instead of
                    // sending an invalid date. A null field also converts to MinValue and gives
                    // null.
                    if (Convert.ToDateTime(m_TxnDate) <= System.DateTime.MinValue)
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
            set
            {
                m_TxnDate = value;
            }

        }


        public DepositToAccountRef DepositToAccountRef
        {
            get { return m_DepositToAccountRef; }
            set { m_DepositToAccountRef = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }


        public CurrencyRef CurrencyRef
        {
            get { return m_CurrencyRef; }
            set { m_CurrencyRef = value; }
        }

        public string ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        /// <summary>
        /// Lines are serialized inside a DepositLineAddREM wrapper element, which
        /// ExportToQuickBooks strips so that each DepositLineAdd sits directly under DepositAdd.
        /// </summary>
        [XmlArray("DepositLineAddREM")]
        public Collection<DepositLineAdd> DepositLineAdd
        {
            get { return m_DepositLineAdd; }
            set { m_DepositLineAdd = value; }
        }
        /// <summary>
        /// Kept out of the serialized XML, so it never reaches the request.
        /// </summary>
        [XmlIgnore]
        public DateTime DepositDate
        {
            get { return m_DepositDate; }
            set { m_DepositDate = value; }
        }

        /// <summary>
        /// Export DepositQBEntry object to QuickBooks.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {

            // The tick count makes the temporary file name unique per call, for example "<startup
            // folder>\638000000000000000.xml".
            string path = Application.StartupPath + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // When the startup folder lies under Program Files, the temporary file is moved to
                // the shared documents folder for the detected OS. If the OS lookup fails, the
                // path is left as built.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    path = path.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    path = path.Replace("Program Files", "Users\\Public\\Documents");
                }

            }
            catch
            {

            }

            try
            {
                // If serialization fails, the mapping error is reported and the method returns
                // false before QuickBooks is contacted.
                ObjectXMLSerializer<DepositQBEntry>.Save(this, path);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }

            //Create Request for QuickBooks.

            XmlDocument inputDepositXMLDoc = new XmlDocument();
            inputDepositXMLDoc.Load(path);

            // InnerXml keeps only the child elements and drops the DepositQBEntry root, so the
            // fields can be placed under DepositAdd.
            string inputDepositXML = inputDepositXMLDoc.DocumentElement.InnerXml;

            inputDepositXMLDoc = new XmlDocument();
            // The temporary file is removed once its contents are held in memory.
            File.Delete(path);
            inputDepositXMLDoc.AppendChild(inputDepositXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputDepositXMLDoc.AppendChild(inputDepositXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement qbXML = inputDepositXMLDoc.CreateElement("QBXML");
            inputDepositXMLDoc.AppendChild(qbXML);

            XmlElement qbXMLMsgsRq = inputDepositXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement DepositAddRq = inputDepositXMLDoc.CreateElement("DepositAddRq");
            qbXMLMsgsRq.AppendChild(DepositAddRq);

            XmlElement InvoiceAdd = inputDepositXMLDoc.CreateElement("DepositAdd");
            DepositAddRq.AppendChild(InvoiceAdd);

            // The wrapper may be written as an empty element or as an open and close pair.
            // "<DepositLineAddREM><DepositLineAdd>…</DepositLineAdd></DepositLineAddREM>" becomes
            // "<DepositLineAdd>…</DepositLineAdd>".
            inputDepositXML = inputDepositXML.Replace("<DepositLineAddREM />", string.Empty);
            inputDepositXML = inputDepositXML.Replace("<DepositLineAddREM>", string.Empty);
            inputDepositXML = inputDepositXML.Replace("</DepositLineAddREM>", string.Empty);

            InvoiceAdd.InnerXml = inputDepositXML;

            // QuickBooks returns this requestID on the matching response, and it is reported below
            // as the error location.
            DepositAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());

            // The caller receives the full request text even if sending fails later.
            requestText = inputDepositXMLDoc.OuterXml;
            string filename = string.Empty;

            string responseXML = string.Empty;
            try
            {
                filename = CommonUtilities.GetInstance().SaveRequestFile(inputDepositXMLDoc);
                IRequestProcessor4 rp = (IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor;
                try
                {
                    // Any earlier session is closed first. Failure here, for example when no
                    // session is open, is ignored.
                    rp.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = rp.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                // ProcessRequest uses the ticket just stored, so it depends on BeginSession having
                // succeeded.
                responseXML = rp.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputDepositXMLDoc.OuterXml);

            }
            catch (Exception ex)
            {
                // Failures are only logged, and responseXML stays empty, which leads to the
                // validation message below.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (responseXML != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(responseXML);
                    foreach (System.Xml.XmlNode aNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/DepositAddRs"))
                    {
                        // Only responses with severity "Error" add to the status message. Info and
                        // Warn responses pass silently.
                        string resStatusCode = aNode.Attributes["statusSeverity"].Value.ToString();
                        if (resStatusCode == "Error")
                        {
                            string rowError = string.Empty;
                            try
                            {
                                // A response without a requestID leaves the location empty instead
                                // of failing.
                                rowError = aNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {

                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + rowError + "\n";
                            statusMessage = statusMessage + aNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }

                    // The response is saved under the file name returned when the request was
                    // saved.
                    CommonUtilities.GetInstance().SaveResponseFile(responseXML, filename);
                }
            }
            if (responseXML == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                // With no response, CommonUtilities builds a validation message from this record
                // to explain the likely cause.
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidateMessageOfDeposit(this);
                statusMessage = statusMessage + "\n ";

                return false;
            }
            else
            {
                // Any DepositAddRs marked as an error makes the whole export count as failed.
                if (responseXML.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class DepositQBEntryCollection : Collection<DepositQBEntry>
    {
        /// <summary>
        /// Returns the first entry whose account FullName matches exactly, using a case-sensitive
        /// comparison, or null when none matches. An entry with a null DepositToAccountRef throws
        /// when it is reached.
        /// </summary>
        public DepositQBEntry FindDepositEntry(string AccountRefName)
        {
            foreach (DepositQBEntry DepositQBEntry in this)
            {
                if (DepositQBEntry.DepositToAccountRef.FullName == AccountRefName)
                {
                    return DepositQBEntry;
                }
            }
            return null;
        }

    }


}

/*
 * Holds the fields of one item receipt and sends it to QuickBooks as a qbXML add or modify
 * request. Each send method serializes the object to a temporary XML file, reads it back and
 * deletes the file. It then strips the collection wrapper tags by plain string replacement and
 * grafts the result under a freshly built QBXML envelope. The request goes through the shared
 * CommonUtilities singleton, which holds the request processor and the session ticket; each send
 * tries to end the previous session and then begins a new one. Error entries in the response are
 * appended to the caller's statusMessage, and the boolean result is true only when a response came
 * back without error severity.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Interop.QBXMLRP2;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using QuickBookEntities;
namespace BriveVel
{
    /// <summary>
    /// Class created to craete obect of ItemReceiptEntry

    /// </summary>
    [XmlRoot("ItemReceiptQBEntry", Namespace = "", IsNullable = false)]
    public class ItemReceiptQBEntry
    {
        #region Private Members
        /// <summary>
        /// Reference and string fields left null are omitted by the XML serializer, so only values
        /// that were set reach the request.
        /// </summary>
        private QuickBookEntities.VendorRef m_VendorRef;
        private QuickBookEntities.APAccountRef m_APAccountRef;
        private String m_TxnDate;
        private String m_RefNumber;
        private String m_Memo;
        private String m_IsTaxIncluded;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        private String m_ExchangeRate;
        private String m_LinkToTxnID;
        /// <summary>
        /// The three line collections start empty rather than null. Unless a caller sets one to
        /// null, the serializer writes its wrapper element, self-closed when empty, and the send
        /// methods then strip it.
        /// </summary>
        private Collection<ExpenseLineAdd> m_ExpenseLineAdd = new Collection<ExpenseLineAdd>();
        private Collection<ItemLineAdd> m_ItemLineAdd = new Collection<ItemLineAdd>();
        private Collection<ItemGroupLineAdd> m_ItemGroupLineAdd = new Collection<ItemGroupLineAdd>();
        #endregion

        /// <summary>
        /// Constructor which creates object of BriveVel.ItemReceiptQBEntry
        /// </summary>
        public ItemReceiptQBEntry()
        {
        }


        public QuickBookEntities.VendorRef VendorRef
        {
            get { return m_VendorRef; }
            set { m_VendorRef = value; }
        }


        public QuickBookEntities.APAccountRef APAccountRef
        {
            get { return m_APAccountRef; }
            set { m_APAccountRef = value; }
        }

        /// <summary>
        /// Serialized as a plain string element, so the text returned by the getter goes into the
        /// request as is rather than being reformatted as an XML date.
        /// </summary>
        [XmlElement(DataType = "string")]
        public String TxnDate
        {
            // Returns the stored text only when it converts to a date later than
            // DateTime.MinValue. A null value converts to MinValue and yields null. Text that
            // cannot be parsed, such as "abc", throws inside the try and also yields null. In both
            // cases the serializer leaves TxnDate out.
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_TxnDate) > DateTime.MinValue)
                    { return Convert.ToString(m_TxnDate); }
                    else
                    { return null; }
                }
                catch
                { return null; } }
            set { m_TxnDate = value; }
        }

        public String RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public String Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        public String IsTaxIncluded
        {
            get { return m_IsTaxIncluded; }
            set { m_IsTaxIncluded = value; }
        }

        public QuickBookEntities.SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }

        public String ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        public String LinkToTxnID
        {
            get { return m_LinkToTxnID; }
            set { m_LinkToTxnID = value; }
        }


        /// <summary>
        /// XmlArray names the wrapper ExpenseLineREM, and each item is written as an element named
        /// after its type, ExpenseLineAdd. The send methods remove the wrapper tags so the lines
        /// sit directly under the add or mod node.
        /// </summary>
        [XmlArray("ExpenseLineREM")]
        public Collection<ExpenseLineAdd> ExpenseLineAdd
        {
            get { return m_ExpenseLineAdd; }
            set { m_ExpenseLineAdd = value; }
        }

        /// <summary>
        /// The ItemLineREM wrapper is stripped the same way, leaving ItemLineAdd elements, or
        /// ItemLineMod after the update rename, as direct children.
        /// </summary>
        [XmlArray("ItemLineREM")]
        public Collection<ItemLineAdd> ItemLineAdd
        {
            get { return m_ItemLineAdd; }
            set { m_ItemLineAdd = value; }
        }

        /// <summary>
        /// The ItemGroupREM wrapper is likewise stripped; its items serialize as ItemGroupLineAdd,
        /// which the update path renames to ItemGroupLineMod.
        /// </summary>
        [XmlArray("ItemGroupREM")]
        public Collection<ItemGroupLineAdd> ItemGroupLineAdd
        {
            get { return m_ItemGroupLineAdd; }
            set { m_ItemGroupLineAdd = value; }
        }
        #region Constructors

        /// <summary>
        /// Method to set ItemReceiptQBEntry values to QuickBooks 
        /// </summary>
        /// <param name="statusMessage">Reference string parameter</param>
        /// <param name="requestText">Reference string parameter</param>
        /// <param name="rowcount">Value of a row</param>
        /// <param name="AppName">Conatins Application Name</param>
        /// <returns>True if sucess</returns>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            // Builds a temporary file path from the startup folder and the current tick count, in
            // the form <startup>\<ticks>.xml.
            string pstrFile = System.Windows.Forms.Application.StartupPath;
            char chr = Path.DirectorySeparatorChar;
            string fname = pstrFile + chr + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // When the path contains "Program Files", that segment is replaced with a public
                // documents folder chosen by whether the OS name contains "XP". Paths without that
                // segment stay unchanged, and any failure here keeps the original path.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fname=  fname.Replace("Program Files", "Documents and Settings\\All Users\\Documents");

                }
                else
                {
                    fname = fname.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            try
            {
                // Any serialization failure is reported to the caller as invalid mapping data and
                // ends the export before anything is sent.
                ObjectXMLSerializer<ItemReceiptQBEntry>.Save(this, fname);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            // Taking DocumentElement.InnerXml drops the ItemReceiptQBEntry root and keeps only the
            // field elements, which become the body of ItemReceiptAdd.
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(fname);
            string strInnerXML = xdoc.DocumentElement.InnerXml;
            xdoc = new XmlDocument();
            // The temporary file is deleted once its content is in memory; the request is
            // assembled in a new, empty document.
            File.Delete(fname);            
            
            // The envelope is built in order: the XML declaration, the qbxml processing
            // instruction carrying the version from CommonUtilities, then
            // QBXML/QBXMLMsgsRq/ItemReceiptAddRq/ItemReceiptAdd.
            xdoc.AppendChild(xdoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            xdoc.AppendChild(xdoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement parentNode = xdoc.CreateElement("QBXML");
            xdoc.AppendChild(parentNode);
            System.Xml.XmlElement QBXMLMsgsRqNode = xdoc.CreateElement("QBXMLMsgsRq");
            parentNode.AppendChild(QBXMLMsgsRqNode);
            QBXMLMsgsRqNode.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement ISARAddRqNode = xdoc.CreateElement("ItemReceiptAddRq");
            QBXMLMsgsRqNode.AppendChild(ISARAddRqNode);
            System.Xml.XmlElement AddNode = xdoc.CreateElement("ItemReceiptAdd");
            ISARAddRqNode.AppendChild(AddNode);
            // Wrapper tags are removed as literal text, both the self-closed empty form and the
            // open and close pair, so the line elements become direct children of ItemReceiptAdd.
            // Only exact tag text without attributes or extra spaces matches.
            strInnerXML = strInnerXML.Replace("<ExpenseLineREM />", string.Empty);
            strInnerXML = strInnerXML.Replace("<ExpenseLineREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("</ExpenseLineREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("<ItemLineREM />", string.Empty);
            strInnerXML = strInnerXML.Replace("<ItemLineREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("</ItemLineREM>", string.Empty);
            //For Special Case
            strInnerXML = strInnerXML.Replace("<ItemLineAdd />", string.Empty);
            // A line that serialized to a self-closed empty element is dropped, so no blank line
            // goes into the request.
            strInnerXML = strInnerXML.Replace("<ExpenseLineAdd />", string.Empty);

            strInnerXML = strInnerXML.Replace("<ItemGroupREM />", string.Empty);
            strInnerXML = strInnerXML.Replace("<ItemGroupREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("</ItemGroupREM>", string.Empty);
            // Assigning InnerXml parses the edited text, so the string replacements above must
            // leave well-formed XML.
            AddNode.InnerXml = strInnerXML;
            // requestText hands the caller the complete request document exactly as it will be
            // sent.
            requestText = xdoc.OuterXml;
            string outputXMLResponse = string.Empty;
            string strResponse=string.Empty;
            try
            {

                // The request is saved through CommonUtilities first. The value returned is later
                // passed back with the response to SaveResponseFile.
                outputXMLResponse = CommonUtilities.GetInstance().SaveRequestFile(xdoc);
                try
                {
                    // Ends whatever session the shared ticket refers to. Any failure, for example
                    // when no session was open, is ignored.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // A new session is begun for every send, and its ticket is stored in the shared
                // singleton, where the next send will end it.
                CommonUtilities.GetInstance().QBSessionTicket=CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                strResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, xdoc.OuterXml);
            }
            catch (Exception ex)
            {
                // Exceptions from saving, from the session calls or from processing are only
                // logged. strResponse then stays empty, which the check after the finally block
                // turns into a false result.
                CommonUtilities.WriteErrorLog(ex.Message );
                CommonUtilities.WriteErrorLog(ex.StackTrace );
            }
            finally
            {
                // Runs whether processing succeeded or threw. With an empty response nothing is
                // parsed or saved.
                if (strResponse != string.Empty)
                {
                    System.Xml.XmlDocument responseDoc = new System.Xml.XmlDocument();
                    responseDoc.LoadXml(strResponse);
                    // Every ItemReceiptAddRs whose statusSeverity is Error adds its requestID and
                    // statusMessage to the caller's statusMessage. A missing statusSeverity or
                    // requestID attribute falls back to an empty string.
                    XmlNodeList customer_List = responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemReceiptAddRs");
                    foreach (XmlNode customerNode in customer_List)
                    {
                        string strstatusSeverity = string.Empty;
                        try
                        {
                            strstatusSeverity = customerNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        { }
                        if (strstatusSeverity == "Error")
                        {
                            string strstatusRequestID = string.Empty;
                            try
                            {
                                strstatusRequestID = customerNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strstatusRequestID + "\n";
                            statusMessage = statusMessage + customerNode.Attributes["statusMessage"].Value.ToString();
                        }

                    }

                    // The response is saved together with the value returned by SaveRequestFile,
                    // so request and response can be matched.
                    CommonUtilities.GetInstance().SaveResponseFile(strResponse, outputXMLResponse);
                }
            }
            // An empty response means processing never returned. A message built by
            // ValidMessageofItemReceipt from this object is appended, and the result is false.
            if (strResponse == string.Empty)
            {

                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemReceipt(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else
            {
                // Success is decided on the raw response text. Any statusSeverity="Error" fails
                // the call, while other severities, such as Warn, return true.
                if (((strResponse.Contains("statusSeverity=\"Error\""))))//Checking status code before execution
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }




        public bool UpdateItemReceiptInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName,string listID,string editSequence)
        {
            // Temporary file, serialization and envelope work as in ExportToQuickBooks. The
            // differences are the ItemReceiptModRq/ItemReceiptMod nodes, the Add-to-Mod renaming
            // of lines and the TxnID and EditSequence elements.
            string pstrFile = System.Windows.Forms.Application.StartupPath;
            char chr = Path.DirectorySeparatorChar;
            string fname = pstrFile + chr + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fname = fname.Replace("Program Files", "Documents and Settings\\All Users\\Documents");

                }
                else
                {
                    fname = fname.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            try
            {
                ObjectXMLSerializer<ItemReceiptQBEntry>.Save(this, fname);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(fname);
            string strInnerXML = xdoc.DocumentElement.InnerXml;
            xdoc = new XmlDocument();
            File.Delete(fname);
          
            xdoc.AppendChild(xdoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            xdoc.AppendChild(xdoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement parentNode = xdoc.CreateElement("QBXML");
            xdoc.AppendChild(parentNode);
            System.Xml.XmlElement QBXMLMsgsRqNode = xdoc.CreateElement("QBXMLMsgsRq");
            parentNode.AppendChild(QBXMLMsgsRqNode);
            QBXMLMsgsRqNode.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement ISARAddRqNode = xdoc.CreateElement("ItemReceiptModRq");
            QBXMLMsgsRqNode.AppendChild(ISARAddRqNode);
            System.Xml.XmlElement AddNode = xdoc.CreateElement("ItemReceiptMod");
            ISARAddRqNode.AppendChild(AddNode);

            // The ExpenseLineREM, ItemLineREM and ItemGroupREM wrappers are stripped exactly as in
            // the add request, before the line elements are renamed.
            strInnerXML = strInnerXML.Replace("<ExpenseLineREM />", string.Empty);
            strInnerXML = strInnerXML.Replace("<ExpenseLineREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("</ExpenseLineREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("<ItemLineREM />", string.Empty);
            strInnerXML = strInnerXML.Replace("<ItemLineREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("</ItemLineREM>", string.Empty);

            strInnerXML = strInnerXML.Replace("<ItemGroupREM />", string.Empty);
            strInnerXML = strInnerXML.Replace("<ItemGroupREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("</ItemGroupREM>", string.Empty);

            // Line elements are renamed from Add to Mod by replacing the tag text. For example,
            // <ExpenseLineAdd>…</ExpenseLineAdd> becomes <ExpenseLineMod>…</ExpenseLineMod>, and a
            // self-closed empty ExpenseLineAdd is dropped.
            strInnerXML = strInnerXML.Replace("<ExpenseLineAdd>", "<ExpenseLineMod>");
            strInnerXML = strInnerXML.Replace("</ExpenseLineAdd>", "</ExpenseLineMod>");
            strInnerXML = strInnerXML.Replace("<ExpenseLineAdd />", string.Empty);
            strInnerXML = strInnerXML.Replace("<ExpenseLineAdd></ExpenseLineAdd>", string.Empty);

            // Item lines get the same rename: <ItemLineAdd> opens as <ItemLineMod>, and empty item
            // lines are removed.
            strInnerXML = strInnerXML.Replace("<ItemLineAdd>", "<ItemLineMod>");
            strInnerXML = strInnerXML.Replace("</ItemLineAdd>", "</ItemLineMod>");
            strInnerXML = strInnerXML.Replace("<ItemLineAdd />", string.Empty);
            strInnerXML = strInnerXML.Replace("<ItemLineAdd></ItemLineAdd>", string.Empty);

            // Item group lines become ItemGroupLineMod; unlike item and expense lines, they
            // receive no TxnLineID below.
            strInnerXML = strInnerXML.Replace("<ItemGroupLineAdd>", "<ItemGroupLineMod>");
            strInnerXML = strInnerXML.Replace("</ItemGroupLineAdd>", "</ItemGroupLineMod>");
            strInnerXML = strInnerXML.Replace("<ItemGroupLineAdd />", string.Empty);
            strInnerXML = strInnerXML.Replace("<ItemGroupLineAdd></ItemGroupLineAdd>", string.Empty);
             //Add TxnLineID Tag
            strInnerXML = strInnerXML.Replace("<ItemLineMod>", "<ItemLineMod><TxnLineID>-1</TxnLineID>");
            // Each ItemLineMod and ExpenseLineMod gets TxnLineID -1 as its first child. For
            // example, <ItemLineMod>… becomes <ItemLineMod><TxnLineID>-1</TxnLineID>….
            strInnerXML = strInnerXML.Replace("<ExpenseLineMod>", "<ExpenseLineMod><TxnLineID>-1</TxnLineID>");
            strInnerXML = strInnerXML.Replace("<ItemLineAdd />", string.Empty);
            strInnerXML = strInnerXML.Replace("<ExpenseLineAdd />", string.Empty);

            AddNode.InnerXml = strInnerXML;
            requestText = xdoc.OuterXml;
            // TxnID is inserted before the first existing child so that it leads ItemReceiptMod.
            // If ItemReceiptMod were empty, FirstChild would be null and InsertBefore would append
            // the node instead.
            System.Xml.XmlNode getNode = xdoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemReceiptModRq/ItemReceiptMod").FirstChild;
            System.Xml.XmlElement childEditNode = xdoc.CreateElement("TxnID");
            XmlNode QBEditNode = xdoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemReceiptModRq/ItemReceiptMod").InsertBefore(childEditNode, getNode);
            // TxnID carries the listID argument.
            QBEditNode.InnerText = listID;
            System.Xml.XmlElement childEditSeqNode = xdoc.CreateElement("EditSequence");
            // EditSequence goes directly after TxnID, so the mod node reads TxnID, EditSequence,
            // then the serialized fields.
            XmlNode QBEditSeqNode = xdoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemReceiptModRq/ItemReceiptMod").InsertAfter(childEditSeqNode, childEditNode);
            QBEditSeqNode.InnerText = editSequence;

            string outputXMLResponse = string.Empty;
            string strResponse = string.Empty;
            try
            {

                // Saving the request, restarting the session and processing follow the same
                // sequence as in ExportToQuickBooks.
                outputXMLResponse = CommonUtilities.GetInstance().SaveRequestFile(xdoc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                strResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, xdoc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (strResponse != string.Empty)
                {
                    System.Xml.XmlDocument responseDoc = new System.Xml.XmlDocument();
                    responseDoc.LoadXml(strResponse);
                    // Error details are read from ItemReceiptModRs nodes, the response element for
                    // this modify request.
                    XmlNodeList customer_List = responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemReceiptModRs");
                    foreach (XmlNode customerNode in customer_List)
                    {
                        string strstatusSeverity = string.Empty;
                        try
                        {
                            strstatusSeverity = customerNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        { }
                        if (strstatusSeverity == "Error")
                        {
                            string strstatusRequestID = string.Empty;
                            try
                            {
                                strstatusRequestID = customerNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strstatusRequestID + "\n";
                            statusMessage = statusMessage + customerNode.Attributes["statusMessage"].Value.ToString();
                        }

                    }

                    CommonUtilities.GetInstance().SaveResponseFile(strResponse, outputXMLResponse);
                }
            }
            // Handling of an empty response and of error severity is the same as for the add
            // request.
            if (strResponse == string.Empty)
            {

                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemReceipt(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else
            {
                if (((strResponse.Contains("statusSeverity=\"Error\""))))//Checking status code before execution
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
}

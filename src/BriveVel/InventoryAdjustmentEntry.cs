/*
 * Models one inventory adjustment transaction and sends it to QuickBooks through the qbXML request
 * processor held by the CommonUtilities singleton. ExportToQuickBooks and
 * UpdateInventoryAdjustmentInQuickBooks both serialize the object to a temporary XML file and
 * reload it. They keep only the children of the root element and wrap them in a qbXML envelope as
 * an Add or a Mod request. Each send ends the session the shared ticket refers to, opens a new one
 * under AppName and stores the new ticket back, so every call shares session state through the
 * singleton. CheckAndGetRefNoExistsInQuickBooks queries by RefNumber and returns the raw response
 * only when it has neither an Error nor a Warn severity.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using QuickBookEntities;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using Interop.QBXMLRP2;

namespace BriveVel
{
    /// <summary>
    /// This root name is used only while the whole entry is serialized; the root element is then
    /// discarded, because only its inner XML goes into the request.
    /// </summary>
    [XmlRootAttribute("InventoryAdjustmentEntry", Namespace = "", IsNullable = false)]
    public class InventoryAdjustmentEntry
    {
        #region Private Members
        private AccountRef m_Accountref;
        /// <summary>
        /// Holds the raw text given by the caller; only the TxnDate getter checks whether it parses
        /// as a date.
        /// </summary>
        private string m_TxnDate;
        private string m_RefNumber;
        private InventorySiteRef m_InventorySiteRef;
        private CustomerRef m_CustomerRef;
        private ClassRef m_ClassRef;
        private string m_Memo;
        /// <summary>
        /// Starts empty, so lines can be added without a null check. An empty collection still
        /// serializes as a self-closing InventoryAdjustmentLineREM element, which the send methods
        /// strip out.
        /// </summary>
        private Collection<InventoryAdjustmentLineAdd> m_InventoryAdjustmentLine = new Collection<InventoryAdjustmentLineAdd>();
        #endregion

        #region Constructor

        public InventoryAdjustmentEntry()
        {
        }

        #endregion

        #region Public Properties

        public AccountRef AccountRef
        {
            get { return m_Accountref; }
            set { m_Accountref = value; }
        }

        /// <summary>
        /// The getter decides what gets serialized. A null value returns null, and so does text
        /// that does not parse, such as "abc", which throws inside the try. XmlSerializer leaves a
        /// null string out, so no TxnDate element is sent. A value that parses is returned as the
        /// original text, not reformatted.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    DateTime myDate = Convert.ToDateTime(m_TxnDate);
                    // Convert.ToDateTime(null) yields DateTime.MinValue instead of throwing, so
                    // this comparison is what turns an unset date into null.
                    if (myDate <= DateTime.MinValue)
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

        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }

        public InventorySiteRef InventorySiteRef
        {
            get { return m_InventorySiteRef; }
            set { m_InventorySiteRef = value; }
        }

        public CustomerRef CustomerRef
        {
            get { return m_CustomerRef; }
            set { m_CustomerRef = value; }
        }

        public ClassRef ClassRef
        {
            get { return m_ClassRef; }
            set { m_ClassRef = value; }
        }

        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }

        /// <summary>
        /// Serialized as an InventoryAdjustmentLineREM wrapper that holds one
        /// InventoryAdjustmentLineAdd element per line. The send methods remove the wrapper tags so
        /// the line elements sit directly under the Add or Mod element.
        /// </summary>
        [XmlArray("InventoryAdjustmentLineREM")]
        public Collection<InventoryAdjustmentLineAdd> InventoryAdjustmentLineAdd
        {
            get { return m_InventoryAdjustmentLine; }
            set { m_InventoryAdjustmentLine = value; }
        }

        #endregion


        #region public methods
        /// <summary>
        /// This method will export the transactions.Returns true if 
        /// InventoryAdjustmentEntry can be created 
        /// </summary>
        /// <param name="statusMessage">Error message if transaction not exported</param>
        /// <returns></returns>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            // The temporary file name is the startup folder plus the current tick count and
            // ".xml".
            string path = Application.StartupPath;
            string strpath = path + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // When the startup path contains "Program Files", that segment is replaced by the
                // shared public Documents folder, using the XP layout when OSName contains "XP". A
                // path without that segment is left unchanged, and any failure here keeps the
                // original path.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strpath = strpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strpath = strpath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            // A serialization failure is reported as invalid mapping data and stops the export
            // before QuickBooks is contacted.
            try
            {
                //Saving the object into XML file for getting inner XML for QBXML 
                ObjectXMLSerializer<InventoryAdjustmentEntry>.Save(this, strpath);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data." +
                                 "Application can not send data to QuickBooks.";
                return false;
            }

            // The file is reloaded only to take the root's inner XML, that is, the property
            // elements without the InventoryAdjustmentEntry wrapper. The file is deleted right
            // after.
            XmlDocument doc = new XmlDocument();
            doc.Load(strpath);
            string InnerXml = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(strpath);
            // The request is built in a fresh document: an ISO-8859-1 declaration, a qbxml
            // processing instruction with the version from SuportedVersion, then
            // QBXML/QBXMLMsgsRq/InventoryAdjustmentAddRq/InventoryAdjustmentAdd.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(qbXMLMsgsRq);
            // stopOnError tells QuickBooks to stop the message set at the first request that
            // fails.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement inventoryAdjustmentAddRq = doc.CreateElement("InventoryAdjustmentAddRq");
            qbXMLMsgsRq.AppendChild(inventoryAdjustmentAddRq);
            XmlElement ele1 = doc.CreateElement("InventoryAdjustmentAdd");
            inventoryAdjustmentAddRq.AppendChild(ele1);

            // Removes the array wrapper in all three forms the serializer can emit: the opening
            // tag, the closing tag, and the self-closing tag written for an empty line collection.
            InnerXml = InnerXml.Replace("<InventoryAdjustmentLineREM>", string.Empty);
            InnerXml = InnerXml.Replace("</InventoryAdjustmentLineREM>", string.Empty);
            InnerXml = InnerXml.Replace("<InventoryAdjustmentLineREM />", string.Empty);

            // Assigning InnerXml parses the text into child nodes of InventoryAdjustmentAdd. Text
            // that is not well-formed throws here, outside any try.
            ele1.InnerXml = InnerXml;
            string RefNumber = string.Empty;



            // Reads back the serialized RefNumber, if there is one, so it can be put into
            // requestID.
            foreach (XmlNode xn in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InventoryAdjustmentAddRq/InventoryAdjustmentAdd"))
            {
                if (xn.SelectSingleNode("RefNumber") != null)
                {
                    RefNumber = xn.SelectSingleNode("RefNumber").InnerText.ToString();

                }

            }

            // The response's requestID is later shown as the error location. For example,
            // RefNumber "R1" with rowcount 5 gives "RefNumber :R1Row Number (By RefNumber) : 5",
            // and no RefNumber gives "Row Number :5".
            if (RefNumber != string.Empty)
            {
                inventoryAdjustmentAddRq.SetAttribute("requestID", "RefNumber :" + RefNumber + "Row Number (By RefNumber) : " + rowcount.ToString());
            }
            else
            {
                inventoryAdjustmentAddRq.SetAttribute("requestID", "Row Number :" + rowcount.ToString());
            }

            // The complete request goes back to the caller through the ref parameter before it is
            // sent.
            requestText = doc.OuterXml;
            string inputXML = string.Empty;
            string resultstr = string.Empty;
            string filePath1 = string.Empty;
            try
            {
                // Ends the session the shared ticket refers to and ignores any failure from that
                // call. A new session is then opened and its ticket is stored for the next caller.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                {
                }
                // The returned path is passed to SaveResponseFile together with the response.
                filePath1 = CommonUtilities.GetInstance().SaveRequestFile(doc);
                // qbFileOpenDoNotCare accepts whichever open mode QuickBooks is currently in.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                inputXML = doc.OuterXml;
                resultstr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            // An empty result means no response came back, so the message from
            // ValidMessageofInventoryAdjustment for this entry is appended instead of a QuickBooks
            // error.
            if (resultstr == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofInventoryAdjustment(this);
                statusMessage += "\n ";
                return false;
            }
            else
            {
                XmlDocument outputXMLDoc = new XmlDocument();
                outputXMLDoc.LoadXml(resultstr);
                string resp, status;
                // Each Add response with Error severity appends its requestID as the error
                // location, followed by QuickBooks' statusMessage. Warn and Info responses append
                // nothing.
                foreach (XmlNode oNodes in outputXMLDoc.SelectNodes("QBXML/QBXMLMsgsRs/InventoryAdjustmentAddRs"))
                {
                    resp = oNodes.Attributes["statusSeverity"].Value.ToString();
                    if (resp == "Error")
                    {
                        status = string.Empty;
                        // A missing requestID attribute leaves the location empty instead of
                        // stopping the loop.
                        try
                        {
                            status = oNodes.Attributes["requestID"].Value.ToString();
                        }
                        catch
                        {
                        }
                        statusMessage += "\n ";
                        statusMessage += "\nThe Error location is " + status + "\n";
                        statusMessage += oNodes.Attributes["statusMessage"].Value.ToString();
                    }
                }
                // The response is saved even when it reports an error.
                CommonUtilities.GetInstance().SaveResponseFile(resultstr, filePath1);


            }
            // Success is decided by a plain text search of the response. Any Error severity gives
            // false, while Warn alone still gives true.
            if (resultstr.Contains("statusSeverity=\"Error\""))
                return false;
            return true;
        }
        #endregion
        #region Check and Get Ref No. Exists In QuickBooks.. For Add and Modify Operation
        /// <summary>
        /// This Method will check whether the inventory adjustment exists in QuickBooks. 
        /// </summary>
        /// <param name="RefNo">RefNumber of the inventory adjustment</param>
        /// <returns>Response XML if the inventory adjustment exists else blank string</returns>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            // Builds an InventoryAdjustmentQueryRq in the same envelope used for the Add request.
            // IncludeRetElement limits the returned fields to TxnID.
            XmlDocument doc = new XmlDocument();
            //inilizing the required paramers of the QuickBooks
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement inventoryAdjustmentQueryRq = doc.CreateElement("InventoryAdjustmentQueryRq");
            qbXMLMsgsRq.AppendChild(inventoryAdjustmentQueryRq);
            // The element held by listId is RefNumber. RefNo is set as its text, and InnerText
            // escapes any markup characters.
            XmlElement listId = doc.CreateElement("RefNumber");
            listId.InnerText = RefNo;
            inventoryAdjustmentQueryRq.AppendChild(listId);
            XmlElement includeRetElement = doc.CreateElement("IncludeRetElement");
            includeRetElement.InnerText = "TxnID";
            inventoryAdjustmentQueryRq.AppendChild(includeRetElement);

            string resultstr = string.Empty;
            try
            {
                //connecting to QuickBooks
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                {
                }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                resultstr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return string.Empty;
            }
            if (resultstr == string.Empty)
            {
                return string.Empty;
            }

            // Error and Warn responses both return an empty string, so a failed query looks the
            // same as one with no match. A response containing neither string is returned whole.
            if (resultstr.Contains("statusSeverity=\"Error\""))
            {
                return string.Empty;
            }
            if (resultstr.Contains("statusSeverity=\"Warn\""))
            {
                return string.Empty;
            }
            return resultstr;

        }
        #endregion
        #region Update the Inventory adjustment In QuickBooks
        /// <summary>
        /// Create Xml QueryString for Modification
        /// </summary>
        /// <param name="rowcount"></param>
        /// <returns></returns>
        public bool UpdateInventoryAdjustmentInQuickBooks(ref string statusMessage, ref string requestText,
                            int rowcount, string AppName, string listID, string editSequence)
        {
            // Repeats the temporary-file and serialization steps of ExportToQuickBooks. It then
            // rewrites the Add-shaped XML into a Mod request for the transaction given by listID
            // and editSequence.
            string path = Application.StartupPath;
            string strpath = path + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strpath = strpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strpath = strpath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            try
            {
                //Saving the object into XML file for getting inner XML for QBXML 
                ObjectXMLSerializer<InventoryAdjustmentEntry>.Save(this, strpath);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data." +
                                 "Application can not send data to QuickBooks.";
                return false;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(strpath);
            string InnerXml = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(strpath);
            // inilizing the required paramers of the QuickBooks
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement inventoryAdjustmentModRq = doc.CreateElement("InventoryAdjustmentModRq");
            qbXMLMsgsRq.AppendChild(inventoryAdjustmentModRq);
            XmlElement ele1 = doc.CreateElement("InventoryAdjustmentMod");
            inventoryAdjustmentModRq.AppendChild(ele1);

            // Plain text replacement removes both wrapper names and renames the Add forms of
            // lines, item lines and applied transactions to their Mod forms. This lets the same
            // serialized object serve both request kinds.
            InnerXml = InnerXml.Replace("<InventoryAdjustmentPerItemREM>", string.Empty);
            InnerXml = InnerXml.Replace("</InventoryAdjustmentPerItemREM>", string.Empty);
            InnerXml = InnerXml.Replace("<InventoryAdjustmentLineREM>", string.Empty);
            InnerXml = InnerXml.Replace("</InventoryAdjustmentLineREM>", string.Empty);
            InnerXml = InnerXml.Replace("<InventoryAdjustmentLineREM />", string.Empty);
            InnerXml = InnerXml.Replace("<ItemLineAdd>", "<ItemLineMod>");
            InnerXml = InnerXml.Replace("</ItemLineAdd>", "</ItemLineMod>");
            InnerXml = InnerXml.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            InnerXml = InnerXml.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");
            InnerXml = InnerXml.Replace("<InventoryAdjustmentLineAdd>", "<InventoryAdjustmentLineMod>");
            InnerXml = InnerXml.Replace("</InventoryAdjustmentLineAdd>", "</InventoryAdjustmentLineMod>");
            // A TxnLineID of -1 is placed before every ItemRef; qbXML reads -1 as a new line.
            InnerXml = InnerXml.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");

            // Parses the rewritten text into nodes under InventoryAdjustmentMod; the node edits
            // below work on this tree.
            ele1.InnerXml = InnerXml;
            string RefNumber = string.Empty;
            foreach (XmlNode xn in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InventoryAdjustmentAddRq/InventoryAdjustmentAdd"))
            {
                if (xn.SelectSingleNode("RefNumber") != null)
                {
                    RefNumber = xn.SelectSingleNode("RefNumber").InnerText.ToString();

                }

            }
            // For each line that has a QuantityAdjustment, every QuantityAdjustment in the
            // document whose first child is not QuantityDifference is emptied of its children and
            // attributes. Adjustments led by QuantityDifference, or with no children, keep their
            // content.
            foreach (XmlNode xn in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InventoryAdjustmentModRq/InventoryAdjustmentMod/InventoryAdjustmentLineMod"))
            {

                if (xn.SelectSingleNode("QuantityAdjustment") != null)
                {
                    XmlNodeList qadjusment = doc.GetElementsByTagName("QuantityAdjustment");
                    foreach (XmlNode qa in qadjusment)
                    {
                        if (qa.FirstChild != null && !qa.FirstChild.Name.Equals("QuantityDifference"))
                        {
                            qa.RemoveAll();
                        }
                    }
                }
                
            }

            // Takes NewQuantity out of ValueAdjustment. The node is found by its absolute path in
            // the document and removed as a child of the ValueAdjustment being visited.
            foreach (XmlNode xn in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InventoryAdjustmentModRq/InventoryAdjustmentMod/InventoryAdjustmentLineMod/ValueAdjustment"))
            {
                if (xn.SelectSingleNode("NewQuantity") != null)
                {
                    XmlNode ValueAdjustment = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InventoryAdjustmentModRq/InventoryAdjustmentMod/InventoryAdjustmentLineMod/ValueAdjustment/NewQuantity");
                    xn.RemoveChild(ValueAdjustment);

                }
            }

            // The same step for NewValue.
            foreach (XmlNode xn in doc.SelectNodes("/QBXML/QBXMLMsgsRq/InventoryAdjustmentModRq/InventoryAdjustmentMod/InventoryAdjustmentLineMod/ValueAdjustment"))
            {
                if (xn.SelectSingleNode("NewValue") != null)
                {
                    XmlNode ValueAdjustment = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InventoryAdjustmentModRq/InventoryAdjustmentMod/InventoryAdjustmentLineMod/ValueAdjustment/NewValue");
                    xn.RemoveChild(ValueAdjustment);

                }
            }
            // Text replacement unwraps QuantityAdjustment and ValueAdjustment, so their remaining
            // children become direct children of the line. The replacements that follow remove
            // wrappers left empty in self-closing or open-close form. Each assignment to
            // doc.InnerXml reparses the whole document.
            doc.InnerXml = doc.InnerXml.Replace("<QuantityAdjustment>", string.Empty).Replace("</QuantityAdjustment>", string.Empty);
            doc.InnerXml = doc.InnerXml.Replace("<ValueAdjustment>", string.Empty).Replace("</ValueAdjustment>", string.Empty);
            doc.InnerXml = doc.InnerXml.Replace("<ValueAdjustment />", string.Empty);
            doc.InnerXml = doc.InnerXml.Replace("<QuantityAdjustment />", string.Empty);
            doc.InnerXml = doc.InnerXml.Replace("<QuantityAdjustment></QuantityAdjustment>", string.Empty);
            doc.InnerXml = doc.InnerXml.Replace("<ValueAdjustment></ValueAdjustment>", string.Empty);
            // Reassigning doc.InnerXml rebuilt every node, so the earlier inventoryAdjustmentModRq
            // reference is no longer in the document. It must be selected again before requestID
            // is set.
            inventoryAdjustmentModRq = (XmlElement)doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InventoryAdjustmentModRq");
            if (RefNumber != string.Empty)
            {
                // For example, RefNumber "R1" with rowcount 7 would give "RefNumber :R1 RowNumber
                // (By InventoryAdjustmentRefNumber) : 7".
                inventoryAdjustmentModRq.SetAttribute("requestID", "RefNumber :" + RefNumber + " RowNumber (By InventoryAdjustmentRefNumber) : " + rowcount.ToString());
            }
            else
            {
                inventoryAdjustmentModRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // requestText is captured before TxnID and EditSequence are inserted, so the caller's
            // copy lacks them.
            requestText = doc.OuterXml;
            // TxnID goes before the first existing child and EditSequence directly after it, which
            // makes them the first two children of InventoryAdjustmentMod. If the Mod element is
            // empty, FirstChild is null and InsertBefore appends.
            XmlNode SiblingNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InventoryAdjustmentModRq/InventoryAdjustmentMod").FirstChild;
            XmlElement newElem1 = doc.CreateElement("TxnID");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InventoryAdjustmentModRq/InventoryAdjustmentMod").InsertBefore(newElem1, SiblingNode).InnerText = listID;
            XmlElement newElem2 = doc.CreateElement("EditSequence");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/InventoryAdjustmentModRq/InventoryAdjustmentMod").InsertAfter(newElem2, newElem1).InnerText = editSequence;
            string resultstr = string.Empty;
            string filePath1 = string.Empty;
            try
            {
                // In this method the request file is saved before the old session is ended.
                filePath1 = CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                {
                }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                resultstr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Runs in finally, so it also runs after a logged exception, but only when some
                // response text arrived. A missing statusSeverity leaves resp empty, and that
                // response is skipped.
                if (resultstr != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(resultstr);
                    string resp, status;
                    foreach (XmlNode oNodes in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/InventoryAdjustmentModRs"))
                    {
                        resp = string.Empty;
                        try
                        {
                            resp = oNodes.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }
                        if (resp == "Error")
                        {
                            status = string.Empty;
                            try
                            {
                                status = oNodes.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + status + "\n";
                            statusMessage += oNodes.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(resultstr, filePath1);
                }
            }
            // No response appends the validation message for this entry and returns false. Any
            // Error severity in the text also returns false.
            if (resultstr == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofInventoryAdjustment(this);
                statusMessage += "\n ";
                return false;
            }
            if (resultstr.Contains("statusSeverity=\"Error\""))
                return false;
            return true;

        }
        #endregion

    }
}

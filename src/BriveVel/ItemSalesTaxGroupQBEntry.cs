/*
 * Sends one item sales tax group to QuickBooks as a qbXML add or modify request and reports the
 * outcome through a status string. Both methods serialize the object's properties to a temporary
 * XML file, keep the root's inner XML and delete the file, then wrap that XML in a QBXML envelope
 * under the add or modify element. Each send ends the session whose ticket is held in the
 * CommonUtilities singleton, opens a new one under AppName and stores the new ticket there, so
 * sends from other objects share and replace that same session. Response nodes with Error severity
 * are appended to statusMessage and make the method return false.
 */
using System;
using System.Xml.Serialization;
using QuickBookEntities;

namespace BriveVel
{
    /// <summary>
    /// The root element name set here does not reach QuickBooks; only the child elements inside it
    /// are copied into the request.
    /// </summary>
    [XmlRoot("ItemSalesTaxGroupQBEntry",Namespace="", IsNullable=false)]
    public class ItemSalesTaxGroupQBEntry
    {
        private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name=value;
            }
        }

        /// <summary>
        /// Held as a string rather than a bool, so no conversion or check of its value happens in
        /// this class.
        /// </summary>
        private string m_IsActive;
        public string IsActive
        {
            get
            {
                return m_IsActive;
            }
            set
            {
                m_IsActive=value;
            }
        }

        private string m_ItemDesc;
        public string ItemDesc
        {
            get
            {
                return m_ItemDesc;
            }
            set
            {
                m_ItemDesc=value;
            }
        }
        private ItemSalesTaxRef m_ItemSalesTaxRef;
        public ItemSalesTaxRef ItemSalesTaxRef
        {
            get
            {
                return m_ItemSalesTaxRef;
            }
            set
            {
                m_ItemSalesTaxRef =value;
            }
        }

        /// <summary>
        /// Save method
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount,string AppName)
        {
            // The name is the current tick count plus .xml, so two calls made at different ticks
            // get different files in the startup directory.
            string AssemblyDirectory = System.Windows.Forms.Application.StartupPath;
            string strObjectFilePath = AssemblyDirectory + System.IO.Path.DirectorySeparatorChar.ToString() + (System.DateTime.Now.Ticks).ToString() + ".xml";
            // When the startup path contains Program Files, that part is swapped for the shared
            // public documents folder, using the older layout when OSName contains XP; a path
            // without Program Files is unchanged, and any exception here, such as a null OSName,
            // keeps the original path.
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strObjectFilePath = strObjectFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strObjectFilePath = strObjectFilePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            // A serialization failure ends the method with false before any session is touched.
            try
            {
                ObjectXMLSerializer<ItemSalesTaxGroupQBEntry>.Save(this, strObjectFilePath);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            // Only the root's children are kept, e.g. a root wrapping <Name>X</Name> yields just
            // <Name>X</Name>.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(strObjectFilePath);
            string IInnerXml = doc.DocumentElement.InnerXml;

            // The temporary file is deleted once its content is in memory, and a fresh document is
            // started for the request envelope.
            doc = new System.Xml.XmlDocument();
            System.IO.File.Delete(strObjectFilePath);
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // The qbxml processing instruction carries the version reported by CommonUtilities,
            // which sets the request format QuickBooks applies.
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement outerElement = doc.CreateElement("QBXML");
            doc.AppendChild(outerElement);
            System.Xml.XmlElement QBXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            outerElement.AppendChild(QBXMLMsgsRq);
            // With stopOnError QuickBooks stops at the first failing request; this envelope holds
            // just one.
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            System.Xml.XmlElement nameElement = doc.CreateElement("ItemSalesTaxGroupAddRq");
            QBXMLMsgsRq.AppendChild(nameElement);
            System.Xml.XmlElement innerElement = doc.CreateElement("ItemSalesTaxGroupAdd");
            nameElement.AppendChild(innerElement);
            // The serialized property elements become the children of ItemSalesTaxGroupAdd.
            innerElement.InnerXml = IInnerXml;
            string response = string.Empty;
            // The caller receives the full request text whether or not sending succeeds.
            requestText = doc.OuterXml;

            string filePath = string.Empty;
            string reqText = string.Empty;

            try
            {
                // The saved request path is kept so the response can later be stored beside it.
                filePath = CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    // Ends whatever session the shared ticket refers to; a failure, such as no
                    // open session, is ignored so a new session can still begin.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // qbFileOpenDoNotCare lets the session use whichever company file mode QuickBooks
                // currently has; the new ticket replaces the shared one.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                reqText = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                // Any failure while saving, opening the session or processing is only logged,
                // leaving reqText empty, which leads to the false return below.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Runs after both success and a logged failure, but parses only when a reply
                // arrived.
                if (reqText != System.String.Empty)
                {
                    var ResponseXmlDoc1 = new System.Xml.XmlDocument();
                    ResponseXmlDoc1.LoadXml(reqText);
                    System.Xml.XmlNodeList oNodeList1 = ResponseXmlDoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemSalesTaxGroupAddRs");
                    foreach (System.Xml.XmlNode oNode in oNodeList1)
                    {
                        string ErrorType = string.Empty;
                        try
                        {
                            // A missing statusSeverity attribute throws here and is swallowed,
                            // leaving ErrorType empty so the node is not treated as an error.
                            ErrorType = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }
                        if (ErrorType == "Error")
                        {
                            string ErrorLocation = string.Empty;
                            try
                            {
                                // requestID is optional; without it the location text stays empty.
                                ErrorLocation = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + ErrorLocation + "\n";
                            statusMessage += oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // The raw response is saved even when it reports errors.
                    CommonUtilities.GetInstance().SaveResponseFile(reqText, filePath);
                }
            }

            // An empty reply appends the validation message and returns false; a reply containing
            // Error severity anywhere returns false; any other reply, including Warning or Info
            // severities, counts as success.
            if (reqText == System.String.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofItemSalesTaxGroup(this);
                statusMessage += "\n ";
                return false;
            }
            else if (reqText.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Update method
        /// </summary>
        public bool UpdateItemSalesTaxGroupInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName,string listID,string editSequence)
        {
            // Follows the same temporary-file, envelope and session steps as ExportToQuickBooks
            // but builds a modify request for the record identified by listID and editSequence.
            string AssemblyDirectory = System.Windows.Forms.Application.StartupPath;
            string strObjectFilePath = AssemblyDirectory + System.IO.Path.DirectorySeparatorChar.ToString() + (System.DateTime.Now.Ticks).ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strObjectFilePath = strObjectFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strObjectFilePath = strObjectFilePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }
            try
            {
                ObjectXMLSerializer<ItemSalesTaxGroupQBEntry>.Save(this, strObjectFilePath);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(strObjectFilePath);
            string IInnerXml = doc.DocumentElement.InnerXml;

            doc = new System.Xml.XmlDocument();
            System.IO.File.Delete(strObjectFilePath);
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement outerElement = doc.CreateElement("QBXML");
            doc.AppendChild(outerElement);
            System.Xml.XmlElement QBXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            outerElement.AppendChild(QBXMLMsgsRq);
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            System.Xml.XmlElement nameElement = doc.CreateElement("ItemSalesTaxGroupModRq");
            QBXMLMsgsRq.AppendChild(nameElement);
            System.Xml.XmlElement innerElement = doc.CreateElement("ItemSalesTaxGroupMod");
            nameElement.AppendChild(innerElement);
            innerElement.InnerXml = IInnerXml;
            string response = string.Empty;
            requestText = doc.OuterXml;
            // ListID is placed before the first serialized child and EditSequence right after it,
            // e.g. Name, IsActive become ListID, EditSequence, Name, IsActive; if the Mod element
            // has no children, InsertBefore with a null reference appends at the end.
            System.Xml.XmlNode oNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemSalesTaxGroupModRq/ItemSalesTaxGroupMod").FirstChild;
            System.Xml.XmlElement newNode = doc.CreateElement("ListID");
            System.Xml.XmlNode node = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemSalesTaxGroupModRq/ItemSalesTaxGroupMod");
            System.Xml.XmlNode insertedNode = node.InsertBefore(newNode, oNode);
            insertedNode.InnerText = listID;

            System.Xml.XmlElement newElement = doc.CreateElement("EditSequence");
            System.Xml.XmlNode node1 = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemSalesTaxGroupModRq/ItemSalesTaxGroupMod");
            System.Xml.XmlNode insertedNode1 = node1.InsertAfter(newElement, insertedNode);
            insertedNode1.InnerText = editSequence;

            string filePath = string.Empty;
            string reqText = string.Empty;
            try
            {
                filePath = CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                reqText = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);               
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (reqText != System.String.Empty)
                {
                    var ResponseXmlDoc1 = new System.Xml.XmlDocument();
                    ResponseXmlDoc1.LoadXml(reqText);
                    // Only modify response nodes are inspected for errors here.
                    System.Xml.XmlNodeList oNodeList1 = ResponseXmlDoc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemSalesTaxGroupModRs");
                    foreach (System.Xml.XmlNode oNode1 in oNodeList1)
                    {
                        string ErrorType = string.Empty;
                        try
                        {
                            ErrorType = oNode1.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }
                        if (ErrorType == "Error")
                        {
                            string ErrorLocation = string.Empty;
                            try
                            {
                                ErrorLocation = oNode1.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + ErrorLocation + "\n";
                            statusMessage += oNode1.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(reqText, filePath);
                }
            }

            // Same outcome rules as the add request: empty reply or Error severity gives false,
            // anything else true.
            if (reqText == System.String.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofItemSalesTaxGroup(this);
                statusMessage += "\n ";
                return false;
            }
            else if (reqText.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}

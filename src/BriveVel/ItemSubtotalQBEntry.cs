/*
 * Represents a subtotal item by name, active flag and description, and sends it to QuickBooks as
 * an ItemSubtotalAdd or an ItemSubtotalMod qbXML request. Both methods serialize the object to a
 * temporary XML file, take the root's inner XML as the request body and delete the file. They
 * share a session ticket through the CommonUtilities singleton: each call ends the session it
 * finds, begins a new one under AppName and stores that ticket. The result is false when
 * serialization fails, when no response arrives, or when the response text contains an Error
 * severity.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using Interop.QBXMLRP2;


namespace BriveVel
{
    /// <summary>
    /// The root element name is discarded when the request is built, because only its child
    /// elements are kept.
    /// </summary>
    [XmlRootAttribute("ItemSubtotalQBEntry", Namespace = "", IsNullable = false)]
    public class ItemSubtotalQBEntry
    {
        #region private member
        private string m_Name;
        /// <summary>
        /// IsActive is a string, so its text is serialized as given and never checked as a boolean.
        /// </summary>
        private string m_IsActive;
        private string m_ItemDesc; 
        #endregion


        #region Constructor

        public ItemSubtotalQBEntry()
        {

        }
        #endregion
        #region public properties

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }
        public string ItemDesc
        {
            get { return m_ItemDesc; }
            set { m_ItemDesc = value; }
        }
        #endregion
        #region public method

        /// <summary>
        /// This method will export the transactions.Returns true if 
        /// Item Subtotal can be created 
        /// </summary>
        /// <param name="statusMessage">Error message if transaction not exported</param>
        /// <returns></returns>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            // The temporary file is named by the current tick count in the startup folder. It is
            // moved to the public Documents folder when the path contains "Program Files", with
            // the XP layout chosen when OSName contains "XP".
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

            // A serialization failure appends the invalid-mapping message and returns false before
            // QuickBooks is contacted.
            try
            {
                //Saving the object into XML file for getting inner XML for QBXML 
                ObjectXMLSerializer<ItemSubtotalQBEntry>.Save(this, strpath);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data." +
                                 "Application can not send data to QuickBooks.";
                return false;
            }

            // Keeps only the root's inner XML, which holds the Name, IsActive and ItemDesc
            // elements that were not null. The temporary file is deleted right after.
            XmlDocument doc = new XmlDocument();
            doc.Load(strpath);
            string InnerXml = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(strpath);
            // A fresh document holds the request: an ISO-8859-1 declaration, the qbxml version
            // instruction from SuportedVersion, and QBXML/QBXMLMsgsRq with stopOnError.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement ItemSubtotalAddRq = doc.CreateElement("ItemSubtotalAddRq");
            qbXMLMsgsRq.AppendChild(ItemSubtotalAddRq);

            XmlElement ele1 = doc.CreateElement("ItemSubtotalAdd");
            ItemSubtotalAddRq.AppendChild(ele1);

            // The serialized elements go under ItemSubtotalAdd unchanged, since no tag needs
            // renaming. No requestID is set on this request, so the error location read from the
            // response can come out empty.
            ele1.InnerXml = InnerXml;
            // The caller receives the full request text through the ref parameter.
            requestText = doc.OuterXml;
            string filePath1 = string.Empty;
            string resultstr = string.Empty;
            try
            {
                // The request is saved before sending; its path goes to SaveResponseFile with the
                // response.
                filePath1 = CommonUtilities.GetInstance().SaveRequestFile(doc);
                // A failure to close the old ticket is ignored.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // Opens a new session in whatever mode the company file is open in and stores the
                // ticket in the singleton for later calls.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                resultstr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                // Failures are only logged. resultstr stays empty, which the check after the
                // finally block turns into a false result.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Runs even after a logged exception, but only when response text exists. A
                // response without statusSeverity leaves resp empty and adds nothing to the
                // message.
                if (resultstr != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(resultstr);
                    string resp, status;
                    // Each ItemSubtotalAddRs with Error severity appends its requestID, or an
                    // empty location, and QuickBooks' statusMessage.
                    foreach (XmlNode oNodes in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemSubtotalAddRs"))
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
                    // The response is saved whether or not it reports an error.
                    CommonUtilities.GetInstance().SaveResponseFile(resultstr, filePath1);
                }
            }
            // With no response, the message from ValidMessageofItemSubtotal for this item is
            // appended instead of a QuickBooks error.
            if (resultstr == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofItemSubtotal(this);
                statusMessage += "\n ";
                return false;
            }


            // A text search decides the result: any Error severity gives false, and Warn or Info
            // gives true.
            if (resultstr.Contains("statusSeverity=\"Error\""))
                return false;

            return true;
        }
        #endregion
        #region add/update method

        /// <summary>
        /// Create Xml QueryString for Modification
        /// </summary>
        /// <param name="rowcount"></param>
        /// <returns></returns>
        public bool UpdateItemSubtotalInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            // Builds the same body as ExportToQuickBooks but wrapped as ItemSubtotalMod. It then
            // places ListID and EditSequence at the front to name the item and the edit sequence
            // being changed.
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
                ObjectXMLSerializer<ItemSubtotalQBEntry>.Save(this, strpath);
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
            XmlElement ItemSubtotalModRq = doc.CreateElement("ItemSubtotalModRq");
            qbXMLMsgsRq.AppendChild(ItemSubtotalModRq);


            XmlElement ele1 = doc.CreateElement("ItemSubtotalMod");
            ItemSubtotalModRq.AppendChild(ele1);

            ele1.InnerXml = InnerXml;
            // requestText is captured before ListID and EditSequence are inserted, so the caller's
            // copy lacks them.
            requestText = doc.OuterXml;

            // ListID is inserted before the first serialized child and EditSequence right after
            // it. If nothing was serialized, FirstChild is null and InsertBefore appends ListID as
            // the only child.
            XmlNode SiblingNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemSubtotalModRq/ItemSubtotalMod").FirstChild;
            XmlElement newElem1 = doc.CreateElement("ListID");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemSubtotalModRq/ItemSubtotalMod").InsertBefore(newElem1, SiblingNode).InnerText = listID;
            XmlElement newElem2 = doc.CreateElement("EditSequence");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemSubtotalModRq/ItemSubtotalMod").InsertAfter(newElem2, newElem1).InnerText = editSequence;
            string filePath1 = string.Empty;
            string resultstr = string.Empty;
            try
            {
                // Saves the request, ends the previous session ignoring any failure, opens a new
                // session and sends the request.
                filePath1 = CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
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
                // Parsed in finally so that a response received before a later failure is still
                // reported and saved.
                if (resultstr != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(resultstr);
                    string resp, status;
                    // Collects location and statusMessage from each ItemSubtotalModRs with Error
                    // severity.
                    foreach (XmlNode oNodes in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemSubtotalModRs"))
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
            // No response appends the validation message and returns false; any Error severity in
            // the response text also returns false.
            if (resultstr == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofItemSubtotal(this);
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

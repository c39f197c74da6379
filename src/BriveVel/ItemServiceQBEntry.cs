/*
 * Holds the fields of one service item and sends it to QuickBooks as a qbXML add or modify
 * request. Both send methods serialize the object to a temporary file, read back its inner XML and
 * delete the file. They then strip the SalesOrPurchaseREM and SalesAndPurchaseREM wrapper tags as
 * text and place the result under a new QBXML envelope. The shared CommonUtilities singleton
 * supplies the qbXML version, the request processor and the session ticket; each send tries to end
 * the previous session and begins a new one. Response error entries are appended to statusMessage,
 * and the result is true only when a response came back without error severity.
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
    /// The serializer writes this root element, but the send methods discard it and keep only its
    /// children as the body of the add or mod node.
    /// </summary>
    [XmlRoot("ItemServiceQBEntry", Namespace = "", IsNullable = false)]
    public class ItemServiceQBEntry
    {
        #region Private Members
        /// <summary>
        /// Reference and string fields left null are omitted by the serializer, so only values that
        /// were set appear in the request.
        /// </summary>
        private String m_Name;
        private String m_IsActive;
        private QuickBookEntities.ParentRef m_ParentRef;
        private QuickBookEntities.UnitOfMeasureSetRef m_UnitOfMeasureSetRef;
        private String m_IsTaxIncluded;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        /// <summary>
        /// Both collections start empty rather than null. Unless a caller replaces one with null,
        /// its wrapper element is written, self-closed when empty, and then stripped by the send
        /// methods.
        /// </summary>
        private Collection<SalesOrPurchase> m_SalesOrPurchase = new Collection<SalesOrPurchase>();
        private Collection<SalesAndPurchase> m_SalesAndPurchase=new Collection<SalesAndPurchase>();
        #endregion

        /// <summary>
        /// Constructor which creates object of BriveVel.ItemServiceQBEntry
        /// </summary>
        public ItemServiceQBEntry()
        {
        }

        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public String IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }

        public QuickBookEntities.ParentRef ParentRef
        {
            get { return m_ParentRef; }
            set { m_ParentRef = value; }
        }

        public QuickBookEntities.UnitOfMeasureSetRef UnitOfMeasureSetRef
        {
            get { return m_UnitOfMeasureSetRef; }
            set { m_UnitOfMeasureSetRef = value; }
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
        /// <summary>
        /// Items serialize as SalesOrPurchase elements inside a SalesOrPurchaseREM wrapper, which
        /// the send methods remove. The update path renames the items to SalesOrPurchaseMod.
        /// </summary>
        [XmlArray("SalesOrPurchaseREM")]
        public Collection<SalesOrPurchase> SalesOrPurchase
        {
            get { return m_SalesOrPurchase; }
            set { m_SalesOrPurchase = value; }
        }
        /// <summary>
        /// Items serialize as SalesAndPurchase elements inside a SalesAndPurchaseREM wrapper,
        /// stripped the same way and renamed to SalesAndPurchaseMod on update.
        /// </summary>
        [XmlArray("SalesAndPurchaseREM")]
        public Collection<SalesAndPurchase> SalesAndPurchase
        {
            get { return m_SalesAndPurchase; }
            set { m_SalesAndPurchase = value; }
        }

        #region Constructors
        /// <summary>
        /// Method to set ItemServiceQBEntry values to QuickBooks 
        /// </summary>
        /// <param name="statusMessage">Reference string parameter</param>
        /// <param name="requestText">Reference string parameter</param>
        /// <param name="rowcount">Value of a row</param>
        /// <param name="AppName">Conatins Application Name</param>
        /// <returns>True if sucess</returns>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            // The temporary file path is the startup folder plus the current tick count, in the
            // form <startup>\<ticks>.xml.
            string pstrFile = System.Windows.Forms.Application.StartupPath;
            char chr = Path.DirectorySeparatorChar;
            string fname = pstrFile + chr + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // A "Program Files" segment in the path is swapped for a public documents folder
                // chosen by whether the OS name contains "XP". Otherwise, or if this step fails,
                // the path stays as built.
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
                // If serialization fails, the caller gets an invalid mapping message and nothing
                // is sent.
                ObjectXMLSerializer<ItemServiceQBEntry>.Save(this, fname);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            // Reading the file back and taking DocumentElement.InnerXml drops the
            // ItemServiceQBEntry root and keeps only the field elements.
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(fname);
            string strInnerXML = xdoc.DocumentElement.InnerXml;
            xdoc = new XmlDocument();
            // The file is removed once its content is held in strInnerXML, and a new document is
            // started for the request.
            File.Delete(fname);            
            
            // The envelope is built in order: the declaration, the qbxml version instruction from
            // CommonUtilities, then QBXML/QBXMLMsgsRq/ItemServiceAddRq/ItemServiceAdd.
            xdoc.AppendChild(xdoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            xdoc.AppendChild(xdoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement parentNode = xdoc.CreateElement("QBXML");
            xdoc.AppendChild(parentNode);
            System.Xml.XmlElement QBXMLMsgsRqNode = xdoc.CreateElement("QBXMLMsgsRq");
            parentNode.AppendChild(QBXMLMsgsRqNode);
            QBXMLMsgsRqNode.SetAttribute("onError", "stopOnError");
            System.Xml.XmlElement ISARAddRqNode = xdoc.CreateElement("ItemServiceAddRq");
            QBXMLMsgsRqNode.AppendChild(ISARAddRqNode);
            System.Xml.XmlElement AddNode = xdoc.CreateElement("ItemServiceAdd");
            ISARAddRqNode.AppendChild(AddNode);
       
            // Both wrapper tags are removed as literal text, whether self-closed or as an open and
            // close pair, so SalesOrPurchase and SalesAndPurchase sit directly under
            // ItemServiceAdd. Only exact tag text matches.
            strInnerXML = strInnerXML.Replace("<SalesOrPurchaseREM />", string.Empty);
            strInnerXML = strInnerXML.Replace("<SalesOrPurchaseREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("</SalesOrPurchaseREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("<SalesAndPurchaseREM />", string.Empty);
            strInnerXML = strInnerXML.Replace("<SalesAndPurchaseREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("</SalesAndPurchaseREM>", string.Empty);

            // Assigning InnerXml parses the edited string, so it must still be well-formed after
            // the removals.
            AddNode.InnerXml = strInnerXML;
            // requestText gives the caller the complete request as it will be sent.
            requestText = xdoc.OuterXml;
            string outputXMLResponse = string.Empty;
            string strResponse=string.Empty;
            try
            {

                // The request is saved first, and the value returned is kept to pair the response
                // file with it.
                outputXMLResponse = CommonUtilities.GetInstance().SaveRequestFile(xdoc);
                try
                {
                    // Ending the session held in the shared ticket may fail, for example when none
                    // is open; that failure is ignored.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // A fresh session is begun with AppName, and its ticket replaces the shared one
                // before the request is processed.
                CommonUtilities.GetInstance().QBSessionTicket=CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                strResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, xdoc.OuterXml);
            }
            catch (Exception ex)
            {
                // Any exception is only logged, so strResponse stays empty and the method later
                // reports failure.
                CommonUtilities.WriteErrorLog(ex.Message );
                CommonUtilities.WriteErrorLog(ex.StackTrace );
            }
            finally
            {
                // Runs after success or failure. An empty response skips parsing and saving.
                if (strResponse != string.Empty)
                {
                    System.Xml.XmlDocument responseDoc = new System.Xml.XmlDocument();
                    responseDoc.LoadXml(strResponse);
                    // Each ItemServiceAddRs with statusSeverity Error appends its requestID and
                    // statusMessage to the caller's text. A missing statusSeverity or requestID
                    // attribute becomes an empty string.
                    XmlNodeList customer_List = responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceAddRs");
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

                    // The raw response is stored next to the saved request using the value
                    // returned by SaveRequestFile.
                    CommonUtilities.GetInstance().SaveResponseFile(strResponse, outputXMLResponse);
                }
            }
            // No response means processing did not return. A message from
            // ValidMessageofItemService describing this object is appended, and false is returned.
            if (strResponse == string.Empty)
            {

                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemService(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else
            {
                // The result is decided on the raw text: any statusSeverity="Error" returns false,
                // and any other response returns true.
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




        public bool UpdateItemServiceInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            // Temporary file, serialization and envelope are handled as in ExportToQuickBooks. The
            // differences are the ItemServiceModRq/ItemServiceMod nodes, the renamed sales
            // elements and the ListID and EditSequence elements.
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
                ObjectXMLSerializer<ItemServiceQBEntry>.Save(this, fname);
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
            System.Xml.XmlElement ISARAddRqNode = xdoc.CreateElement("ItemServiceModRq");
            QBXMLMsgsRqNode.AppendChild(ISARAddRqNode);
            System.Xml.XmlElement AddNode = xdoc.CreateElement("ItemServiceMod");
            ISARAddRqNode.AppendChild(AddNode);


            // Wrapper tags are stripped first, so the renaming below works on the bare
            // SalesOrPurchase and SalesAndPurchase elements.
            strInnerXML = strInnerXML.Replace("<SalesOrPurchaseREM />", string.Empty);
            strInnerXML = strInnerXML.Replace("<SalesOrPurchaseREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("</SalesOrPurchaseREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("<SalesAndPurchaseREM />", string.Empty);
            strInnerXML = strInnerXML.Replace("<SalesAndPurchaseREM>", string.Empty);
            strInnerXML = strInnerXML.Replace("</SalesAndPurchaseREM>", string.Empty);


            // Renames by tag text, for example <SalesAndPurchase>…</SalesAndPurchase> becomes
            // <SalesAndPurchaseMod>…</SalesAndPurchaseMod>.
            strInnerXML = strInnerXML.Replace("<SalesAndPurchase>", "<SalesAndPurchaseMod>");
            strInnerXML = strInnerXML.Replace("</SalesAndPurchase>", "</SalesAndPurchaseMod>");
            strInnerXML = strInnerXML.Replace("<SalesAndPurchase></SalesAndPurchase>", string.Empty);

            // SalesOrPurchase gets the same rename, becoming SalesOrPurchaseMod.
            strInnerXML = strInnerXML.Replace("<SalesOrPurchase>", "<SalesOrPurchaseMod>");
            strInnerXML = strInnerXML.Replace("</SalesOrPurchase>", "</SalesOrPurchaseMod>");
            strInnerXML = strInnerXML.Replace("<SalesOrPurchase></SalesOrPurchase>", string.Empty);


            // The edited fragment is parsed into ItemServiceMod before ListID and EditSequence are
            // added as DOM nodes.
            AddNode.InnerXml = strInnerXML;
            requestText = xdoc.OuterXml;


            // ListID is inserted before the first existing child so it leads ItemServiceMod. If
            // the node had no children, FirstChild would be null and InsertBefore would append it.
            System.Xml.XmlNode getNode = xdoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemServiceModRq/ItemServiceMod").FirstChild;
            System.Xml.XmlElement childEditNode = xdoc.CreateElement("ListID");
            XmlNode QBEditNode = xdoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemServiceModRq/ItemServiceMod").InsertBefore(childEditNode, getNode);
            // ListID carries the listID argument.
            QBEditNode.InnerText = listID;
            System.Xml.XmlElement childEditSeqNode = xdoc.CreateElement("EditSequence");
            // EditSequence is placed directly after ListID, giving ListID, EditSequence, then the
            // serialized fields.
            XmlNode QBEditSeqNode = xdoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemServiceModRq/ItemServiceMod").InsertAfter(childEditSeqNode, childEditNode);
            QBEditSeqNode.InnerText = editSequence;

            string outputXMLResponse = string.Empty;
            string strResponse = string.Empty;
            try
            {

                // Saving the request, restarting the session and processing follow the same
                // sequence as the add request.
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
                    // Error details come from ItemServiceModRs nodes, the response element for the
                    // modify request.
                    XmlNodeList customer_List = responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemServiceModRs");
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
            // Handling of an empty response and of error severity matches ExportToQuickBooks.
            if (strResponse == string.Empty)
            {

                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemService(this);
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

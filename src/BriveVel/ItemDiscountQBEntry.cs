/*
 * Turns one discount item into a qbXML ItemDiscountAdd or ItemDiscountMod request, sends it to
 * QuickBooks through the shared request processor and reports the outcome. Both methods take the
 * same path. XmlSerializer writes this object to a temporary file, and the inner XML of its root
 * becomes the body of the request element. The request is saved, any previous session is ended and
 * a new one begun, then the response is scanned for error statuses, which are added to
 * statusMessage. The update path also puts ListID and EditSequence ahead of the serialized fields,
 * and each method returns true only when a response came back without statusSeverity="Error".
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using QuickBookEntities;

namespace BriveVel
{
    // Root name used when ObjectXMLSerializer writes the file. Only the root's inner XML is kept
    // later, so this name never reaches QuickBooks.
    [System.Xml.Serialization.XmlRoot("ItemDiscountQBEntry", Namespace = "",
    IsNullable = false)]
    #region ItemDiscountQBEntry
    public class ItemDiscountQBEntry
    {
        #region Member Variables

        private string m_Name;
        private string m_IsActive;
        private ParentRef m_ParentRef;
        private string m_ItemDesc;
        private SalesTaxCodeRef m_SalesTaxCodeRef;
        /// <summary>
        /// DiscountRate and DiscountRatePercent are both plain strings serialized as given; nothing
        /// here checks which one is set or whether the text is numeric.
        /// </summary>
        private string m_DiscountRate;
        private string m_DiscountRatePercent;
        private AccountRef m_AccountRef;

        #endregion

        #region Constructors

        public ItemDiscountQBEntry()
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The serialized child elements follow the order in which these properties are declared,
        /// and that becomes the element order inside ItemDiscountAdd or ItemDiscountMod.
        /// XmlSerializer leaves out properties that are null, so unset fields do not appear in the
        /// request.
        /// </summary>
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
        public ParentRef ParentRef
        {
            get { return m_ParentRef; }
            set { m_ParentRef = value; }
        }
        public string ItemDesc
        {
            get { return m_ItemDesc; }
            set { m_ItemDesc = value; }
        }
        public SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }
        public string DiscountRate
        {
            get { return m_DiscountRate; }
            set { m_DiscountRate = value; }
        }
        public string DiscountRatePercent
        {
            get { return m_DiscountRatePercent; }
            set { m_DiscountRatePercent = value; }
        }
        public AccountRef AccountRef
        {
            get { return m_AccountRef; }
            set { m_AccountRef = value; }
        }
        #endregion

        #region Public Methods


        //Export ItemDiscount
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            // The temporary file name comes from DateTime.Now.Ticks. For example, C:\Program
            // Files\Tool\<ticks>.xml is moved by the Program Files substitution to
            // C:\Users\Public\Documents\Tool\<ticks>.xml, or to the All Users documents folder
            // when the OS name contains XP.
            char pathSaperator = Path.DirectorySeparatorChar;
            string appPath = Application.StartupPath;
            string s = appPath + pathSaperator + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    s = s.Replace("Program Files", @"Documents and Settings\All Users\Documents");

                }
                else
                {
                    s = s.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            // A serialization failure is the only exit before QuickBooks is contacted. It appends
            // a fixed message and returns false, with requestText unchanged.
            try
            {
                ObjectXMLSerializer<ItemDiscountQBEntry>.Save(this, s);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument doc1 = new XmlDocument();
            doc1.Load(s);
            // Only the root's inner XML is kept, so the property elements move under
            // ItemDiscountAdd without the ItemDiscountQBEntry wrapper.
            string content = doc1.DocumentElement.InnerXml;
            doc1 = new XmlDocument();
            // The temporary file serves only to obtain the serialized XML and is removed once its
            // content is in memory.
            File.Delete(s);
            // Builds the envelope: an ISO-8859-1 declaration, a qbxml processing instruction
            // carrying SuportedVersion, then QBXML > QBXMLMsgsRq with onError=stopOnError >
            // ItemDiscountAddRq > ItemDiscountAdd.
            doc1.AppendChild(doc1.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc1.AppendChild(doc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outter = doc1.CreateElement("QBXML");
            doc1.AppendChild(outter);
            XmlElement qbXMLMsgsRq = doc1.CreateElement("QBXMLMsgsRq");
            outter.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement ItemDiscountAddRq = doc1.CreateElement("ItemDiscountAddRq");
            qbXMLMsgsRq.AppendChild(ItemDiscountAddRq);
            XmlElement ItemDiscount = doc1.CreateElement("ItemDiscountAdd");
            ItemDiscountAddRq.AppendChild(ItemDiscount);
            // Assigning InnerXml parses the serialized text again as children of this element.
            ItemDiscount.InnerXml = content;
            // doc1 now is the QBXML complete input
            string StatusCode = string.Empty;
            // requestText returns the full request to the caller whatever happens afterwards.
            requestText = doc1.OuterXml;

            string inputXMLDocPath = string.Empty;
            string responseXML = string.Empty;

            try
            {
                //Save request xml
                inputXMLDocPath = CommonUtilities.GetInstance().SaveRequestFile(doc1);
                // Any earlier session is ended first, with errors ignored, so each call runs in a
                // fresh session opened with qbFileOpenDoNotCare.
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                //process request
                responseXML = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc1.OuterXml);

            }
            catch (Exception ex)
            {
                // Failures while saving, starting the session or processing are only logged.
                // responseXML then stays empty, and the check after the finally block turns that
                // into a false result.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                //Save response XML File
                if (responseXML != string.Empty)
                {
                    // Each ItemDiscountAddRs with statusSeverity Error adds its requestID and
                    // statusMessage to statusMessage. A missing statusSeverity or requestID
                    // attribute is read as empty.
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(responseXML);
                    foreach (XmlNode oNode in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemDiscountAddRs"))
                    {
                        string statusseverity = string.Empty;
                        try
                        {
                            statusseverity = oNode.Attributes["statusSeverity"].Value.ToString();

                        }
                        catch
                        {
                        }
                        // Only the Error severity is reported; other severities add nothing to
                        // statusMessage.
                        if (statusseverity == "Error")
                        {
                            string errorRecord = string.Empty;
                            try
                            {
                                errorRecord = oNode.Attributes["requestID"].Value.ToString();

                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + errorRecord + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();

                        }

                    }
                    // The response is saved against the request path that SaveRequestFile
                    // returned.
                    CommonUtilities.GetInstance().SaveResponseFile(responseXML, inputXMLDocPath);

                }
            }
            // An empty response, whether from an exception or from an empty return, adds the
            // validation text from ValidMessageofItemDiscount instead of a QuickBooks error.
            if (responseXML == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemDiscount(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // A plain text search over the raw response: Error severity anywhere makes the call
            // fail, and anything else counts as success.
            if (responseXML.Contains("statusSeverity=\"Error\""))
                return false;
            return true;

        }


        //Update Item Discounts
        public bool UpdateItemDiscountInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            // Uses the same temporary-file and envelope steps as ExportToQuickBooks, but the
            // request is ItemDiscountModRq > ItemDiscountMod.
            char pathSaperator = Path.DirectorySeparatorChar;
            string appPath = Application.StartupPath;
            string s = appPath + pathSaperator + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    s = s.Replace("Program Files", @"Documents and Settings\All Users\Documents");

                }
                else
                {
                    s = s.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            try
            {
                ObjectXMLSerializer<ItemDiscountQBEntry>.Save(this, s);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument doc1 = new XmlDocument();
            doc1.Load(s);
            string content = doc1.DocumentElement.InnerXml;
            doc1 = new XmlDocument();
            File.Delete(s);
            doc1.AppendChild(doc1.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc1.AppendChild(doc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outter = doc1.CreateElement("QBXML");
            doc1.AppendChild(outter);
            XmlElement qbXMLMsgsRq = doc1.CreateElement("QBXMLMsgsRq");
            outter.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement ItemDiscountModRq = doc1.CreateElement("ItemDiscountModRq");
            qbXMLMsgsRq.AppendChild(ItemDiscountModRq);
            XmlElement ItemDiscount = doc1.CreateElement("ItemDiscountMod");
            ItemDiscountModRq.AppendChild(ItemDiscount);
            ItemDiscount.InnerXml = content;
            // doc now is the QBXML input
            string StatusCode = string.Empty;
            // requestText is taken here, before ListID and EditSequence are inserted, so the text
            // returned to the caller lacks those two elements.
            requestText = doc1.OuterXml;

            // ListID is placed before the first serialized element and EditSequence right after
            // it, so both lead the Mod body. Example: a body of Name, ItemDesc becomes ListID,
            // EditSequence, Name, ItemDesc. If nothing was serialized, firstChild is null and
            // InsertBefore appends ListID as the only child.
            XmlNode firstChild = doc1.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemDiscountModRq/ItemDiscountMod").FirstChild;
            //ItemDiscountMod.ListID
            XmlElement listIDElement = doc1.CreateElement("ListID");
            doc1.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemDiscountModRq/ItemDiscountMod").InsertBefore(listIDElement, firstChild).InnerText = listID;
            //ItemDiscountMod.EditSequence
            XmlElement editSequenceElement = doc1.CreateElement("EditSequence");
            doc1.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemDiscountModRq/ItemDiscountMod").InsertAfter(editSequenceElement, listIDElement).InnerText = editSequence;

            string inputXMLDocPath = string.Empty;
            string responseXML = string.Empty;

            try
            {
                //Save request xml
                inputXMLDocPath = CommonUtilities.GetInstance().SaveRequestFile(doc1);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                //process request
                responseXML = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc1.OuterXml);

            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                //Save response XML File
                if (responseXML != string.Empty)
                {
                    // Collects errors the same way as the add path, but over ItemDiscountModRs
                    // nodes.
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(responseXML);
                    foreach (XmlNode oNode in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemDiscountModRs"))
                    {
                        string statusseverity = string.Empty;
                        try
                        {
                            statusseverity = oNode.Attributes["statusSeverity"].Value.ToString();

                        }
                        catch
                        {
                        }
                        if (statusseverity == "Error")
                        {
                            string errorRecord = string.Empty;
                            try
                            {
                                errorRecord = oNode.Attributes["requestID"].Value.ToString();

                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + errorRecord + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();

                        }

                    }
                    CommonUtilities.GetInstance().SaveResponseFile(responseXML, inputXMLDocPath);

                }
            }
            if (responseXML == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemDiscount(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // Same raw-text Error check as the add path.
            if (responseXML.Contains("statusSeverity=\"Error\""))
                return false;
            return true;

        }
        #endregion
    }
    # endregion
}

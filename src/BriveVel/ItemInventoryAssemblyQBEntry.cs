/*
 * Turns one imported inventory assembly item into a qbXML add or modify request and sends it to
 * QuickBooks. The item first serializes itself to a temporary file. The root element and the REM
 * wrapper of the component lines are then stripped, and the remaining fields are placed inside a
 * QBXML envelope. The request goes out through the request processor and session ticket held by
 * the shared CommonUtilities instance. Any open session there is ended and a new one is begun
 * before sending, and that new session stays open afterwards. Error responses are appended to the
 * caller's statusMessage, and the request and response are saved through CommonUtilities.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Interop.QBXMLRP2;
using QuickBookEntities;

namespace BriveVel
{
    /// <summary>
    /// An inventory assembly item and its component lines, as the import fills it. XmlSerializer
    /// writes the properties in declaration order, which is the qbXML order of
    /// ItemInventoryAssemblyAdd.
    /// </summary>
    [XmlRoot("ItemInventoryAssemblyQBEntry", Namespace = "", IsNullable = false)]
    public class ItemInventoryAssemblyQBEntry
    {
        /// <summary>
        /// Name is the first property, so it is the first child element of the Add or Mod element.
        /// </summary>
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private string m_IsActive;
        public string IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }

        private ParentRef m_ParentRef;
        public ParentRef ParentRef
        {
            get { return m_ParentRef; }
            set { m_ParentRef = value; }
        }

        private UnitOfMeasureSetRef m_UnitOfMeasureSetRef;
        public UnitOfMeasureSetRef UnitOfMeasureSetRef
        {
            get { return m_UnitOfMeasureSetRef; }
            set { m_UnitOfMeasureSetRef = value; }
        }

        private string m_IsTaxIncluded;
        public string IsTaxIncluded
        {
            get { return m_IsTaxIncluded; }
            set { m_IsTaxIncluded = value; }
        }

        private SalesTaxCodeRef m_SalesTaxCodeRef;
        public SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }

        private string m_SalesDesc;
        public string SalesDesc
        {
            get { return m_SalesDesc; }
            set { m_SalesDesc = value; }
        }

        private string m_SalesPrice;
        public string SalesPrice
        {
            get { return m_SalesPrice; }
            set { m_SalesPrice = value; }
        }

        private IncomeAccountRef m_IncomeAccountRef;
        public IncomeAccountRef IncomeAccountRef
        {
            get { return m_IncomeAccountRef; }
            set { m_IncomeAccountRef = value; }
        }

        private string m_PurchaseDesc;
        public string PurchaseDesc
        {
            get { return m_PurchaseDesc; }
            set { m_PurchaseDesc = value; }
        }

        private string m_PurchaseCost;
        public string PurchaseCost
        {
            get { return m_PurchaseCost; }
            set { m_PurchaseCost = value; }
        }

        private PurchaseTaxCodeRef m_PurchaseTaxCodeRef;
        public PurchaseTaxCodeRef PurchaseTaxCodeRef
        {
            get { return m_PurchaseTaxCodeRef; }
            set { m_PurchaseTaxCodeRef = value; }
        }

        private COGSAccountRef m_COGSAccountRef;
        public COGSAccountRef COGSAccountRef
        {
            get { return m_COGSAccountRef; }
            set { m_COGSAccountRef = value; }
        }

        private PrefVendorRef m_PrefVendorRef;
        public PrefVendorRef PrefVendorRef
        {
            get { return m_PrefVendorRef; }
            set { m_PrefVendorRef = value; }
        }

        private AssetAccountRef m_AssetAccountRef;
        public AssetAccountRef AssetAccountRef
        {
            get { return m_AssetAccountRef; }
            set { m_AssetAccountRef = value; }
        }

        private string m_BuildPoint;
        public string BuildPoint
        {
            get { return m_BuildPoint; }
            set { m_BuildPoint = value; }
        }

        /// <summary>
        /// QuantityOnHand, TotalValue and InventoryDate are all plain strings, written as given
        /// with no format check here.
        /// </summary>
        private string m_QuantityOnHand;
        public string QuantityOnHand
        {
            get { return m_QuantityOnHand; }
            set { m_QuantityOnHand = value; }
        }

        private string m_TotalValue;
        public string TotalValue
        {
            get { return m_TotalValue; }
            set { m_TotalValue = value; }
        }

        private string m_InventoryDate;
        public string InventoryDate
        {
            get { return m_InventoryDate; }
            set { m_InventoryDate = value; }
        }

        /// <summary>
        /// Starts as an empty collection, so the property is not null unless a caller sets it so.
        /// An empty collection serializes as a self-closing wrapper element, which the request
        /// builder removes.
        /// </summary>
        private Collection<ItemInventoryAssemblyLine> m_ItemInventoryAssemblyLine = new Collection<ItemInventoryAssemblyLine>();
        /// <summary>
        /// The REM wrapper is meant to be stripped from the request text, leaving the lines as
        /// direct children of the item.
        /// </summary>
        [XmlArray("ItemInventoryAssemblyLineREM")]
        public Collection<ItemInventoryAssemblyLine> ItemInventoryAssemblyLine
        {
            get { return m_ItemInventoryAssemblyLine; }
            set { m_ItemInventoryAssemblyLine = value; }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to handle this type.
        /// </summary>
        public ItemInventoryAssemblyQBEntry() { }

        #region Public Methods
        /// <summary>
        /// Sends this item to QuickBooks as an ItemInventoryAssemblyAdd request in a fresh session
        /// and appends any error text to statusMessage. Returns false if serialization fails, if
        /// no response arrives, or if the response carries an Error severity. rowcount is not read.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            // Passing null for listID skips the ListID and EditSequence insertion, so the Add
            // element holds only the serialized fields.
            return SendToQuickBooks("Add", ref statusMessage, ref requestText, AppName, null, null);
        }

        /// <summary>
        /// Same as ExportToQuickBooks, but sends ItemInventoryAssemblyMod for the item given by
        /// listID and editSequence, which go first in the Mod element. rowcount is not read.
        /// </summary>
        public bool UpdateItemInventoryAssemblyInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            // The same builder with action "Mod" yields ItemInventoryAssemblyModRq wrapping
            // ItemInventoryAssemblyMod.
            return SendToQuickBooks("Mod", ref statusMessage, ref requestText, AppName, listID, editSequence);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds the request the way ItemInventoryQBEntry does: the serialized fields, without
        /// the root element and the REM wrapper of the lines, become the children of
        /// ItemInventoryAssembly{action}. requestText is taken before ListID and EditSequence are
        /// put in.
        /// </summary>
        private bool SendToQuickBooks(string action, ref string statusMessage, ref string requestText, string AppName, string listID, string editSequence)
        {
            // The tick count makes the file name unique per call. Example: a path like C:\Program
            // Files\App\<ticks>.xml.
            string passedXmlFilePath = Application.StartupPath + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // Only a path containing "Program Files" changes. On a non-XP system the example
                // becomes C:\Users\Public\Documents\App\<ticks>.xml. If the OS lookup throws, the
                // catch keeps the unchanged startup path.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    passedXmlFilePath = passedXmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    passedXmlFilePath = passedXmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }
            try
            {
                // If saving fails, a message is appended and false is returned before anything is
                // sent to QuickBooks.
                ObjectXMLSerializer<ItemInventoryAssemblyQBEntry>.Save(this, passedXmlFilePath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(passedXmlFilePath);
            // InnerXml keeps the children of the ItemInventoryAssemblyQBEntry root and drops the
            // root tag itself.
            string xmlData = xmlDoc.DocumentElement.InnerXml;
            // The temporary file is removed once its text is in memory; only xmlData is used from
            // here on.
            File.Delete(passedXmlFilePath);
            // All three forms are removed: the self-closing tag left by an empty line collection,
            // and the open and close tags around a non-empty one. Each ItemInventoryAssemblyLine
            // then sits directly under the item.
            xmlData = xmlData.Replace("<ItemInventoryAssemblyLineREM />", string.Empty);
            xmlData = xmlData.Replace("<ItemInventoryAssemblyLineREM>", string.Empty);
            xmlData = xmlData.Replace("</ItemInventoryAssemblyLineREM>", string.Empty);

            xmlDoc = new XmlDocument();
            // The envelope starts with an XML declaration and a qbxml processing instruction whose
            // version comes from the shared SuportedVersion setting.
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            xmlDoc.AppendChild(xmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = xmlDoc.CreateElement("QBXML");
            xmlDoc.AppendChild(outer);
            XmlElement inner = xmlDoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            // stopOnError asks QuickBooks to stop at the first failing request; this envelope
            // holds only one.
            inner.SetAttribute("onError", "stopOnError");
            // With action "Add" this builds ItemInventoryAssemblyAddRq containing
            // ItemInventoryAssemblyAdd.
            XmlElement request = xmlDoc.CreateElement("ItemInventoryAssembly" + action + "Rq");
            inner.AppendChild(request);
            XmlElement item = xmlDoc.CreateElement("ItemInventoryAssembly" + action);
            request.AppendChild(item);
            // Setting InnerXml parses the stripped fragment into child nodes, so the fragment must
            // be well-formed XML.
            item.InnerXml = xmlData;
            requestText = xmlDoc.OuterXml;
            // For Mod, ListID is placed before the first field and EditSequence right after it,
            // giving ListID, EditSequence, Name, and so on.
            if (listID != null)
            {
                XmlElement listIDElement = xmlDoc.CreateElement("ListID");
                listIDElement.InnerText = listID;
                item.InsertBefore(listIDElement, item.FirstChild);
                XmlElement editSequenceElement = xmlDoc.CreateElement("EditSequence");
                editSequenceElement.InnerText = editSequence;
                item.InsertAfter(editSequenceElement, listIDElement);
            }

            string requestXML = string.Empty;
            string resp = string.Empty;
            try
            {
                // The value returned by SaveRequestFile is kept so SaveResponseFile can pair the
                // response with it.
                requestXML = CommonUtilities.GetInstance().SaveRequestFile(xmlDoc);
                try
                {
                    // Any exception from ending the previous session is swallowed, so a new
                    // session can still be started.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // The new ticket replaces the shared one and is not ended in this method, so later
                // calls find it still open.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, xmlDoc.OuterXml);
            }
            catch (Exception ex)
            {
                // After a logged exception resp stays empty, and the check below reports the
                // failure.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // The finally block runs even after an exception, but it parses only a non-empty
                // response.
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(resp);
                    // Each matching response node with severity Error adds its requestID (empty if
                    // the attribute is missing) and its statusMessage. Warning and Info responses
                    // add nothing.
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAssembly" + action + "Rs"))
                    {
                        if (oNode.Attributes["statusSeverity"] != null && oNode.Attributes["statusSeverity"].Value == "Error")
                        {
                            string strRequestID = oNode.Attributes["requestID"] == null ? string.Empty : oNode.Attributes["requestID"].Value;
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strRequestID + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value;
                        }
                    }
                    // The response is saved only when one was received, together with the saved
                    // request name.
                    CommonUtilities.GetInstance().SaveResponseFile(resp, requestXML);
                }
            }
            // An empty response means the send failed or threw. The validation text for this item
            // is appended instead, and the call returns false.
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemInventory(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // The result is a plain text search of the raw response, so a response with only
            // Warning or Info severity returns true.
            return !resp.Contains("statusSeverity=\"Error\"");
        }
        #endregion
    }
}

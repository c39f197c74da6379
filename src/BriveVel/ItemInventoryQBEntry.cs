/*
 * Sends one inventory item to QuickBooks, either as a new item or as a change to an existing one,
 * and reports the outcome. The item's fields are serialized to XML through a temporary file, and
 * that XML is wrapped in a QBXML request envelope. The request goes out through the request
 * processor and session ticket shared on the CommonUtilities singleton. Each send method ends the
 * stored session, opens a new one and sends the request. It then appends any error text from the
 * response to the caller's statusMessage, and returns true only for a non-empty response with no
 * error severity. The collection type at the end is a plain list of entries.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using Interop.QBXMLRP2;
using System.Xml.Serialization;
using BriveVel;
using QuickBookEntities;

namespace BriveVel
{
    /// <summary>
    /// Only the inner XML of this root element reaches the request, so the root name is discarded;
    /// the child element names produced by the serializer become the body of the Add or Mod
    /// element. Adding or renaming a property therefore changes what is sent.
    /// </summary>
    [XmlRoot("ItemInventoryQBEntry", Namespace = "", IsNullable = false)]    
    public class ItemInventoryQBEntry 
    {
        /// <summary>
        /// Properties left null are omitted by XmlSerializer, so unset fields produce no element in
        /// the request rather than an empty one.
        /// </summary>
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Kept as a string, so whatever text the caller sets is written into the request
        /// unchanged, with no boolean check here.
        /// </summary>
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

        private string m_ManufacturerPartNumber;
        public string ManufacturerPartNumber
        {
            get { return m_ManufacturerPartNumber; }
            set { m_ManufacturerPartNumber = value; }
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

        /// <summary>
        /// Prices, costs, quantities and the date below are strings and are passed through as
        /// written; any number or date formatting must be done by the caller before export.
        /// </summary>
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

        private string m_ReorderPoint;
        public string ReorderPoint
        {
            get { return m_ReorderPoint; }
            set { m_ReorderPoint = value; }
        }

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
        #region Constructors

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to handle this type.
        /// </summary>
        public ItemInventoryQBEntry() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Appends to statusMessage rather than replacing it, so messages from several rows can
        /// build up in one string; requestText receives the full request XML. Returns false on a
        /// serialization failure, when no response comes back, or when the response has any error
        /// severity.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            #region Variable Declaration.
            string appPath = Application.StartupPath;
            // The temporary file name is the startup path plus the current tick count, so calls in
            // different ticks get different files.
            string passedXmlFilePath = appPath + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // For example, a startup path under "C:\Program Files\X" becomes
                // "C:\Users\Public\Documents\X\<ticks>.xml" on a non-XP system. If OSName throws,
                // the empty catch leaves the path under the startup folder.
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
                // A serialization failure returns false before any session is touched, so nothing
                // is sent for this entry.
                ObjectXMLSerializer<ItemInventoryQBEntry>.Save(this, passedXmlFilePath);                
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument xmlDoc = new XmlDocument();
            // The object is read back from the file only to take the inner XML of its root, and
            // the file is deleted once that string is held.
            xmlDoc.Load(passedXmlFilePath);            
            string xmlData = xmlDoc.DocumentElement.InnerXml;
            xmlDoc = new XmlDocument();
            System.IO.File.Delete(passedXmlFilePath);            
            // Builds QBXML > QBXMLMsgsRq > ItemInventoryAddRq > ItemInventoryAdd, with the
            // processing instruction's version taken from the shared utilities.
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            xmlDoc.AppendChild(xmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = xmlDoc.CreateElement("QBXML");
            xmlDoc.AppendChild(outer);
            XmlElement inner = xmlDoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            // stopOnError makes QuickBooks stop at the first failing request in the message set.
            inner.SetAttribute("onError", "stopOnError");
            XmlElement item = xmlDoc.CreateElement("ItemInventoryAddRq");
            inner.AppendChild(item);
            XmlElement income = xmlDoc.CreateElement("ItemInventoryAdd");
            item.AppendChild(income);            
            // Assigning InnerXml parses the serialized fields as children of ItemInventoryAdd, so
            // the serialized text must be well-formed XML.
            income.InnerXml = xmlData;
            string requestXML = string.Empty;
            // Set before sending, so the caller gets the request text even when the send below
            // fails.
            requestText = xmlDoc.OuterXml;
            string responseXML = string.Empty;
            string resp = string.Empty;
            #endregion

            try
            {
                #region Processing of request
                #region Append Connection String
                // The value returned here is kept so that SaveResponseFile can later store the
                // response next to this request.
                requestXML = CommonUtilities.GetInstance().SaveRequestFile(xmlDoc);
                try
                {
                    // Any failure while ending the old ticket is ignored so that a new session can
                    // still be opened.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // The new ticket is stored on the singleton, so the next call to either method
                // ends this session first.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                // If BeginSession or ProcessRequest throws, resp stays empty, and the
                // empty-response branch below reports the failure.
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, xmlDoc.OuterXml);
                #endregion
                #endregion
            }
            catch (System.Exception ex)
            {
                #region Handling Exception
                // The exception is only logged; the user sees the item validation message added
                // further down instead of the exception text.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                #endregion
            }
            finally
            {
                #region Responce Status
                // The finally block runs after a send or after a logged failure, and parses the
                // response only when one arrived.
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(resp);
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryAddRs"))
                    {
                        string strStatusSeverity = String.Empty;
                        try
                        {
                            // A missing statusSeverity attribute throws inside the try, so the
                            // severity stays empty and the node is not treated as an error; a
                            // Warning severity is not treated as one either.
                            strStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }
                        if (strStatusSeverity == "Error")
                        {
                            string strRequestID = String.Empty;
                            try
                            {
                                strRequestID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + "\n ";
                            // With no requestID attribute the line reads "The Error location is "
                            // followed by nothing, and QuickBooks' statusMessage text comes after
                            // it.
                            statusMessage = statusMessage + "\nThe Error location is " + strRequestID + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }                    
                    // Responses are saved only when one was received; an empty resp skips saving
                    // entirely.
                    CommonUtilities.GetInstance().SaveResponseFile(resp, requestXML);
                }
                #endregion
            }
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                // No response means the send failed, so field-level hints from
                // ValidMessageofItemInventory are appended between blank lines.
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemInventory(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }            
            return true;
        }
        /// <summary>
        /// Same flow as ExportToQuickBooks, but it builds an ItemInventoryModRq and adds listID and
        /// editSequence so QuickBooks can find the item and check that it has not changed since
        /// editSequence was read.
        /// </summary>
        public bool UpdateItemInventoryInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            string appPath = Application.StartupPath;
            string passedXmlFilePath = appPath + Path.DirectorySeparatorChar.ToString() + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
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
                ObjectXMLSerializer<ItemInventoryQBEntry>.Save(this, passedXmlFilePath);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(passedXmlFilePath);
            string xmlData = xmlDoc.DocumentElement.InnerXml;
            xmlDoc = new XmlDocument();
            System.IO.File.Delete(passedXmlFilePath);
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            xmlDoc.AppendChild(xmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = xmlDoc.CreateElement("QBXML");
            xmlDoc.AppendChild(outer);
            XmlElement inner = xmlDoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");
            XmlElement item = xmlDoc.CreateElement("ItemInventoryModRq");
            inner.AppendChild(item);
            XmlElement income = xmlDoc.CreateElement("ItemInventoryMod");
            item.AppendChild(income);            
            income.InnerXml = xmlData;
            string requestXML = string.Empty;
            requestText = xmlDoc.OuterXml;
            // Taken before ListID is inserted, so it points at the first serialized field element.
            XmlNode FirstNodeItemInvQuery = xmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemInventoryModRq/ItemInventoryMod").FirstChild;
            XmlElement newxmlElement = xmlDoc.CreateElement("ListID");
            XmlNode refparentNode = xmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemInventoryModRq/ItemInventoryMod");
            // Inserting before that first field makes ListID the first child. If serialization
            // produced no children, FirstChild is null and InsertBefore appends at the end, which
            // still leaves ListID first.
            XmlNode insertedelement = refparentNode.InsertBefore(newxmlElement, FirstNodeItemInvQuery);
            insertedelement.InnerText = listID;
            XmlElement newxmlElement1 = xmlDoc.CreateElement("EditSequence");
            XmlNode refparentNode1 = xmlDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemInventoryModRq/ItemInventoryMod");
            // EditSequence goes directly after ListID, so the order becomes ListID, EditSequence,
            // then the serialized fields.
            XmlNode insertedelement1 = refparentNode1.InsertAfter(newxmlElement1, newxmlElement);
            insertedelement1.InnerText = editSequence;
            string responseXML = string.Empty;
            string resp = string.Empty;
            try
            {
                #region Processing of request
                #region Append Connection String
                requestXML = CommonUtilities.GetInstance().SaveRequestFile(xmlDoc);
                try
                {
                    // Ends the ticket left by the previous call of either method; failures are
                    // ignored as in the add path.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, xmlDoc.OuterXml);
                #endregion
                #endregion
            }
            catch (System.Exception ex)
            {
                #region Handling Exception
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                #endregion
            }
            finally
            {
                #region Responce Status
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(resp);
                    // Reads ItemInventoryModRs nodes, matching the Mod request, so severity from
                    // Add responses would not be seen by this loop.
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemInventoryModRs"))
                    {
                        string strStatusSeverity = String.Empty;
                        try
                        {
                            strStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }
                        if (strStatusSeverity == "Error")
                        {
                            string strRequestID = String.Empty;
                            try
                            {
                                strRequestID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strRequestID + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(resp, requestXML);
                }
                #endregion
            }
            // An empty response, whether from an exception or an empty return, is reported with
            // the same validation hint as an add and returns false.
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemInventory(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (resp.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Holds entries for batch handling with the add or update method per item; it adds no behavior
    /// beyond Collection&lt;T&gt;.
    /// </summary>
    public class ItemInventoryQBEntryCollection : Collection<ItemInventoryQBEntry>
    {
        public ItemInventoryQBEntryCollection() { }

    }
}

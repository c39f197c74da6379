/*
 * Serializes a non-inventory item's fields to a temporary XML file and keeps only the children of
 * the root element. It wraps them in a qbXML add or modify request, sends the request through the
 * shared request processor held by CommonUtilities, and reads the reply. Both send paths end any
 * open session and begin a new one, storing the ticket on the same singleton, so they share that
 * session state. Error text from the reply, or a validation message when no reply arrives, is
 * appended to the caller's statusMessage.
 */
namespace BriveVel
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Only the inner XML of this root element is kept, so the root name itself never appears in
    /// the request sent to QuickBooks.
    /// </summary>
    [XmlRoot("ItemNonInventoryQBEntry", Namespace="", IsNullable=false)]
    public class ItemNonInventoryQBEntry
    {
        /// <summary>
        /// Flags such as IsActive are held as strings, so the serializer writes whatever text was
        /// set, and a null string member produces no element at all.
        /// </summary>
        private string m_IsActive;
        private string m_IsTaxIncluded;
        private string m_ManufacturerPartNumber;
        private string m_Name;
        private QuickBookEntities.ParentRef m_ParentRef;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        /// <summary>
        /// Both lists start empty rather than null, so an unused list still serializes as an empty
        /// wrapper element that the Replace calls later strip out.
        /// </summary>
        private Collection<SalesAndPurchase> m_SalesAndPurchase = new Collection<SalesAndPurchase>();
        private Collection<SalesOrPurchase> m_SalesOrPurchase = new Collection<SalesOrPurchase>();
        private QuickBookEntities.UnitOfMeasureSetRef m_UnitOfMeasureSetRef;

        /// <summary>
        /// Returns true only when a non-empty reply arrives and that reply text contains no
        /// statusSeverity="Error"; failures are reported by appending to statusMessage rather than
        /// by throwing.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            // The tick count makes the temporary name unique per call, for example the startup
            // folder followed by a long number and ".xml".
            var fileName = Application.StartupPath + Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // When the startup path contains "Program Files", the temporary file moves to the
                // shared public documents folder; the OS name picks the XP or later folder layout.
                // Any failure here is swallowed and the original path is kept.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fileName = fileName.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    fileName = fileName.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }
            try
            {
                // If serialization throws, the method appends the mapping message and returns
                // false before any contact with QuickBooks.
                ObjectXMLSerializer<ItemNonInventoryQBEntry>.Save(this, fileName);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            var doc = new XmlDocument();
            doc.Load(fileName);
            // The children of the root are copied out, the file is deleted, and doc is replaced so
            // it can be rebuilt as the request envelope.
            var innerXMl = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(fileName);

            #region xml header

            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1",null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            var qBXML = doc.CreateElement("QBXML");
            doc.AppendChild(qBXML);
            var qBXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qBXML.AppendChild(qBXMLMsgsRq);
            // stopOnError tells QuickBooks to stop processing at the first failing request in this
            // message set.
            qBXMLMsgsRq.SetAttribute("onError", "stopOnError");
            var itemAddRq = doc.CreateElement("ItemNonInventoryAddRq");
            qBXMLMsgsRq.AppendChild(itemAddRq);
            var itemAdd = doc.CreateElement("ItemNonInventoryAdd");
            itemAddRq.AppendChild(itemAdd);

            #endregion
            // Removing the wrapper tags leaves each list item as a direct child of
            // ItemNonInventoryAdd; the self-closing form is what an empty list serializes to.
            innerXMl = innerXMl.Replace("<SalesOrPurchaseREM />", string.Empty);
            innerXMl = innerXMl.Replace("<SalesOrPurchaseREM>", string.Empty);
            innerXMl = innerXMl.Replace("</SalesOrPurchaseREM>", string.Empty);
            
            innerXMl = innerXMl.Replace("<SalesAndPurchaseREM />", string.Empty);
            innerXMl = innerXMl.Replace("<SalesAndPurchaseREM>", string.Empty);
            innerXMl = innerXMl.Replace("</SalesAndPurchaseREM>", string.Empty);
            

            itemAdd.InnerXml = innerXMl;
            
            // The request text is handed back before sending, so the caller has it even when the
            // send fails.
            requestText = doc.OuterXml;
            string szXMLFileName = string.Empty;
            string strResponse = string.Empty;
            try
            {
                // The returned file name is passed later to SaveResponseFile so the reply is saved
                // alongside its request.
                szXMLFileName=CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    // Any earlier session is ended, with errors ignored in case none is open, and
                    // a new one is begun, so each call runs in a fresh session on the shared
                    // ticket.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket );
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                strResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception Ex)
            {
                // After a failure strResponse stays empty, which sends control to the
                // validation-message branch below.
                CommonUtilities.WriteErrorLog(Ex.Message);
                CommonUtilities.WriteErrorLog(Ex.StackTrace);
            }
            finally
            {
                if (strResponse != string.Empty)
                {
                    var doc1 = new XmlDocument();
                    doc1.LoadXml(strResponse);
                    // For each add reply, a statusSeverity of "Error" appends the requestID as the
                    // error location and then the reply's statusMessage. A missing statusSeverity
                    // leaves the status empty, so that reply is treated as a success.
                    foreach (XmlNode rsNode in doc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryAddRs"))
                    {
                        string responseStatus = string.Empty;
                        try
                        {
                            responseStatus = rsNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }

                        if (responseStatus == "Error")
                        {
                            string errordescription = string.Empty;
                            try
                            {
                                errordescription = rsNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + errordescription + "\n";
                            statusMessage += rsNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // The reply is saved only when one was received.
                    CommonUtilities.GetInstance().SaveResponseFile(strResponse, szXMLFileName);
                }
            }

            // No reply means the send failed, so the text from ValidMessageofItemNonInventory for
            // this item is appended instead.
            if (strResponse == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofItemNonInventory(this);
                statusMessage += "\n ";
                return false;
            }
            else if (strResponse.Contains("statusSeverity=\"Error\""))
            {
                
                // This is a plain text search on the raw reply; the error details were already
                // appended in the finally block.
                return false;
            }
            return true;
            
            
        }

        /// <summary>
        /// Follows the same flow as ExportToQuickBooks but builds a modify request, adding the
        /// ListID and EditSequence supplied by the caller to identify the item and its current
        /// version.
        /// </summary>
        public bool UpdateItemNonInventoryInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            var fileName = Application.StartupPath + Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fileName = fileName.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    fileName = fileName.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            try
            {
                ObjectXMLSerializer<ItemNonInventoryQBEntry>.Save(this, fileName);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }

            var doc = new XmlDocument();
            doc.Load(fileName);
            var innerXMl = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(fileName);
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            var qBXML = doc.CreateElement("QBXML");
            doc.AppendChild(qBXML);
            var qBXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qBXML.AppendChild(qBXMLMsgsRq);
            qBXMLMsgsRq.SetAttribute("onError", "stopOnError");
            var itemModRq = doc.CreateElement("ItemNonInventoryModRq");
            qBXMLMsgsRq.AppendChild(itemModRq);
            var itemAdd = doc.CreateElement("ItemNonInventoryMod");
            itemModRq.AppendChild(itemAdd);

            innerXMl = innerXMl.Replace("<SalesOrPurchaseREM />", string.Empty);
            innerXMl = innerXMl.Replace("<SalesOrPurchaseREM>", string.Empty);
            innerXMl = innerXMl.Replace("</SalesOrPurchaseREM>", string.Empty);
            
            innerXMl = innerXMl.Replace("<SalesAndPurchaseREM />", string.Empty);
            innerXMl = innerXMl.Replace("<SalesAndPurchaseREM>", string.Empty);
            innerXMl = innerXMl.Replace("</SalesAndPurchaseREM>", string.Empty);
            // Inside a modify request the list items go under the Mod element names, so
            // "<SalesAndPurchase>" becomes "<SalesAndPurchaseMod>" and likewise for
            // SalesOrPurchase.
            innerXMl = innerXMl.Replace("<SalesAndPurchase>", "<SalesAndPurchaseMod>");
            innerXMl = innerXMl.Replace("</SalesAndPurchase>", "</SalesAndPurchaseMod>");
            innerXMl = innerXMl.Replace("<SalesAndPurchase></SalesAndPurchase>", string.Empty);
            innerXMl = innerXMl.Replace("<SalesOrPurchase>", "<SalesOrPurchaseMod>");
            innerXMl = innerXMl.Replace("</SalesOrPurchase>", "</SalesOrPurchaseMod>");
            innerXMl = innerXMl.Replace("<SalesOrPurchase></SalesOrPurchase>", string.Empty);
            itemAdd.InnerXml = innerXMl;


            
            // requestText is taken here, before ListID and EditSequence are inserted, so the text
            // returned to the caller does not contain those two elements.
            requestText = doc.OuterXml;

            // ListID goes in as the first child of ItemNonInventoryMod and EditSequence directly
            // after it, so both come before every serialized field.
            XmlNode firstChild = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemNonInventoryModRq/ItemNonInventoryMod").FirstChild;
            XmlElement childToInsertforlistid = doc.CreateElement("ListID");
            XmlElement qbRefNode = (XmlElement) doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemNonInventoryModRq/ItemNonInventoryMod").InsertBefore(childToInsertforlistid, firstChild);
            qbRefNode.InnerText =listID;


            XmlElement childToInsertforEditSequence = doc.CreateElement("EditSequence");
            XmlElement xmlElementeditsequence = (XmlElement)doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemNonInventoryModRq/ItemNonInventoryMod").InsertAfter(childToInsertforEditSequence, childToInsertforlistid);
            xmlElementeditsequence.InnerText =editSequence;


            string szXMLFileName = string.Empty;
            string strResponse = string.Empty;
            try
            {
                szXMLFileName = CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // As in the add path, a new session replaces the stored ticket before the request
                // is processed.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                strResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception Ex)
            {
                CommonUtilities.WriteErrorLog(Ex.Message);
                CommonUtilities.WriteErrorLog(Ex.StackTrace);
            }
            finally
            {
                if (strResponse != string.Empty)
                {
                    var doc1 = new XmlDocument();
                    doc1.LoadXml(strResponse);
                    // Only modify replies are examined here; the error reporting matches the add
                    // path.
                    foreach (XmlNode rsNode in doc1.SelectNodes("/QBXML/QBXMLMsgsRs/ItemNonInventoryModRs"))
                    {
                        string responseStatus = string.Empty;
                        try
                        {
                            responseStatus = rsNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }

                        if (responseStatus == "Error")
                        {
                            string errordescription = string.Empty;
                            try
                            {
                                errordescription = rsNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + errordescription + "\n";
                            statusMessage += rsNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(strResponse, szXMLFileName);
                }
            }

            // An empty reply again yields the validation message and a false result.
            if (strResponse == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofItemNonInventory(this);
                statusMessage += "\n ";
                return false;
            }
            else if (strResponse.Contains("statusSeverity=\"Error\""))
            {

                // A reply holding any error severity fails the update even though its messages
                // were already appended.
                return false;
            }
            return true;
        }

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

        /// <summary>
        /// A null reference object is left out of the serialized XML, so that field is simply
        /// absent from the request.
        /// </summary>
        public QuickBookEntities.ParentRef ParentRef
        {
            get { return m_ParentRef; }
            set { m_ParentRef = value; }
        }

        public string ManufacturerPartNumber
        {
            get { return m_ManufacturerPartNumber; }
            set { m_ManufacturerPartNumber = value; }
        }

        public QuickBookEntities.UnitOfMeasureSetRef UnitOfMeasureSetRef
        {
            get { return m_UnitOfMeasureSetRef; }
            set { m_UnitOfMeasureSetRef = value; }
        }

        public string IsTaxIncluded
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
        /// The serializer wraps the items in a SalesOrPurchaseREM element and, by default, names
        /// each item after its type; the send methods strip that wrapper and rely on that item
        /// name.
        /// </summary>
        [XmlArray("SalesOrPurchaseREM")]
        public Collection<SalesOrPurchase> SalesOrPurchase
        {
            get { return m_SalesOrPurchase; }
            set { m_SalesOrPurchase = value; }
        }

        /// <summary>
        /// The SalesAndPurchaseREM wrapper is likewise removed, and in modify requests the item
        /// tags are renamed.
        /// </summary>
        [XmlArray("SalesAndPurchaseREM")]
        public Collection<SalesAndPurchase> SalesAndPurchase
        {
            get { return m_SalesAndPurchase; }
            set { m_SalesAndPurchase = value; }
        }
    }
}

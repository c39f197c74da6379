/*
 * Holds the fields of one item group and sends them to QuickBooks as a qbXML add or modify
 * request. Each send method serializes the object to a temporary XML file, reads back the root
 * element's inner XML, deletes the file, and wraps that XML in a QBXML envelope whose request
 * element depends on the method. Both then end any session held on the shared CommonUtilities
 * instance, begin a new one, send the request, save request and response files, and add any
 * reported error to statusMessage. A collection type adds lookup of an entry by name.
 */
namespace BriveVel
{
    using QuickBookEntities;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Forms;
    using System.IO;
    using System.Xml.Serialization;
    using System.Xml;
    using Interop.QBXMLRP2;
    using Streams;
    /// <summary>
    /// This is the class that has all the propeties of an Item Group
    /// </summary>
    [XmlRoot("ItemGroupQBEntry", Namespace = "", IsNullable = false)]
    public class ItemGroupQBEntry

    {
        /// <summary>
        /// Starts as an empty collection, so the getter returns a usable list unless the setter
        /// assigns null. It is serialized inside an ItemGroupLineREM wrapper, which both send
        /// methods strip so that each ItemGroupLine ends up directly under the request element.
        /// </summary>
        private System.Collections.ObjectModel.Collection<BriveVel . ItemGroupLine> m_ItemGroupLine = 
            new System.Collections.ObjectModel.Collection<BriveVel . ItemGroupLine>();
        
        private string m_Name;
        /// <summary>
        /// IsActive and IsPrintItemsInGroup are kept as text rather than booleans, so whatever
        /// string the caller sets is what gets serialized.
        /// </summary>
        private string m_IsActive;
        private string m_ItemDesc;
        private UnitOfMeasureSetRef m_UnitOfMeasureSetRef;
        private string m_IsPrintItemsInGroup;
        public ItemGroupQBEntry()
        {
        }

        /// <summary>
        /// Gets or sets the value of Name
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of IsActive
        /// </summary>
        public string IsActive
        {
            get
            {
                return m_IsActive;
            }
            set
            {
                m_IsActive = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of ItemDesc
        /// </summary>
        public string ItemDesc
        {
            get
            {
                return m_ItemDesc;
            }
            set
            {
                m_ItemDesc = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of Unit Of Measure Set Reference
        /// </summary>

        public UnitOfMeasureSetRef UnitOfMeasureSetRef
        {
            get
            {
                return m_UnitOfMeasureSetRef;
            }
            set
            {
                m_UnitOfMeasureSetRef = value;
            }
        }
        /// <summary>
        /// Gets or sets the value of IsPrintItemsInGroup
        /// </summary>
        public string IsPrintItemsInGroup
        {
            get
            {
                return m_IsPrintItemsInGroup;
            }
            set
            {
                m_IsPrintItemsInGroup = value;
            }
        }



        /// <summary>
        /// Gets or sets the Item Group Lines.
        /// </summary>
        [XmlArray("ItemGroupLineREM")]
        public Collection<ItemGroupLine> ItemGroupLine
        {
            get
            {
                return m_ItemGroupLine;
            }
            set
            {
                m_ItemGroupLine = value;
            }
        }

        /// <summary>
        /// This method will export the Mapping Data to QuickBooks
        /// </summary>
        /// <param name="statusMessage">This parameter accept string value that represent staus message</param>
        /// <param name="requestText">this parameter represent QBXML request</param>
        /// <param name="rowcount">This parameter represent rowcount</param>
        /// <returns></returns>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {


            // The temporary file is named after the current tick count inside the application's
            // startup folder. For example, a startup path of C:\Program Files\App gives C:\Program
            // Files\App\123.xml.
            string OutPutData = Application.StartupPath;
            char Pathseperator = System.IO.Path.DirectorySeparatorChar;
            string FilePath = OutPutData + Pathseperator.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";

            try
            {
                // A path under Program Files is moved to the shared documents folder, using the
                // older layout when the OS name contains XP. For example, C:\Program
                // Files\App\123.xml becomes C:\Users\Public\Documents\App\123.xml. Any exception
                // here is swallowed and the path is left as built.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    FilePath = FilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    FilePath = FilePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch { }


            try
            {
                // If serialization throws, nothing is sent; a message is appended and the method
                // returns false.
                ObjectXMLSerializer<ItemGroupQBEntry>.Save(this, FilePath);

            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";

                return false;


            }
            // Only the root's inner XML is kept, which drops the ItemGroupQBEntry wrapper element.
            // The same variable then receives a fresh document for the request, and the temporary
            // file is deleted once it has been read.
            XmlDocument doc = new XmlDocument();
            doc.Load(FilePath);
            String strInnerxml = doc.DocumentElement.InnerXml;
            doc = new System.Xml.XmlDocument();
            File.Delete(FilePath);


            //create the xml document container 

            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // The qbxml processing instruction carries the version from SuportedVersion, so the
            // request format follows that shared setting.
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            System.Xml.XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // With stopOnError, QuickBooks stops processing the message set at the first failed
            // request.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            System.Xml.XmlElement ItemGroupAddRq = doc.CreateElement("ItemGroupAddRq");
            qbXMLMsgsRq.AppendChild(ItemGroupAddRq);
            System.Xml.XmlElement ItemGroupAdd = doc.CreateElement("ItemGroupAdd");
            ItemGroupAddRq.AppendChild(ItemGroupAdd);


            // Removes the array wrapper tags in both their empty and open/close forms. For
            // example,
            // <Name>A</Name><ItemGroupLineREM><ItemGroupLine>…</ItemGroupLine></ItemGroupLineREM>
            // becomes <Name>A</Name><ItemGroupLine>…</ItemGroupLine>, which is then parsed as the
            // content of ItemGroupAdd.
            strInnerxml = strInnerxml.Replace("<ItemGroupLineREM />", string.Empty);
            strInnerxml = strInnerxml.Replace("<ItemGroupLineREM>", string.Empty);
            strInnerxml = strInnerxml.Replace("</ItemGroupLineREM>", string.Empty);
            ItemGroupAdd.InnerXml = strInnerxml;

            // requestText is set before sending, so the caller receives the request text even when
            // sending fails.
            requestText = doc.OuterXml;
            string Path = string.Empty;

            string ResponsePath = string.Empty;

            try
            {

                // The path returned for the saved request is passed to SaveResponseFile later,
                // which pairs the response with its request.
                Path = CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    // Any session already held on the shared instance is ended first, and a
                    // failure is ignored, for example when none is open. The new ticket is stored
                    // back on the shared instance, so later calls use it.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                // ProcessRequest returns the response XML itself, not a file path; that text is
                // what LoadXml parses below.
                ResponsePath = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                // A failure anywhere in saving, connecting or sending is only logged, which leaves
                // ResponsePath empty so the check below reports it.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {

                // Runs whether or not sending threw, but parses only when a response arrived. With
                // XmlResolver set to null, external resources referenced by the response are not
                // resolved.
                if (ResponsePath != String.Empty)
                {
                    System.Xml.XmlDocument resxmlDoc = new System.Xml.XmlDocument();
                    resxmlDoc.XmlResolver = null;
                    resxmlDoc.LoadXml(ResponsePath);
                    foreach (System.Xml.XmlNode oNode in resxmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemGroupAddRs"))
                    {
                        string responseStatusCode = string.Empty;
                        try
                        {
                            // A missing statusSeverity or requestID attribute is caught and left
                            // as an empty string, so that response is not treated as an error.
                            responseStatusCode = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch { }
                        if (responseStatusCode == "Error")
                        {
                            string reqID = string.Empty;
                            try
                            {
                                reqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage = statusMessage + "\n ";

                            statusMessage = statusMessage + "\nThe Error location is " + reqID + "\n";

                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(ResponsePath, Path);
                }
            }
            // An empty response means the request never completed. The message from
            // ValidMessageofItemGroup for this entry is appended between newlines, and the method
            // returns false.
            if (ResponsePath == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemGroup(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // This is a plain text search over the whole response: any statusSeverity="Error"
            // fails the call, and every other severity returns true.
            if (ResponsePath.Contains("statusSeverity=\"Error\""))
                return false;

            return true;
        }


        /// <summary>
        /// This method will update an existing Item Group in QuickBooks with the Mapping Data
        /// </summary>
        /// <param name="statusMessage">This parameter accept string value that represent staus message</param>
        /// <param name="requestText">this parameter represent QBXML request</param>
        /// <param name="rowcount">This parameter represent rowcount</param>
        /// <returns></returns>
        public bool UpdateItemGroupInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {


            // Builds the temporary file path, serializes and unwraps the XML in the same steps as
            // ExportToQuickBooks; only the request element and the added identifiers differ.
            string OutPutData = Application.StartupPath;
            char Pathseperator = System.IO.Path.DirectorySeparatorChar;
            string FilePath = OutPutData + Pathseperator.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";

            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    FilePath = FilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    FilePath = FilePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch { }


            try
            {
                ObjectXMLSerializer<ItemGroupQBEntry>.Save(this, FilePath);

            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";

                return false;


            }
            XmlDocument doc = new XmlDocument();
            doc.Load(FilePath);
            String strInnerxml = doc.DocumentElement.InnerXml;
            doc = new System.Xml.XmlDocument();
            File.Delete(FilePath);


            //create the xml document container 

            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            System.Xml.XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            System.Xml.XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // The variables keep the Add names, but the elements created are ItemGroupModRq and
            // ItemGroupMod.
            System.Xml.XmlElement ItemGroupAddRq = doc.CreateElement("ItemGroupModRq");
            qbXMLMsgsRq.AppendChild(ItemGroupAddRq);
            System.Xml.XmlElement ItemGroupAdd = doc.CreateElement("ItemGroupMod");
            ItemGroupAddRq.AppendChild(ItemGroupAdd);


            strInnerxml = strInnerxml.Replace("<ItemGroupLineREM />", string.Empty);
            strInnerxml = strInnerxml.Replace("<ItemGroupLineREM>", string.Empty);
            strInnerxml = strInnerxml.Replace("</ItemGroupLineREM>", string.Empty);
            ItemGroupAdd.InnerXml = strInnerxml;

            // requestText is captured here, before ListID and EditSequence are inserted, so it
            // lacks them while the doc.OuterXml that is sent includes them.
            requestText = doc.OuterXml;

            // The first serialized field, for example Name, is used as the anchor. ListID goes
            // before it and EditSequence right after ListID, giving ListID, EditSequence, then the
            // fields. If ItemGroupMod has no children, FirstChild is null and InsertBefore appends
            // ListID at the end.
            XmlNode oInvoiceNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemGroupModRq/ItemGroupMod").FirstChild;

            System.Xml.XmlElement ListID = doc.CreateElement("ListID");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemGroupModRq/ItemGroupMod").InsertBefore(ListID, oInvoiceNode).InnerText = listID;
            System.Xml.XmlElement EditSequence = doc.CreateElement("EditSequence");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemGroupModRq/ItemGroupMod").InsertAfter(EditSequence, ListID).InnerText = editSequence;


            string Path = string.Empty;
            string ResponsePath = string.Empty;

            try
            {

                Path = CommonUtilities.GetInstance().SaveRequestFile(doc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                ResponsePath = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {

                if (ResponsePath != String.Empty)
                {
                    System.Xml.XmlDocument resxmlDoc = new System.Xml.XmlDocument();
                    resxmlDoc.XmlResolver = null;
                    resxmlDoc.LoadXml(ResponsePath);
                    // Error entries are read from ItemGroupModRs elements, matching the modify
                    // request.
                    foreach (System.Xml.XmlNode oNode in resxmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemGroupModRs"))
                    {
                        string responseStatusCode = string.Empty;
                        try
                        {
                            responseStatusCode = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch { }
                        if (responseStatusCode == "Error")
                        {
                            string reqID = string.Empty;
                            try
                            {
                                reqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage = statusMessage + "\n ";

                            statusMessage = statusMessage + "\nThe Error location is " + reqID + "\n";

                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(ResponsePath, Path);
                }
            }
            if (ResponsePath == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemGroup(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            if (ResponsePath.Contains("statusSeverity=\"Error\""))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Collection of Item Group entries
    /// </summary>
    public class ItemGroupQBEntryCollection : Collection<ItemGroupQBEntry>
    {
        public ItemGroupQBEntryCollection()
        {
        }

        /// <summary>
        /// Returns the Item Group entry with the given name, or null if none matches.
        /// </summary>
        public ItemGroupQBEntry FindItemGroupEntry(string name)
        {
            // Scans in order and returns the first entry whose Name is equal under ordinal string
            // equality, so with duplicate names the later entries are never returned. A null name
            // matches an entry whose Name is null.
            foreach (ItemGroupQBEntry entry in this)
            {
                if (entry.Name == name)
                {
                    return entry;
                }
            }
            return null;
        }
    }

}

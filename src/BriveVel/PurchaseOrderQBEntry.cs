/*
 * Builds qbXML purchase order requests from an order object and its lines, sends them to
 * QuickBooks and reports the outcome. ExportToQuickBooks and UpdatePurchaseOrderInQuickBooks both
 * serialize the object to a temporary XML file and read the children of its root back as text.
 * They strip the collection wrapper tags by string replacement, drop Phone, Fax and Email, and
 * wrap the rest in a PurchaseOrderAddRq or PurchaseOrderModRq envelope. Each of the three public
 * methods goes through the shared CommonUtilities instance: it ends the current session ticket,
 * begins a new one and processes the request, replacing the ticket held there. Failures come back
 * as text appended to the caller's statusMessage with a false result, or as an empty string from
 * the reference number query.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Interop.QBXMLRP2;
namespace BriveVel
{
    /// <summary>
    /// The root element name does not reach QuickBooks, because the export methods keep only the
    /// root's inner XML.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("PurchaseOrderQBEntry", Namespace = "", IsNullable = false)]
    public class PurchaseOrderQBEntry
    {
        private QuickBookEntities.VendorRef m_VendorRef;
        private QuickBookEntities.ClassRef m_ClassRef;
        private QuickBookEntities.ShipToEntityRef m_ShipToEntityRef;
        private QuickBookEntities.TemplateRef m_TemplateRef;
        private string m_TxnDate;
        private string m_RefNumber;
        /// <summary>
        /// The collections start empty rather than null, so an order with no addresses or lines
        /// still serializes an empty wrapper such as VendorAddressREM. The export methods remove
        /// that wrapper.
        /// </summary>
        private Collection<QuickBookEntities.VendorAddress> m_VendorAddress = new Collection<QuickBookEntities.VendorAddress>();
        private Collection<QuickBookEntities.ShipAddress> m_ShipAddress = new Collection<QuickBookEntities.ShipAddress>();
        private QuickBookEntities.TermsRef m_TermsRef;
        private string m_DueDate;
        private string m_ExpectedDate;
        private QuickBookEntities.ShipMethodRef m_ShipMethodRef;
        private string m_FOB;
        private string m_Memo;
        private string m_VendorMsg;
        private string m_IsToBePrinted;
        private string m_IsToBeEmailed;
        private string m_IsTaxIncluded;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        private string m_Other1;
        private string m_Other2;
        private string m_ExchangeRate;
        /// <summary>
        /// Stays DateTime.MinValue until it is set; it is never serialized and serves only the date
        /// lookups in PurchaseOrderQBEntryCollection.
        /// </summary>
        private DateTime m_PurchaseOrderDate;
        private string m_Phone;
        private string m_Fax;
        private string m_Email;
        private Collection<PurchaseOrderLineAdd> m_PurchaseOrderLineAdd = new Collection<PurchaseOrderLineAdd>();
        public PurchaseOrderQBEntry()
        { }
        public QuickBookEntities.VendorRef VendorRef
        {
            get { return m_VendorRef; }
            set { m_VendorRef = value; }
        }
        public QuickBookEntities.ClassRef ClassRef
        {
            get { return m_ClassRef; }
            set { m_ClassRef = value; }
        }
        public QuickBookEntities.ShipToEntityRef ShipToEntityRef
        {
            get { return m_ShipToEntityRef; }
            set { m_ShipToEntityRef = value; }
        }
        public QuickBookEntities.TemplateRef TemplateRef
        {
            get { return m_TemplateRef; }
            set { m_TemplateRef = value; }
        }
        /// <summary>
        /// Uses the same filter as the date fields below: the stored text is returned only when it
        /// parses to a date after DateTime.MinValue. Otherwise the getter returns null and the
        /// TxnDate element is omitted.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string TxnDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)
                        return null;
                    else
                        return Convert.ToString(m_TxnDate);
                }
                catch
                {
                    return null;
                }
            }
            set { m_TxnDate = value; }
        }
        public string RefNumber
        {
            get { return m_RefNumber; }
            set { m_RefNumber = value; }
        }
        /// <summary>
        /// XmlArray names the wrapper VendorAddressREM. The export methods delete that wrapper's
        /// tags so the VendorAddress items sit directly under the add or modify element.
        /// </summary>
        [System.Xml.Serialization.XmlArray("VendorAddressREM")]
        public Collection<QuickBookEntities.VendorAddress> VendorAddress
        {
            get { return m_VendorAddress; }
            set { m_VendorAddress = value; }
        }
        [System.Xml.Serialization.XmlArray("ShipAddressREM")]
        public Collection<QuickBookEntities.ShipAddress> ShipAddress
        {
            get { return m_ShipAddress; }
            set { m_ShipAddress = value; }
        }
        public QuickBookEntities.TermsRef TermsRef
        {
            get { return m_TermsRef; }
            set { m_TermsRef = value; }
        }
        /// <summary>
        /// Returns null for an unset or unparsable due date, so the element is left out of the
        /// request.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string DueDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_DueDate) <= DateTime.MinValue)
                        return null;
                    else
                        return Convert.ToString(m_DueDate);
                }
                catch
                {
                    return null;
                }
            }
            set { m_DueDate = value; }
        }
        /// <summary>
        /// Filtered the same way as DueDate, so only text that parses as a date is sent.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string ExpectedDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_ExpectedDate) <= DateTime.MinValue)
                        return null;
                    else
                        return Convert.ToString(m_ExpectedDate);
                }
                catch
                {
                    return null;
                }
            }
            set { m_ExpectedDate = value; }
        }
        public QuickBookEntities.ShipMethodRef ShipMethodRef
        {
            get { return m_ShipMethodRef; }
            set { m_ShipMethodRef = value; }
        }
        public string FOB
        {
            get { return m_FOB; }
            set { m_FOB = value; }
        }
        public string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; }
        }
        public string VendorMsg
        {
            get { return m_VendorMsg; }
            set { m_VendorMsg = value; }
        }
        /// <summary>
        /// These flags are free text; any string set here is sent as is, and null leaves the
        /// element out.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string IsToBePrinted
        {
            get { return m_IsToBePrinted; }
            set { m_IsToBePrinted = value; }
        }
        [System.Xml.Serialization.XmlElement(DataType = "string")]
        public string IsToBeEmailed
        {
            get { return m_IsToBeEmailed; }
            set { m_IsToBeEmailed = value; }
        }
        [System.Xml.Serialization.XmlElement(DataType = "string")]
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
        public string Other1
        {
            get { return m_Other1; }
            set { m_Other1 = value; }
        }
        public string Other2
        {
            get { return m_Other2; }
            set { m_Other2 = value; }
        }
        public string ExchangeRate
        {
            get { return m_ExchangeRate; }
            set { m_ExchangeRate = value; }
        }

        /// <summary>
        /// Phone, Fax and Email are serialized with the rest but removed from the request before it
        /// is sent.
        /// </summary>
        public string Phone
        {
            get { return m_Phone; }
            set { m_Phone = value; }
        }
        public string Fax
        {
            get { return m_Fax; }
            set { m_Fax = value; }
        }
        public string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }
        /// <summary>
        /// Each line is written as a PurchaseOrderLineAdd item inside a PurchaseOrderLineAddREM
        /// wrapper, which the export methods later unwrap.
        /// </summary>
        [System.Xml.Serialization.XmlArray("PurchaseOrderLineAddREM")]
        public Collection<PurchaseOrderLineAdd> PurchaseOrderLineAdd
        {
            get { return m_PurchaseOrderLineAdd; }
            set { m_PurchaseOrderLineAdd = value; }
        }
        /// <summary>
        /// XmlIgnore keeps this date out of the serialized request.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime PurchaseOrderDate
        {
            get { return m_PurchaseOrderDate; }
            set { m_PurchaseOrderDate = value; }
        }
        /// <summary>
        /// Save PurchaseOrderQBEntry object into QuickBooks and maintain a log for
        /// the same.Return value false,if any invalid value is written into QuickBooks.
        /// </summary>
        /// <param name="statusMessage"></param>
        /// <param name="requestText"></param>
        /// <param name="rowcount"></param>
        /// <param name="AppName"></param>
        /// <returns></returns>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            // The temporary file name uses the current tick count, so repeated calls write
            // separate files in the startup folder.
            string fileName = Application.StartupPath + Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // If the startup path contains "Program Files", the file goes to the shared
                // documents folder instead. The XP form of that folder is used when the OS name
                // contains "XP", and the Users\Public form otherwise. An exception here is
                // swallowed and the path stays as built.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fileName = fileName.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    fileName = fileName.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch { }
            try
            {
                // If serialization throws, the caller gets the invalid-mapping message and false,
                // and nothing is sent to QuickBooks.
                ObjectXMLSerializer<PurchaseOrderQBEntry>.Save(this, fileName);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument doc = new XmlDocument();
            //Load Template
            doc.Load(fileName);
            // InnerXml drops the PurchaseOrderQBEntry root and keeps its child elements as text.
            // The temporary file is deleted once that text is held.
            string inner = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(fileName);
            //Write XML File Header
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // The qbxml processing instruction carries the version from SuportedVersion. It must
            // come before the QBXML root element.
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml",
            "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement inner1 = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner1);
            // stopOnError tells QuickBooks to stop the message set at the first failing request;
            // this set holds only one request.
            inner1.SetAttribute("onError", "stopOnError");
            XmlElement inner2 = doc.CreateElement("PurchaseOrderAddRq");
            inner1.AppendChild(inner2);
            XmlElement inner3 = doc.CreateElement("PurchaseOrderAdd");
            inner2.AppendChild(inner3);
            // Removing the wrapper tags leaves the line items as direct children of
            // PurchaseOrderAdd. For example, a PurchaseOrderLineAddREM holding one line with Desc
            // "x" becomes just that PurchaseOrderLineAdd element. The self-closing forms cover
            // empty collections and lines with no fields set.
            inner = inner.Replace("<PurchaseOrderLineAddREM />", string.Empty);
            inner = inner.Replace("<PurchaseOrderLineAddREM>", string.Empty);
            inner = inner.Replace("</PurchaseOrderLineAddREM>", string.Empty);
            inner = inner.Replace("<PurchaseOrderLineAdd />", string.Empty);
            inner = inner.Replace("<VendorAddressREM />", string.Empty);
            inner = inner.Replace("<VendorAddressREM>", string.Empty);
            inner = inner.Replace("</VendorAddressREM>", string.Empty);
            inner = inner.Replace("<ShipAddressREM />", string.Empty);
            inner = inner.Replace("<ShipAddressREM>", string.Empty);
            inner = inner.Replace("</ShipAddressREM>", string.Empty);
            // Assigning InnerXml re-parses the edited text, so every replacement above must keep
            // it well-formed or this line throws.
            inner3.InnerXml = inner;
            string refNumber = string.Empty;
            // The path matches the single PurchaseOrderAdd, so each of these loops runs once. Each
            // loop removes the first Phone, Fax or Email child if one is present.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/PurchaseOrderAddRq/PurchaseOrderAdd"))
            {
                if (node.SelectSingleNode("Phone") != null)
                {
                    XmlNode subNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PurchaseOrderAddRq/PurchaseOrderAdd/Phone");
                    inner3.RemoveChild(subNode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/PurchaseOrderAddRq/PurchaseOrderAdd"))
            {
                if (node.SelectSingleNode("Fax") != null)
                {
                    XmlNode subNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PurchaseOrderAddRq/PurchaseOrderAdd/Fax");
                    inner3.RemoveChild(subNode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/PurchaseOrderAddRq/PurchaseOrderAdd"))
            {
                if (node.SelectSingleNode("Email") != null)
                {
                    XmlNode subNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PurchaseOrderAddRq/PurchaseOrderAdd/Email");
                    inner3.RemoveChild(subNode);
                }
            }
            // RefNumber is read only to label the request.
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/PurchaseOrderAddRq/PurchaseOrderAdd"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    refNumber = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            // For RefNumber "PO-7" and rowcount 12, requestID becomes "RefNumber :PO-7 RowNumber
            // (By Refnumber) : 12". QuickBooks echoes requestID on the response, and the error
            // text below reports it as the error location.
            if (refNumber != string.Empty)
            {
                inner2.SetAttribute("requestID", "RefNumber :" + refNumber + " RowNumber (By Refnumber) : " + rowcount.ToString());
            }
            else
            {
                inner2.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // The caller receives the exact XML that is sent.
            requestText = doc.OuterXml;
            string responseData = string.Empty;
            string inputXMLDocument = string.Empty;
            try
            {
                // Any earlier session on the shared ticket is ended first. A failure here, such as
                // having no open session yet, is ignored.
                try
                {
                    //Process Request
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                {

                }
                // The value SaveRequestFile returns is later handed to SaveResponseFile together
                // with the response.
                inputXMLDocument = CommonUtilities.GetInstance().SaveRequestFile(doc);
                // A new session replaces the shared ticket. qbFileOpenDoNotCare opens the company
                // file without requiring single-user or multi-user mode.
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                responseData = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                // Any exception from begin or process is logged and leaves responseData empty. The
                // empty check below then turns that into a validation message and a false result.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }

            if (responseData != string.Empty)
            {
                XmlDocument outputXMLDoc = new XmlDocument();
                // A response that is not well-formed XML makes LoadXml throw out of this method.
                outputXMLDoc.LoadXml(responseData);
                foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/PurchaseOrderAddRs"))
                {
                    // Only Error responses add text: a blank line, the echoed requestID as
                    // location, then QuickBooks' statusMessage. Warn and Info responses add
                    // nothing.
                    string resStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                    if (resStatusSeverity == "Error")
                    {
                        string status = string.Empty;
                        try
                        {
                            // If the response has no requestID, the location is left blank.
                            status = oNode.Attributes["requestID"].Value.ToString();
                        }
                        catch { }
                        statusMessage += "\n ";
                        statusMessage += "\nThe Error location is " + status + "\n";
                        statusMessage += oNode.Attributes["statusMessage"].Value.ToString();
                    }
                } //end of for each node
                // The response is saved whether or not it reported an error.
                CommonUtilities.GetInstance().SaveResponseFile(responseData, inputXMLDocument);
            } //end of outputDoc

            // An empty response means nothing came back, so the text from
            // ValidMessageofPurchaseOrder for this order is appended instead.
            if (responseData == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofPurchaseOrder(this);
                statusMessage += "\n ";
                return false;
            }
            // This is a plain text search of the whole response. Only an Error severity gives
            // false; Warn or Info still return true.
            if (responseData.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This Function checks if RefNumber exists in QuickBooks or not
        /// </summary>
        /// <param name="RefNo"></param>
        /// <returns>string,responsedata</returns>
        public string CheckAndGetRefNoExistsInQuickBooks(string RefNo, string AppName)
        {
            // Builds a PurchaseOrderQueryRq for the given reference number. The method reads none
            // of this object's fields, only its arguments and the shared CommonUtilities state.
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement inner1 = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner1);
            inner1.SetAttribute("onError", "stopOnError");
            XmlElement inner2 = doc.CreateElement("PurchaseOrderQueryRq");
            inner1.AppendChild(inner2);
            XmlElement inner3 = doc.CreateElement("RefNumber");
            inner3.InnerText = RefNo;
            inner2.AppendChild(inner3);
            // IncludeRetElement limits each returned purchase order to its TxnID.
            XmlElement inner4 = doc.CreateElement("IncludeRetElement");
            inner4.InnerText = "TxnID";
            inner2.AppendChild(inner4);
            string responseData = string.Empty;
            try
            {
                try
                {
                    ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                {
                }
                // The shared ticket is replaced just as in the export methods.
                CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                responseData = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                // An exception is logged and gives an empty result.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return string.Empty;
            }

            // An empty string covers no response, an Error, a Warn and an exception alike, so the
            // caller cannot tell them apart. Any other response is returned as raw XML.
            if (responseData == string.Empty)
            {
                return string.Empty;
            }
            if (responseData.Contains("statusSeverity=\"Error\""))
            {
                return string.Empty;
            }
            if (responseData.Contains("statusSeverity=\"Warn\""))
            {
                return string.Empty;
            }
            return responseData;
        }
        /// <summary>
        /// Updates PurchaseOrder entry in QuickBooks
        /// </summary>
        /// <param name="statusMessage"></param>
        /// <param name="requestText"></param>
        /// <param name="rowcount"></param>
        /// <param name="AppName"></param>
        /// <param name="listID"></param>
        /// <param name="editSequence"></param>
        /// <returns></returns>
        public bool UpdatePurchaseOrderInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            // The temporary file, serialization and unwrapping follow the same steps as
            // ExportToQuickBooks, with a modify envelope instead.
            string fileName = Application.StartupPath + Path.DirectorySeparatorChar + DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    fileName = fileName.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    fileName = fileName.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch { }
            try
            {
                ObjectXMLSerializer<PurchaseOrderQBEntry>.Save(this, fileName);
            }
            catch
            {
                statusMessage += "\n ";
                statusMessage += "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument doc = new XmlDocument();
            //Load Template
            doc.Load(fileName);
            string inner = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(fileName);
            //Write XML File Header
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml",
            "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = doc.CreateElement("QBXML");
            doc.AppendChild(outer);
            XmlElement inner1 = doc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner1);
            inner1.SetAttribute("onError", "stopOnError");
            XmlElement inner2 = doc.CreateElement("PurchaseOrderModRq");
            inner1.AppendChild(inner2);
            XmlElement inner3 = doc.CreateElement("PurchaseOrderMod");
            inner2.AppendChild(inner3);

            // A modify request uses Mod element names, so any Add-named line tags are renamed. For
            // example, an ItemLineAdd element becomes ItemLineMod.
            inner = inner.Replace("<PurchaseOrderPerItemREM>", string.Empty);
            inner = inner.Replace("</PurchaseOrderPerItemREM>", string.Empty);

            inner = inner.Replace("<ItemLineAdd>", "<ItemLineMod>");
            inner = inner.Replace("</ItemLineAdd>", "</ItemLineMod>");

            // The rename does not touch "<PurchaseOrderLineAdd />" or the PurchaseOrderLineAddREM
            // tags, because neither contains the exact text "<PurchaseOrderLineAdd>". Those forms
            // are removed below as in the add request.
            inner = inner.Replace("<PurchaseOrderLineAdd>", "<PurchaseOrderLineMod>");
            inner = inner.Replace("</PurchaseOrderLineAdd>", "</PurchaseOrderLineMod>");

            inner = inner.Replace("<AppliedToTxnAdd>", "<AppliedToTxnMod>");
            inner = inner.Replace("</AppliedToTxnAdd>", "</AppliedToTxnMod>");


            inner = inner.Replace("<PurchaseOrderLineAddREM />", string.Empty);
            inner = inner.Replace("<PurchaseOrderLineAddREM>", string.Empty);
            inner = inner.Replace("</PurchaseOrderLineAddREM>", string.Empty);
            inner = inner.Replace("<PurchaseOrderLineAdd />", string.Empty);
            inner = inner.Replace("<VendorAddressREM />", string.Empty);
            inner = inner.Replace("<VendorAddressREM>", string.Empty);
            inner = inner.Replace("</VendorAddressREM>", string.Empty);
            inner = inner.Replace("<ShipAddressREM />", string.Empty);
            inner = inner.Replace("<ShipAddressREM>", string.Empty);
            inner = inner.Replace("</ShipAddressREM>", string.Empty);

            // Every exact "<ItemRef>" tag gets a TxnLineID of -1 just before it, which qbXML reads
            // as a line to be added.
            inner = inner.Replace("<ItemRef>", "<TxnLineID>-1</TxnLineID><ItemRef>");
            inner3.InnerXml = inner;
            string refNumber = string.Empty;
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/PurchaseOrderModRq/PurchaseOrderMod"))
            {
                if (node.SelectSingleNode("Phone") != null)
                {
                    XmlNode subNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PurchaseOrderModRq/PurchaseOrderMod/Phone");
                    inner3.RemoveChild(subNode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/PurchaseOrderModRq/PurchaseOrderMod"))
            {
                if (node.SelectSingleNode("Fax") != null)
                {
                    XmlNode subNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PurchaseOrderModRq/PurchaseOrderMod/Fax");
                    inner3.RemoveChild(subNode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/PurchaseOrderModRq/PurchaseOrderMod"))
            {
                if (node.SelectSingleNode("Email") != null)
                {
                    XmlNode subNode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PurchaseOrderModRq/PurchaseOrderMod/Email");
                    inner3.RemoveChild(subNode);
                }
            }
            foreach (XmlNode node in doc.SelectNodes("/QBXML/QBXMLMsgsRq/PurchaseOrderModRq/PurchaseOrderMod"))
            {
                if (node.SelectSingleNode("RefNumber") != null)
                {
                    refNumber = node.SelectSingleNode("RefNumber").InnerText.ToString();
                }
            }
            if (refNumber != string.Empty)
            {
                // For RefNumber "PO-7" and rowcount 12, requestID becomes "RefNumber :PO-7
                // RowNumber (By PurchaseOrderRefNumber) : 12".
                inner2.SetAttribute("requestID", "RefNumber :" + refNumber + " RowNumber (By PurchaseOrderRefNumber) : " + rowcount.ToString());
            }
            else
            {
                inner2.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }

            // requestText is captured before TxnID and EditSequence are inserted, so the text
            // returned to the caller does not contain them.
            requestText = doc.OuterXml;
            // The first child of PurchaseOrderMod is the anchor for the new TxnID element.
            XmlNode refnode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PurchaseOrderModRq/PurchaseOrderMod").FirstChild;
            XmlElement tempNode = doc.CreateElement("TxnID");
            // InsertBefore returns the inserted node, so its text is set to listID in the same
            // statement. This places TxnID as the first child.
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PurchaseOrderModRq/PurchaseOrderMod").InsertBefore(tempNode, refnode).InnerText = listID;
            XmlElement seqNode = doc.CreateElement("EditSequence");
            // EditSequence goes directly after TxnID, so both lead the modify element as qbXML
            // expects.
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PurchaseOrderModRq/PurchaseOrderMod").InsertAfter(seqNode, tempNode).InnerText = editSequence;
            string responseData = string.Empty;
            string inputXMLTXNID = string.Empty;
            try
            {
                try
                {
                    // Here the request file is saved before the old session is ended; the export
                    // method saves it after.
                    inputXMLTXNID = CommonUtilities.GetInstance().SaveRequestFile(doc);
                    //Process Request
                    try
                    {
                        ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                    }
                    catch
                    {
                    }
                    CommonUtilities.GetInstance().QBSessionTicket = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);
                    responseData = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                }
            }
            finally
            {
                // The finally block runs once the catch has logged any failure. Unlike the export
                // method, a missing statusSeverity is caught and leaves the severity empty, so
                // that node is skipped.
                if (responseData != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(responseData);
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/PurchaseOrderModRs"))
                    {
                        string resStatusSeverity = string.Empty;
                        try
                        {
                            resStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch { }
                        if (resStatusSeverity == "Error")
                        {
                            string status = string.Empty;
                            try
                            {
                                status = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            statusMessage += "\n ";
                            statusMessage += "\nThe Error location is " + status + "\n";
                            statusMessage += oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    } //end of for each node
                    CommonUtilities.GetInstance().SaveResponseFile(responseData, inputXMLTXNID);
                } //end of outputDoc
            }
            // An empty response adds the validation text and returns false, the same as in
            // ExportToQuickBooks.
            if (responseData == string.Empty)
            {
                statusMessage += "\n ";
                statusMessage += CommonUtilities.GetInstance().ValidMessageofPurchaseOrder(this);
                statusMessage += "\n ";
                return false;
            }
            // Any Error in the response text gives false, even when it was already reported above.
            if (responseData.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            return true;
        }
    }
}

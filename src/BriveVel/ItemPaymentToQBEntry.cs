/*
 * Builds QBXML add and modify requests for a payment item from this object's fields and sends them
 * to QuickBooks. Each export method serializes the object to a temporary XML file, reads back the
 * root's inner XML, deletes the file, and wraps that XML in a QBXML envelope. It then saves the
 * request, ends any session held on the shared request processor, begins a new one and processes
 * the request. Error entries in the response are appended to statusMessage, and the response is
 * saved. The CommonUtilities singleton holds the processor, the session ticket and the supported
 * version, so each call ends and replaces the session left by the previous one.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using QuickBookEntities;


namespace BriveVel
{
    /// <summary>
    /// Only the children of this root element are copied into the request, so the root name itself
    /// never reaches QuickBooks.
    /// </summary>
    [XmlRoot("ItemPaymentQBEntry", Namespace = "", IsNullable = false)]
    public class ItemPaymentQBEntry
    {

        private string m_Name;

        private string m_IsActive;

        private string m_ItemDesc;

        private DepositToAccountRef m_DepositToAccountRef;

        private PaymentMethodRef m_PaymentMethodRef;


        /// <summary>
        /// XmlSerializer, whose attributes this class carries, needs a public parameterless
        /// constructor to handle the type.
        /// </summary>
        public ItemPaymentQBEntry()
        {
        }

        #region Public Properties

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


        /// <summary>
        /// With XmlSerializer's default handling, a null reference property writes no element, so
        /// unset refs are left out of the request.
        /// </summary>
        public DepositToAccountRef DepositToAccountRef
        {
            get { return m_DepositToAccountRef; }
            set { m_DepositToAccountRef = value; }
        }


        public PaymentMethodRef PaymentMethodRef
        {
            get { return m_PaymentMethodRef; }
            set { m_PaymentMethodRef = value; }
        }



        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when a response came back and its raw text holds no
        /// statusSeverity="Error". statusMessage is only appended to, never cleared. requestText
        /// receives the full request XML.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            string exePath = System.Windows.Forms.Application.StartupPath;
            // The tick count makes the temporary name unique per call, for example
            // StartupPath\638000000000000000.xml.
            string strFileName = exePath + System.IO.Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // Swaps the "Program Files" segment for a public documents folder, for example
                // C:\Program Files\App\1.xml becomes C:\Users\Public\Documents\App\1.xml off XP.
                // Paths without that segment stay unchanged, and any failure here keeps the
                // original path.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strFileName = strFileName.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strFileName = strFileName.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            { }
            try
            {
                // If serialization fails, a mapping error is reported and false is returned before
                // anything is sent.
                ObjectXMLSerializer<ItemPaymentQBEntry>.Save(this, strFileName);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }

            //The request XML defines a request to add itempayment data to QuickBooks
            XmlDocument dtdoc = new XmlDocument();

            //Load the itempayment XML file, which is serialized from ItemPaymentQBEntry object.
            dtdoc.Load(strFileName);

            //Get the inner xml of itempayment XML and dump it to request XML
            string strInnerXml = dtdoc.DocumentElement.InnerXml;
            // The serialized document is discarded once its inner XML is copied, and the variable
            // is reused for the request envelope.
            dtdoc = new XmlDocument();


            // The temporary file is deleted only after its content has been read into strInnerXml.
            System.IO.File.Delete(strFileName);

            dtdoc.AppendChild(dtdoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // The qbxml processing instruction takes its version from the shared utilities, so
            // every request uses the same supported version.
            dtdoc.AppendChild(dtdoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = dtdoc.CreateElement("QBXML");
            dtdoc.AppendChild(outer);

            XmlElement inner = dtdoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            // stopOnError asks QuickBooks to stop processing later requests in this message set
            // after one fails.
            inner.SetAttribute("onError", "stopOnError");

            XmlElement vendorAdd = dtdoc.CreateElement("ItemPaymentAddRq");
            inner.AppendChild(vendorAdd);

            XmlElement vendorAddrq = dtdoc.CreateElement("ItemPaymentAdd");
            vendorAdd.AppendChild(vendorAddrq);

            // Setting InnerXml parses the serialized child elements, such as Name and IsActive,
            // into ItemPaymentAdd.
            vendorAddrq.InnerXml = strInnerXml;

            string resp = string.Empty;
            // requestText is captured before sending, so the caller has it even when the send
            // fails.
            requestText = dtdoc.OuterXml;

            string requestFile = string.Empty;
            string reseponsefile = string.Empty;
            try
            {
                requestFile = CommonUtilities.GetInstance().SaveRequestFile(dtdoc);

                try
                {
                    // Ends whatever session the shared ticket refers to. Errors are ignored, for
                    // example when no session is open yet.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // The new ticket is stored back in the singleton, and the next export call ends
                // this session.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, dtdoc.OuterXml);
            }
            catch (System.Exception ex)
            {
                // On failure the exception is logged and resp stays empty, which the check after
                // finally turns into a validation message.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // The finally block runs after both success and failure, but it parses the
                // response only when one arrived.
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(resp);
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemPaymentAddRs"))
                    {
                        string resStatusCode = string.Empty;
                        try
                        {
                            // A missing statusSeverity leaves the code empty, so that node is not
                            // treated as an error.
                            resStatusCode = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        { }
                        if (resStatusCode == "Error")
                        {
                            string strLocation = string.Empty;
                            try
                            {
                                strLocation = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strLocation + "\n";
                            // The error text is appended after the location line, giving "The
                            // Error location is <requestID>" followed by QuickBooks' message.
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // The response is saved together with the request file name returned earlier.
                    reseponsefile = CommonUtilities.GetInstance().SaveResponseFile(resp, requestFile);
                }
            }
            // An empty response means sending failed or nothing came back, so a field validation
            // message for this entry is appended instead.
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemPayment(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (resp.Contains("statusSeverity=\"Error\""))
            {
                // Only Error severity fails the call. A response holding only warnings still
                // returns true.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the same flow as ExportToQuickBooks but sends ItemPaymentModRq. listID and
        /// editSequence identify the existing record being changed.
        /// </summary>
        public bool UpdateItemPaymentInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            string exePath = System.Windows.Forms.Application.StartupPath;
            string strFileName = exePath + System.IO.Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    strFileName = strFileName.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    strFileName = strFileName.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            { }
            try
            {
                // If serialization fails, false is returned before any session is touched.
                ObjectXMLSerializer<ItemPaymentQBEntry>.Save(this, strFileName);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }

            //The request XML defines a request to modify itempayment data in QuickBooks
            XmlDocument dtdoc = new XmlDocument();

            //Load the itempayment XML file, which is serialized from ItemPaymentQBEntry object.
            dtdoc.Load(strFileName);

            //Get the inner xml of itempayment XML and dump it to request XML
            string strInnerXml = dtdoc.DocumentElement.InnerXml;
            dtdoc = new XmlDocument();

            // The temporary file is removed once its inner XML is held in memory.
            System.IO.File.Delete(strFileName);

            dtdoc.AppendChild(dtdoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            dtdoc.AppendChild(dtdoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement outer = dtdoc.CreateElement("QBXML");
            dtdoc.AppendChild(outer);


            XmlElement inner = dtdoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");


            // The Mod request carries the same serialized fields as the add request, plus the
            // identifiers inserted below.
            XmlElement vendorAdd = dtdoc.CreateElement("ItemPaymentModRq");
            inner.AppendChild(vendorAdd);

            XmlElement vendorAddrq = dtdoc.CreateElement("ItemPaymentMod");
            vendorAdd.AppendChild(vendorAddrq);

            vendorAddrq.InnerXml = strInnerXml;

            string resp = string.Empty;
            // requestText is taken here, before ListID and EditSequence are inserted below.
            requestText = dtdoc.OuterXml;

            #region To add a ListID and EditSequence

            // The ListID goes ahead of the first serialized field. If the Mod element has no
            // children, FirstChild is null and InsertBefore appends ListID at the end.
            XmlNode oNode = dtdoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemPaymentModRq/ItemPaymentMod").FirstChild;
            XmlElement ListIDElement = dtdoc.CreateElement("ListID");
            // InsertBefore returns the inserted node, so InnerText sets the ListID value on the
            // new element.
            dtdoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemPaymentModRq/ItemPaymentMod").InsertBefore(ListIDElement, oNode).InnerText = listID;

            XmlElement EditSequenceElement = dtdoc.CreateElement("EditSequence");
            // Inserting after ListID keeps EditSequence directly behind it, ahead of all
            // serialized fields.
            dtdoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/ItemPaymentModRq/ItemPaymentMod").InsertAfter(EditSequenceElement, ListIDElement).InnerText = editSequence;

            #endregion

            string requestFile = string.Empty;
            string reseponsefile = string.Empty;
            try
            {
                // The saved and sent request is dtdoc, which already includes ListID and
                // EditSequence.
                requestFile = CommonUtilities.GetInstance().SaveRequestFile(dtdoc);

                try
                {
                    // Any earlier session on the shared processor is ended first, and errors, such
                    // as no open session, are ignored.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                // Send failures are caught below, leaving resp empty.
                resp = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, dtdoc.OuterXml);
            }
            catch (System.Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (resp != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(resp);
                    // Only ItemPaymentModRs entries are inspected for errors.
                    foreach (XmlNode resNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/ItemPaymentModRs"))
                    {
                        string resStatusCode = string.Empty;
                        try
                        {
                            resStatusCode = resNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        { }
                        if (resStatusCode == "Error")
                        {
                            string strLocation = string.Empty;
                            try
                            {
                                strLocation = resNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + strLocation + "\n";
                            statusMessage = statusMessage + resNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // The response file is written only when a non-empty response arrived.
                    reseponsefile = CommonUtilities.GetInstance().SaveResponseFile(resp, requestFile);
                }
            }
            if (resp == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                // An empty response is reported with the validation message for this entry, and
                // the call returns false.
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofItemPayment(this);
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
    /// Adds no members of its own and relies entirely on Collection's ordered, index-based storage
    /// of entries.
    /// </summary>
    public class ItemPaymentQBEntryCollection : System.Collections.ObjectModel.Collection<ItemPaymentQBEntry>
    {
    }
}

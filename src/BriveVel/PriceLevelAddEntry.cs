/*
 * Serializes a price level (name, currency reference and per-item price entries) into qbXML and
 * sends it to QuickBooks through the request processor and session ticket held by the
 * CommonUtilities singleton. The add path builds a PriceLevelAddRq. The modify path builds a
 * PriceLevelModRq and needs a ListID and EditSequence, which the query method returns for a price
 * level looked up by name. Both send paths serialize the object to a temporary file, read back the
 * root's inner XML, strip the per-item wrapper element and place the result inside a QBXML
 * envelope. Every request first ends any previous session and begins a new one on the shared
 * ticket.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.IO;

namespace BriveVel
{
    /// <summary>
    /// Serialized through ObjectXMLSerializer; the child elements it produces become, unchanged,
    /// the body of the PriceLevelAdd or PriceLevelMod element, so property names here must match
    /// the qbXML element names.
    /// </summary>
    [XmlRootAttribute("PriceLevelAddEntry", Namespace = "", IsNullable = false)]
    public class PriceLevelAddEntry
    {
        #region Member

        string m_Name;
        QuickBookEntities.CurrencyRef m_CurrencyRef;
        /// <summary>
        /// Starts as an empty collection, so callers can add entries without a null check and an
        /// entry with no items still serializes.
        /// </summary>
        Collection<PriceLevelPerItem> m_PriceLevelPerItemAdd = new Collection<PriceLevelPerItem>();
        #endregion

        #region
        public PriceLevelAddEntry()
        {
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// XmlArray wraps the items in a PriceLevelPerItemREM element, and each item element takes
        /// the type name PriceLevelPerItem; the send methods remove the wrapper tags by string
        /// replacement, leaving the PriceLevelPerItem elements directly under the request element.
        /// </summary>
        [XmlArray("PriceLevelPerItemREM")]
        public Collection<PriceLevelPerItem> PriceLevelPerItem
        {
            get { return m_PriceLevelPerItemAdd; }
            set { m_PriceLevelPerItemAdd = value; }
        }

        public QuickBookEntities.CurrencyRef CurrencyRef
        {
            get { return m_CurrencyRef; }
            set { m_CurrencyRef = value; }
        }

        #endregion

        #region Public Methods

        #region Public Methods
        /// <summary>
        /// Returns true only when QuickBooks answered and the raw response contains no
        /// statusSeverity="Error"; a warning still counts as success. Error text is appended to
        /// statusMessage, requestText receives the request as sent, and rowcount is used only to
        /// label the requestID.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {

            string startUpPath = System.Windows.Forms.Application.StartupPath;
            // The tick count gives a per-call file name; when the startup path contains "Program
            // Files", that segment is rewritten. For example, C:\Program Files\App\638000.xml
            // becomes C:\Users\Public\Documents\App\638000.xml on a non-XP system, and if OSName
            // cannot be read the path is kept unchanged.
            string fileName = startUpPath + Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";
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

                // A serialization failure is reported as invalid mapping data and returns false
                // before anything is sent.
                ObjectXMLSerializer<PriceLevelAddEntry>.Save(this, fileName);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            // Taking the root's InnerXml drops the PriceLevelAddEntry element itself, keeping only
            // its children. The temporary file is then deleted, and the document is replaced so
            // the envelope can be built from scratch.
            String outputXMLString = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(fileName);

            // Envelope order is declaration, qbxml processing instruction carrying the supported
            // version, then QBXML/QBXMLMsgsRq with onError set to stopOnError.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement priceLevelAddRq = doc.CreateElement("PriceLevelAddRq");
            qbXMLMsgsRq.AppendChild(priceLevelAddRq);
            XmlElement PriceLevel = doc.CreateElement("PriceLevelAdd");
            priceLevelAddRq.AppendChild(PriceLevel);
            // Both the opening and closing wrapper tags must be removed, otherwise the fragment
            // would keep the PriceLevelPerItemREM element inside the request.
            outputXMLString = outputXMLString.Replace("<PriceLevelPerItemREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("</PriceLevelPerItemREM>", string.Empty);
            PriceLevel.InnerXml = outputXMLString;
            string Name = string.Empty;
            // Name is read back from the built request to label it. For example, name Wholesale
            // and rowcount 5 give "Name :Wholesale RowNumber (By PricelevelName) : 5"; with no
            // Name element the label is "Row Number : 5".
            foreach (XmlNode txnNode in doc.SelectNodes("/QBXML/QBXMLMsgsRq/PriceLevelAddRq/PriceLevelAdd"))
            {
                if (txnNode.SelectSingleNode("Name") != null)
                {
                    Name = txnNode.SelectSingleNode("Name").InnerText.ToString();
                }
            }
            if (Name != string.Empty)
            {
                priceLevelAddRq.SetAttribute("requestID", "Name :" + Name + " RowNumber (By PricelevelName) : " + rowcount.ToString());
            }
            else
            {
                priceLevelAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            // Captured before sending, so the caller sees the request even if the exchange fails.
            requestText = doc.OuterXml;

            string outputRequestFile = string.Empty;
            string outputResponseString = string.Empty;
            try
            {
                // The saved request path is kept so SaveResponseFile can pair the response with it
                // later.
                outputRequestFile = CommonUtilities.GetInstance().SaveRequestFile(doc);
                
                try
                {
                    // Ending the old session fails harmlessly when none is open, so errors are
                    // swallowed. The new ticket is stored back on the singleton, where the next
                    // call will end it.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBXMLRP2Lib.QBFileMode.qbFileOpenDoNotCare);
                outputResponseString = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);

            }
            catch (Exception ex)
            {
                // After a logged exception the response stays empty, which the check after the
                // finally block turns into a false result.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                // Runs whether or not sending threw. Each PriceLevelAddRs whose statusSeverity is
                // Error adds its requestID label and statusMessage to the caller's text; a missing
                // severity or requestID leaves an empty string.
                if (outputResponseString != string.Empty)
                {
                    XmlDocument outputResponseXml = new XmlDocument();
                    outputResponseXml.LoadXml(outputResponseString);
                    foreach (XmlNode successNode in outputResponseXml.SelectNodes("/QBXML/QBXMLMsgsRs/PriceLevelAddRs"))
                    {
                        string statusMessageInternal = string.Empty;
                        try
                        {
                            statusMessageInternal = successNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }
                        if (statusMessageInternal == "Error")
                        {
                            string statusValue = string.Empty;
                            try
                            {
                                statusValue = successNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + statusValue + "\n";
                            statusMessage = statusMessage + successNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // The response is saved only when one was received.
                    CommonUtilities.GetInstance().SaveResponseFile(outputResponseString, outputRequestFile);
                }
            }

            if (outputResponseString == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                // With no response at all, the message comes from ValidMessageofPriceLevel for
                // this entry.
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofPriceLevel(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (outputResponseString.Contains("statusSeverity=\"Error\""))
                return false;
            else
                return true;
        }
        /// <summary>
        /// Sends a PriceLevelQueryRq filtered by FullName and returns a Hashtable holding at most
        /// one pair, ListID mapped to EditSequence. It is empty on an exception, an empty response,
        /// any Error or Warn severity, or when either value is missing, so callers can treat an
        /// empty table as not found.
        /// </summary>
        public Hashtable CheckAndGetIDPriceLevelExistsInQuickBooks(string pricelLevelName, string AppName)
        {
            Hashtable listIDEditSequence = new Hashtable();
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // Uses the same envelope as the send methods, but with no requestID on the query.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement TxnQueryRq = doc.CreateElement("PriceLevelQueryRq");
            qbXMLMsgsRq.AppendChild(TxnQueryRq);
            XmlElement fullName = doc.CreateElement("FullName");
            fullName.InnerText = pricelLevelName;
            TxnQueryRq.AppendChild(fullName);
            string outputResponseString = string.Empty;
            try
            {
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBXMLRP2Lib.QBFileMode.qbFileOpenDoNotCare);
                outputResponseString = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return listIDEditSequence;
            }
            if (outputResponseString == string.Empty)
            {
                return listIDEditSequence;
            }
            else if (outputResponseString.Contains("statusSeverity=\"Error\""))
            {
                return listIDEditSequence;
            }
            else if (outputResponseString.Contains("statusSeverity=\"Warn\""))
            {
                return listIDEditSequence;
            }
            string proceed = string.Empty;
            string editsequence = string.Empty;
            XmlDocument outputResponseXml = new XmlDocument();
            outputResponseXml.LoadXml(outputResponseString);
            // If several PriceLevelRet nodes come back, each overwrites the values, so the last
            // one's ListID and EditSequence are kept.
            foreach (XmlNode successNode in outputResponseXml.SelectNodes("/QBXML/QBXMLMsgsRs/PriceLevelQueryRs/PriceLevelRet"))
            {
                if (successNode.SelectSingleNode("ListID") != null)
                {
                    proceed = successNode.SelectSingleNode("ListID").InnerText.ToString();
                }
                if (successNode.SelectSingleNode("EditSequence") != null)
                {
                    editsequence = successNode.SelectSingleNode("EditSequence").InnerText.ToString();
                }
            }
            // Both values are required because a modify request needs the pair together.
            if (proceed != string.Empty && editsequence != string.Empty)
            {
                listIDEditSequence.Add(proceed, editsequence);
            }
            return listIDEditSequence;
        }
        /// <summary>
        /// Same flow as ExportToQuickBooks, but it builds a PriceLevelModRq and adds the given
        /// listID and editSequence, normally the pair returned by
        /// CheckAndGetIDPriceLevelExistsInQuickBooks. The return value and message handling are the
        /// same.
        /// </summary>
        public bool UpdatePriceLevelInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {

            string startUpPath = System.Windows.Forms.Application.StartupPath;
            // Same temporary-path rewrite as the add path.
            string fileName = startUpPath + Path.DirectorySeparatorChar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";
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

                ObjectXMLSerializer<PriceLevelAddEntry>.Save(this, fileName);
            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            String outputXMLString = doc.DocumentElement.InnerXml;
            doc = new XmlDocument();
            File.Delete(fileName);

            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement priceLevelModRq = doc.CreateElement("PriceLevelModRq");
            qbXMLMsgsRq.AppendChild(priceLevelModRq);
            XmlElement PriceLevel = doc.CreateElement("PriceLevelMod");
            priceLevelModRq.AppendChild(PriceLevel);
            outputXMLString = outputXMLString.Replace("<PriceLevelPerItemREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("</PriceLevelPerItemREM>", string.Empty);
            // The stripped fragment becomes the PriceLevelMod body, with per-item entries directly
            // under it.
            PriceLevel.InnerXml = outputXMLString;
            string Name = string.Empty;
            foreach (XmlNode txnNode in doc.SelectNodes("/QBXML/QBXMLMsgsRq/PriceLevelModRq/PriceLevelMod"))
            {
                if (txnNode.SelectSingleNode("Name") != null)
                {
                    Name = txnNode.SelectSingleNode("Name").InnerText.ToString();
                }
            }
            if (Name != string.Empty)
            {
                priceLevelModRq.SetAttribute("requestID", "Name :" + Name + " RowNumber (By PricelevelName) : " + rowcount.ToString());
            }
            else
            {
                priceLevelModRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
            }
            requestText = doc.OuterXml;
            // ListID and EditSequence must come first in a modify request. ListID is inserted
            // before Name, or appended at the end if Name is absent, because InsertBefore with a
            // null reference appends. EditSequence goes right after it, giving ListID,
            // EditSequence, Name. Each Insert call returns the inserted node, so InnerText is set
            // on the new element.
            XmlNode Namenode = doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PriceLevelModRq/PriceLevelMod/Name");
            XmlElement ListID = doc.CreateElement("ListID");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PriceLevelModRq/PriceLevelMod").InsertBefore(ListID, Namenode).InnerText = listID;
            XmlElement EditSequence = doc.CreateElement("EditSequence");
            doc.SelectSingleNode("/QBXML/QBXMLMsgsRq/PriceLevelModRq/PriceLevelMod").InsertAfter(EditSequence, ListID).InnerText = editSequence;

            string outputRequestFile = string.Empty;
            string outputResponseString = string.Empty;
            try
            {
                outputRequestFile = CommonUtilities.GetInstance().SaveRequestFile(doc);
                
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // A fresh session is opened for each modify request, exactly as in the add path.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBXMLRP2Lib.QBFileMode.qbFileOpenDoNotCare);
                outputResponseString = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, doc.OuterXml);

            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
                if (outputResponseString != string.Empty)
                {
                    XmlDocument outputResponseXml = new XmlDocument();
                    outputResponseXml.LoadXml(outputResponseString);
                    // Only PriceLevelModRs nodes are inspected here; the final success test still
                    // scans the whole raw response text.
                    foreach (XmlNode successNode in outputResponseXml.SelectNodes("/QBXML/QBXMLMsgsRs/PriceLevelModRs"))
                    {
                        string statusMessageInternal = string.Empty;
                        try
                        {
                            statusMessageInternal = successNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }
                        if (statusMessageInternal == "Error")
                        {
                            string statusValue = string.Empty;
                            try
                            {
                                statusValue = successNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + statusValue + "\n";
                            statusMessage = statusMessage + successNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(outputResponseString, outputRequestFile);
                }
            }

            // An empty response means nothing came back, either after a logged exception or
            // because processing returned nothing.
            if (outputResponseString == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofPriceLevel(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else if (outputResponseString.Contains("statusSeverity=\"Error\""))
                return false;
            else
                return true;
        }

        #endregion
        #endregion
    }

    /// <summary>
    /// FindPriceLevelEntry walks the collection in order and returns the first entry whose Name
    /// equals the argument with case-sensitive ordinal comparison, or null when none matches. Later
    /// duplicates are never reached.
    /// </summary>
    public class PriceLevelCollection : Collection<PriceLevelAddEntry>
    {
        public PriceLevelAddEntry FindPriceLevelEntry(string name)
        {
            foreach (PriceLevelAddEntry priceLevelAdd in this)
            {
                if (priceLevelAdd.Name == name)
                    return priceLevelAdd;

            }
            return null;
        }

    }

    /// <summary>
    /// One item's price-level entry. All values are strings sent to QuickBooks as they are, with no
    /// validation here; properties left null are omitted by XmlSerializer, so only the fields that
    /// are set appear in the request.
    /// </summary>
    [XmlRootAttribute("PriceLevelPerItem", Namespace = "", IsNullable = false)]
    public class PriceLevelPerItem
    {
        #region Member

        /// <summary>
        /// The item reference is serialized as its own element ahead of the price fields.
        /// </summary>
        QuickBookEntities.ItemRef m_ItemRef;
        string m_CustomPrice;
        string m_AdjustPercentage;
        string m_AdjustRelativeTo;
        #endregion

        #region
        public PriceLevelPerItem()
        {
        }
        public QuickBookEntities.ItemRef ItemRef
        {
            get { return m_ItemRef; }
            set { m_ItemRef = value; }
        }
        public string CustomPrice
        {
            get { return m_CustomPrice; }
            set { m_CustomPrice = value; }
        }
        public string AdjustPercentage
        {
            get { return m_AdjustPercentage; }
            set { m_AdjustPercentage = value; }
        }
        public string AdjustRelativeTo
        {
            get { return m_AdjustRelativeTo; }
            set { m_AdjustRelativeTo = value; }
        }
        #endregion
    }
}

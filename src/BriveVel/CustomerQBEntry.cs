/*
 * Turns a customer record into a qbXML request and sends it to QuickBooks through the shared
 * request processor, either to add a new customer or to modify an existing one. The properties are
 * serialized with ObjectXMLSerializer to a temporary file. The root's inner XML is read back,
 * stripped of its array wrapper tags, and placed inside a CustomerAdd or CustomerMod element of a
 * freshly built envelope. Both send methods use the session ticket and helpers held by the
 * CommonUtilities singleton. Each ends any earlier session, opens a new one, and reports errors by
 * appending to the caller's status message instead of throwing.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using Interop.QBXMLRP2;
using System;

namespace BriveVel
{
    /// <summary>
    /// Serialized with a CustomerQBEntry root and no namespace. The send methods keep only that
    /// root's inner XML, so the property element names, in the order the serializer writes them,
    /// become the fields of the request.
    /// </summary>
    [XmlRoot("CustomerQBEntry", Namespace = "", IsNullable = false)]
    public class CustomerQBEntry
    {
        private string m_Name;
        private string m_IsActive;
        private QuickBookEntities.ParentRef m_ParentRef;
        private string m_CompanyName;
        private string m_Salutation;
        private string m_FirstName;
        private string m_MiddleName;
        private string m_LastName;
        /// <summary>
        /// Starts as an empty collection rather than null, so the serializer writes an empty
        /// wrapper element that the send methods then strip out. The shipping address and credit
        /// card collections work the same way.
        /// </summary>
        private Collection<QuickBookEntities.BillAddress> m_BillAddress = new Collection<QuickBookEntities.BillAddress>();
        private Collection<QuickBookEntities.ShipAddress> m_ShipAddress = new Collection<QuickBookEntities.ShipAddress>();
        private string m_Phone;
        private string m_AltPhone;
        private string m_Fax;
        private string m_Email;
        private string m_Contact;
        private string m_AltContact;

        private QuickBookEntities.CustomerTypeRef m_CustomerTypeRef;
        private QuickBookEntities.TermsRef m_TermRef;
        private QuickBookEntities.SalesRepRef m_SalesRepRef;
        private string m_OpenBalance;
        private string m_OpenBalanceDate;
        private QuickBookEntities.SalesTaxCodeRef m_SalesTaxCodeRef;
        private QuickBookEntities.ItemSalesTaxRef m_ItemSalesTaxRef;
        private string m_SalesTaxCountry;
        private string m_ReSaleNumber;
        private string m_AccountNumber;
        private string m_CreditLimit;
        private QuickBookEntities.PreferredPaymentMethodRef m_PreferredPaymentMethodRef;
        private Collection<QuickBookEntities.CreditCardInfo> m_CreditCardInfo = new Collection<QuickBookEntities.CreditCardInfo>();
        private string m_JobStatus;
        private string m_JobStartDate;
        private string m_JobProjectedEndDate;
        private string m_JobEndDate;
        private string m_JobDesc;
        private QuickBookEntities.JobTypeRef m_JobTypeRef;
        private string m_Notes;
        private QuickBookEntities.PriceLevelRef m_PriceLevelRef;
        private string m_ExternalGUID;
        private QuickBookEntities.CurrencyRef m_CurrencyRef;

        public CustomerQBEntry()
        {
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
        public QuickBookEntities.ParentRef ParentRef
        {
            get { return m_ParentRef; }
            set { m_ParentRef = value; }
        }
        public string CompanyName
        {
            get { return m_CompanyName; }
            set { m_CompanyName = value; }
        }
        public string Salutation
        {
            get { return m_Salutation; }
            set { m_Salutation = value; }
        }
        public string FirstName
        {
            get { return m_FirstName; }
            set { m_FirstName = value; }
        }
        public string MiddleName
        {
            get { return m_MiddleName; }
            set { m_MiddleName = value; }
        }
        public string LastName
        {
            get { return m_LastName; }
            set { m_LastName = value; }
        }
        /// <summary>
        /// The wrapper element gets the distinctive name BillAddressREM so the send methods can
        /// delete its tags by plain string replacement, which leaves the address items directly
        /// under the customer element.
        /// </summary>
        [XmlArray("BillAddressREM")]
        public Collection<QuickBookEntities.BillAddress> BillAddress
        {
            get { return m_BillAddress; }
            set { m_BillAddress = value; }
        }
        [XmlArray("ShipAddressREM")]
        public Collection<QuickBookEntities.ShipAddress> ShipAddress
        {
            get { return m_ShipAddress; }
            set { m_ShipAddress = value; }
        }
        public string Phone
        {
            get { return m_Phone; }
            set { m_Phone = value; }
        }
        public string AltPhone
        {
            get { return m_AltPhone; }
            set { m_AltPhone = value; }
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
        public string Contact
        {
            get { return m_Contact; }
            set { m_Contact = value; }
        }
        public string AltContact
        {
            get { return m_AltContact; }
            set { m_AltContact = value; }
        }

        public QuickBookEntities.CustomerTypeRef CustomerTypeRef
        {
            get { return m_CustomerTypeRef; }
            set { m_CustomerTypeRef = value; }
        }
        public QuickBookEntities.TermsRef TermsRef
        {
            get { return m_TermRef; }
            set { m_TermRef = value; }
        }
        public QuickBookEntities.SalesRepRef SalesRepRef
        {
            get { return m_SalesRepRef; }
            set { m_SalesRepRef = value; }
        }
        public string OpenBalance
        {
            get { return m_OpenBalance; }
            set { m_OpenBalance = value; }
        }
        /// <summary>
        /// Returns the stored text only when it parses as a date later than DateTime.MinValue, and
        /// null otherwise, which keeps the element out of the serialized XML. An unset field gives
        /// null because Convert.ToDateTime(null) yields DateTime.MinValue. Text such as "abc" also
        /// gives null, because the parse throws and the exception is caught below. A parseable date
        /// is returned exactly as written, not reformatted.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string OpenBalanceDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_OpenBalanceDate) <= DateTime.MinValue)
                        return null;
                    else
                        return Convert.ToString(m_OpenBalanceDate);
                }
                catch
                {
                    return null;
                }

            }
            set
            {
                m_OpenBalanceDate = value;

            }
        }
        public QuickBookEntities.SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }
        public QuickBookEntities.ItemSalesTaxRef ItemSalesTaxRef
        {
            get { return m_ItemSalesTaxRef; }
            set { m_ItemSalesTaxRef = value; }
        }
        public string SalesTaxCountry
        {
            get { return m_SalesTaxCountry; }
            set { m_SalesTaxCountry = value; }
        }
        public string ResaleNumber
        {
            get { return m_ReSaleNumber; }
            set { m_ReSaleNumber = value; }
        }
        public string AccountNumber
        {
            get { return m_AccountNumber; }
            set { m_AccountNumber = value; }
        }
        public string CreditLimit
        {
            get { return m_CreditLimit; }
            set { m_CreditLimit = value; }
        }
        public QuickBookEntities.PreferredPaymentMethodRef PreferredPaymentMethodRef
        {
            get { return m_PreferredPaymentMethodRef; }
            set { m_PreferredPaymentMethodRef = value; }
        }
        [XmlArray("CreditCardInfoREM")]
        public Collection<QuickBookEntities.CreditCardInfo> CreditCardInfo
        {
            get { return m_CreditCardInfo; }
            set { m_CreditCardInfo = value; }
        }
        public string JobStatus
        {
            get { return m_JobStatus; }
            set { m_JobStatus = value; }
        }
        /// <summary>
        /// Follows the same rule as OpenBalanceDate: an unset, unparseable or minimum date reads as
        /// null and is left out of the request.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string JobStartDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_JobStartDate) <= DateTime.MinValue)
                        return null;
                    else
                        return Convert.ToString(m_JobStartDate);
                }
                catch
                {
                    return null;
                }

            }
            set
            {
                m_JobStartDate = value;

            }
        }
        /// <summary>
        /// Same null-for-unset-or-invalid rule as the other date properties.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string JobProjectedEndDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_JobProjectedEndDate) <= DateTime.MinValue)
                        return null;
                    else
                        return Convert.ToString(m_JobProjectedEndDate);
                }
                catch
                {
                    return null;
                }

            }
            set
            {
                m_JobProjectedEndDate = value;

            }
        }
        /// <summary>
        /// Same null-for-unset-or-invalid rule as the other date properties.
        /// </summary>
        [XmlElement(DataType = "string")]
        public string JobEndDate
        {
            get
            {
                try
                {
                    if (Convert.ToDateTime(m_JobEndDate) <= DateTime.MinValue)
                        return null;
                    else
                        return Convert.ToString(m_JobEndDate);
                }
                catch
                {
                    return null;
                }

            }
            set
            {
                m_JobEndDate = value;

            }
        }
        public string JobDesc
        {
            get { return m_JobDesc; }
            set { m_JobDesc = value; }
        }
        public QuickBookEntities.JobTypeRef JobTypeRef
        {
            get { return m_JobTypeRef; }
            set { m_JobTypeRef = value; }
        }
        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }
        public QuickBookEntities.PriceLevelRef PriceLevelRef
        {
            get { return m_PriceLevelRef; }
            set { m_PriceLevelRef = value; }
        }
        public string ExternalGUID
        {
            get { return m_ExternalGUID; }
            set { m_ExternalGUID = value; }
        }
        public QuickBookEntities.CurrencyRef CurrencyRef
        {
            get { return m_CurrencyRef; }
            set { m_CurrencyRef = value; }
        }
        /// <summary>
        /// Sends this customer as a CustomerAddRq. Returns true only when QuickBooks answered and
        /// its response contains no statusSeverity="Error". Problems are appended to statusMessage
        /// rather than thrown. Once serialization succeeds, requestText receives the full request
        /// XML.
        /// </summary>
        public bool ExportToQuickBooks(ref  string statusMessage, ref string requestText, int rowcount, string AppName)
        {

            // The temporary file name is the current DateTime tick count plus .xml, placed in the
            // application's startup folder.
            string tempDirectory = System.Windows.Forms.Application.StartupPath;
            string tempFilePath = tempDirectory + Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // When the startup path lies under Program Files, the file is moved to the shared
                // public documents folder, using the XP folder layout when the OS name contains
                // "XP". A path without "Program Files" is left unchanged by Replace. If the OS
                // lookup throws, the original path is kept.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    tempFilePath = tempFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    tempFilePath = tempFilePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }

            try
            {
                // If serialization fails, the method stops before anything is sent: requestText is
                // left untouched and a mapping message is added to statusMessage.
                ObjectXMLSerializer<CustomerQBEntry>.Save(this, tempFilePath);
            }

            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data." + "Application can not send data to QuickBooks.";
                return false;
            }

            // Only the children of the serialized root are kept. The file is deleted right after
            // it is read, and tempDoc is replaced so the request document starts empty.
            XmlDocument tempDoc = new XmlDocument();
            tempDoc.Load(tempFilePath);
            string tempInnerXml = tempDoc.DocumentElement.InnerXml;
            tempDoc = new XmlDocument();
            File.Delete(tempFilePath);
            //Add the Xml header values
            tempDoc.AppendChild(tempDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // The qbxml processing instruction declares the qbXML version taken from
            // CommonUtilities, so the request format follows that setting.
            tempDoc.AppendChild(tempDoc.CreateProcessingInstruction("qbxml", "version=\""
                + CommonUtilities.GetInstance().SuportedVersion + "\""));

            //Create the outer request envelope tags
            XmlElement outer = tempDoc.CreateElement("QBXML");
            tempDoc.AppendChild(outer);

            //Create the inner request envelope & any needed attributes
            XmlElement inner = tempDoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            // stopOnError makes QuickBooks stop at the first failing request in the message set;
            // here the set holds a single request.
            inner.SetAttribute("onError", "stopOnError");

            //Create the main request information
            XmlElement CustomerAddRq = tempDoc.CreateElement("CustomerAddRq");
            inner.AppendChild(CustomerAddRq);

            //Create the next aggregate and fill in field values
            XmlElement CustomerAdd = tempDoc.CreateElement("CustomerAdd");
            CustomerAddRq.AppendChild(CustomerAdd); ;

            // Removes the array wrapper tags as text so their items become direct children of
            // CustomerAdd. For example, "<BillAddressREM><X>..</X></BillAddressREM>" becomes
            // "<X>..</X>", and an empty collection's "<BillAddressREM />" disappears entirely.
            // Only these exact spellings are matched.
            tempInnerXml = tempInnerXml.Replace("<BillAddressREM />", string.Empty);
            tempInnerXml = tempInnerXml.Replace("<BillAddressREM>", string.Empty);
            tempInnerXml = tempInnerXml.Replace("</BillAddressREM>", string.Empty);
            tempInnerXml = tempInnerXml.Replace("<ShipAddressREM />", string.Empty);
            tempInnerXml = tempInnerXml.Replace("<ShipAddressREM>", string.Empty);
            tempInnerXml = tempInnerXml.Replace("</ShipAddressREM>", string.Empty);
            tempInnerXml = tempInnerXml.Replace("<CreditCardInfoREM />", string.Empty);
            tempInnerXml = tempInnerXml.Replace("<CreditCardInfoREM>", string.Empty);
            tempInnerXml = tempInnerXml.Replace("</CreditCardInfoREM>", string.Empty);

            // Assigning InnerXml parses the fragment within tempDoc, so the serialized fields
            // become real child nodes of CustomerAdd. Malformed text here throws, and nothing in
            // this method catches it.
            CustomerAdd.InnerXml = tempInnerXml;

            // requestText holds the same XML that is sent below, and it reaches the caller even if
            // the send then fails.
            requestText = tempDoc.OuterXml;
            string saveRequestTmp = string.Empty;
            string tempResponseXML = string.Empty;
            try
            {
                /////////START PROCESSING////////
                //Store the XML request in a temp folder for later viewing
                saveRequestTmp = CommonUtilities.GetInstance().SaveRequestFile(tempDoc);

                //Close Any Previous tickets
                try
                {
                    // The ticket lives on the shared CommonUtilities instance, so any session left
                    // open by an earlier call is ended first, with any failure ignored. A new
                    // session is then begun with AppName, and its ticket is stored for this
                    // request and for the next call to close.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }

                //Start a new session with QuickBooks
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(

                AppName, QBFileMode.qbFileOpenDoNotCare);
                //Do the request and get a response string back
                tempResponseXML = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,
                      tempDoc.OuterXml);
            }
            catch (System.Exception exc)
            {
                // Failures in saving the request, opening the session or processing are only
                // logged. tempResponseXML then stays empty, and the code below turns that into a
                // false result.
                CommonUtilities.WriteErrorLog(exc.Message);
                CommonUtilities.WriteErrorLog(exc.StackTrace);
            }
            finally
            {
                // Runs even after a logged exception, but inspects the response only when one
                // arrived.
                if (tempResponseXML != string.Empty)
                {
                    //Do a little processing to see what happened
                    XmlDocument responseDoc = new XmlDocument();
                    //Load the response XML
                    responseDoc.LoadXml(tempResponseXML);

                    //Verify statusCode, statusMessage and Severity to see what happened
                    foreach (XmlNode aNode in responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerAddRs"))
                    {
                        string temp = string.Empty;
                        // If the statusSeverity attribute is missing, temp stays empty and that
                        // response element is treated as not being an error.
                        try { temp = aNode.Attributes["statusSeverity"].Value.ToString(); }
                        catch { }
                        if (temp == "Error")
                        {
                            string temp2 = string.Empty;
                            // requestID is reported as the error location; it stays empty if the
                            // attribute is absent.
                            try { temp2 = aNode.Attributes["requestID"].Value.ToString(); }
                            catch { }

                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + temp2 + "\n";
                            // The statusMessage text from QuickBooks is appended after the
                            // location line.
                            statusMessage = statusMessage + aNode.Attributes["statusMessage"].Value.ToString();
                        }

                    }
                    //Save the response file for later viewing
                    CommonUtilities.GetInstance().SaveResponseFile(tempResponseXML, saveRequestTmp);
                }
            }
            // An empty response means nothing came back from QuickBooks, so the explanation is
            // built by ValidMessageofCustomer from this record instead.
            if (tempResponseXML == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofCustomer(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else
            {
                // Decided by a plain substring search of the whole response, separate from the
                // per-node loop above. Any statusSeverity="Error" anywhere yields false, while
                // other severities count as success.
                if (tempResponseXML.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// Sends this customer as a CustomerModRq for the record identified by listID, with
        /// editSequence as the record version QuickBooks checks. It uses the same serialize, wrap,
        /// send and report steps as ExportToQuickBooks and returns true on the same condition.
        /// </summary>
        public bool UpdateCustomerInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {

            string tempDirectory = System.Windows.Forms.Application.StartupPath;
            // Uses the same temporary file naming and Program Files redirection as
            // ExportToQuickBooks.
            string tempFilePath = tempDirectory + Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    tempFilePath = tempFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                }
                else
                {
                    tempFilePath = tempFilePath.Replace("Program Files", "Users\\Public\\Documents");
                }
            }
            catch
            {
            }
           
            try
            {
                ObjectXMLSerializer<CustomerQBEntry>.Save(this, tempFilePath);
            }

            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data." + "Application can not send data to QuickBooks.";
                return false;
            }

            XmlDocument tempDoc = new XmlDocument();
            tempDoc.Load(tempFilePath);
            string tempInnerXml = tempDoc.DocumentElement.InnerXml;
            tempDoc = new XmlDocument();
            File.Delete(tempFilePath);

            //Add the Xml header values
            tempDoc.AppendChild(tempDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            tempDoc.AppendChild(tempDoc.CreateProcessingInstruction("qbxml", "version=\""
                + CommonUtilities.GetInstance().SuportedVersion + "\""));

            //Create the outer request envelope tags
            XmlElement outer = tempDoc.CreateElement("QBXML");
            tempDoc.AppendChild(outer);

            //Create the inner request envelope & any needed attributes
            XmlElement inner = tempDoc.CreateElement("QBXMLMsgsRq");
            outer.AppendChild(inner);
            inner.SetAttribute("onError", "stopOnError");

            //Create the main request information
            XmlElement CustomerModRq = tempDoc.CreateElement("CustomerModRq");
            inner.AppendChild(CustomerModRq);

            //Create the next aggregate and fill in field values
            XmlElement CustomerMod = tempDoc.CreateElement("CustomerMod");
            CustomerModRq.AppendChild(CustomerMod);

            // Strips the three wrapper tags as in the add path. The order of these replacements
            // does not matter, because the tag names do not overlap.
            tempInnerXml = tempInnerXml.Replace("<BillAddressREM />", string.Empty);
            tempInnerXml = tempInnerXml.Replace("<BillAddressREM>", string.Empty);
            tempInnerXml = tempInnerXml.Replace("</BillAddressREM>", string.Empty);

            tempInnerXml = tempInnerXml.Replace("<CreditCardInfoREM />", string.Empty);
            tempInnerXml = tempInnerXml.Replace("<CreditCardInfoREM>", string.Empty);
            tempInnerXml = tempInnerXml.Replace("</CreditCardInfoREM>", string.Empty);

            tempInnerXml = tempInnerXml.Replace("<ShipAddressREM />", string.Empty);
            tempInnerXml = tempInnerXml.Replace("<ShipAddressREM>", string.Empty);
            tempInnerXml = tempInnerXml.Replace("</ShipAddressREM>", string.Empty);
            CustomerMod.InnerXml = tempInnerXml;

            requestText = tempDoc.OuterXml;

            //add List Id and EditSequence before <Name>
            XmlNode TempListId;

            // ListID must become the first child of CustomerMod and EditSequence the second, ahead
            // of all serialized fields. If CustomerMod has no children, FirstChild is null and
            // InsertBefore appends instead, which still gives the same order.
            TempListId = tempDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CustomerModRq/CustomerMod").FirstChild;
            XmlElement tempListIDElement = tempDoc.CreateElement("ListID");
            // InsertBefore returns the inserted element, so InnerText is set on the new ListID
            // node.
            tempDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CustomerModRq/CustomerMod").InsertBefore(tempListIDElement, TempListId).InnerText = listID;

            XmlElement TempEditSequnce = tempDoc.CreateElement("EditSequence");
            // Inserted directly after ListID rather than before the old first child. For example,
            // children A, B become ListID, EditSequence, A, B.
            tempDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/CustomerModRq/CustomerMod").InsertAfter(TempEditSequnce, tempListIDElement).InnerText = editSequence;

            string saveRequestTmp = string.Empty;
            string tempResponseXML = string.Empty;
            try
            {
                /////////START PROCESSING////////
                //Store the XML request in a temp folder for later viewing
                saveRequestTmp = CommonUtilities.GetInstance().SaveRequestFile(tempDoc);

                //Close Any Previous tickets
                try
                {
                    // As in the add path, the session left from any earlier call is ended before a
                    // new one begins.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }

                //Start a new session with QuickBooks
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(

                AppName, QBFileMode.qbFileOpenDoNotCare);
                //Do the request and get a response string back
                tempResponseXML = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,
                      tempDoc.OuterXml);
            }
            catch (System.Exception exc)
            {
                CommonUtilities.WriteErrorLog(exc.Message);
                CommonUtilities.WriteErrorLog(exc.StackTrace);
            }
            finally
            {
                // Error details are read from CustomerModRs nodes, matching the request type.
                // Elements under any other name add nothing to statusMessage, but they still count
                // in the substring check below.
                if (tempResponseXML != string.Empty)
                {
                    //Do a little processing to see what happened
                    XmlDocument responseDoc = new XmlDocument();
                    //Load the response XML
                    responseDoc.LoadXml(tempResponseXML);

                    //Verify statusCode, statusMessage and Severity to see what happened
                    foreach (XmlNode aNode in responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/CustomerModRs"))
                    {
                        string temp = string.Empty;
                        try { temp = aNode.Attributes["statusSeverity"].Value.ToString(); }
                        catch { }
                        if (temp == "Error")
                        {
                            string temp2 = string.Empty;
                            try { temp2 = aNode.Attributes["requestID"].Value.ToString(); }
                            catch { }

                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + temp2 + "\n";
                            statusMessage = statusMessage + aNode.Attributes["statusMessage"].Value.ToString();
                        }

                    }
                    //Save the response file for later viewing
                    CommonUtilities.GetInstance().SaveResponseFile(tempResponseXML, saveRequestTmp);
                }
            }
            // No response means the explanation comes from ValidMessageofCustomer rather than from
            // QuickBooks.
            if (tempResponseXML == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofCustomer(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else
            {
                // As in the add path, any statusSeverity="Error" text in the response means
                // failure.
                if (tempResponseXML.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

    }

    /// <summary>
    ///  Represents a group of <see cref="CustomerQBEntry "/>.
    /// </summary>
    public class CustomerQBEntryCollection : Collection<CustomerQBEntry>
    {
        public CustomerQBEntryCollection()
            : base()
        {
        }
    }
}

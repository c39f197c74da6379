/*
 * Holds one vendor's fields and sends them to QuickBooks as a qbXML add or modify request. Each
 * method serializes the object to an XML file named with the current ticks, reads back the root's
 * child elements, deletes the file, and wraps those elements in a QBXML/QBXMLMsgsRq envelope under
 * VendorAdd or VendorMod. Both methods use the session ticket and request processor held on the
 * CommonUtilities singleton, ending any prior session and beginning a new one before each request.
 * Errors reported in the response are appended to the caller's statusMessage. The result is false
 * for an empty response or any Error severity.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Xml;
using QuickBookEntities;
using System.Windows.Forms;

namespace BriveVel
{
    /// <summary>
    /// This entity class implements the entity exposed by the VendorQBEntry data service component.
    /// </summary>

    [XmlRoot("VendorQBEntry", Namespace = "", IsNullable = false)]
    public class VendorQBEntry
    {
        #region Public Properties

        /// <summary>
        /// Most members are plain strings, including amounts, dates and flags such as IsActive, and
        /// their text is serialized unchanged, so any format the request needs must already be in
        /// the value. The XML serializer writes no element for a null string, which is how unset
        /// fields stay out of the request.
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
        private string m_CompanyName;
        public string CompanyName
        {
            get { return m_CompanyName; }
            set { m_CompanyName = value; }
        }

        private string m_Salutation;
        public string Salutation
        {
            get { return m_Salutation; }
            set { m_Salutation = value; }
        }
        private string m_FirstName;
        public string FirstName
        {
            get { return m_FirstName; }
            set { m_FirstName = value; }
        }

        private string m_MiddleName;
        public string MiddleName
        {
            get { return m_MiddleName; }
            set { m_MiddleName = value; }
        }

        private string m_LastName;
        public string LastName
        {
            get { return m_LastName; }
            set { m_LastName = value; }
        }

        /// <summary>
        /// Starts as an empty collection rather than null so callers can add addresses directly.
        /// The serializer writes it as a VendorAddressREM wrapper around the items, and both send
        /// methods strip that wrapper text so the items sit directly under VendorAdd or VendorMod.
        /// </summary>
        private Collection<VendorAddress> m_VendorAddress = new Collection<VendorAddress>();
        [System.Xml.Serialization.XmlArray("VendorAddressREM")]
        public Collection<VendorAddress> VendorAddress
        {
            get { return this.m_VendorAddress; }
            set { this.m_VendorAddress = value; }
        }

        /// <summary>
        /// Phone, Fax and Email are serialized, but both send methods remove the first element of
        /// each from the request, so values set here are not sent by either method.
        /// </summary>
        private string m_Phone;
        public string Phone
        {
            get { return m_Phone; }
            set { m_Phone = value; }
        }

        private string m_AltPhone;
        public string AltPhone
        {
            get { return m_AltPhone; }
            set { m_AltPhone = value; }
        }

        private string m_Fax;
        public string Fax
        {
            get { return m_Fax; }
            set { m_Fax = value; }
        }

        private string m_Email;
        public string Email
        {
            get { return m_Email; }
            set { m_Email = value; }
        }

        private string m_Contact;
        public string Contact
        {
            get { return m_Contact; }
            set { m_Contact = value; }
        }

        private string m_AltContact;
        public string AltContact
        {
            get { return m_AltContact; }
            set { m_AltContact = value; }
        }

        private string m_NameOnCheck;
        public string NameOnCheck
        {
            get { return m_NameOnCheck; }
            set { m_NameOnCheck = value; }
        }
        private string m_AccountNumber;
        public string AccountNumber
        {
            get { return m_AccountNumber; }
            set { m_AccountNumber = value; }
        }
        private string m_Notes;
        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }

        /// <summary>
        /// Reference properties such as VendorTypeRef serialize as nested elements shaped by their
        /// own types; a null reference is left out like a null string.
        /// </summary>
        private VendorTypeRef m_VendorTypeRef;
        public VendorTypeRef VendorTypeRef
        {
            get { return m_VendorTypeRef; }
            set { m_VendorTypeRef = value; }
        }

        private TermsRef m_TermRef;
        public TermsRef TermsRef
        {
            get { return m_TermRef; }
            set { m_TermRef = value; }
        }
        private string m_CreditLimit;
        public string CreditLimit
        {
            get { return m_CreditLimit; }
            set { m_CreditLimit = value; }
        }

        private string m_VendorTaxIdent;
        public string VendorTaxIdent
        {
            get { return m_VendorTaxIdent; }
            set { m_VendorTaxIdent = value; }
        }

        private string m_IsVendorEligibleFor1099;
        public string IsVendorEligibleFor1099
        {
            get { return m_IsVendorEligibleFor1099; }
            set { m_IsVendorEligibleFor1099 = value; }
        }

        /// <summary>
        /// OpenBalance and OpenBalanceDate are sent only by ExportToQuickBooks;
        /// UpdateVendorInQuickBooks removes their elements from the modify request.
        /// </summary>
        private string m_OpenBalance;
        public string OpenBalance
        {
            get { return m_OpenBalance; }
            set { m_OpenBalance = value; }
        }

        private string m_OpenBalanceDate;
        public string OpenBalanceDate
        {
            get { return m_OpenBalanceDate; }
            set { m_OpenBalanceDate = value; }
        }

        private BillingRateRef m_BillingRateRef;
        public BillingRateRef BillingRateRef
        {
            get { return m_BillingRateRef; }
            set { m_BillingRateRef = value; }
        }

        private string m_ExternalGUID;
        public string ExternalGUID
        {
            get { return m_ExternalGUID; }
            set { m_ExternalGUID = value; }
        }

        private SalesTaxCodeRef m_SalesTaxCodeRef;
        public SalesTaxCodeRef SalesTaxCodeRef
        {
            get { return m_SalesTaxCodeRef; }
            set { m_SalesTaxCodeRef = value; }
        }

        private string m_SalesTaxCountry;
        public string SalesTaxCountry
        {
            get { return m_SalesTaxCountry; }
            set { m_SalesTaxCountry = value; }
        }
        private string m_IsSalesTaxAgency;
        public string IsSalesTaxAgency
        {
            get { return m_IsSalesTaxAgency; }
            set { m_IsSalesTaxAgency = value; }
        }

        private SalesTaxReturnRef m_SalesTaxReturnRef;
        public SalesTaxReturnRef SalesTaxReturnRef
        {
            get { return m_SalesTaxReturnRef; }
            set { m_SalesTaxReturnRef = value; }
        }

        private string m_TaxRegistrationNumber;
        public string TaxRegistrationNumber
        {
            get { return m_TaxRegistrationNumber; }
            set { m_TaxRegistrationNumber = value; }
        }

        private string m_ReportingPeriod;
        public string ReportingPeriod
        {
            get { return m_ReportingPeriod; }
            set { m_ReportingPeriod = value; }
        }

        private string m_IsTaxTrackedOnPurchases;
        public string IsTaxTrackedOnPurchases
        {
            get { return m_IsTaxTrackedOnPurchases; }
            set { m_IsTaxTrackedOnPurchases = value; }
        }

        private TaxOnPurchasesAccountRef m_TaxOnPurchasesAccountRef;
        public TaxOnPurchasesAccountRef TaxOnPurchasesAccountRef
        {
            get { return m_TaxOnPurchasesAccountRef; }
            set { m_TaxOnPurchasesAccountRef = value; }
        }

        private string m_IsTaxTrackedOnSales;
        public string IsTaxTrackedOnSales
        {
            get { return m_IsTaxTrackedOnSales; }
            set { m_IsTaxTrackedOnSales = value; }
        }

        private TaxOnSalesAccountRef m_TaxOnSalesAccountRef;
        public TaxOnSalesAccountRef TaxOnSalesAccountRef
        {
            get { return m_TaxOnSalesAccountRef; }
            set { m_TaxOnSalesAccountRef = value; }
        }

        private string m_IsTaxOnTax;
        public string IsTaxOnTax
        {
            get { return m_IsTaxOnTax; }
            set { m_IsTaxOnTax = value; }
        }

        private PrefillAccountRef m_PrefillAccountRef;
        public PrefillAccountRef PrefillAccountRef
        {
            get { return m_PrefillAccountRef; }
            set { m_PrefillAccountRef = value; }
        }

        private CurrencyRef m_CurrencyRef;
        public CurrencyRef CurrencyRef
        {
            get { return m_CurrencyRef; }
            set { m_CurrencyRef = value; }
        }
        #endregion

        #region Methods
        #region "ExportToQuickBooks"
        /// <summary>
        /// Sends this vendor as a VendorAddRq and returns true only when a response came back
        /// without an Error severity. statusMessage is appended to and never reset, so text from
        /// earlier calls stays in it. requestText receives the request XML after the field
        /// removals. AppName is passed to BeginSession.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
        {
            string Path = System.Windows.Forms.Application.StartupPath;
            // The tick count gives each call its own file name, for example <startup
            // folder>\<ticks>.xml.
            string serializeFilePath = Path + System.IO.Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";

            try
            {
                // Moves the file out of a Program Files install folder into the shared public
                // documents folder for the OS. For example, C:\Program Files\App\<ticks>.xml
                // becomes C:\Users\Public\Documents\App\<ticks>.xml on a system whose name lacks
                // XP. A path without Program Files is unchanged, and any exception here is ignored
                // so the unchanged path is used.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    serializeFilePath = serializeFilePath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    serializeFilePath = serializeFilePath.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }
            // A serialization failure ends the call before any session work, appending a fixed
            // mapping message and returning false.
            try
            {
                //Serialize object to a text file.
                ObjectXMLSerializer<VendorQBEntry>.Save(this, serializeFilePath);

            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;

            }

            // The file is read back from disk. It is deleted only after loading succeeds.
            XmlDocument inputXMLDoc = new XmlDocument();

            //load serialize file to xml
            inputXMLDoc.Load(serializeFilePath);

            // InnerXml of the root drops the VendorQBEntry wrapper and keeps only the vendor's
            // child elements as text, which later become the body of VendorAdd.
            string VendorXml = inputXMLDoc.DocumentElement.InnerXml;

            //Created xml document
            inputXMLDoc = new XmlDocument();
            //finally delete the serialized file
            System.IO.File.Delete(serializeFilePath);
            //QBXML
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            // The qbxml processing instruction carries the version from
            // CommonUtilities.SuportedVersion, which the request processor reads to choose the
            // qbXML version.
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(qbXML);

            //QBXMLMsgsRq
            XmlElement qbXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // stopOnError tells QuickBooks not to process later requests in the set after one
            // fails. This set holds a single request.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            //VendorAddRequest
            XmlElement VendorAddRequest = inputXMLDoc.CreateElement("VendorAddRq");
            qbXMLMsgsRq.AppendChild(VendorAddRequest);

            //VendorAdd
            XmlElement VendorAdd = inputXMLDoc.CreateElement("VendorAdd");
            VendorAddRequest.AppendChild(VendorAdd);

            // The self-closing form appears when the address collection is empty and the open and
            // close tags appear otherwise. Removing all three leaves the address items as direct
            // children of VendorAdd.
            VendorXml = VendorXml.Replace("<VendorAddressREM />", string.Empty);
            VendorXml = VendorXml.Replace("<VendorAddressREM>", string.Empty);
            VendorXml = VendorXml.Replace("</VendorAddressREM>", string.Empty);
            //Vendor Xml
            VendorAdd.InnerXml = VendorXml;

            // The path matches only the one VendorAdd element, so this loop runs once. The
            // document-level SelectSingleNode finds the first Phone child, so at most one Phone
            // element is removed.
            foreach (XmlNode node in inputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/VendorAddRq/VendorAdd"))
            {
                if (node.SelectSingleNode("Phone") != null)
                {
                    XmlNode xndel = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorAddRq/VendorAdd/Phone");
                    VendorAdd.RemoveChild(xndel);
                }
            }

            // Same single pass for the first Fax element.
            foreach (XmlNode node in inputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/VendorAddRq/VendorAdd"))
            {
                if (node.SelectSingleNode("Fax") != null)
                {
                    XmlNode xndel = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorAddRq/VendorAdd/Fax");
                    VendorAdd.RemoveChild(xndel);
                }
            }

            // Same single pass for the first Email element.
            foreach (XmlNode node in inputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/VendorAddRq/VendorAdd"))
            {

                if (node.SelectSingleNode("Email") != null)
                {
                    XmlNode xndel = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorAddRq/VendorAdd/Email");
                    VendorAdd.RemoveChild(xndel);
                }

            }
            // Captured after the removals, so the caller sees the request as it is sent.
            requestText = inputXMLDoc.OuterXml;

            string filepath = string.Empty;
            string response = string.Empty;


            try
            {
                // The request is saved first so that its returned path can pair the response file
                // with it later.
                filepath = CommonUtilities.GetInstance().SaveRequestFile(inputXMLDoc);
                try
                {
                    // Ends whatever session the shared ticket refers to. Any failure is ignored,
                    // so the code goes on to open a new session.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // The new ticket replaces the old one on the singleton, so the next call ends this
                // session in turn. qbFileOpenDoNotCare accepts the company file in whatever open
                // mode it is in.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                response = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDoc.OuterXml);

            }
            catch (Exception ex)
            {

                // Any failure while saving, opening the session or processing is logged and
                // swallowed. response stays empty, and the check after finally turns that into a
                // false result.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {
                // This finally block runs before the return checks below, so error details from
                // the response are already in statusMessage when false is returned.
                if (response != string.Empty)
                {
                    XmlDocument outputxmlDoc = new XmlDocument();
                    // LoadXml runs inside finally, so response text that does not parse as XML
                    // throws out of the method.
                    outputxmlDoc.LoadXml(response);
                    foreach (System.Xml.XmlNode oNode in outputxmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/VendorAddRs"))
                    {
                        string status = string.Empty;
                        try
                        {
                            // A missing statusSeverity attribute throws and is ignored, leaving
                            // status empty so the node is skipped.
                            status = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                            //Exception
                        }
                        if (status == "Error")
                        {
                            string reqID = string.Empty;
                            try
                            {
                                // requestID is read the same guarded way. When it is absent, the
                                // message shows an empty location.
                                reqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                                //Exception
                            }
                            statusMessage = statusMessage + "\n ";
                            // With requestID 1 and a statusMessage of X, the text appended is a
                            // newline and space, then "\nThe Error location is 1\n", then X.
                            statusMessage = statusMessage + "\nThe Error location is " + reqID + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    // Saved against the request file path so that request and response stay
                    // paired.
                    CommonUtilities.GetInstance().SaveResponseFile(response, filepath);
                }
            }

            // An empty response means the send threw or returned nothing. In that case
            // ValidMessageofVendor supplies a message about this vendor in place of a QuickBooks
            // status.
            if (response == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofVendor(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // A plain text search of the whole response: any Error severity returns false, while
            // other severities such as a warning count as success.
            if (response.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            else
            {
                return true;
            }


        }

        #endregion


        #region "UpdateVendorInQuickBooks"
        /// <summary>
        /// Follows the same steps as ExportToQuickBooks but sends a VendorModRq. listID and
        /// editSequence identify the existing vendor and are put at the front of VendorMod after
        /// the rest of the request is built. The first OpenBalance and OpenBalanceDate elements are
        /// also removed.
        /// </summary>
        public bool UpdateVendorInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            string Path = System.Windows.Forms.Application.StartupPath;
            string serializeFilePath = Path + System.IO.Path.DirectorySeparatorChar + System.DateTime.Now.Ticks.ToString() + ".xml";

            try
            {
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                {
                    serializeFilePath = serializeFilePath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                }
                else
                {
                    serializeFilePath = serializeFilePath.Replace("Program Files", @"Users\Public\Documents");
                }
            }
            catch
            {
            }

            try
            {
                //Serialize object to a text file.
                ObjectXMLSerializer<VendorQBEntry>.Save(this, serializeFilePath);

            }
            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;

            }
            XmlDocument inputXMLDoc = new XmlDocument();

            //load serialize file to xml
            inputXMLDoc.Load(serializeFilePath);

            string VendorXml = inputXMLDoc.DocumentElement.InnerXml;

            //Created xml document
            inputXMLDoc = new XmlDocument();
            //finally delete the serialized file
            System.IO.File.Delete(serializeFilePath);
            //QBXML
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(qbXML);

            //QBXMLMsgsRq
            XmlElement qbXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            //VendorModRequest
            XmlElement VendorAddRequest = inputXMLDoc.CreateElement("VendorModRq");
            qbXMLMsgsRq.AppendChild(VendorAddRequest);

            //VendorMod
            XmlElement VendorAdd = inputXMLDoc.CreateElement("VendorMod");
            VendorAddRequest.AppendChild(VendorAdd);
            // Same wrapper stripping as the add request, leaving the address items directly under
            // VendorMod.
            VendorXml = VendorXml.Replace("<VendorAddressREM />", string.Empty);
            VendorXml = VendorXml.Replace("<VendorAddressREM>", string.Empty);
            VendorXml = VendorXml.Replace("</VendorAddressREM>", string.Empty);
            //Vendor Xml
            VendorAdd.InnerXml = VendorXml;

            // Each of these loops matches the single VendorMod element and removes at most the
            // first child with the given name.
            foreach (XmlNode node in inputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod"))
            {
                if (node.SelectSingleNode("Phone") != null)
                {
                    XmlNode xndel = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod/Phone");
                    VendorAdd.RemoveChild(xndel);
                }
            }
            foreach (XmlNode node in inputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod"))
            {
                if (node.SelectSingleNode("OpenBalance") != null)
                {
                    XmlNode xndel = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod/OpenBalance");
                    VendorAdd.RemoveChild(xndel);
                }
            }
            foreach (XmlNode node in inputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod"))
            {
                if (node.SelectSingleNode("OpenBalanceDate") != null)
                {
                    XmlNode xndel = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod/OpenBalanceDate");
                    VendorAdd.RemoveChild(xndel);
                }
            }
            foreach (XmlNode node in inputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod"))
            {
                if (node.SelectSingleNode("Fax") != null)
                {
                    XmlNode xndel = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod/Fax");
                    VendorAdd.RemoveChild(xndel);
                }
            }
            foreach (XmlNode node in inputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod"))
            {

                if (node.SelectSingleNode("Email") != null)
                {
                    XmlNode xndel = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod/Email");
                    VendorAdd.RemoveChild(xndel);
                }

            }

            // requestText is taken before ListID and EditSequence are inserted, so the text
            // returned to the caller lacks those two elements while the request sent below has
            // them.
            requestText = inputXMLDoc.OuterXml;


            // Keeps the current first child so that ListID can go ahead of everything. If
            // VendorMod is empty, FirstChild is null and InsertBefore appends ListID as the only
            // child.
            XmlNode currItem = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod").FirstChild;

            XmlElement listIdNode = inputXMLDoc.CreateElement("ListID");
            listIdNode.InnerText = listID;
            inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod").InsertBefore(listIdNode, currItem);

            XmlElement editSequenceNode = inputXMLDoc.CreateElement("EditSequence");
            editSequenceNode.InnerText = editSequence;
            // Putting EditSequence right after ListID gives the order ListID, EditSequence, then
            // the serialized vendor fields.
            inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/VendorModRq/VendorMod").InsertAfter(editSequenceNode, listIdNode);

            string filepath = string.Empty;
            string response = string.Empty;


            try
            {
                filepath = CommonUtilities.GetInstance().SaveRequestFile(inputXMLDoc);
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // As in the add path, the new ticket replaces the one just ended on the singleton.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                response = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket,
                           inputXMLDoc.OuterXml);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, leaving response empty so the method returns
                // false below.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {
                if (response != string.Empty)
                {
                    XmlDocument outputxmlDoc = new XmlDocument();
                    outputxmlDoc.LoadXml(response);
                    // Reads VendorModRs results in the same way the add path reads VendorAddRs.
                    foreach (System.Xml.XmlNode oNode in outputxmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/VendorModRs"))
                    {
                        string status = string.Empty;
                        try
                        {
                            status = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                            //Exception
                        }
                        if (status == "Error")
                        {
                            string reqID = string.Empty;
                            try
                            {
                                reqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                                //Exception
                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + reqID + "\n";
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();
                        }
                    }
                    CommonUtilities.GetInstance().SaveResponseFile(response, filepath);
                }
            }
            
            // An empty response gets the same vendor validation message as in the add path.
            if (response == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofVendor(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            // Any Error severity anywhere in the response text fails the update. Other severities
            // return true.
            if (response.Contains("statusSeverity=\"Error\""))
            {
                return false;
            }
            else
            {
                return true;
            }


        }

        #endregion

        #endregion


    }


}

/*
 * Defines the employee record that is turned into QBXML add and modify requests and sent to
 * QuickBooks through a request processor held by the CommonUtilities singleton. It also defines
 * the payroll, sick-hour, vacation and earnings types nested in that record, and a report base
 * class holding fixed-size arrays. Both send methods serialize the entity to a temporary XML file
 * and reload it. They strip the wrapper elements that the XmlArray attributes produce and place
 * the remaining XML inside an EmployeeAdd or EmployeeMod element of a fresh QBXML envelope. They
 * then save the request, restart the shared session, send the request, scan the response for error
 * statuses and append details to the caller's statusMessage. The update path also renames payroll
 * elements and puts ListID and EditSequence first.
 */
#region Using Directives

using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using QuickBookEntities;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Interop.QBXMLRP2;
#endregion

namespace BriveVel
{
    #region Employee Entity class

    /// <summary>
    /// This class is used to populate the properties of Employee Entity.
    /// </summary>
    [XmlRoot("EmployeeQBEntry", Namespace = "", IsNullable = false)]
    public class EmployeeQBEntry
    {
        #region Private Member Variables

        #region Own Properties

        /// <summary>
        /// Each scalar field is a string, so values go into the request exactly as set.
        /// XmlSerializer leaves out a null string, so only the fields a caller filled in appear in
        /// the request.
        /// </summary>
        private string m_IsActive;
        private string m_Salutation;
        private string m_FirstName;
        private string m_MiddleName;
        private string m_LastName;
        /// <summary>
        /// Created eagerly so callers can add addresses without a null check. An empty collection
        /// serializes as a self-closing EmployeeAddressREM element, which the send methods delete.
        /// </summary>
        private Collection<EmployeeAddress> m_EmployeeAddress = new Collection<EmployeeAddress>();
        private string m_PrintAs;
        private string m_Phone;
        private string m_Mobile;
        private string m_Pager;
        private string m_PagerPIN;
        private string m_AltPhone;
        private string m_Fax;
        private string m_SSN;
        private string m_Email;
        private string m_EmployeeType;
        private string m_Gender;
        private string m_HiredDate;
        private string m_ReleasedDate;
        private string m_BirthDate;
        private string m_AccountNumber;
        private string m_Notes;
        /// <summary>
        /// Initialized eagerly like the address collection. Its items become EmployeePayrollInfo
        /// elements in an add request and EmployeePayrollInfoMod elements in an update.
        /// </summary>
        private Collection<EmployeePayrollInfo> m_EmployeePayrollInfo = new Collection<EmployeePayrollInfo>();
        /// <summary>
        /// Not initialized, so it is absent from the request unless a caller assigns it.
        /// </summary>
        private BillingRateRef m_BillingRateRef;

        #endregion

        #endregion

        #region Public Methods

        #region Own Methods

        /// <summary>
        /// This method is used to export the Employee (Add) to Quickbooks.
        /// It will create the request XML , respective to the Employee Entity passed.
        /// This method will read the information from Entity class.
        /// </summary>
        public bool ExportToQuickBooks(ref string statusMessage, ref string requestText,int rowcount,string AppName)
        {
            // Builds and sends an EmployeeAdd request for this instance. Returns true only when a
            // response arrived and its raw text contains no statusSeverity="Error". Problems are
            // mostly reported by appending text to statusMessage, but errors while reloading the
            // temporary file or parsing the built XML are not caught and reach the caller.
            // requestText receives the full request as sent.
            string filepath;
            string applicationPath = System.Windows.Forms.Application.StartupPath;
            char pathSeperator = Path.DirectorySeparatorChar;
            // The temporary file sits beside the executable and is named from the current tick
            // count, e.g. <StartupPath>\<ticks>.xml, before the folder adjustment below.
            filepath = applicationPath + pathSeperator.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";

            try
            {
                // If the path contains Program Files, it is moved to the shared public documents
                // folder. For example, C:\Program Files\App\123.xml becomes
                // C:\Users\Public\Documents\App\123.xml on a non-XP system. A path without Program
                // Files is unchanged, and any exception here is swallowed, keeping the path as it
                // was.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    filepath = filepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                else
                    filepath = filepath.Replace("Program Files", "Users\\Public\\Documents");

            }
            catch
            {
            }

            try
            {
                // Serializes the whole entity with its nested collections. Any failure is reported
                // as invalid mapping data, and the method returns false before anything is sent.
                ObjectXMLSerializer<EmployeeQBEntry>.Save(this, filepath);
            }

            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument inputXMLDoc = new XmlDocument();
            // Reads back the file just written. Only the root's inner XML is kept, which drops the
            // EmployeeQBEntry element and keeps its children as one string.
            inputXMLDoc.Load(filepath);

            string outputXMLString = inputXMLDoc.DocumentElement.InnerXml;
            // The variable is reused for the outgoing request, so the loaded document is discarded
            // here.
            inputXMLDoc = new XmlDocument();

            // The temporary file is deleted as soon as its content is held in the string.
            File.Delete(filepath);

            // The declaration and the qbxml processing instruction, which carries SuportedVersion
            // from the shared utilities, must come before the QBXML root element, so they are
            // appended first.
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            //Create and add QBXML element
            XmlElement outerElement = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(outerElement);

            //Create and add QBXMLMsgsRq element
            XmlElement QBXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            outerElement.AppendChild(QBXMLMsgsRq);
            // stopOnError tells QuickBooks to stop at the first failing request in the set. Here
            // the set holds the single EmployeeAddRq.
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement EmployeeAddRq = inputXMLDoc.CreateElement("EmployeeAddRq");
            QBXMLMsgsRq.AppendChild(EmployeeAddRq);

            XmlElement EmployeeAdd = inputXMLDoc.CreateElement("EmployeeAdd");
            EmployeeAddRq.AppendChild(EmployeeAdd);

            #region Mapping_New
            {
                //Build the output XML string
                outputXMLString = outputXMLString.Replace("<EmployeeAddressREM />", string.Empty);
                // The serializer wraps each collection in the element named by its XmlArray
                // attribute. These Replace calls remove the open, close and self-closing forms of
                // every wrapper, so the items become direct children of their parent. For example,
                // <EmployeeAddressREM><EmployeeAddress>…</EmployeeAddress></EmployeeAddressREM>
                // becomes <EmployeeAddress>…</EmployeeAddress>, and an empty <EmployeeAddressREM
                // /> disappears.
                outputXMLString = outputXMLString.Replace("<EmployeeAddressREM>", string.Empty);
                outputXMLString = outputXMLString.Replace("</EmployeeAddressREM>", string.Empty);
                outputXMLString = outputXMLString.Replace("<EmployeePayrollInfoREM />", string.Empty);
                outputXMLString = outputXMLString.Replace("<EmployeePayrollInfoREM>", string.Empty);
                outputXMLString = outputXMLString.Replace("</EmployeePayrollInfoREM>", string.Empty);
                // VacationHoursREM, SickHoursREM and EarningsREM come from properties of
                // EmployeePayrollInfo, so they sit inside each payroll item and are stripped the
                // same way.
                outputXMLString = outputXMLString.Replace("<VacationHoursREM />", string.Empty);
                outputXMLString = outputXMLString.Replace("<VacationHoursREM>", string.Empty);
                outputXMLString = outputXMLString.Replace("</VacationHoursREM>", string.Empty);
                outputXMLString = outputXMLString.Replace("<SickHoursREM />", string.Empty);
                outputXMLString = outputXMLString.Replace("<SickHoursREM>", string.Empty);
                outputXMLString = outputXMLString.Replace("</SickHoursREM>", string.Empty);
                outputXMLString = outputXMLString.Replace("<EarningsREM />", string.Empty);
                outputXMLString = outputXMLString.Replace("<EarningsREM>", string.Empty);
                outputXMLString = outputXMLString.Replace("</EarningsREM>", string.Empty);

            }
            #endregion

            // Assigning InnerXml parses the string. If the text is not well-formed after the
            // replacements, this throws, and the exception is not caught in this method.
            EmployeeAdd.InnerXml = outputXMLString;
        

            string responseString = string.Empty;
            // OuterXml of the document includes the declaration and processing instruction, so the
            // caller gets the complete envelope.
            requestText = inputXMLDoc.OuterXml;
            string requestfilepath=string.Empty;
            string responsefilepath=string.Empty;
            try
            {
                // Stores a copy of the request through the shared utilities. The returned path is
                // passed to SaveResponseFile later, so the response is stored against it.
                requestfilepath = CommonUtilities.GetInstance().SaveRequestFile(inputXMLDoc);

                try
                {
                    // Any session still open on the shared processor is closed first. Failures,
                    // such as there being no open session, are ignored so that a new session can
                    // always be attempted.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                // The new ticket is kept on the singleton, and the next call of either send method
                // closes it at its start. qbFileOpenDoNotCare accepts whatever open mode the
                // company file already has.
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                // If any of the three steps in this block throws, responseString stays empty.
                responseString = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDoc.OuterXml);
            }
            catch (Exception ex)
            {
                // Failures are only logged. The empty responseString then leads to the fallback
                // message further down.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
            finally
            {
 
                // Runs whether or not sending failed, but does work only when a response actually
                // arrived.
                if (responseString != string.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    // With no resolver, loading the response does not fetch any external DTD or
                    // entity it references.
                    responseXmlDoc.XmlResolver = null;
                    responseXmlDoc.LoadXml(responseString);

                    // Only EmployeeAddRs entries are inspected. Other response elements are
                    // ignored in this loop.
                    foreach (System.Xml.XmlNode oNode in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/EmployeeAddRs"))
                    {
                        string statusSeverity = string.Empty;

                        try
                        {
                            // If the attribute is missing, the NullReferenceException is caught
                            // and statusSeverity stays empty, so the entry is not treated as an
                            // error. Warning and Info severities are not treated as errors either.
                            statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }
                        if (statusSeverity == "Error")
                        {
                            string errorLocation = string.Empty;
                            try
                            {
                                // A missing requestID attribute leaves errorLocation empty rather
                                // than failing.
                                errorLocation = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + errorLocation + "\n";
                            // Unlike the two attributes above, statusMessage is read without a
                            // guard. An error entry lacking it throws from inside the finally
                            // block.
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();

                        }
                    }
                    // The response is saved against the request file path from earlier. That path
                    // is still empty if SaveRequestFile itself threw.
                    responsefilepath = CommonUtilities.GetInstance().SaveResponseFile(responseString,requestfilepath);
                }
            }

            // An empty response means the send failed or nothing came back. The caller then
            // receives the text that ValidMessageofEmployee produces for this entity instead of a
            // QuickBooks status.
            if (responseString == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofEmployee(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else
            {
                // The result comes from a plain substring test on the raw response. Error severity
                // anywhere in it gives false, even on an element the loop above skipped, while
                // warnings still give true.
                if (responseString.Contains("statusSeverity=\"Error\""))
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
        /// Same pipeline as ExportToQuickBooks, but it builds an EmployeeMod request. listID names
        /// the record to change, and editSequence must match the value QuickBooks currently holds
        /// for it, as qbXML modify requests require. Results and statusMessage handling follow the
        /// add path.
        /// </summary>
        public bool UpdateEmployeeInQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName, string listID, string editSequence)
        {
            string filepath;
            string applicationPath = System.Windows.Forms.Application.StartupPath;
            char pathSeperator = Path.DirectorySeparatorChar;
            // Temporary path built from StartupPath and the tick count, exactly as in the add
            // path.
            filepath = applicationPath + pathSeperator.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";
            try
            {
                // Relocates the path from Program Files to the public documents folder, with any
                // failure ignored.
                if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    filepath = filepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                else
                    filepath = filepath.Replace("Program Files", "Users\\Public\\Documents");
            }
            catch
            {
            }
            try
            {
                // A serialization failure aborts before sending, with the same invalid-mapping
                // message.
                ObjectXMLSerializer<EmployeeQBEntry>.Save(this, filepath);
            }

            catch
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                return false;
            }
            XmlDocument inputXMLDoc = new XmlDocument();
            // Reloads the temporary file. Exceptions here are not caught and reach the caller.
            inputXMLDoc.Load(filepath);

            // Keeps only the children of the EmployeeQBEntry root as a string.
            string outputXMLString = inputXMLDoc.DocumentElement.InnerXml;
            inputXMLDoc = new XmlDocument();
            // The temporary file is no longer needed once its content is in the string.
            File.Delete(filepath);

            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            //Create and add QBXML element
            XmlElement outerElement = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(outerElement);

            //Create and add QBXMLMsgsRq element
            XmlElement QBXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            outerElement.AppendChild(QBXMLMsgsRq);
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // Builds the modify message pair, EmployeeModRq containing EmployeeMod, where the add
            // path used EmployeeAddRq and EmployeeAdd.
            XmlElement EmployeeModRq = inputXMLDoc.CreateElement("EmployeeModRq");
            QBXMLMsgsRq.AppendChild(EmployeeModRq);
            XmlElement EmployeeMod = inputXMLDoc.CreateElement("EmployeeMod");
            EmployeeModRq.AppendChild(EmployeeMod);

            //Build the output XML string
            outputXMLString = outputXMLString.Replace("<EmployeeAddressREM />", string.Empty);
            // The same wrapper stripping as in the add path, leaving collection items as direct
            // children.
            outputXMLString = outputXMLString.Replace("<EmployeeAddressREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("</EmployeeAddressREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("<EmployeePayrollInfoREM />", string.Empty);
            outputXMLString = outputXMLString.Replace("<EmployeePayrollInfoREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("</EmployeePayrollInfoREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("<VacationHoursREM />", string.Empty);
            outputXMLString = outputXMLString.Replace("<VacationHoursREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("</VacationHoursREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("<SickHoursREM />", string.Empty);
            outputXMLString = outputXMLString.Replace("<SickHoursREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("</SickHoursREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("<EarningsREM />", string.Empty);
            outputXMLString = outputXMLString.Replace("<EarningsREM>", string.Empty);
            outputXMLString = outputXMLString.Replace("</EarningsREM>", string.Empty);
            // The code renames each payroll item to EmployeePayrollInfoMod for the modify request.
            // For example,
            // <EmployeePayrollInfo><PayPeriod>Weekly</PayPeriod></EmployeePayrollInfo> becomes
            // <EmployeePayrollInfoMod><PayPeriod>Weekly</PayPeriod></EmployeePayrollInfoMod>.
            outputXMLString = outputXMLString.Replace("<EmployeePayrollInfo>", "<EmployeePayrollInfoMod>");
            outputXMLString = outputXMLString.Replace("</EmployeePayrollInfo>", "</EmployeePayrollInfoMod>");
            // A payroll item with nothing set serializes self-closing. The rename above does not
            // match that form because of the space before the slash, so these lines drop empty
            // payroll blocks in every form they can take.
            outputXMLString = outputXMLString.Replace("<EmployeePayrollInfo />", string.Empty);
            outputXMLString = outputXMLString.Replace("<EmployeePayrollInfoMod />", string.Empty);
            outputXMLString = outputXMLString.Replace("<EmployeePayrollInfoMod></EmployeePayrollInfoMod>", string.Empty);
            
            // Parses the edited string into EmployeeMod. Malformed text throws here and is not
            // caught.
            EmployeeMod.InnerXml = outputXMLString;

            string responseString = string.Empty;
            // requestText is captured before ListID and EditSequence are inserted below. The text
            // returned to the caller therefore lacks those two elements, while the saved and sent
            // request include them.
            requestText = inputXMLDoc.OuterXml;
            // This is the first existing child of EmployeeMod, or null if everything was stripped.
            // InsertBefore with a null reference node appends, so ListID still ends up first.
            XmlNode firstChild = inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EmployeeModRq/EmployeeMod").FirstChild;

            XmlElement Listcode = inputXMLDoc.CreateElement("ListID");
            // InsertBefore returns the inserted node, so InnerText is set on the new ListID
            // element itself.
            inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EmployeeModRq/EmployeeMod").InsertBefore(Listcode, firstChild).InnerText = listID;

            XmlElement EditSequencecode = inputXMLDoc.CreateElement("EditSequence");
            // EditSequence goes directly after ListID, so these two become the first children of
            // EmployeeMod ahead of all serialized fields.
            inputXMLDoc.SelectSingleNode("/QBXML/QBXMLMsgsRq/EmployeeModRq/EmployeeMod").InsertAfter(EditSequencecode, Listcode).InnerText = editSequence;
            string requestfilepath = string.Empty;
            string responsefilepath = string.Empty;

            try
            {
                // Saved after the insertions, so the stored request matches what is sent.
                requestfilepath = CommonUtilities.GetInstance().SaveRequestFile(inputXMLDoc);

                try
                {
                    // Closes any prior session on the shared processor, ignoring errors, before a
                    // fresh one is opened.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                }
                catch
                { }
                CommonUtilities.GetInstance().QBSessionTicket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, QBFileMode.qbFileOpenDoNotCare);

                // Sends the completed modify request. responseString stays empty if any step in
                // this block threw.
                responseString = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, inputXMLDoc.OuterXml);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);

            }
            finally
            {
                // Response handling mirrors the add path but reads EmployeeModRs entries.
                if (responseString != string.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.XmlResolver = null;
                    responseXmlDoc.LoadXml(responseString);

                    foreach (System.Xml.XmlNode oNode in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/EmployeeModRs"))
                    {

                        string statusSeverity = string.Empty;
                        try
                        {
                            // A missing severity attribute leaves statusSeverity empty, so the
                            // entry counts as no error.
                            statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        }
                        catch
                        {
                        }
                        if (statusSeverity == "Error")
                        {
                            string errorLocation = string.Empty;
                            try
                            {
                                errorLocation = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            statusMessage = statusMessage + "\n ";
                            statusMessage = statusMessage + "\nThe Error location is " + errorLocation + "\n";
                            // Read without a guard, so an error entry without a statusMessage
                            // attribute throws here.
                            statusMessage = statusMessage + oNode.Attributes["statusMessage"].Value.ToString();

                        }
                    }
                    responsefilepath = CommonUtilities.GetInstance().SaveResponseFile(responseString,requestfilepath);
                }
            }

            // No response produces the entity message from ValidMessageofEmployee and a false
            // result.
            if (responseString == string.Empty)
            {
                statusMessage = statusMessage + "\n ";
                statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofEmployee(this);
                statusMessage = statusMessage + "\n ";
                return false;
            }
            else
            {
                // Any statusSeverity="Error" text in the raw response makes the update report
                // failure.
                if (responseString.Contains("statusSeverity=\"Error\""))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

        }
        #endregion

        #endregion

        #region Public Properties

        #region Own Properties

        /// <summary>
        /// Gets or sets the IsActive property of the Employee.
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
        /// Gets or sets the Salutation property of the Employee.
        /// </summary>
        public string Salutation
        {
            get
            {
                return m_Salutation;
            }
            set
            {
                m_Salutation = value;
            }
        }

        /// <summary>
        /// Gets or sets the FirstName property of the Employee.
        /// </summary>
        public string FirstName
        {
            get
            {
                return m_FirstName;
            }
            set
            {
                m_FirstName = value;
            }
        }

        /// <summary>
        /// Gets or sets the MiddleName property of the Employee.
        /// </summary>
        public string MiddleName
        {
            get
            {
                return m_MiddleName;
            }
            set
            {
                m_MiddleName = value;
            }
        }

        /// <summary>
        /// Gets or sets the LastName property of the Employee.
        /// </summary>
        public string LastName
        {
            get
            {
                return m_LastName;
            }
            set
            {
                m_LastName = value;
            }
        }
        /// <summary>
        /// XmlArray names the wrapper element EmployeeAddressREM, a marker the send methods strip.
        /// Each item is written under its type name, EmployeeAddress. Assigning null removes
        /// addresses from the XML entirely.
        /// </summary>
        [XmlArray("EmployeeAddressREM")]
        public Collection<EmployeeAddress> EmployeeAddress
        {
            get { return m_EmployeeAddress; }
            set { m_EmployeeAddress = value; }
        }

        /// <summary>
        /// Gets or sets the PrintAs property of the Employee.
        /// </summary>
        public string PrintAs
        {
            get
            {
                return m_PrintAs;
            }
            set
            {
                m_PrintAs = value;
            }
        }

        /// <summary>
        /// Gets or sets the Phone property of the Employee.
        /// </summary>
        public string Phone
        {
            get
            {
                return m_Phone;
            }
            set
            {
                m_Phone = value;
            }
        }

        /// <summary>
        /// Gets or sets the Mobile property of the Employee.
        /// </summary>
        public string Mobile
        {
            get
            {
                return m_Mobile;
            }
            set
            {
                m_Mobile = value;
            }
        }

        /// <summary>
        /// Gets or sets the Pager property of the Employee.
        /// </summary>
        public string Pager
        {
            get
            {
                return m_Pager;
            }
            set
            {
                m_Pager = value;
            }
        }

        /// <summary>
        /// Gets or sets the PagerPIN property of the Employee.
        /// </summary>
        public string PagerPIN
        {
            get
            {
                return m_PagerPIN;
            }
            set
            {
                m_PagerPIN = value;
            }
        }

        /// <summary>
        /// Gets or sets the AltPhone property of the Employee.
        /// </summary>
        public string AltPhone
        {
            get
            {
                return m_AltPhone;
            }
            set
            {
                m_AltPhone = value;
            }
        }

        /// <summary>
        /// Gets or sets the Fax property of the Employee.
        /// </summary>
        public string Fax
        {
            get
            {
                return m_Fax;
            }
            set
            {
                m_Fax = value;
            }
        }

        /// <summary>
        /// Gets or sets the SSN property of the Employee.
        /// </summary>
        public string SSN
        {
            get
            {
                return m_SSN;
            }
            set
            {
                m_SSN = value;
            }
        }

        /// <summary>
        /// Gets or sets the Email property of the Employee.
        /// </summary>
        public string Email
        {
            get
            {
                return m_Email;
            }
            set
            {
                m_Email = value;
            }
        }

        /// <summary>
        /// Gets or sets the EmployeeType property of the Employee.
        /// </summary>
        public string EmployeeType
        {
            get
            {
                return m_EmployeeType;
            }
            set
            {
                m_EmployeeType = value;
            }
        }

        /// <summary>
        /// Gets or sets the Gender property of the Employee.
        /// </summary>
        public string Gender
        {
            get
            {
                return m_Gender;
            }
            set
            {
                m_Gender = value;
            }
        }

        /// <summary>
        /// Gets or sets the HiredDate property of the Employee.
        /// </summary>
        public string HiredDate
        {
            get
            {
                return m_HiredDate;
            }
            set
            {
                m_HiredDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the ReleasedDate property of the Employee.
        /// </summary>
        public string ReleasedDate
        {
            get
            {
                return m_ReleasedDate;
            }
            set
            {
                m_ReleasedDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the BirthDate property of the Employee.
        /// </summary>
        public string BirthDate
        {
            get
            {
                return m_BirthDate;
            }
            set
            {
                m_BirthDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the AccountNumber property of the Employee.
        /// </summary>
        public string AccountNumber
        {
            get
            {
                return m_AccountNumber;
            }
            set
            {
                m_AccountNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the Notes property of the Employee.
        /// </summary>
        public string Notes
        {
            get
            {
                return m_Notes;
            }
            set
            {
                m_Notes = value;
            }
        }
        /// <summary>
        /// Has no XML attribute, so it is written as a BillingRateRef element with whatever members
        /// that type exposes, and omitted when null.
        /// </summary>
        public BillingRateRef BillingRateRef
        {
            get { return m_BillingRateRef; }
            set { m_BillingRateRef = value; }
        }
        /// <summary>
        /// Uses the same REM marker wrapper, removed before sending, so payroll items end up
        /// directly under EmployeeAdd or EmployeeMod.
        /// </summary>
        [XmlArray("EmployeePayrollInfoREM")]
        public Collection<EmployeePayrollInfo> EmployeePayrollInfo
        {
            get { return m_EmployeePayrollInfo; }
            set { m_EmployeePayrollInfo = value; }
        }
        
        #endregion

        #endregion
        
        #region Constructor

        /// <summary>
        /// This is the constructor of this class.
        /// </summary>
        public EmployeeQBEntry()
        {
        }

        #endregion
    }


    /// <summary>
    /// A plain typed collection of entries with no added behavior.
    /// </summary>
    public class EmployeeQBEntryCollection : Collection<EmployeeQBEntry> { }

    #endregion

/// <summary>
/// XmlRoot matters only when this class is serialized on its own. Nested in EmployeeQBEntry, each
/// item is named by its type, EmployeePayrollInfo, and the update path renames it.
/// </summary>
[XmlRoot("EmployeePayrollInfo", Namespace = "", IsNullable = false)]
public class EmployeePayrollInfo
{
    private string m_PayPeriod;
    private QuickBookEntities.ClassRef m_ClassRef;
    /// <summary>
    /// The property is ClearEarnings while this field is m_ClearEarning. The serializer uses the
    /// property name, so the element is ClearEarnings.
    /// </summary>
    private string m_ClearEarning;
    private Collection<Earnings> m_Earnings = new Collection<Earnings>();
    private string m_IsUsingTimeDataToCreatePaychecks;
    private string m_UseTimeDataToCreatePaychecks;
    private Collection<SickHours> m_SickHours = new Collection<SickHours>();
    private Collection<VacationHours> m_VacationHours = new Collection<VacationHours>();


    public string PayPeriod
    {
        get { return m_PayPeriod; }
        set { m_PayPeriod = value; }
    }
    public QuickBookEntities.ClassRef ClassRef
    {
        get { return m_ClassRef; }
        set { m_ClassRef = value; }
    }
    public string ClearEarnings
    {
        get { return m_ClearEarning; }
        set { m_ClearEarning = value; }
    }
    /// <summary>
    /// Earnings items are wrapped in EarningsREM, which is stripped before sending, leaving a run
    /// of Earnings elements inside the payroll block.
    /// </summary>
    [XmlArray("EarningsREM")]
    public Collection<Earnings> Earnings
    {
        get { return m_Earnings; }
        set { m_Earnings = value; }
    }

    /// <summary>
    /// This property and UseTimeDataToCreatePaychecks are independent strings. Each is emitted
    /// under its own name when set, and nothing here checks one against the other.
    /// </summary>
    public string IsUsingTimeDataToCreatePaychecks
    {
        get { return m_IsUsingTimeDataToCreatePaychecks; }
        set { m_IsUsingTimeDataToCreatePaychecks = value; }
    }
    public string UseTimeDataToCreatePaychecks
    {
        get { return m_UseTimeDataToCreatePaychecks; }
        set { m_UseTimeDataToCreatePaychecks = value; }
    }
    /// <summary>
    /// SickHours items are wrapped in SickHoursREM, which the send methods remove.
    /// </summary>
    [XmlArray("SickHoursREM")]
    public Collection<SickHours> SickHours
    {
        get { return m_SickHours; }
        set { m_SickHours = value; }
    }


    /// <summary>
    /// VacationHours items are wrapped in VacationHoursREM, removed in the same way.
    /// </summary>
    [XmlArray("VacationHoursREM")]
    public Collection<VacationHours> VacationHours
    {
        get { return m_VacationHours; }
        set { m_VacationHours = value; }
    }

}

    /// <summary>
    /// Every member is a string copied into the request as given, so hours and dates must already
    /// be in the text form QuickBooks accepts. No parsing or range check happens here.
    /// </summary>
    [XmlRoot("SickHours", Namespace = "", IsNullable = false)]
    public class SickHours
    {
        private string m_HoursAvailable;
        private string m_AccrualPeriod;
        private string m_HoursAccrued;
        private string m_MaximumHours;
        private string m_IsResettingHoursEachNewYear;
        private string m_HoursUsed;
        private string m_AccrualStartDate;

        public string HoursAvailable
        {
            get { return m_HoursAvailable; }
            set { m_HoursAvailable = value; }
        }
        public string AccrualPeriod
        {
            get { return m_AccrualPeriod; }
            set { m_AccrualPeriod = value; }
        }
        public string HoursAccrued
        {
            get { return m_HoursAccrued; }
            set { m_HoursAccrued = value; }
        }
        public string MaximumHours
        {
            get { return m_MaximumHours; }
            set { m_MaximumHours = value; }
        }
        public string IsResettingHoursEachNewYear
        {
            get { return m_IsResettingHoursEachNewYear; }
            set { m_IsResettingHoursEachNewYear = value; }
        }
        public string HoursUsed
        {
            get { return m_HoursUsed; }
            set { m_HoursUsed = value; }
        }
        public string AccrualStartDate
        {
            get { return m_AccrualStartDate; }
            set { m_AccrualStartDate = value; }
        }
    }

/// <summary>
/// Has the same members as SickHours but is a separate type, so its items serialize under the
/// VacationHours element name.
/// </summary>
[XmlRoot("VacationHours", Namespace = "", IsNullable = false)]
public class VacationHours
{
    private string m_HoursAvailable;
    private string m_AccrualPeriod;
    private string m_HoursAccrued;
    private string m_MaximumHours;
    private string m_IsResettingHoursEachNewYear;
    private string m_HoursUsed;
    private string m_AccrualStartDate;

    public string HoursAvailable
    {
        get { return m_HoursAvailable; }
        set { m_HoursAvailable = value; }
    }
    public string AccrualPeriod
    {
        get { return m_AccrualPeriod; }
        set { m_AccrualPeriod = value; }
    }
    public string HoursAccrued
    {
        get { return m_HoursAccrued; }
        set { m_HoursAccrued = value; }
    }
    public string MaximumHours
    {
        get { return m_MaximumHours; }
        set { m_MaximumHours = value; }
    }
    public string IsResettingHoursEachNewYear
    {
        get { return m_IsResettingHoursEachNewYear; }
        set { m_IsResettingHoursEachNewYear = value; }
    }
    public string HoursUsed
    {
        get { return m_HoursUsed; }
        set { m_HoursUsed = value; }
    }
    public string AccrualStartDate
    {
        get { return m_AccrualStartDate; }
        set { m_AccrualStartDate = value; }
    }
}

    /// <summary>
    /// Holds a wage payroll item reference plus Rate and RatePercent as strings. Both can be set,
    /// and nothing here makes them exclusive.
    /// </summary>
    [XmlRoot("Earnings", Namespace = "", IsNullable = false)]
    public class Earnings
    {
        private QuickBookEntities.PayrollItemWageRef m_PayrollItemWageRef;
        private string m_Rate;
        private string m_RatePercent;


        public QuickBookEntities.PayrollItemWageRef PayrollItemWageRef
        {
            get { return m_PayrollItemWageRef; }
            set { m_PayrollItemWageRef = value; }
        }
        public string Rate
        {
            get { return m_Rate; }
            set { m_Rate = value; }
        }
        public string RatePercent
        {
            get { return m_RatePercent; }
            set { m_RatePercent = value; }
        }
    }
}
namespace Streams
{
    /// <summary>
    /// This class is used to populate the properties of GeneralDetail Entity.
    /// </summary>
    #region Base General Detial
    public class BaseGeneralDetailreport
    {
        #region Protected Member Variables
        /// <summary>
        /// Header values for a report are kept as strings in protected fields, so subclasses can
        /// fill and read them directly.
        /// </summary>
        protected string m_ReportTitle;
        protected string m_ReportSubtitle;
        protected string m_ReportBasis;
        protected string m_NumRows;
        protected string m_NumColumns;
        protected string m_NumColTitleRows;
        /// <summary>
        /// Column arrays have a fixed length of 20, so index 19 is the last valid slot and a higher
        /// index throws IndexOutOfRangeException.
        /// </summary>
        protected string[] m_ColDescColTitle = new string[20];
        protected string[] m_ColDescColType = new string[20];
        /// <summary>
        /// Each row array is allocated at construction with 50000 slots, so every instance carries
        /// these allocations whether or not rows are stored.
        /// </summary>
        protected string[] m_DataRowRowData = new string[50000];
        protected string[] m_DataRowColData = new string[50000];
        protected string[] m_DataRowColID = new string[50000];
        /// <summary>
        /// m_TextRow is allocated with 500000 slots, ten times the length of the other row arrays.
        /// </summary>
        protected string[] m_TextRow = new string[500000];
        /// <summary>
        /// Subtotal row data, column data and column IDs use three parallel arrays of the same
        /// length, so one index is meant to address matching entries across them.
        /// </summary>
        protected string[] m_SubtotalRowRowData = new string[50000];
        protected string[] m_SubtotalRowColData = new string[50000];
        protected string[] m_subtotalRowColID = new string[50000];
        /// <summary>
        /// Total rows follow the same three-array layout as the subtotal rows above.
        /// </summary>
        protected string[] m_TotalRowRowData = new string[50000];
        protected string[] m_TotalRowColData = new string[50000];
        protected string[] m_TotalRowColID = new string[50000];
        #endregion
    }
    #endregion
}

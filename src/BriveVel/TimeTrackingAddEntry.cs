/*
 * Holds one QuickBooks time-tracking entry as an XML-serializable object and sends it to
 * QuickBooks as a qbXML TimeTrackingAdd request. ExportToQuickBooks serializes the object to a
 * temporary file and reads back the inner XML of its root. It wraps that XML in the
 * QBXML/QBXMLMsgsRq/TimeTrackingAddRq/TimeTrackingAdd envelope, then opens a fresh session through
 * the shared CommonUtilities request processor and sends the request. Errors in the response are
 * appended to the caller's status message. TimeTrackingDate is kept out of the XML and serves only
 * the collection's lookup by calendar day.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
/// <summary>
/// This class handles mapping with QuickBooks TimeTrackingAdd 
/// and ProcessRequest the communicate with it.
/// </summary>
namespace BriveVel
{
    /// <summary>
    /// XmlSerializer writes the public properties as child elements in declaration order, and that
    /// order is copied unchanged into the TimeTrackingAdd element, so moving a property moves its
    /// element in the request.
    /// </summary>
    [XmlRootAttribute("TimeTrackingAddEntry", Namespace = "", IsNullable = false)]
    public class TimeTrackingAddEntry
        {
            /// <summary>
            /// Kept as raw text; the TxnDate getter decides whether it is written to XML.
            /// </summary>
            string m_TxnDate;
            QuickBookEntities.EntityRef m_EntityRef;
            QuickBookEntities.CustomerRef m_CustomerRef;
            QuickBookEntities.ItemServiceRef m_ItemServiceRef;
            string m_Duration;
            QuickBookEntities.ClassRef m_ClassRef;
            QuickBookEntities.PayrollItemWageRef m_PayrollItemWageRef;
            string m_Notes;
            string m_BillableStatus;
            string m_IsBillable;
            DateTime m_TimeTrackingDate;
            public TimeTrackingAddEntry()
            { }
            /// <summary>
            /// Returns the stored text unchanged when it parses as a date after DateTime.MinValue.
            /// A null value converts to MinValue and unparsable text such as "abc" throws; both
            /// give null, which the serializer leaves out of the XML.
            /// </summary>
            public string TxnDate
            {
                get
                {
                    try
                    {
                        if (Convert.ToDateTime(m_TxnDate) <= DateTime.MinValue)//i.e is not valid DateTime
                            return null;//then set to null
                        else
                            return Convert.ToString(m_TxnDate);//else return value
                    }
                    catch
                    {
                        return null;
                    }
                }
                set
                {
                    m_TxnDate = value;
                }
            }

            public QuickBookEntities.EntityRef EntityRef
            {
                get { return m_EntityRef; }
                set { m_EntityRef = value; }
            }

            public QuickBookEntities.CustomerRef CustomerRef
            {
                get { return m_CustomerRef; }
                set { m_CustomerRef = value; }
            }

            public QuickBookEntities.ItemServiceRef ItemServiceRef
            {
                get { return m_ItemServiceRef; }
                set { m_ItemServiceRef = value; }
            }
            public string Duration
            {
                get { return m_Duration; }
                set { m_Duration = value; }
            }

            public QuickBookEntities.ClassRef ClassRef
            {
                get { return m_ClassRef; }
                set { m_ClassRef = value; }
            }

            public QuickBookEntities.PayrollItemWageRef PayrollItemWageRef
            {
                get { return m_PayrollItemWageRef; }
                set { m_PayrollItemWageRef = value; }
            }
            public string Notes
            {
                get { return m_Notes; }
                set { m_Notes = value; }
            }
            public string BillableStatus
            {
                get { return m_BillableStatus; }
                set { m_BillableStatus = value; }
            }
            public string IsBillable
            {
                get { return m_IsBillable; }
                set { m_IsBillable = value; }
            }
            /// <summary>
            /// Excluded from serialization, so it never reaches the request; every branch of the
            /// getter returns the field as stored.
            /// </summary>
            [XmlIgnore]
            public DateTime TimeTrackingDate
            {
                get
                {
                    try
                    {
                        if (Convert.ToDateTime(m_TimeTrackingDate) <= DateTime.MinValue)//i.e is not valid DateTime
                            return m_TimeTrackingDate;
                        else
                            return m_TimeTrackingDate;//else return value
                    }
                    catch
                    {
                        return m_TimeTrackingDate;
                    }
                }
                set
                {
                    m_TimeTrackingDate = value;
                }
            }
            /// <summary>
            ///Add TimeTracking to QuickBooks data file
            ///The data used for the Add is taken from the TimeTrackingAdd Object and written to a .xml file,
            ///thid xml is used to generate the request.
            ///requestText - generated request text.
            ///rowcount - row number in t(xml mapping tool), this value is pass to requestID attribute of _Add tag in order to
            ///track the response file QuickBook generated. 
            ///QuickBook will return a response file which has a responseID attached to it corresponding to the requestID,this is used
            ///to track the response file to its corresponding Request generated from the applcation.
            /// </summary>
            /// <param name="statusMessage">returns message</param>
            /// <param name="requestText">returns request text</param>
            /// <param name="rowcount">mthod parameter,for internal mapping of resquest response files</param>
            /// <param name="AppName">QuickBooks application name</param>
            /// <returns>returns true or false for add operation</returns>
            public bool ExportToQuickBooks(ref string statusMessage, ref string requestText, int rowcount, string AppName)
            {
                // The temp file is named after the current tick count, so each call gets a new
                // file next to the executable.
                string AppPath = System.Windows.Forms.Application.StartupPath;
                //Write the TimeTrackingAdd object data a file which will be used to generate request
                char trailchar = Path.DirectorySeparatorChar;
                string filepath = AppPath + trailchar.ToString() + System.DateTime.Now.Ticks.ToString() + ".xml";
                try
                {

                    // When the startup path lies under Program Files, the file is redirected to
                    // the public documents folder that matches the OS name; if the OS lookup
                    // throws, the path stays as built.
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                    {
                        filepath = filepath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                    }
                    else
                    {
                        filepath = filepath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                }
                catch
                {

                }
                try
                {
                    // Any serialization failure ends the call with false before anything is sent,
                    // appending its notice to the caller's message.
                    ObjectXMLSerializer<TimeTrackingAddEntry>.Save(this, filepath);
                }
                catch
                {
                    statusMessage = statusMessage + "\n ";
                    statusMessage = statusMessage + "Mapping contains invalid data.Application can not send data to QuickBooks.";
                    return false;
                }
                //Create the request XML Document
                XmlDocument XMLreqDoc = new XmlDocument();
                // No external resources are resolved while loading the serialized file.
                XMLreqDoc.XmlResolver = null;
                XMLreqDoc.Load(filepath);

                // Only the children of the root element are kept, so the TimeTrackingAddEntry
                // wrapper itself never appears in the request; the temp file is deleted once its
                // text is held.
                string strInnerXML = XMLreqDoc.DocumentElement.InnerXml;
                XMLreqDoc = new XmlDocument();
                File.Delete(filepath);
                // XmlDocument accepts a declaration only as its first node, so it is appended
                // before the processing instruction and the root.
                XMLreqDoc.AppendChild(XMLreqDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", null));
                XMLreqDoc.AppendChild(XMLreqDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));// create the <QBXML> tag
                XmlElement qbXML = XMLreqDoc.CreateElement("QBXML");
                XMLreqDoc.AppendChild(qbXML);
                // create the <QBXMLMsgsRq> tag
                XmlElement qbXMLMsgsRq = XMLreqDoc.CreateElement("QBXMLMsgsRq");
                qbXML.AppendChild(qbXMLMsgsRq);
                // stopOnError tells QuickBooks to stop at the first failing request in this
                // message set.
                qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
                // create the <TimeTrackingAddRq> aggregate
                XmlElement TimeTrackingAddRq = XMLreqDoc.CreateElement("TimeTrackingAddRq");
                qbXMLMsgsRq.AppendChild(TimeTrackingAddRq);

                XmlElement TimeTrackingAdd = XMLreqDoc.CreateElement("TimeTrackingAdd");
                TimeTrackingAddRq.AppendChild(TimeTrackingAdd);
                // Setting InnerXml parses the serialized child elements into this document.
                TimeTrackingAdd.InnerXml = strInnerXML;

                //below line is for internal use
                TimeTrackingAddRq.SetAttribute("requestID", "Row Number : " + rowcount.ToString());
                // requestText gets the full request including requestID. For rowcount 7 the
                // attribute reads "Row Number : 7", which QuickBooks echoes back and the error
                // text reports as the location.
                requestText = XMLreqDoc.OuterXml;

                string retResponse = string.Empty;
                string requestFilePath = string.Empty;
                try
                {
                    // The request is saved first so the response can later be stored against the
                    // same path.
                    requestFilePath = CommonUtilities.GetInstance().SaveRequestFile(XMLreqDoc);
                    try
                    {
                        // Any earlier session on the shared ticket is ended, and a failure there
                        // is ignored, so every call starts its own session; the new ticket
                        // replaces the shared one.
                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                    }
                    catch
                    { }
                    CommonUtilities.GetInstance().QBSessionTicket=CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(AppName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
                    // A failure in saving, opening the session or processing is only logged;
                    // retResponse then stays empty and the call returns false below.
                    retResponse = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(CommonUtilities.GetInstance().QBSessionTicket, XMLreqDoc.OuterXml);
                   

                }
                catch (Exception ex1)
                {
                    CommonUtilities.WriteErrorLog(ex1.Message);
                    CommonUtilities.WriteErrorLog(ex1.StackTrace);
                }
                finally
                {
                    // Runs whether or not processing threw; only a non-empty response is parsed
                    // and saved.
                    if (retResponse != string.Empty)
                    {
                        //Parse response 
                        XmlDocument XMLretDoc = new XmlDocument();
                        XMLretDoc.XmlResolver = null;
                        XMLretDoc.LoadXml(retResponse);
                        XmlNodeList retstatus = XMLretDoc.SelectNodes("/QBXML/QBXMLMsgsRs/TimeTrackingAddRs");
                        foreach (XmlNode node in retstatus)
                        {
                            // Only Error severity adds text; Info and Warning statuses pass
                            // silently. The location falls back to an empty string when the node
                            // has no requestID.
                            string resposeStatus = node.Attributes["statusSeverity"].Value.ToString();
                            if (resposeStatus == "Error")
                            {                                
                                string idKey = string.Empty;
                                try
                                {
                                    idKey = node.Attributes["requestID"].Value.ToString();
                                }
                                catch
                                {
                                }
                                statusMessage = statusMessage + "\n ";
                                statusMessage = statusMessage + "\nThe Error location is " + idKey + "\n";
                                statusMessage = statusMessage + node.Attributes["statusMessage"].Value.ToString();
                            }
                        }

                        // The response is stored next to the saved request even when it reports
                        // errors.
                        CommonUtilities.GetInstance().SaveResponseFile(retResponse, requestFilePath);
                    }
                }
                // An empty response means processing failed before a reply arrived, so the message
                // gets the validation text that CommonUtilities builds for this entry.
                if (retResponse == string.Empty)
                {
                    statusMessage = statusMessage + "\n ";
                    statusMessage = statusMessage + CommonUtilities.GetInstance().ValidMessageofTimeTracking(this);

                    statusMessage = statusMessage + "\n ";
                    return false;
                }
                else if (retResponse.Contains("statusSeverity=\"Error\""))
                {
                    // Any Error severity anywhere in the response fails the call, after its
                    // messages were already appended above; warnings alone still return true.
                    return false;
                }
                return true;
            }


        }

        /// <summary>
        /// Holds the entries of a batch; lookup compares calendar days only.
        /// </summary>
        public class TimeTrackingAddCollection : Collection<TimeTrackingAddEntry>
        {
            /// <summary>
            /// Returns the first entry, in insertion order, whose TimeTrackingDate falls on the
            /// same day as date, ignoring time of day. Entries at 09:00 and 17:00 on the requested
            /// day both match and the one added earlier wins; null is returned when none match.
            /// </summary>
            public TimeTrackingAddEntry FindTimeTrackingAddEntry(DateTime date)
            {
                foreach (TimeTrackingAddEntry item in this)
                {
                    if (item.TimeTrackingDate.Date == date.Date)
                    {
                        return item;
                    }
                }
                return null;
            }
        }
    }

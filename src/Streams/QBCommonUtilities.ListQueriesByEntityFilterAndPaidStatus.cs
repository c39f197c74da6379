/*
 * Builds single-request qbXML queries for QuickBooks, filtered by entity full name, paid status,
 * transaction date range or a mix of these, and returns the raw response XML. Each method follows
 * the same sequence: assemble the request document, end the session whose ticket the shared
 * BriveVel.CommonUtilities instance holds, begin a new session on the given company file and
 * process the request. It then saves the request and response as ExportRequest.xml and
 * ExportResponse.xml in the LOGS folder and appends status text from the response to that
 * instance's sb builder. Errors in logging and status scanning are swallowed, while errors raised
 * while opening the session reach the caller.
 */
using System;
using Interop.QBXMLRP2;
using System.Xml;
using System.Windows.Forms;
using System.Configuration;
using BriveVel;
using System.IO;

namespace Streams
{
    public partial class QBCommonUtilities
    {
        /// <summary>
        /// Queries records of type TransTypeReq, optionally narrowed to one entity by full name.
        /// Passing exactly "All" (case-sensitive, so "all" would be sent as a name) adds no name
        /// filter. Time-tracking queries get a TimeTrackingEntityFilter and no IncludeLineItems;
        /// every other type gets EntityFilter and IncludeLineItems=1. Returns whatever
        /// ProcessRequestAndEndSession returned; the logging afterwards never changes it.
        /// </summary>
        public static string GetListFromQuickBookEntityFilter(string TransTypeReq, string QBFileName, string entityFilter)
        {
            // The declaration and the qbxml processing instruction must come before the root
            // element, so they are appended first. The version attribute is read from
            // SuportedVersion on the shared instance when the method is called.
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
            doc.AppendChild(xmldecl);
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);

            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // The message set carries exactly one request, so the response set is scanned below
            // for a single matching ...Rs element.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // TransTypeReq becomes the element name verbatim, so it has to be a valid qbXML
            // request name such as InvoiceQueryRq. The status scan derives the response element
            // name from it later.
            XmlElement TransTypeRq = doc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(TransTypeRq);
            TransTypeRq.SetAttribute("requestID", "1");

            // Child elements are serialized in the order they are appended, so moving any of the
            // blocks below changes the order of elements QuickBooks receives.
            if (entityFilter != "All")
            {
                // Time-tracking queries use their own filter element name; the FullName child is
                // built the same way in both branches.
                if (TransTypeReq != "TimeTrackingQueryRq")
                {
                    XmlElement EntityFilter = doc.CreateElement("EntityFilter");
                    TransTypeRq.AppendChild(EntityFilter);
                    XmlElement NameFilter = doc.CreateElement("FullName");
                    EntityFilter.AppendChild(NameFilter).InnerText = entityFilter;
                }
                else
                {
                    XmlElement EntityFilter = doc.CreateElement("TimeTrackingEntityFilter");
                    TransTypeRq.AppendChild(EntityFilter);
                    XmlElement NameFilter = doc.CreateElement("FullName");
                    EntityFilter.AppendChild(NameFilter).InnerText = entityFilter;
                }
            }

            // TimeTrackingQueryRq is the only type that gets no IncludeLineItems, in every method
            // here.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement Data = doc.CreateElement("IncludeLineItems");
                TransTypeRq.AppendChild(Data).InnerText = "1";
            }
            // The three item queries get IncludeLineItems first and then OwnerID=0. No other
            // request type gets an OwnerID.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }

            // OuterXml includes the declaration and the processing instruction. doc itself is kept
            // so the same tree can be saved to the log afterwards.
            string input = doc.OuterXml;

            //Retrieving responce
            String retValue = string.Empty;
            String response = string.Empty;

            try
            {
                // Ends whatever session the shared ticket refers to and ignores any exception it
                // throws, so a stale or empty ticket does not block the new session.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);

            }
            catch { }
            // This call is outside any try, so a failure to open QBFileName propagates to the
            // caller before any log file is written. qbFileOpenDoNotCare states no preference
            // between single- and multi-user mode.
            retValue = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);


            // ProcessRequest has no catch, so a COM failure here reaches the caller
            // before any request or response file is written. The session is ended either way.
            response = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, retValue, input);



            // Everything up to the return is best-effort. A missing LOGS setting, a failed write
            // or malformed response XML is swallowed, and the response is still returned. Because
            // the file writes and the status scan share this try, a failure while saving also
            // skips the status messages.
            try
            {
                // AppSettings.Get returns null when the LOGS key is absent. The StartsWith call
                // below then throws into the outer catch, so nothing is logged and no message is
                // appended.
                String logpath = ConfigurationManager.AppSettings.Get("LOGS");
                String s1 = logpath;
                // A LOGS value starting with a separator is treated as relative to the program
                // folder. For example, "\Logs" with StartupPath "C:\Program Files\App" becomes
                // "C:\Program Files\App\Logs". On a non-XP system that then becomes
                // "C:\Users\Public\Documents\App\Logs".
                if (s1.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logpath = Application.StartupPath + logpath;

                    try
                    {
                        // If OSName is null, Contains throws and the inner catch leaves the path
                        // unrewritten.
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logpath = logpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logpath = logpath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                }
                // For a LOGS value without a leading separator, this is the only place "Program
                // Files" is rewritten, and only when the folder does not yet exist. For a
                // separator-prefixed value the replacement has already run, so repeating it
                // changes nothing.
                if (!Directory.Exists(logpath))
                {
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logpath = logpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logpath = logpath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(logpath);
                }
                // Save overwrites the file, so ExportRequest.xml only ever holds the request from
                // the latest call of any of these methods.
                doc.Save(logpath + "\\ExportRequest.xml");

                // When the response is empty, no response file is written, and an
                // ExportResponse.xml left by an earlier call stays in place.
                if (response != String.Empty)
                {
                    XmlDocument responceDoc = new XmlDocument();
                    // With no resolver, loading never fetches external DTDs or entities that the
                    // response text refers to.
                    responceDoc.XmlResolver = null;
                    responceDoc.LoadXml(response);
                    responceDoc.Save(logpath + "\\ExportResponse.xml");
                }




                String message;
                String MessageToBeDisplayed;
                // The response is parsed a second time here, independently of the copy saved
                // above.
                if (response != String.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.XmlResolver = null;
                    responseDoc.LoadXml(response);
                    // Replace changes every "Rq" in the name, so "InvoiceQueryRq" gives the path
                    // "/QBXML/QBXMLMsgsRs/InvoiceQueryRs".
                    foreach (XmlNode oNode in responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        // A node without statusSeverity raises a NullReferenceException that the
                        // outer catch absorbs, which ends the scan.
                        String resStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        // Only these three severities produce a line in sb; any other value is
                        // skipped silently.
                        if (resStatusSeverity == "Info" || resStatusSeverity == "Error" || resStatusSeverity == "Warn")
                        {
                               
                            
                          
                            MessageToBeDisplayed = "";


                            String rowNumber = string.Empty;
                            try
                            {
                                rowNumber = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            // A statusMessage containing "Status OK" becomes an empty string, so
                            // sb still gains a blank line. Any other message, such as "Object not
                            // found", becomes "\nThe Export Error is : \n Object not found".
                            message = oNode.Attributes["statusMessage"].Value.ToString();
                            if(!message.Contains("Status OK"))
                            {
                                message = "\nThe Export Error is : ";
                                message += "\n ";
                                message += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                message = "";
                            }

                            // sb lives on the shared singleton, and this code only appends to it,
                            // so lines from successive calls accumulate there.
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine((message.ToString()));

                        }
                    }
                }
            }
            catch { }


            // The raw response is returned even when logging or scanning failed.
            return response;
        }




        /// <summary>
        /// Queries TransTypeReq filtered by paid status and, unless entityFilter is exactly "All",
        /// by entity full name. Unlike GetListFromQuickBookEntityFilter, this method always uses
        /// EntityFilter, including for TimeTrackingQueryRq. The request children are ordered
        /// EntityFilter, PaidStatus, IncludeLineItems, then OwnerID for item queries.
        /// </summary>
        public static string GetListFromQuickBookPaidStatus(string TransTypeReq, string QBFileName, string paidStatus, string entityFilter)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
            doc.AppendChild(xmldecl);
            // Version, root and message-set setup are identical to the other methods here.
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);

            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement TransTypeRq = doc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(TransTypeRq);
            TransTypeRq.SetAttribute("requestID", "1");






            // The entity filter is appended before PaidStatus, and that is the order in which they
            // are serialized.
            if (entityFilter != "All")
            {
                XmlElement EntityFilter = doc.CreateElement("EntityFilter");
                TransTypeRq.AppendChild(EntityFilter);
                XmlElement NameFilter = doc.CreateElement("FullName");
                EntityFilter.AppendChild(NameFilter).InnerText = entityFilter;
            }


            // paidStatus is written verbatim with no check on its value; an empty string yields an
            // empty PaidStatus element.
            XmlElement typeSelection = doc.CreateElement("PaidStatus");
            TransTypeRq.AppendChild(typeSelection).InnerText = paidStatus;


            // The trailing IncludeLineItems and OwnerID rules are the same as in the other
            // methods.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement Data = doc.CreateElement("IncludeLineItems");
                TransTypeRq.AppendChild(Data).InnerText = "1";
            }
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }

            string input = doc.OuterXml;

            //Retrieving responce
            String retValue   = string.Empty;
            String response = string.Empty;

            try
            {
                // Any error from ending the previous session is ignored before a new one is begun.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);

            }
            catch { }
            // The returned ticket is used only for this request; an exception here leaves the
            // method before logging.
            retValue = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);


            // The request string passed here is exactly what is saved to ExportRequest.xml below.
            response = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, retValue, input);



            // A failure anywhere in this block is swallowed and the response is still returned.
            try
            {
                String logpath = ConfigurationManager.AppSettings.Get("LOGS");
                String s1 = logpath;
                if (s1.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logpath = Application.StartupPath + logpath;

                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logpath = logpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logpath = logpath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                }
                if (!Directory.Exists(logpath))
                {
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logpath = logpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logpath = logpath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                    Directory.CreateDirectory(logpath);
                }
                // The request file is written before the response is parsed, so malformed response
                // XML still leaves the request on disk.
                doc.Save(logpath + "\\ExportRequest.xml");

                if (response != String.Empty)
                {
                    XmlDocument responceDoc = new XmlDocument();
                    responceDoc.XmlResolver = null;
                    responceDoc.LoadXml(response);
                    responceDoc.Save(logpath + "\\ExportResponse.xml");
                }




                String message;
                String MessageToBeDisplayed;
                if (response != String.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.XmlResolver = null;
                    responseDoc.LoadXml(response);
                    // The response element name is derived from TransTypeReq, as in the other
                    // methods.
                    foreach (XmlNode oNode in responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        String resStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (resStatusSeverity == "Info" || resStatusSeverity == "Error" || resStatusSeverity == "Warn")
                        {




                            MessageToBeDisplayed = "";


                            String rowNumber = string.Empty;
                            try
                            {
                                rowNumber = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            message = oNode.Attributes["statusMessage"].Value.ToString();
                            if (!message.Contains("Status OK"))
                            {
                                message = "\nThe Export Error is : ";
                                message += "\n ";
                                message += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                message = "";
                            }

                            // One line is appended per matching response node with a listed
                            // severity.
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine((message.ToString()));

                        }
                    }
                }
            }
            catch { }


            // The caller gets the raw response regardless of the outcome of logging.
            return response;


        }


        /// <summary>
        /// Queries TransTypeReq filtered only by paid status, with no entity filter at all.
        /// PaidStatus is the first child of the request, followed by IncludeLineItems and any
        /// OwnerID.
        /// </summary>
        public static string GetListFromQuickBookPaidStatus(string TransTypeReq, string QBFileName, string paidStatus)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
            doc.AppendChild(xmldecl);
            // The header is built the same way as in the other methods, with the version taken
            // from the shared instance when the method is called.
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);

            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement TransTypeRq = doc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(TransTypeRq);
            TransTypeRq.SetAttribute("requestID", "1");

            // paidStatus is passed through unvalidated as the element text.
            XmlElement typeSelection = doc.CreateElement("PaidStatus");
            TransTypeRq.AppendChild(typeSelection).InnerText = paidStatus;


            // Time-tracking queries again receive no IncludeLineItems.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement Data = doc.CreateElement("IncludeLineItems");
                TransTypeRq.AppendChild(Data).InnerText = "1";
            }
            // The OwnerID=0 rule applies to the same three item request names as elsewhere.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }

            // Serializing happens before any session call, so a session failure cannot affect the
            // document saved later.
            string input = doc.OuterXml;

            //Retrieving responce
            String response = string.Empty;
            String ticket = string.Empty;

            try
            {
                // The shared ticket is ended first, with any error ignored.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);

            }
            catch { }
            // This method names the session result ticket; it is handed straight to the request
            // call.
            ticket = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);


            // Nothing below changes response, so what is returned is what this call produced.
            response = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, ticket, input);



            // Path resolution, file writes and status scanning follow the same best-effort rules
            // as in the other methods.
            try
            {
                String logpath = ConfigurationManager.AppSettings.Get("LOGS");
                String s1 = logpath;
                if (s1.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logpath = Application.StartupPath + logpath;

                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logpath = logpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logpath = logpath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                }
                if (!Directory.Exists(logpath))
                {
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logpath = logpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logpath = logpath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                    Directory.CreateDirectory(logpath);
                }
                // The request file is overwritten on every call.
                doc.Save(logpath + "\\ExportRequest.xml");

                if (response != String.Empty)
                {
                    XmlDocument responceDoc = new XmlDocument();
                    responceDoc.XmlResolver = null;
                    responceDoc.LoadXml(response);
                    responceDoc.Save(logpath + "\\ExportResponse.xml");
                }




                String message;
                String MessageToBeDisplayed;
                // An empty response skips both saving and scanning.
                if (response != String.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.XmlResolver = null;
                    responseDoc.LoadXml(response);
                    // The XPath depends on TransTypeReq ending in "Rq"; a name without "Rq"
                    // selects the same element name as the request and matches nothing in the
                    // response.
                    foreach (XmlNode oNode in responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        String resStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        // Severities other than Info, Error and Warn add nothing to sb.
                        if (resStatusSeverity == "Info" || resStatusSeverity == "Error" || resStatusSeverity == "Warn")
                        {




                            MessageToBeDisplayed = "";


                            String rowNumber = string.Empty;
                            try
                            {
                                rowNumber = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            // A "Status OK" message is reduced to an empty line; anything else is
                            // prefixed with the export error text.
                            message = oNode.Attributes["statusMessage"].Value.ToString();
                            if (!message.Contains("Status OK"))
                            {
                                message = "\nThe Export Error is : ";
                                message += "\n ";
                                message += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                message = "";
                            }

                            // Lines are appended to the shared builder and are never cleared by
                            // this code.
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine((message.ToString()));

                        }
                    }
                }
            }
            catch { }


            // Returns the raw response text.
            return response;


        }



        /// <summary>
        /// Queries TransTypeReq for transactions in a date range, filtered by paid status and,
        /// unless entityFilter is exactly "All", by entity full name. The children are ordered
        /// TxnDateRangeFilter, EntityFilter, PaidStatus, IncludeLineItems, then OwnerID for item
        /// queries.
        /// </summary>
        public static string GetListFromQuickBookDatePaid(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate,string paidStatus,string entityFilter)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
            doc.AppendChild(xmldecl);
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);

            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement TransTypeRq = doc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(TransTypeRq);
            TransTypeRq.SetAttribute("requestID", "1");


            // The date filter is appended first, so it is serialized ahead of the entity and
            // paid-status filters.
            XmlElement TxnDateRangeFilter = doc.CreateElement("TxnDateRangeFilter");
            TransTypeRq.AppendChild(TxnDateRangeFilter);


            XmlElement FromTxnDate = doc.CreateElement("FromTxnDate");
            // The "yyyy-MM-dd" format gives a four-digit year with zero-padded month and day and
            // drops the time of day. FromDate is not checked against ToDate.
            TxnDateRangeFilter.AppendChild(FromTxnDate).InnerText = FromDate.ToString("yyyy-MM-dd");

            XmlElement ToTxnDate = doc.CreateElement("ToTxnDate");
            TxnDateRangeFilter.AppendChild(ToTxnDate).InnerText = ToDate.ToString("yyyy-MM-dd");
            // Placed after the date range; "All" again means no name filter.
            if (entityFilter != "All")
            {
                XmlElement EntityFilter = doc.CreateElement("EntityFilter");
                TransTypeRq.AppendChild(EntityFilter);
                XmlElement NameFilter = doc.CreateElement("FullName");
                EntityFilter.AppendChild(NameFilter).InnerText = entityFilter;
            }


            // Appended after the date and entity filters, in that order.
            XmlElement typeSelection = doc.CreateElement("PaidStatus");
            TransTypeRq.AppendChild(typeSelection).InnerText = paidStatus;
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement Data = doc.CreateElement("IncludeLineItems");
                TransTypeRq.AppendChild(Data).InnerText = "1";
            }
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }

            // The serialized request includes the date range exactly as formatted above.
            string input = doc.OuterXml;

            //Retrieving responce
            String retValue   = string.Empty;
            String response = string.Empty;

            try
            {
                // A failure while ending the previous session is ignored.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);

            }
            catch { }
            // An exception here propagates to the caller and skips all logging.
            retValue = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);


            // The ticket from BeginSession is passed to this call along with the serialized
            // request.
            response = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, retValue, input);



            // From here on, any exception is swallowed and the response is still returned.
            try
            {
                String logpath = ConfigurationManager.AppSettings.Get("LOGS");
                String s1 = logpath;
                if (s1.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logpath = Application.StartupPath + logpath;

                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logpath = logpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logpath = logpath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                }
                if (!Directory.Exists(logpath))
                {
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logpath = logpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logpath = logpath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                    Directory.CreateDirectory(logpath);
                }
                // The request is saved under the same fixed name as in the other methods,
                // replacing the previous file.
                doc.Save(logpath + "\\ExportRequest.xml");

                if (response != String.Empty)
                {
                    XmlDocument responceDoc = new XmlDocument();
                    responceDoc.XmlResolver = null;
                    responceDoc.LoadXml(response);
                    responceDoc.Save(logpath + "\\ExportResponse.xml");
                }



                
                String message;
                String MessageToBeDisplayed;
                if (response != String.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.XmlResolver = null;
                    responseDoc.LoadXml(response);
                    // The response node name is derived from the request name by swapping Rq for
                    // Rs.
                    foreach (XmlNode oNode in responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        String resStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (resStatusSeverity == "Info" || resStatusSeverity == "Error" || resStatusSeverity == "Warn")
                        {
                               
                            
                          
                            MessageToBeDisplayed = "";


                            String rowNumber = string.Empty;
                            try
                            {
                                rowNumber = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            // For a "Status OK" message, an empty line is appended to sb.
                            message = oNode.Attributes["statusMessage"].Value.ToString();
                            if(!message.Contains("Status OK"))
                            {
                                message = "\nThe Export Error is : ";
                                message += "\n ";
                                message += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                message = "";
                            }

                            // Output accumulates on the shared builder across calls.
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine((message.ToString()));

                        }
                    }
                }
            }
            catch { }


            // The response is returned as received, whether or not logging succeeded.
            return response;
        }

        /// <summary>
        /// Queries TransTypeReq for transactions in a date range, filtered by paid status, with no
        /// entity filter. The children are ordered TxnDateRangeFilter, PaidStatus,
        /// IncludeLineItems, then OwnerID for item queries.
        /// </summary>
        public static string GetListFromQuickBookDatePaid(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate, string paidStatus)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
            doc.AppendChild(xmldecl);
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);

            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement TransTypeRq = doc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(TransTypeRq);
            TransTypeRq.SetAttribute("requestID", "1");


            // The date range comes first among the request's children.
            XmlElement TxnDateRangeFilter = doc.CreateElement("TxnDateRangeFilter");
            TransTypeRq.AppendChild(TxnDateRangeFilter);


            XmlElement FromTxnDate = doc.CreateElement("FromTxnDate");
            // Both dates use the same "yyyy-MM-dd" format, and their time components are
            // discarded.
            TxnDateRangeFilter.AppendChild(FromTxnDate).InnerText = FromDate.ToString("yyyy-MM-dd");

            XmlElement ToTxnDate = doc.CreateElement("ToTxnDate");
            TxnDateRangeFilter.AppendChild(ToTxnDate).InnerText = ToDate.ToString("yyyy-MM-dd");


            // PaidStatus follows the date range directly because there is no entity filter in
            // between.
            XmlElement typeSelection = doc.CreateElement("PaidStatus");
            TransTypeRq.AppendChild(typeSelection).InnerText = paidStatus;
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement Data = doc.CreateElement("IncludeLineItems");
                TransTypeRq.AppendChild(Data).InnerText = "1";
            }
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement Data = doc.CreateElement("OwnerID");
                TransTypeRq.AppendChild(Data).InnerText = "0";
            }

            // The serialized request is the string sent to QuickBooks and saved in the log.
            string input = doc.OuterXml;

            //Retrieving responce
            String response = string.Empty;
            String retVal = string.Empty;

            try
            {
                // Errors from ending the shared session are ignored.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);

            }
            catch { }
            // This method names the session result retVal; a failure here reaches the caller
            // before logging.
            retVal = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);


            // The response is captured once here and returned unchanged at the end.
            response = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, retVal, input);



            // Logging and status scanning are best-effort, as in the other methods.
            try
            {
                String logpath = ConfigurationManager.AppSettings.Get("LOGS");
                String s1 = logpath;
                if (s1.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logpath = Application.StartupPath + logpath;

                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logpath = logpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logpath = logpath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                }
                if (!Directory.Exists(logpath))
                {
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            logpath = logpath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            logpath = logpath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                    Directory.CreateDirectory(logpath);
                }
                // The request is saved to the same fixed file name and overwrites the previous
                // copy.
                doc.Save(logpath + "\\ExportRequest.xml");

                if (response != String.Empty)
                {
                    XmlDocument responceDoc = new XmlDocument();
                    responceDoc.XmlResolver = null;
                    responceDoc.LoadXml(response);
                    responceDoc.Save(logpath + "\\ExportResponse.xml");
                }




                String message;
                String MessageToBeDisplayed;
                if (response != String.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.XmlResolver = null;
                    responseDoc.LoadXml(response);
                    // Each response node matching the derived ...Rs name is examined in turn.
                    foreach (XmlNode oNode in responseDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        String resStatusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (resStatusSeverity == "Info" || resStatusSeverity == "Error" || resStatusSeverity == "Warn")
                        {




                            MessageToBeDisplayed = "";


                            String rowNumber = string.Empty;
                            try
                            {
                                rowNumber = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            // A missing statusMessage throws into the outer catch and ends the
                            // scan.
                            message = oNode.Attributes["statusMessage"].Value.ToString();
                            if (!message.Contains("Status OK"))
                            {
                                message = "\nThe Export Error is : ";
                                message += "\n ";
                                message += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                message = "";
                            }

                            // The formatted message, empty for "Status OK", is appended to the
                            // shared builder.
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine((message.ToString()));

                        }
                    }
                }
            }
            catch { }


            // Returns the raw response string to the caller.
            return response;
        }



    }
}

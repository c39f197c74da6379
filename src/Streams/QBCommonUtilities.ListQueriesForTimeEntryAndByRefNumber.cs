/*
 * Builds a qbXML query request for one transaction or list type, sends it through the shared
 * request processor, and returns the raw response text. Five methods differ only in which filters
 * they write into the request. Each filter can be a transaction date range, a reference-number
 * range, or an entity full name. Every method then ends any stored session, opens a new one on the
 * given company file, and hands the request to ProcessRequestAndEndSession. Afterwards it saves
 * the request and response as XML files under the LOGS directory and collects status messages from
 * the response.
 */
namespace Streams
{
    using System;
    using System.Xml;
    using System.IO;
    using BriveVel;
    using System.Configuration;
    using System.Windows.Forms;

    public partial class QBCommonUtilities
    {
        /// <summary>
        /// Queries TransTypeReq filtered only by transaction date. It returns the response text
        /// from ProcessRequestAndEndSession, or an empty string if that call yields none. Failures
        /// while building the request or opening the session reach the caller. Failures while
        /// logging or reading the status are swallowed.
        /// </summary>
        public static string GetListFromQuickBookForTimeEntry(string TransTypeReq,string QBFileName,DateTime FromDate,DateTime ToDate)
        {
            // The request is built as a DOM so it can be both serialized for sending and saved
            // unchanged as ExportRequest.xml later.
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            // The qbxml processing instruction carries the version from SuportedVersion, so every
            // request this method sends declares the same qbXML version as that shared setting.
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement QBXMLMsgsRs1 = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(QBXMLMsgsRs1);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            QBXMLMsgsRs1.AppendChild(qbXMLMsgsRq);
            // stopOnError tells the processor to stop at the first failing request in the message
            // set; here the set holds a single request.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // TransTypeReq becomes the element name, so it must be a valid XML name such as
            // "InvoiceQueryRq". An empty or malformed value makes CreateElement throw before any
            // session is touched.
            XmlElement ReqElement = outputXMLDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(ReqElement);
            // The fixed requestID of "1" is enough because exactly one request element is placed
            // in the message set.
            ReqElement.SetAttribute("requestID", "1");

            // Child elements are appended in the order they will be serialized, so the date filter
            // comes first under the request element.
            XmlElement TxnDateRangeFilter = outputXMLDoc.CreateElement("TxnDateRangeFilter");
            ReqElement.AppendChild(TxnDateRangeFilter);

            XmlElement FromTxnDate = outputXMLDoc.CreateElement("FromTxnDate");
            // The date is written as a four-digit year, two-digit month and two-digit day joined
            // by hyphens; any time-of-day part of FromDate and ToDate is dropped.
            TxnDateRangeFilter.AppendChild(FromTxnDate).InnerText = FromDate.ToString("yyyy-MM-dd");

            XmlElement ToTxnDate = outputXMLDoc.CreateElement("ToTxnDate");
            TxnDateRangeFilter.AppendChild(ToTxnDate).InnerText = ToDate.ToString("yyyy-MM-dd");

            // Every request type except TimeTrackingQueryRq gets IncludeLineItems set to "1". That
            // includes the item query types handled just below.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItem = outputXMLDoc.CreateElement("IncludeLineItems");
                ReqElement.AppendChild(IncludeLineItem).InnerText = "1";
            }
            // The three item query types each get an OwnerID of "0" after IncludeLineItems. Any
            // other type gets no OwnerID element.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            #region Finalizing Request

            // OuterXml serializes the whole document, including the declaration and processing
            // instruction, into the string that is sent.
            string inputXML = outputXMLDoc.OuterXml;
            #endregion

            string connectionString = string.Empty;
            string outputXML = string.Empty;

            try
            {
                // Ending the stored session ticket first ensures that a session left open by an
                // earlier call does not block BeginSession. Any exception is discarded, for
                // example when no session is open.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }

            // BeginSession is outside any try block, so a failure to open the company file
            // propagates to the caller and nothing is logged. qbFileOpenDoNotCare lets the
            // processor open the file in whatever mode is available.
            connectionString = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            // The ticket returned by BeginSession is passed along with the request text. Whatever
            // string ProcessRequestAndEndSession returns becomes this method's result.
            outputXML = ProcessRequestAndEndSession(CommonUtilities.GetInstance().QBRequestProcessor, connectionString, inputXML);

            try
            {
               

                // If the LOGS setting is absent, Get returns null and the StartsWith call throws.
                // The outer catch then skips all logging and status handling, but the response is
                // still returned.
                string DestLog = ConfigurationManager.AppSettings.Get("LOGS");
                // A value starting with the directory separator is treated as relative to the
                // executable's folder. For example, "\Logs" under a startup path of "C:\Program
                // Files\App" gives "C:\Program Files\App\Logs".
                if (DestLog.StartsWith(Path.DirectorySeparatorChar.ToString()))
                { DestLog = Application.StartupPath + DestLog;
                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            // On an OS name containing "XP", "Program Files" is swapped for the
                            // shared documents folder. The example path becomes "C:\Documents and
                            // Settings\All Users\Documents\App\Logs".
                            DestLog = DestLog.Replace("Program Files", @"Documents and Settings\All Users\Documents");//Program Files
                        }
                        else
                        {
                            // On any other OS the example path becomes
                            // "C:\Users\Public\Documents\App\Logs". A path without "Program Files"
                            // is left unchanged.
                            DestLog = DestLog.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                }

                // The same replacement runs again when the directory is missing. This covers
                // absolute LOGS values that skipped the block above. For a path that was already
                // rewritten it changes nothing.
                if (!Directory.Exists(DestLog))
                {

                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            DestLog = DestLog.Replace("Program Files", @"Documents and Settings\All Users\Documents");//Program Files
                        }
                        else
                        {
                            DestLog = DestLog.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                    // CreateDirectory also creates any missing parent folders and does nothing if
                    // the folder already exists.
                    Directory.CreateDirectory(DestLog);
                }

                // The request is saved before the response is checked, so ExportRequest.xml is
                // written even when the response is empty. Both files are overwritten on every
                // call.
                outputXMLDoc.Save(DestLog + "\\ExportRequest.xml");

                // An empty response produces no ExportResponse.xml. Any ExportResponse.xml from an
                // earlier call then stays on disk beside the new request file.
                if (outputXML != string.Empty)
                {
                    XmlDocument outputXMLDocResponse = new XmlDocument();
                    // With XmlResolver set to null, external DTDs or entities referenced by the
                    // response are not fetched while it is parsed.
                    outputXMLDocResponse.XmlResolver = null;
                    outputXMLDocResponse.LoadXml(outputXML);
                    outputXMLDocResponse.Save(DestLog + "\\ExportResponse.xml");

                }

                // AlertMsg holds one status line at a time. Each matching response node overwrites
                // it before it is appended.
                string AlertMsg = string.Empty;

                if (outputXML != string.Empty)
                {
                    XmlDocument outputXMLDocResponse = new XmlDocument();
                    outputXMLDocResponse.XmlResolver = null;
                    outputXMLDocResponse.LoadXml(outputXML);
                    // The response element name is the request name with "Rq" replaced by "Rs", so
                    // "InvoiceQueryRq" selects "/QBXML/QBXMLMsgsRs/InvoiceQueryRs".
                    foreach (XmlNode oNode in outputXMLDocResponse.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        // A response node without a statusSeverity attribute throws here. The
                        // outer catch then ends the loop and the method still returns the
                        // response.
                        string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();

                        // Only the severities Info, Error and Warn are reported; nodes with any
                        // other value are skipped.
                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            try
                            {
                                oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }

                            AlertMsg = oNode.Attributes["statusMessage"].Value.ToString();
                            // A message containing "Status OK" is reduced to an empty string, so a
                            // successful query still appends one blank line. Any other message is
                            // prefixed with an export-error heading on its own line.
                            if (!AlertMsg.Contains("Status OK"))
                            {
                                AlertMsg = "\nThe Export Error is : ";
                                AlertMsg += "\n ";
                                AlertMsg += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else { AlertMsg = string.Empty; }

                            // AlertMsg is already a string, so ToString returns the same text. The
                            // line is added to sb on the shared instance.
                            CommonUtilities.GetInstance().sb.AppendLine(AlertMsg.ToString());
                        }
                    }
                }
            }
            catch { }
            // The raw response is returned even when logging or status reading failed. Callers
            // must parse it themselves.
            return outputXML;
        }

        /// <summary>
        /// Queries TransTypeReq by a reference-number range, optionally narrowed to one entity.
        /// Session handling, logging and the returned value follow the date-only method above.
        /// </summary>
        public static string GetListFromQuickBook(string TransTypeReq,string QBFileName,string FromRefNum,string ToRefNum,string entityFilter)
        {
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement QBXMLMsgsRs1 = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(QBXMLMsgsRs1);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            QBXMLMsgsRs1.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement ReqElement = outputXMLDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(ReqElement);
            ReqElement.SetAttribute("requestID", "1");
            // "All" is a case-sensitive sentinel meaning no entity filter. Any other value, such
            // as a customer's full name, is written as EntityFilter/FullName.
            if (entityFilter != "All")
            {
                XmlElement EntityFilter = outputXMLDoc.CreateElement("EntityFilter");
                ReqElement.AppendChild(EntityFilter);

                XmlElement FullName = outputXMLDoc.CreateElement("FullName");
                EntityFilter.AppendChild(FullName).InnerText = entityFilter;
            }
            // FromRefNum and ToRefNum are written as given, with no trimming or validation, so
            // empty strings produce empty range elements.
            XmlElement RefNumberRangeFilter = outputXMLDoc.CreateElement("RefNumberRangeFilter");
            ReqElement.AppendChild(RefNumberRangeFilter);

            XmlElement FromRefNumber = outputXMLDoc.CreateElement("FromRefNumber");
            RefNumberRangeFilter.AppendChild(FromRefNumber).InnerText = FromRefNum;

            XmlElement ToRefNumber = outputXMLDoc.CreateElement("ToRefNumber");
            RefNumberRangeFilter.AppendChild(ToRefNumber).InnerText = ToRefNum;


            // IncludeLineItems and the OwnerID values follow the same type rules as in the
            // date-only method, placed after the filters.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItem = outputXMLDoc.CreateElement("IncludeLineItems");
                ReqElement.AppendChild(IncludeLineItem).InnerText = "1";
            }
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            #region Finalizing Request

            string inputXML = outputXMLDoc.OuterXml;
            #endregion

            string connectionString = string.Empty;
            string outputXML = string.Empty;

            try
            {
                // This method also ends the stored session before opening a new one. An opening
                // failure on the next line propagates just as in the date-only method.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }

            connectionString = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            outputXML = ProcessRequestAndEndSession(CommonUtilities.GetInstance().QBRequestProcessor, connectionString, inputXML);

            //Showing Qbxml Request.
            try
            {
             
                // The LOGS path is resolved exactly as in the date-only method. A missing setting
                // skips both the log files and the status lines.
                string DestLog = ConfigurationManager.AppSettings.Get("LOGS");
                if (DestLog.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    DestLog = Application.StartupPath + DestLog;
                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            DestLog = DestLog.Replace("Program Files", @"Documents and Settings\All Users\Documents");//Program Files
                        }
                        else
                        {
                            DestLog = DestLog.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                }

                if (!Directory.Exists(DestLog))
                {

                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            DestLog = DestLog.Replace("Program Files", @"Documents and Settings\All Users\Documents");//Program Files
                        }
                        else
                        {
                            DestLog = DestLog.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                    Directory.CreateDirectory(DestLog);
                }

                // The request file is saved first, then the response file, and only if the
                // response is not empty.
                outputXMLDoc.Save(DestLog + "\\ExportRequest.xml");

                if (outputXML != string.Empty)
                {
                    XmlDocument outputXMLDocResponse = new XmlDocument();
                    outputXMLDocResponse.XmlResolver = null;
                    outputXMLDocResponse.LoadXml(outputXML);
                    outputXMLDocResponse.Save(DestLog + "\\ExportResponse.xml");
                   
                }

                string AlertMsg = string.Empty;

                if (outputXML != string.Empty)
                {
                    XmlDocument outputXMLDocResponse = new XmlDocument();
                    outputXMLDocResponse.XmlResolver = null;
                    outputXMLDocResponse.LoadXml(outputXML);
                    // The expected response element is "Rs" in place of "Rq". For example,
                    // "BillQueryRq" selects BillQueryRs nodes.
                    foreach (XmlNode oNode in outputXMLDocResponse.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();

                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            try
                            {
                                oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }

                            AlertMsg = oNode.Attributes["statusMessage"].Value.ToString();
                            // A status message containing "Status OK" becomes a blank entry. Any
                            // other message is kept under the export-error heading.
                            if (!AlertMsg.Contains("Status OK"))
                            {
                                AlertMsg = "\nThe Export Error is : ";
                                AlertMsg += "\n ";
                                AlertMsg += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else { AlertMsg = string.Empty; }

                            CommonUtilities.GetInstance().sb.AppendLine(AlertMsg.ToString());
                        }
                    }
                }
            }
            catch { }
            // The response text is returned whether or not the log files and status lines were
            // produced.
            return outputXML;
        }

        /// <summary>
        /// Queries TransTypeReq by a reference-number range only, with no date or entity filter. It
        /// otherwise matches the reference-number method with the entity set to "All".
        /// </summary>
        public static string GetListFromQuickBook(string TransTypeReq,string QBFileName,string FromRefNum,string ToRefNum)
        {
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement QBXMLMsgsRs1 = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(QBXMLMsgsRs1);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            QBXMLMsgsRs1.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement ReqElement = outputXMLDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(ReqElement);
            ReqElement.SetAttribute("requestID", "1");

            // With no other filter present, RefNumberRangeFilter is the first child of the request
            // element.
            XmlElement RefNumberRangeFilter = outputXMLDoc.CreateElement("RefNumberRangeFilter");
            ReqElement.AppendChild(RefNumberRangeFilter);

            XmlElement FromRefNumber = outputXMLDoc.CreateElement("FromRefNumber");
            RefNumberRangeFilter.AppendChild(FromRefNumber).InnerText = FromRefNum;

            XmlElement ToRefNumber = outputXMLDoc.CreateElement("ToRefNumber");
            RefNumberRangeFilter.AppendChild(ToRefNumber).InnerText = ToRefNum;


            // The type rules for IncludeLineItems and OwnerID are the same as in the other query
            // builders.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItem = outputXMLDoc.CreateElement("IncludeLineItems");
                ReqElement.AppendChild(IncludeLineItem).InnerText = "1";
            }
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            #region Finalizing Request

            string inputXML = outputXMLDoc.OuterXml;
            #endregion

            string connectionString = string.Empty;
            string outputXML = string.Empty;

            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }

            // The session sequence is again: drop the stored ticket, then open the file and run
            // the request. Only the ending step is guarded.
            connectionString = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            outputXML = ProcessRequestAndEndSession(CommonUtilities.GetInstance().QBRequestProcessor, connectionString, inputXML);

            //Showing Qbxml Request.
            try
            {
                // The log directory is derived from LOGS in the same two steps. These are the
                // startup-path prefix for a leading separator and the "Program Files" swap.
                string DestLog = ConfigurationManager.AppSettings.Get("LOGS");
                if (DestLog.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    DestLog = Application.StartupPath + DestLog;
                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            DestLog = DestLog.Replace("Program Files", @"Documents and Settings\All Users\Documents");//Program Files
                        }
                        else
                        {
                            DestLog = DestLog.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                }

                if (!Directory.Exists(DestLog))
                {

                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            DestLog = DestLog.Replace("Program Files", @"Documents and Settings\All Users\Documents");//Program Files
                        }
                        else
                        {
                            DestLog = DestLog.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                    Directory.CreateDirectory(DestLog);
                }

                // ExportRequest.xml is overwritten here just as in the other query builders, so
                // only the latest request of any kind is kept.
                outputXMLDoc.Save(DestLog + "\\ExportRequest.xml");

                if (outputXML != string.Empty)
                {
                    XmlDocument outputXMLDocResponse = new XmlDocument();
                    outputXMLDocResponse.XmlResolver = null;
                    outputXMLDocResponse.LoadXml(outputXML);
                    outputXMLDocResponse.Save(DestLog + "\\ExportResponse.xml");

                }

                string AlertMsg = string.Empty;

                if (outputXML != string.Empty)
                {
                    XmlDocument outputXMLDocResponse = new XmlDocument();
                    outputXMLDocResponse.XmlResolver = null;
                    outputXMLDocResponse.LoadXml(outputXML);
                    // Each matching response node contributes one line, blank for "Status OK",
                    // provided its severity is Info, Error or Warn.
                    foreach (XmlNode oNode in outputXMLDocResponse.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();

                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            try
                            {
                                oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }

                            AlertMsg = oNode.Attributes["statusMessage"].Value.ToString();
                            if (!AlertMsg.Contains("Status OK"))
                            {
                                AlertMsg = "\nThe Export Error is : ";
                                AlertMsg += "\n ";
                                AlertMsg += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else { AlertMsg = string.Empty; }

                            CommonUtilities.GetInstance().sb.AppendLine(AlertMsg.ToString());
                        }
                    }
                }
            }
            catch { }
            // The raw response string is the result, or an empty string when
            // ProcessRequestAndEndSession returned none.
            return outputXML;
        }

        /// <summary>
        /// Queries TransTypeReq with all three filters together: transaction date range, optional
        /// entity name, and reference-number range. The elements are written in that order.
        /// </summary>
        public static string GetListFromQuickBook(string TransTypeReq,string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum, string entityFilter)
        {
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement QBXMLMsgsRs1 = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(QBXMLMsgsRs1);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            QBXMLMsgsRs1.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement ReqElement = outputXMLDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(ReqElement);
            ReqElement.SetAttribute("requestID", "1");


            // The date range is added first, then the entity filter if one is given, then the
            // reference-number range. Rearranging these blocks changes the element order in the
            // sent request.
            XmlElement TxnDateRangeFilter = outputXMLDoc.CreateElement("TxnDateRangeFilter");
            ReqElement.AppendChild(TxnDateRangeFilter);

            XmlElement FromTxnDate = outputXMLDoc.CreateElement("FromTxnDate");
            TxnDateRangeFilter.AppendChild(FromTxnDate).InnerText = FromDate.ToString("yyyy-MM-dd");

            XmlElement ToTxnDate = outputXMLDoc.CreateElement("ToTxnDate");
            TxnDateRangeFilter.AppendChild(ToTxnDate).InnerText = ToDate.ToString("yyyy-MM-dd");

            // As in the entity overload, only the exact value "All" omits EntityFilter.
            if (entityFilter != "All")
            {
                XmlElement EntityFilter = outputXMLDoc.CreateElement("EntityFilter");
                ReqElement.AppendChild(EntityFilter);

                XmlElement FullName = outputXMLDoc.CreateElement("FullName");
                EntityFilter.AppendChild(FullName).InnerText = entityFilter;
            }

            // The reference-number bounds are written verbatim after any entity filter.
            XmlElement RefNumberRangeFilter = outputXMLDoc.CreateElement("RefNumberRangeFilter");
            ReqElement.AppendChild(RefNumberRangeFilter);

            XmlElement FromRefNumber = outputXMLDoc.CreateElement("FromRefNumber");
            RefNumberRangeFilter.AppendChild(FromRefNumber).InnerText = FromRefNum;

            XmlElement ToRefNumber = outputXMLDoc.CreateElement("ToRefNumber");
            RefNumberRangeFilter.AppendChild(ToRefNumber).InnerText = ToRefNum;

            // The IncludeLineItems and OwnerID rules match the other query builders and come after
            // all three filters.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItem = outputXMLDoc.CreateElement("IncludeLineItems");
                ReqElement.AppendChild(IncludeLineItem).InnerText = "1";
            }
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            #region Finalizing Request

            string inputXML = outputXMLDoc.OuterXml;
            #endregion

            string connectionString = string.Empty;
            string outputXML = string.Empty;

            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }

            // An exception from BeginSession escapes this method before any log file is written.
            connectionString = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            outputXML = ProcessRequestAndEndSession(CommonUtilities.GetInstance().QBRequestProcessor, connectionString, inputXML);

            //Showing Qbxml Request.
            try
            {
                // Log-path resolution repeats the same steps. Any exception from here on is
                // caught, and the response is still returned.
                string DestLog = ConfigurationManager.AppSettings.Get("LOGS");
                if (DestLog.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    DestLog = Application.StartupPath + DestLog;
                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            DestLog = DestLog.Replace("Program Files", @"Documents and Settings\All Users\Documents");//Program Files
                        }
                        else
                        {
                            DestLog = DestLog.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                }

                if (!Directory.Exists(DestLog))
                {

                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            DestLog = DestLog.Replace("Program Files", @"Documents and Settings\All Users\Documents");//Program Files
                        }
                        else
                        {
                            DestLog = DestLog.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                    Directory.CreateDirectory(DestLog);
                }

                // Request and response files go to the resolved directory under fixed names shared
                // by all five query builders.
                outputXMLDoc.Save(DestLog + "\\ExportRequest.xml");

                if (outputXML != string.Empty)
                {
                    XmlDocument outputXMLDocResponse = new XmlDocument();
                    outputXMLDocResponse.XmlResolver = null;
                    outputXMLDocResponse.LoadXml(outputXML);
                    outputXMLDocResponse.Save(DestLog + "\\ExportResponse.xml");

                }

                string AlertMsg = string.Empty;

                if (outputXML != string.Empty)
                {
                    XmlDocument outputXMLDocResponse = new XmlDocument();
                    outputXMLDocResponse.XmlResolver = null;
                    outputXMLDocResponse.LoadXml(outputXML);
                    // Status lines are gathered from the response element whose name ends in "Rs",
                    // restricted to the Info, Error and Warn severities.
                    foreach (XmlNode oNode in outputXMLDocResponse.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();

                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            try
                            {
                                oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }

                            AlertMsg = oNode.Attributes["statusMessage"].Value.ToString();
                            if (!AlertMsg.Contains("Status OK"))
                            {
                                AlertMsg = "\nThe Export Error is : ";
                                AlertMsg += "\n ";
                                AlertMsg += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else { AlertMsg = string.Empty; }

                            CommonUtilities.GetInstance().sb.AppendLine(AlertMsg.ToString());
                        }
                    }
                }
            }
            catch { }
            // The response is returned unchanged for the caller to parse.
            return outputXML;
        }

        /// <summary>
        /// Queries TransTypeReq by both a transaction date range and a reference-number range,
        /// without an entity filter. It matches the three-filter method with the entity set to
        /// "All".
        /// </summary>
        public static string GetListFromQuickBook(string TransTypeReq,string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum)
        {
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement QBXMLMsgsRs1 = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(QBXMLMsgsRs1);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            QBXMLMsgsRs1.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement ReqElement = outputXMLDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(ReqElement);
            ReqElement.SetAttribute("requestID", "1");


            // The date range precedes the reference-number range in the request element.
            XmlElement TxnDateRangeFilter = outputXMLDoc.CreateElement("TxnDateRangeFilter");
            ReqElement.AppendChild(TxnDateRangeFilter);

            XmlElement FromTxnDate = outputXMLDoc.CreateElement("FromTxnDate");
            TxnDateRangeFilter.AppendChild(FromTxnDate).InnerText = FromDate.ToString("yyyy-MM-dd");

            XmlElement ToTxnDate = outputXMLDoc.CreateElement("ToTxnDate");
            TxnDateRangeFilter.AppendChild(ToTxnDate).InnerText = ToDate.ToString("yyyy-MM-dd");

            // The reference-number bounds follow the date range directly because this method
            // writes no EntityFilter.
            XmlElement RefNumberRangeFilter = outputXMLDoc.CreateElement("RefNumberRangeFilter");
            ReqElement.AppendChild(RefNumberRangeFilter);

            XmlElement FromRefNumber = outputXMLDoc.CreateElement("FromRefNumber");
            RefNumberRangeFilter.AppendChild(FromRefNumber).InnerText = FromRefNum;

            XmlElement ToRefNumber = outputXMLDoc.CreateElement("ToRefNumber");
            RefNumberRangeFilter.AppendChild(ToRefNumber).InnerText = ToRefNum;

            // Line-item and OwnerID elements follow both ranges under the same type rules.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItem = outputXMLDoc.CreateElement("IncludeLineItems");
                ReqElement.AppendChild(IncludeLineItem).InnerText = "1";
            }
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = outputXMLDoc.CreateElement("OwnerID");
                ReqElement.AppendChild(OwnerID).InnerText = "0";
            }
            #region Finalizing Request

            string inputXML = outputXMLDoc.OuterXml;
            #endregion

            string connectionString = string.Empty;
            string outputXML = string.Empty;

            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }

            // Opening the session here is unguarded, while ending the earlier stored session just
            // above ignores any error.
            connectionString = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            outputXML = ProcessRequestAndEndSession(CommonUtilities.GetInstance().QBRequestProcessor, connectionString, inputXML);

            //Showing Qbxml Request.
            try
            {
                // The LOGS directory is resolved and created as in the other query builders. A
                // missing setting skips all logging and status collection.
                string DestLog = ConfigurationManager.AppSettings.Get("LOGS");
                if (DestLog.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    DestLog = Application.StartupPath + DestLog;
                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            DestLog = DestLog.Replace("Program Files", @"Documents and Settings\All Users\Documents");//Program Files
                        }
                        else
                        {
                            DestLog = DestLog.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                }

                if (!Directory.Exists(DestLog))
                {

                    try
                    {

                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            DestLog = DestLog.Replace("Program Files", @"Documents and Settings\All Users\Documents");//Program Files
                        }
                        else
                        {
                            DestLog = DestLog.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                    Directory.CreateDirectory(DestLog);
                }

                // ExportRequest.xml is replaced with this request even when no response comes
                // back.
                outputXMLDoc.Save(DestLog + "\\ExportRequest.xml");

                if (outputXML != string.Empty)
                {
                    XmlDocument outputXMLDocResponse = new XmlDocument();
                    outputXMLDocResponse.XmlResolver = null;
                    outputXMLDocResponse.LoadXml(outputXML);
                    outputXMLDocResponse.Save(DestLog + "\\ExportResponse.xml");

                }

                string AlertMsg = string.Empty;

                if (outputXML != string.Empty)
                {
                    XmlDocument outputXMLDocResponse = new XmlDocument();
                    outputXMLDocResponse.XmlResolver = null;
                    outputXMLDocResponse.LoadXml(outputXML);
                    // The "Rq"-to-"Rs" rename selects the response nodes. A node missing
                    // statusSeverity or statusMessage ends status collection through the outer
                    // catch.
                    foreach (XmlNode oNode in outputXMLDocResponse.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();

                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            try
                            {
                                oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }

                            AlertMsg = oNode.Attributes["statusMessage"].Value.ToString();
                            if (!AlertMsg.Contains("Status OK"))
                            {
                                AlertMsg = "\nThe Export Error is : ";
                                AlertMsg += "\n ";
                                AlertMsg += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else { AlertMsg = string.Empty; }

                            CommonUtilities.GetInstance().sb.AppendLine(AlertMsg.ToString());
                        }
                    }
                }
            }
            catch { }
            // The response text is returned whatever happened during logging.
            return outputXML;
        }
    }
}

/*
 * Builds qbXML query requests, sends each one through the request processor held by the
 * CommonUtilities singleton in a session of its own, logs the request and response to a folder,
 * and returns the raw response XML. Four methods share one request shape: a date range, an
 * optional entity full name, a reference-number range and a paid-status value. The caller names
 * the query element, and the date range is on transaction dates or on modification timestamps with
 * a UTC offset. The fifth method looks up items by one full name. Each method ends whatever
 * session ticket the singleton holds before it begins, uses and ends its own ticket. The
 * paid-status methods also turn the response status attributes into lines on the singleton's
 * shared sb builder.
 */
using System.Linq;
using Interop.QBXMLRP2;
using System.Xml;
using System;
using System.IO;
using System.Xml.Schema;
using BriveVel;
using System.Windows.Forms;
using System.Configuration;


namespace Streams
{
    public partial class QBCommonUtilities
    {
        /// <summary>
        /// Sends a query filtered by transaction date range, reference-number range, paid status
        /// and, optionally, one entity's full name, and returns the response XML string.
        /// TransTypeReq is used verbatim both as the request element name (for example
        /// "InvoiceQueryRq") and, with Rq swapped for Rs, to find the response element. Exceptions
        /// from the session calls propagate to the caller. Exceptions during logging or status
        /// parsing are swallowed, and the response is still returned.
        /// </summary>
        public static string GetListFromQuickBookPaidStatus(string TransTypeReq, string QBFileName, DateTime FromDate,
                                       DateTime ToDate, string FromRefnum, string ToRefnum,
                                       string paidStatus, string entityFilter)
        {
            // A new document is built on each call; it is serialized into requestXml, and the same
            // object is later saved as ExportRequest.xml.
            XmlDocument requestXmlDoc = new XmlDocument();

        

            //Create the xml document containing the query qbXML
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
            // The version in the qbxml processing instruction comes from the singleton's
            // SuportedVersion, so every element added below must exist in that version's schema.
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // stopOnError tells the processor to stop the message set at the first failing
            // request; this message set holds a single request.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // The caller's string becomes the element name unchanged, so a wrong name is not
            // detected here; any rejection arrives only as status in the response.
            XmlElement queryRq = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(queryRq);
            // requestID is fixed at 1; the processor echoes it on the matching response element.
            queryRq.SetAttribute("requestID", "1");
            // Both bounds are written as yyyy-MM-dd with no time part, so the time of day on
            // FromDate and ToDate has no effect on the filter.
            XmlElement queryFilter = requestXmlDoc.CreateElement("TxnDateRangeFilter");
            queryRq.AppendChild(queryFilter);
            XmlElement fromDate = requestXmlDoc.CreateElement("FromTxnDate");
            queryFilter.AppendChild(fromDate).InnerText = FromDate.ToString("yyyy-MM-dd");
            XmlElement toDate = requestXmlDoc.CreateElement("ToTxnDate");
            queryFilter.AppendChild(toDate).InnerText = ToDate.ToString("yyyy-MM-dd");
            // Only the exact string "All" skips the entity filter; the comparison is ordinal and
            // case-sensitive, so "all" would be sent as an entity name.
            if (entityFilter != "All")
            {
                // EntityFilter goes after the date filter and before the ref-number filter. qbXML
                // checks child order against its schema, so a new element belongs at its schema
                // position, not simply at the end.
                XmlElement entityFilterEle = requestXmlDoc.CreateElement("EntityFilter");
                queryRq.AppendChild(entityFilterEle);
                XmlElement entityFilterVal = requestXmlDoc.CreateElement("FullName");
                entityFilterEle.AppendChild(entityFilterVal).InnerText = entityFilter;
            }
            // Both ref-number bounds are always written. XmlDocument escapes the text during
            // serialization, so ref numbers containing & or < need no escaping beforehand.
            XmlElement refFilter = requestXmlDoc.CreateElement("RefNumberRangeFilter");
            queryRq.AppendChild(refFilter);
            XmlElement fromref = requestXmlDoc.CreateElement("FromRefNumber");
            refFilter.AppendChild(fromref).InnerText = FromRefnum;
            XmlElement toref = requestXmlDoc.CreateElement("ToRefNumber");
            refFilter.AppendChild(toref).InnerText = ToRefnum;
            // paidStatus is passed through as the element text without checks; the caller must
            // supply a value that the schema accepts for PaidStatus.
            XmlElement paidstatus = requestXmlDoc.CreateElement("PaidStatus");
            queryRq.AppendChild(paidstatus).InnerText = paidStatus;
            // Every request name except TimeTrackingQueryRq asks for line items, and the item
            // query types are included in that. The match is exact, so a differently spelled
            // time-tracking name would also get IncludeLineItems.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement InclLineItems = requestXmlDoc.CreateElement("IncludeLineItems");
                queryRq.AppendChild(InclLineItems).InnerText = "1";
            }
            // The three item query types also get OwnerID 0 as the last child, after
            // IncludeLineItems. Each check compares against a different name, so at most one of
            // them adds the element.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                queryRq.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                queryRq.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                queryRq.AppendChild(OwnerID).InnerText = "0";
            }           

            // OuterXml serializes the whole tree, including the declaration and the processing
            // instruction. This string is what the processor receives; the XmlDocument itself is
            // kept for the log file.
            string requestXml = requestXmlDoc.OuterXml;
            string ticket = string.Empty;
            string responseXml = string.Empty;

            // Ends the session ticket stored on the singleton before opening a new one. Any
            // exception from that call, such as when the ticket is not open, is ignored so the
            // query still runs.
            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            } catch { }

            // Opens the named company file with qbFileOpenDoNotCare. The ticket is a local
            // variable, so the singleton's QBSessionTicket is not updated. These three calls are
            // outside any try, so a failure in any of them reaches the caller.
            ticket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            // ProcessRequest returns the whole response message set as one string, and the method
            // returns exactly this string.
            responseXml = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, requestXml);
            CommonUtilities.GetInstance().QBRequestProcessor.EndSession(ticket);


            // Everything from here on is best-effort. Any exception, such as a missing LOGS
            // setting, an unwritable folder, an unparsable response or a missing status attribute,
            // jumps to the empty catch and skips the remaining steps, including appending to sb.
            try
            {


                // LOGS is read from appSettings. A missing key returns null, the StartsWith call
                // then throws, and the outer catch absorbs it, so nothing is logged.
                string strLogXML = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");

                // A value that begins with the directory separator is taken as relative to the
                // executable's folder. Example: LOGS "\Logs" with StartupPath "C:\Program
                // Files\Tool" gives "C:\Program Files\Tool\Logs". On a non-XP OSName that becomes
                // "C:\Users\Public\Documents\Tool\Logs"; when OSName contains "XP", it becomes the
                // All Users Documents path.
                if (strLogXML.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    strLogXML = Application.StartupPath + strLogXML;
                    // If OSName is null, the inner catch swallows the exception and leaves the
                    // path unrewritten, and logging continues.
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }

                    catch
                    {
                    }

                }
                // When the folder is missing, the same Program Files rewrite runs again, which
                // also covers absolute LOGS values. A path already rewritten above no longer
                // contains "Program Files", so this step leaves it unchanged. Replace is
                // case-sensitive.
                if (!Directory.Exists(strLogXML))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }

                    catch
                    {
                    }

                    // CreateDirectory also creates missing parent folders. If it throws, the outer
                    // catch skips both log files and the status lines.
                    Directory.CreateDirectory(strLogXML);
                }




                // The file names are fixed, so each call from any method in this file overwrites
                // the previous request and response logs.
                requestXmlDoc.Save(strLogXML + "\\ExportRequest.xml");
                // An empty response skips the response log. The saved file is XmlDocument's
                // serialization of the parsed response, not the returned string written byte for
                // byte.
                if (responseXml != string.Empty)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseXml);
                    doc.Save(strLogXML + "\\ExportResponse.xml");
                }


                string txtError = string.Empty;
                string ReqID = string.Empty;
                // The response is parsed a second time for the status checks. A response that
                // could not be parsed already threw at the save step above, so this point is
                // reached only with well-formed XML.
                if (responseXml != string.Empty)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseXml);

                    // The response element name is the request name with Rq replaced by Rs, so
                    // "InvoiceQueryRq" becomes "InvoiceQueryRs". Replace changes every occurrence,
                    // so the path matches only when "Rq" appears just as the suffix.
                    foreach (XmlNode oNode in doc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {

                        // statusSeverity is read without a null check. A matched element that
                        // lacks it throws, and the outer catch then skips all remaining nodes.
                        string Severity = oNode.Attributes["statusSeverity"].Value.ToString();
                        // Only these three severities produce a line on sb; any other severity
                        // value is skipped.
                        if (Severity == "Info" || Severity == "Error" || Severity == "Warn")
                        {
                            ReqID = string.Empty;
                            // requestID may be absent on the response element; the catch then
                            // leaves ReqID empty.
                            try
                            {
                                ReqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            // statusMessage has no guard, so a missing attribute leaves the loop
                            // through the outer catch.
                            txtError = oNode.Attributes["statusMessage"].Value.ToString();

                            // A message containing "Status OK" counts as success and adds a blank
                            // line to sb. Any other message, Info and Warn included, is formatted
                            // as an export error; a message "X" becomes "\nThe Export Error is :
                            // \n X".
                            if (!txtError.Contains("Status OK"))
                            {
                                txtError = "\nThe Export Error is : ";
                                txtError += "\n ";
                                txtError += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                txtError = string.Empty;


                            }

                            // sb belongs to the singleton and is never cleared here, so lines from
                            // every call and every paid-status method accumulate in it.
                            CommonUtilities.GetInstance().sb.AppendLine(txtError.ToString());


                        }
                    }
                }
            }
            catch { }
            // Status problems are reported only through sb; the caller always gets the unmodified
            // response string.
            return responseXml;
        }

        /// <summary>
        /// Builds the same request as the overload above, except that no EntityFilter is ever
        /// written, so results are not narrowed to one entity. It uses the same session handling,
        /// logging and sb reporting.
        /// </summary>
        public static string GetListFromQuickBookPaidStatus(string TransTypeReq, string QBFileName, DateTime FromDate,
                                     DateTime ToDate, string FromRefnum, string ToRefnum,
                                     string paidStatus)
        {
            XmlDocument requestXmlDoc = new XmlDocument();



            //Create the xml document containing the query qbXML
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // TransTypeReq again serves both as the request element name and, below, as the source
            // of the response element name.
            XmlElement queryRq = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(queryRq);
            queryRq.SetAttribute("requestID", "1");
            XmlElement queryFilter = requestXmlDoc.CreateElement("TxnDateRangeFilter");
            queryRq.AppendChild(queryFilter);
            XmlElement fromDate = requestXmlDoc.CreateElement("FromTxnDate");
            // The time portion of FromDate and ToDate is dropped by the date-only format.
            queryFilter.AppendChild(fromDate).InnerText = FromDate.ToString("yyyy-MM-dd");
            XmlElement toDate = requestXmlDoc.CreateElement("ToTxnDate");
            queryFilter.AppendChild(toDate).InnerText = ToDate.ToString("yyyy-MM-dd");
            // Without the entity filter, RefNumberRangeFilter follows the date filter directly,
            // then PaidStatus.
            XmlElement refFilter = requestXmlDoc.CreateElement("RefNumberRangeFilter");
            queryRq.AppendChild(refFilter);
            XmlElement fromref = requestXmlDoc.CreateElement("FromRefNumber");
            refFilter.AppendChild(fromref).InnerText = FromRefnum;
            XmlElement toref = requestXmlDoc.CreateElement("ToRefNumber");
            refFilter.AppendChild(toref).InnerText = ToRefnum;
            XmlElement paidstatus = requestXmlDoc.CreateElement("PaidStatus");
            queryRq.AppendChild(paidstatus).InnerText = paidStatus;
            // The line-item and OwnerID rules match the entity-filtered overload: every name but
            // TimeTrackingQueryRq gets IncludeLineItems, and the three item queries also get
            // OwnerID 0.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement InclLineItems = requestXmlDoc.CreateElement("IncludeLineItems");
                queryRq.AppendChild(InclLineItems).InnerText = "1";
            }
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                queryRq.AppendChild(OwnerID).InnerText = "0";
            }

            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                queryRq.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                queryRq.AppendChild(OwnerID).InnerText = "0";
            }
            

            string requestXml = requestXmlDoc.OuterXml;
            string ticket = string.Empty;
            string responseXml = string.Empty;

            // Whatever session the singleton's ticket refers to is ended first, and failures are
            // ignored; the query then runs in a session of its own.
            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            } catch { }

            // Failures in BeginSession, ProcessRequest or EndSession are not caught here and
            // propagate to the caller.
            ticket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            responseXml = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, requestXml);
            CommonUtilities.GetInstance().QBRequestProcessor.EndSession(ticket);


            try
            {
                // The log folder is resolved the same way as in the other methods: a LOGS value
                // starting with the separator is joined to the startup path, and Program Files is
                // rewritten to a public documents folder based on OSName.
                string strLogXML = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");

                if (strLogXML.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    strLogXML = Application.StartupPath + strLogXML;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }

                    catch
                    {
                    }

                }
                // The rewrite is repeated before the folder is created. It has no effect when the
                // path has already been rewritten.
                if (!Directory.Exists(strLogXML))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }

                    catch
                    {
                    }

                    Directory.CreateDirectory(strLogXML);
                }




                // This writes to the same two fixed file names, replacing whatever an earlier call
                // left there.
                requestXmlDoc.Save(strLogXML + "\\ExportRequest.xml");
                if (responseXml != string.Empty)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseXml);
                    doc.Save(strLogXML + "\\ExportResponse.xml");
                }


                string txtError = string.Empty;
                string ReqID = string.Empty;
                if (responseXml != string.Empty)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseXml);

                    // Only response elements named after the request, with Rq turned into Rs, are
                    // checked; other elements in the message set are ignored.
                    foreach (XmlNode oNode in doc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {

                        string Severity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (Severity == "Info" || Severity == "Error" || Severity == "Warn")
                        {
                            ReqID = string.Empty;
                            try
                            {
                                ReqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            txtError = oNode.Attributes["statusMessage"].Value.ToString();

                            // "Status OK" anywhere in the message yields an empty line. Any other
                            // message is prefixed with the export-error heading.
                            if (!txtError.Contains("Status OK"))
                            {
                                txtError = "\nThe Export Error is : ";
                                txtError += "\n ";
                                txtError += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                txtError = string.Empty;


                            }

                            // The line is added to the shared builder even when it is empty.
                            CommonUtilities.GetInstance().sb.AppendLine(txtError.ToString());


                        }
                    }
                }
            }
            catch { }
            // The return value is independent of the logging outcome.
            return responseXml;
        }

        /// <summary>
        /// Same as the entity-filtered transaction query, but the range applies to modification
        /// time. A ModifiedDateRangeFilter with full timestamps and local UTC offsets takes the
        /// place of TxnDateRangeFilter. No IncludeLineItems or OwnerID is written, whatever
        /// TransTypeReq is.
        /// </summary>
        public static string ModifiedGetListFromQuickBookPaidStatus(string TransTypeReq, string QBFileName, DateTime FromDate,
                                                                  DateTime ToDate, string FromRefnum, string ToRefnum,
                                                                  string paidStatus, string entityFilter)
        {
            XmlDocument requestXmlDoc = new XmlDocument();



            //Create the xml document containing the query qbXML
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement queryRq = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(queryRq);
            queryRq.SetAttribute("requestID", "1");
            XmlElement queryFilter = requestXmlDoc.CreateElement("ModifiedDateRangeFilter");
            queryRq.AppendChild(queryFilter);

            // The offset comes from the machine's local time zone for FromDate itself, so a
            // daylight-saving change between FromDate and ToDate can give the two bounds different
            // offsets.
            TimeZone localZone = TimeZone.CurrentTimeZone;
            TimeSpan currentOffset = localZone.GetUtcOffset(FromDate);
           
            string fromTimeOffset = string.Empty;
            // TimeSpan.ToString gives hh:mm:ss, with a leading "-" only when the offset is
            // negative. Cutting the last three characters drops ":ss", and a "+" is added when no
            // sign is present. Examples: 05:30:00 becomes +05:30, and 00:00:00 becomes +00:00.
            if (!currentOffset.ToString().Contains("-") && !currentOffset.ToString().Contains("+") )
            {
                fromTimeOffset = "+" + currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3);
            }
            else if( currentOffset.ToString().Contains("-"))
            {
                // A negative offset already carries its sign, so only the seconds are removed;
                // -05:00:00 becomes -05:00.
                fromTimeOffset = currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3);
            } 
            else if(currentOffset.ToString().Contains("+"))
            {
                fromTimeOffset = "+" + currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3);
            }
            XmlElement fromDate = requestXmlDoc.CreateElement("FromModifiedDate");
            // The bound is the local wall-clock time with the offset appended; 14:30:00 in a
            // +05:30 zone ends with "T14:30:00+05:30".
            queryFilter.AppendChild(fromDate).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + fromTimeOffset.ToString();
            // The To bound looks up its offset separately, using the same sign and trimming rules.
            TimeSpan currentToOffset = localZone.GetUtcOffset(ToDate);
            string toTimeOffset = string.Empty;
            if (!currentToOffset.ToString().Contains("-") && !currentToOffset.ToString().Contains("+"))
            {
                toTimeOffset = "+" + currentToOffset.ToString().Substring(0, currentToOffset.ToString().Length - 3);
            }
            else if (currentToOffset.ToString().Contains("-"))
            {
                toTimeOffset = currentToOffset.ToString().Substring(0, currentToOffset.ToString().Length - 3);
            }
            else if (currentToOffset.ToString().Contains("+"))
            {
                toTimeOffset = "+" + currentToOffset.ToString().Substring(0, currentToOffset.ToString().Length - 3);
            }
            XmlElement toDate = requestXmlDoc.CreateElement("ToModifiedDate");
            // ToDate keeps its time of day here, unlike the date-only filters, so a ToDate at
            // midnight excludes changes made later that day.
            queryFilter.AppendChild(toDate).InnerText = ToDate.ToString("yyyy-MM-ddTHH:mm:ss") + toTimeOffset.ToString();


            // The entity filter, ref-number range and PaidStatus follow in the same order as in
            // the transaction-date version.
            if (entityFilter != "All")
            {
                XmlElement entityFilterEle = requestXmlDoc.CreateElement("EntityFilter");
                queryRq.AppendChild(entityFilterEle);
                XmlElement entityFilterVal = requestXmlDoc.CreateElement("FullName");
                entityFilterEle.AppendChild(entityFilterVal).InnerText = entityFilter;
            }
            XmlElement refFilter = requestXmlDoc.CreateElement("RefNumberRangeFilter");
            queryRq.AppendChild(refFilter);
            XmlElement fromref = requestXmlDoc.CreateElement("FromRefNumber");
            refFilter.AppendChild(fromref).InnerText = FromRefnum;
            XmlElement toref = requestXmlDoc.CreateElement("ToRefNumber");
            refFilter.AppendChild(toref).InnerText = ToRefnum;
            XmlElement paidstatus = requestXmlDoc.CreateElement("PaidStatus");
            // PaidStatus is the last child, so item query types get neither IncludeLineItems nor
            // OwnerID from this method.
            queryRq.AppendChild(paidstatus).InnerText = paidStatus;

            string requestXml = requestXmlDoc.OuterXml;
            string ticket = string.Empty;
            string responseXml = string.Empty;

            try
            {
                // Ends any session held by the singleton and ignores failures before a session of
                // its own is opened.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            } catch { }

            // The local ticket is opened, used and ended in sequence; exceptions from these three
            // calls reach the caller.
            ticket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            responseXml = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, requestXml);
            CommonUtilities.GetInstance().QBRequestProcessor.EndSession(ticket);


            try
            {
                // Log path resolution, folder creation and file writes match the other methods,
                // and everything is inside the best-effort try.
                string strLogXML = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");

                if (strLogXML.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    strLogXML = Application.StartupPath + strLogXML;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }

                    catch
                    {
                    }

                }
                if (!Directory.Exists(strLogXML))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }

                    catch
                    {
                    }

                    Directory.CreateDirectory(strLogXML);
                }




                // The request logged here contains the offset-suffixed timestamps that were
                // actually sent.
                requestXmlDoc.Save(strLogXML + "\\ExportRequest.xml");
                if (responseXml != string.Empty)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseXml);
                    doc.Save(strLogXML + "\\ExportResponse.xml");
                }


                string txtError = string.Empty;
                string ReqID = string.Empty;
                if (responseXml != string.Empty)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseXml);

                    // The response element is matched with the same Rq-to-Rs rule, and the same
                    // attribute rules apply.
                    foreach (XmlNode oNode in doc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {

                        string Severity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (Severity == "Info" || Severity == "Error" || Severity == "Warn")
                        {
                            ReqID = string.Empty;
                            try
                            {
                                ReqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            txtError = oNode.Attributes["statusMessage"].Value.ToString();

                            // A message without "Status OK" gets the export-error heading; a
                            // message containing it adds a blank line.
                            if (!txtError.Contains("Status OK"))
                            {
                                txtError = "\nThe Export Error is : ";
                                txtError += "\n ";
                                txtError += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                txtError = string.Empty;


                            }

                            // Lines join the same singleton builder that the transaction-date
                            // methods use.
                            CommonUtilities.GetInstance().sb.AppendLine(txtError.ToString());


                        }
                    }
                }
            }
            catch { }
            // The raw response is returned whether or not logging and status parsing succeeded.
            return responseXml;
        }

        /// <summary>
        /// Modification-time query without an entity filter. It writes the same offset-suffixed
        /// ModifiedDateRangeFilter, followed by the ref-number range and PaidStatus, and uses the
        /// same session, log and sb handling as the other three paid-status methods.
        /// </summary>
        public static string ModifiedGetListFromQuickBookPaidStatus(string TransTypeReq, string QBFileName, DateTime FromDate,
                                                                  DateTime ToDate, string FromRefnum, string ToRefnum,
                                                                  string paidStatus)
        {
            XmlDocument requestXmlDoc = new XmlDocument();



            //Create the xml document containing the query qbXML
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement queryRq = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(queryRq);
            queryRq.SetAttribute("requestID", "1");
            XmlElement queryFilter = requestXmlDoc.CreateElement("ModifiedDateRangeFilter");
            queryRq.AppendChild(queryFilter);

            TimeZone localZone = TimeZone.CurrentTimeZone;
            // The offset is computed for FromDate's own instant, so each bound carries the offset
            // in force at that moment.
            TimeSpan currentOffset = localZone.GetUtcOffset(FromDate);

            string fromTimeOffset = string.Empty;
            // A sign is added to non-negative offsets and the seconds are trimmed; for example,
            // 09:00:00 becomes +09:00.
            if (!currentOffset.ToString().Contains("-") && !currentOffset.ToString().Contains("+"))
            {
                fromTimeOffset = "+" + currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3);
            }
            else if (currentOffset.ToString().Contains("-"))
            {
                fromTimeOffset = currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3);
            }
            else if (currentOffset.ToString().Contains("+"))
            {
                fromTimeOffset = "+" + currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3);
            }
            XmlElement fromDate = requestXmlDoc.CreateElement("FromModifiedDate");
            // The timestamp keeps FromDate's time of day, so the range starts at that exact local
            // moment.
            queryFilter.AppendChild(fromDate).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + fromTimeOffset.ToString();
            TimeSpan currentToOffset = localZone.GetUtcOffset(ToDate);
            string toTimeOffset = string.Empty;
            if (!currentToOffset.ToString().Contains("-") && !currentToOffset.ToString().Contains("+"))
            {
                toTimeOffset = "+" + currentToOffset.ToString().Substring(0, currentToOffset.ToString().Length - 3);
            }
            else if (currentToOffset.ToString().Contains("-"))
            {
                toTimeOffset = currentToOffset.ToString().Substring(0, currentToOffset.ToString().Length - 3);
            }
            else if (currentToOffset.ToString().Contains("+"))
            {
                toTimeOffset = "+" + currentToOffset.ToString().Substring(0, currentToOffset.ToString().Length - 3);
            }
            XmlElement toDate = requestXmlDoc.CreateElement("ToModifiedDate");
            // The To bound follows the same rule with its own offset.
            queryFilter.AppendChild(toDate).InnerText = ToDate.ToString("yyyy-MM-ddTHH:mm:ss") + toTimeOffset.ToString();
            XmlElement refFilter = requestXmlDoc.CreateElement("RefNumberRangeFilter");
            queryRq.AppendChild(refFilter);
            XmlElement fromref = requestXmlDoc.CreateElement("FromRefNumber");
            refFilter.AppendChild(fromref).InnerText = FromRefnum;
            XmlElement toref = requestXmlDoc.CreateElement("ToRefNumber");
            refFilter.AppendChild(toref).InnerText = ToRefnum;
            XmlElement paidstatus = requestXmlDoc.CreateElement("PaidStatus");
            // Nothing is appended after PaidStatus, whatever TransTypeReq names.
            queryRq.AppendChild(paidstatus).InnerText = paidStatus;

            string requestXml = requestXmlDoc.OuterXml;
            string ticket = string.Empty;
            string responseXml = string.Empty;

            try
            {
                // Any session held by the singleton is ended first, with failures ignored.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            } catch { }

            // A fresh session is opened for this request only and ended right after the response
            // arrives.
            ticket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            responseXml = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, requestXml);
            CommonUtilities.GetInstance().QBRequestProcessor.EndSession(ticket);


            try
            {
                // The log location resolves the same way: a relative LOGS value is joined to the
                // startup path, and Program Files is rewritten based on OSName.
                string strLogXML = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");

                if (strLogXML.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    strLogXML = Application.StartupPath + strLogXML;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }

                    catch
                    {
                    }

                }
                if (!Directory.Exists(strLogXML))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }

                    catch
                    {
                    }

                    Directory.CreateDirectory(strLogXML);
                }




                requestXmlDoc.Save(strLogXML + "\\ExportRequest.xml");
                if (responseXml != string.Empty)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseXml);
                    doc.Save(strLogXML + "\\ExportResponse.xml");
                }


                string txtError = string.Empty;
                string ReqID = string.Empty;
                if (responseXml != string.Empty)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseXml);

                    // The status loop is the same as in the other paid-status methods; a missing
                    // statusSeverity or statusMessage ends it through the outer catch.
                    foreach (XmlNode oNode in doc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {

                        string Severity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (Severity == "Info" || Severity == "Error" || Severity == "Warn")
                        {
                            ReqID = string.Empty;
                            try
                            {
                                ReqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            txtError = oNode.Attributes["statusMessage"].Value.ToString();

                            // Success is recognised only through the "Status OK" text, not through
                            // the severity value.
                            if (!txtError.Contains("Status OK"))
                            {
                                txtError = "\nThe Export Error is : ";
                                txtError += "\n ";
                                txtError += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                txtError = string.Empty;


                            }

                            // Each reported node adds one line to the shared builder, blank on
                            // success.
                            CommonUtilities.GetInstance().sb.AppendLine(txtError.ToString());


                        }
                    }
                }
            }
            catch { }
            // Status messages never change the return value.
            return responseXml;
        }
        
        /// <summary>
        /// Looks up items by one full name with a fixed ItemQueryRq and returns the raw response.
        /// It writes the same ExportRequest.xml and ExportResponse.xml logs but adds nothing to sb,
        /// so the status is available only in the returned XML.
        /// </summary>
        public static string GetItemList(string QBFileName, string fullName)
        {
            XmlDocument requestXmlDoc = new XmlDocument();



            //Create the xml document containing the ItemQueryRq qbXML
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // The request name is fixed, unlike the paid-status methods, so no caller string
            // reaches the element name.
            XmlElement queryRq = requestXmlDoc.CreateElement("ItemQueryRq");
            qbXMLMsgsRq.AppendChild(queryRq);
            queryRq.SetAttribute("requestID", "1");
            
            XmlElement fullname = requestXmlDoc.CreateElement("FullName");
            // fullName is the only filter value; XmlDocument escapes its text during
            // serialization.
            queryRq.AppendChild(fullname).InnerText = fullName;
            XmlElement incRet = requestXmlDoc.CreateElement("IncludeRetElement");
            // IncludeRetElement is added with empty text, followed by OwnerID 0 as the last child.
            queryRq.AppendChild(incRet).InnerText = "";
            XmlElement ownerId = requestXmlDoc.CreateElement("OwnerID");
            queryRq.AppendChild(ownerId).InnerText = "0";


            string requestXml = requestXmlDoc.OuterXml;
            string ticket = string.Empty;
            string responseXml = string.Empty;

            try
            {
                // Any session held by the singleton is ended first, and failures are ignored.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            } catch { }

            // This uses the same open, process and end sequence; exceptions here are not caught
            // and reach the caller.
            ticket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            responseXml = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, requestXml);
            CommonUtilities.GetInstance().QBRequestProcessor.EndSession(ticket);


            try
            {
                // The log folder is resolved exactly as in the paid-status methods, inside a
                // best-effort try.
                string strLogXML = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");

                if (strLogXML.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    strLogXML = Application.StartupPath + strLogXML;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }

                    catch
                    {
                    }

                }
                if (!Directory.Exists(strLogXML))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strLogXML = strLogXML.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }

                    catch
                    {
                    }

                    Directory.CreateDirectory(strLogXML);
                }




                // This overwrites the same fixed log files as every other method in this class.
                requestXmlDoc.Save(strLogXML + "\\ExportRequest.xml");
                if (responseXml != string.Empty)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseXml);
                    doc.Save(strLogXML + "\\ExportResponse.xml");
                }


            }
            catch { }
            // The response comes back as returned by the processor, with no status parsing
            // applied.
            return responseXml;
        }

    }
}

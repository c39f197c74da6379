/*
 * Builds qbXML query requests, sends each one to a company file in a new session through the
 * shared request processor, writes the request and response to disk, and returns the raw response
 * text. Three overloads filter by modification date: one with both bounds and an optional entity
 * name, one with both bounds only, and one that writes an empty upper bound. A fourth sends a
 * query with no filter, shaped only by the request type. Every method follows the same path: build
 * the XML, end the session recorded in CommonUtilities, open a new one on QBFileName, process the
 * request, end that session, then log the files and append status messages to the shared
 * StringBuilder sb. Failures while logging or reading status are swallowed, but failures while
 * opening a session or processing the request reach the caller.
 */
namespace Streams
{
    using BriveVel;
    using Interop.QBXMLRP2;
    using System;
    using System.Configuration;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    public partial class QBCommonUtilities
    {
        /// <summary>
        /// Queries records of type TransTypeReq modified between FromDate and ToDate. The exact
        /// value "All" for entityFilter sends no entity restriction; any other value limits the
        /// query to that full name. Returns exactly the string ProcessRequest gave back. The
        /// CommonUtilities singleton supplies the version, processor, old session ticket, OS name
        /// and message buffer.
        /// </summary>
        public static string ModifiedGetListFromQuickBook(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {
            XmlDocument doc = new XmlDocument();
            // The XML declaration and the qbxml processing instruction must come before the root
            // element. The instruction carries SuportedVersion, so the request uses whatever qbXML
            // version the shared settings report.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // With onError set to stopOnError, the processor stops at the first failing request in
            // this message set.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // TransTypeReq becomes the element name as given, so it must be a qbXML query request
            // name such as InvoiceQueryRq. An invalid XML name makes CreateElement throw before
            // any session is touched. The response lookup further down derives its path from this
            // same string.
            XmlElement itemQueryRq = doc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(itemQueryRq);
            // requestID is fixed at 1 because each call sends exactly one request.
            itemQueryRq.SetAttribute("requestID", "1");
            // The date filter is the first child of the query element. The entity filter,
            // line-item and owner elements are appended after it in that order.
            XmlElement modifiedDateRangeFilter = doc.CreateElement("ModifiedDateRangeFilter");
            itemQueryRq.AppendChild(modifiedDateRangeFilter);
            // The local zone's offset is read separately for each date, so each bound carries the
            // offset in force at that moment. In a zone with daylight saving, a range crossing the
            // change can get two different suffixes, such as -05:00 and -04:00.
            TimeZone curTimeZone = TimeZone.CurrentTimeZone;
            TimeSpan currentUTCOffset = curTimeZone.GetUtcOffset(FromDate);
            string FromTimeZone = string.Empty;
            // TimeSpan.ToString gives hh:mm:ss, with a leading minus only for negative offsets and
            // no sign otherwise. An unsigned value therefore gets a "+", and the trailing three
            // characters (":00" for the seconds) are cut. For example, 05:30:00 becomes +05:30 and
            // 00:00:00 becomes +00:00.
            if (!currentUTCOffset.ToString().Contains("-") && !currentUTCOffset.ToString().Contains("+"))
            {
                FromTimeZone = "+" + currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            else if (currentUTCOffset.ToString().Contains("-"))
            {
                // A negative offset keeps its own sign and loses only its seconds, so -08:00:00 is
                // trimmed to -08:00.
                FromTimeZone = currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            else if (currentUTCOffset.ToString().Contains("+"))
            {
                FromTimeZone = "+" + currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            XmlElement fromModifiedDate = doc.CreateElement("FromModifiedDate");
            // The bound is written as local time without fractional seconds, followed by the
            // offset. A time of 14:05:09 in a +05:30 zone therefore ends in T14:05:09+05:30.
            modifiedDateRangeFilter.AppendChild(fromModifiedDate).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + FromTimeZone.ToString();
            // The variable can be reused because the from-offset has already been turned into
            // FromTimeZone text.
            currentUTCOffset = curTimeZone.GetUtcOffset(ToDate);
            string ToTimeZone = string.Empty;
            // The upper bound gets the same sign handling: -03:00:00 becomes -03:00 and 01:00:00
            // becomes +01:00.
            if (!currentUTCOffset.ToString().Contains("-") && !currentUTCOffset.ToString().Contains("+"))
            {
                ToTimeZone = "+" + currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            else if (currentUTCOffset.ToString().Contains("-"))
            {
                ToTimeZone = currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            else if (currentUTCOffset.ToString().Contains("+"))
            {
                ToTimeZone = "+" + currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            XmlElement toModifedDate = doc.CreateElement("ToModifiedDate");
            // ToModifiedDate is appended after FromModifiedDate, so the filter holds the lower
            // bound first and the upper bound second.
            modifiedDateRangeFilter.AppendChild(toModifedDate).InnerText = ToDate.ToString("yyyy-MM-ddTHH:mm:ss") + ToTimeZone.ToString();
            // The comparison is exact and case-sensitive. Only the literal "All" skips the entity
            // filter; every other value is sent as the FullName to match.
            if (entityFilter != "All")
            {
                // Time-tracking queries take their entity restriction under
                // TimeTrackingEntityFilter, while every other type uses EntityFilter. Both hold a
                // single FullName child.
                if (TransTypeReq != "TimeTrackingQueryRq")
                {
                    XmlElement EntityFilter = doc.CreateElement("EntityFilter");
                    itemQueryRq.AppendChild(EntityFilter);
                    XmlElement EntityFilterFullName = doc.CreateElement("FullName");
                    EntityFilter.AppendChild(EntityFilterFullName).InnerText = entityFilter;
                }
                else
                {
                    XmlElement TimeTrackingEntityFilter = doc.CreateElement("TimeTrackingEntityFilter");
                    itemQueryRq.AppendChild(TimeTrackingEntityFilter);
                    XmlElement TimeTrackingEntityFilterFullName = doc.CreateElement("FullName");
                    TimeTrackingEntityFilter.AppendChild(TimeTrackingEntityFilterFullName).InnerText = entityFilter;
                }
            }
            // Line items are requested for every type except time tracking, whose query gets no
            // IncludeLineItems element. The item query types below also receive it, because only
            // the time-tracking name is excluded.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
            }
            // Three item query types also send OwnerID 0, placed after IncludeLineItems. The three
            // checks compare against different names, so at most one OwnerID is added.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement ownerIDtag = doc.CreateElement("OwnerID");
                itemQueryRq.AppendChild(ownerIDtag).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement ownerIDtag = doc.CreateElement("OwnerID");
                itemQueryRq.AppendChild(ownerIDtag).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement ownerIDtag = doc.CreateElement("OwnerID");
                itemQueryRq.AppendChild(ownerIDtag).InnerText = "0";
            }
            // The request is serialized once here. The same doc is saved to the log folder later,
            // after the processor has answered.
            string inputXML = doc.OuterXml;
            string replyFromQB = string.Empty;
            string respXmlStr = string.Empty;
            try
            {
                // Any session still recorded in the shared QBSessionTicket is ended first. Errors
                // from doing so are ignored, so a stale or already-closed ticket does not stop the
                // new session from opening.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }
            // A new session is opened on QBFileName with no preference for the file's open mode.
            // Its ticket is kept only in this local variable and is not written back to
            // QBSessionTicket. Exceptions from BeginSession are not caught and reach the caller.
            replyFromQB = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            try
            {
                // If ProcessRequest throws, the finally block still ends this session before the
                // exception leaves the method. In that case no log files are written and nothing
                // is appended to sb for this call.
                respXmlStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(replyFromQB, inputXML);
            }
            finally
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(replyFromQB);
            }
            try
            {
                // Everything from here down sits inside one catch-all. A missing LOGS setting, a
                // path or disk error, or response text that is not valid XML silently stops
                // logging and status collection, while the response is still returned. A null
                // setting fails at StartsWith and skips all of it.
                string logpath = ConfigurationManager.AppSettings.Get("LOGS");
                // A LOGS value that starts with the directory separator is treated as relative to
                // the application folder. "Program Files" in the combined path is then replaced by
                // the public documents folder chosen by whether OSName contains XP. For example,
                // \Logs under C:\Program Files\App becomes C:\Users\Public\Documents\App\Logs on a
                // non-XP system.
                if (logpath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logpath = Application.StartupPath + logpath;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logpath = logpath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logpath = logpath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch
                    {
                    }
                }
                // When the folder does not exist, the same replacement is tried again. This also
                // covers absolute LOGS values under Program Files, and it changes nothing once the
                // text is gone. CreateDirectory then builds any missing parent folders too.
                if (!Directory.Exists(logpath))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logpath = logpath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logpath = logpath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch
                    {
                    }
                    Directory.CreateDirectory(logpath);
                }
                // Fixed file names mean each call overwrites the request and response logs of the
                // call before it.
                doc.Save(logpath + "\\ExportRequest.xml");
                // An empty response is neither saved nor parsed. LoadXml on malformed text throws
                // into the outer catch, so status collection is skipped as well.
                if (respXmlStr != string.Empty)
                {
                    XmlDocument responsedoc = new XmlDocument();
                    responsedoc.LoadXml(respXmlStr);
                    responsedoc.Save(logpath + "\\ExportResponse.xml");
                }
                string errormsg = string.Empty;
                if (respXmlStr != string.Empty)
                {
                    XmlDocument responsedoc = new XmlDocument();
                    responsedoc.LoadXml(respXmlStr);
                    // The response element name is the request name with Rq replaced by Rs, so
                    // InvoiceQueryRq is looked up as /QBXML/QBXMLMsgsRs/InvoiceQueryRs. If no node
                    // matches, nothing is appended to sb.
                    foreach (XmlNode node in responsedoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        // A matching node without a statusSeverity attribute throws here, and the
                        // outer catch ends status collection for this call.
                        string statuscode = node.Attributes["statusSeverity"].Value.ToString();
                        // Only the three severities Info, Error and Warn produce a line in sb; any
                        // other value is passed over.
                        if (((statuscode == "Info") || (statuscode == "Error")) || (statuscode == "Warn"))
                        {
                            try
                            {
                                node.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            errormsg = node.Attributes["statusMessage"].Value.ToString();
                            // A message containing "Status OK" adds an empty line to sb. Any other
                            // message is written under an export error heading, on lines of its
                            // own. Readers of sb therefore see a blank line for each success and a
                            // headed message for each problem.
                            if (!errormsg.Contains("Status OK"))
                            {
                                errormsg = "\nThe Export Error is : ";
                                errormsg = errormsg + "\n ";
                                errormsg = errormsg + node.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                errormsg = string.Empty;
                            }
                            // sb is shared through the CommonUtilities instance and this method
                            // never clears it, so lines from successive calls pile up.
                            CommonUtilities.GetInstance().sb.AppendLine(errormsg.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
            // The raw response is returned whatever happened while logging. Callers must check its
            // status attributes or read sb to learn whether the query succeeded.
            return respXmlStr;
        }

        /// <summary>
        /// Date-filtered query with only a lower bound. FromModifiedDate gets the offset-suffixed
        /// timestamp, ToModifiedDate is appended with empty text, and no entity filter is ever
        /// added. Session handling, logging and status collection work as in the entity-filtered
        /// method above.
        /// </summary>
        public static string ModifiedGetListFromQuickBook(string TransTypeReq, string QBFileName, DateTime FromDate, string ToDate)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement itemQueryRq = doc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(itemQueryRq);
            itemQueryRq.SetAttribute("requestID", "1");
            XmlElement modifiedDateRangeFilter = doc.CreateElement("ModifiedDateRangeFilter");
            itemQueryRq.AppendChild(modifiedDateRangeFilter);
            TimeZone curTimeZone = TimeZone.CurrentTimeZone;
            // Only FromDate's offset is computed, since no upper timestamp is written.
            TimeSpan currentUTCOffset = curTimeZone.GetUtcOffset(FromDate);
            string FromTimeZone = string.Empty;
            if (!currentUTCOffset.ToString().Contains("-") && !currentUTCOffset.ToString().Contains("+"))
            {
                FromTimeZone = "+" + currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            else if (currentUTCOffset.ToString().Contains("-"))
            {
                // Same sign handling as elsewhere: -06:00:00 is trimmed to -06:00.
                FromTimeZone = currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            else if (currentUTCOffset.ToString().Contains("+"))
            {
                FromTimeZone = "+" + currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            XmlElement fromModifiedDate = doc.CreateElement("FromModifiedDate");
            modifiedDateRangeFilter.AppendChild(fromModifiedDate).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + FromTimeZone.ToString();
            XmlElement toModifedDate = doc.CreateElement("ToModifiedDate");
            // Setting InnerText to the empty string leaves ToModifiedDate present but with no
            // content in the serialized request.
            modifiedDateRangeFilter.AppendChild(toModifedDate).InnerText = string.Empty;
            // As in the other date-filtered methods, time tracking is the one type that gets no
            // IncludeLineItems element.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
            }
            // OwnerID 0 is added only for the three item query types, after IncludeLineItems.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement ownerIDtag = doc.CreateElement("OwnerID");
                itemQueryRq.AppendChild(ownerIDtag).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement ownerIDtag = doc.CreateElement("OwnerID");
                itemQueryRq.AppendChild(ownerIDtag).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement ownerIDtag = doc.CreateElement("OwnerID");
                itemQueryRq.AppendChild(ownerIDtag).InnerText = "0";
            }
            string inputXML = doc.OuterXml;
            string replyFromQB = string.Empty;
            string respXmlStr = string.Empty;
            try
            {
                // The ticket from any earlier session is ended quietly, so this call always works
                // on a session of its own.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }
            // The new ticket is ended in the finally block whether or not processing succeeds. The
            // shared QBSessionTicket is left unchanged.
            replyFromQB = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            try
            {
                respXmlStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(replyFromQB, inputXML);
            }
            finally
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(replyFromQB);
            }
            try
            {
                // Log path resolution matches the method above: separator-led values are joined to
                // the startup folder, and Program Files is redirected to the public documents
                // folder.
                string logpath = ConfigurationManager.AppSettings.Get("LOGS");
                if (logpath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logpath = Application.StartupPath + logpath;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logpath = logpath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logpath = logpath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch
                    {
                    }
                }
                if (!Directory.Exists(logpath))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logpath = logpath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logpath = logpath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch
                    {
                    }
                    Directory.CreateDirectory(logpath);
                }
                // The request log records the empty ToModifiedDate exactly as it was sent.
                doc.Save(logpath + "\\ExportRequest.xml");
                if (respXmlStr != string.Empty)
                {
                    XmlDocument responsedoc = new XmlDocument();
                    responsedoc.LoadXml(respXmlStr);
                    responsedoc.Save(logpath + "\\ExportResponse.xml");
                }
                string errormsg = string.Empty;
                if (respXmlStr != string.Empty)
                {
                    XmlDocument responsedoc = new XmlDocument();
                    responsedoc.LoadXml(respXmlStr);
                    // Status lines are collected from the element named after TransTypeReq with Rq
                    // turned into Rs, as in the method above.
                    foreach (XmlNode node in responsedoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statuscode = node.Attributes["statusSeverity"].Value.ToString();
                        if (((statuscode == "Info") || (statuscode == "Error")) || (statuscode == "Warn"))
                        {
                            try
                            {
                                node.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            errormsg = node.Attributes["statusMessage"].Value.ToString();
                            if (!errormsg.Contains("Status OK"))
                            {
                                errormsg = "\nThe Export Error is : ";
                                errormsg = errormsg + "\n ";
                                errormsg = errormsg + node.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                errormsg = string.Empty;
                            }
                            CommonUtilities.GetInstance().sb.AppendLine(errormsg.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
            // The response text is returned even if writing logs or reading status failed.
            return respXmlStr;
        }

        /// <summary>
        /// Date-range query between FromDate and ToDate without any entity filter. It builds the
        /// same request as the entity-filtered method given "All", then runs the same session,
        /// logging and status steps.
        /// </summary>
        public static string ModifiedGetListFromQuickBook(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement itemQueryRq = doc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(itemQueryRq);
            itemQueryRq.SetAttribute("requestID", "1");
            XmlElement modifiedDateRangeFilter = doc.CreateElement("ModifiedDateRangeFilter");
            itemQueryRq.AppendChild(modifiedDateRangeFilter);
            TimeZone curTimeZone = TimeZone.CurrentTimeZone;
            TimeSpan currentUTCOffset = curTimeZone.GetUtcOffset(FromDate);
            string FromTimeZone = string.Empty;
            if (!currentUTCOffset.ToString().Contains("-") && !currentUTCOffset.ToString().Contains("+"))
            {
                FromTimeZone = "+" + currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            else if (currentUTCOffset.ToString().Contains("-"))
            {
                FromTimeZone = currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            else if (currentUTCOffset.ToString().Contains("+"))
            {
                FromTimeZone = "+" + currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            XmlElement fromModifiedDate = doc.CreateElement("FromModifiedDate");
            modifiedDateRangeFilter.AppendChild(fromModifiedDate).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + FromTimeZone.ToString();
            // The upper bound's offset is taken from ToDate itself. In a zone at +01:00 in winter
            // and +02:00 in summer, a range spanning the change ends with differing suffixes.
            currentUTCOffset = curTimeZone.GetUtcOffset(ToDate);
            string ToTimeZone = string.Empty;
            if (!currentUTCOffset.ToString().Contains("-") && !currentUTCOffset.ToString().Contains("+"))
            {
                ToTimeZone = "+" + currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            else if (currentUTCOffset.ToString().Contains("-"))
            {
                ToTimeZone = currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            else if (currentUTCOffset.ToString().Contains("+"))
            {
                ToTimeZone = "+" + currentUTCOffset.ToString().Substring(0, currentUTCOffset.ToString().Length - 3);
            }
            XmlElement toModifedDate = doc.CreateElement("ToModifiedDate");
            modifiedDateRangeFilter.AppendChild(toModifedDate).InnerText = ToDate.ToString("yyyy-MM-ddTHH:mm:ss") + ToTimeZone.ToString();
            // Every type except time tracking asks for line items, including the item types that
            // also get OwnerID below.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
            }
            // OwnerID 0 goes only to the inventory, non-inventory and service item queries.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement ownerIDtag = doc.CreateElement("OwnerID");
                itemQueryRq.AppendChild(ownerIDtag).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement ownerIDtag = doc.CreateElement("OwnerID");
                itemQueryRq.AppendChild(ownerIDtag).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement ownerIDtag = doc.CreateElement("OwnerID");
                itemQueryRq.AppendChild(ownerIDtag).InnerText = "0";
            }
            string inputXML = doc.OuterXml;
            string replyFromQB = string.Empty;
            string respXmlStr = string.Empty;
            try
            {
                // Errors from ending a previous session are ignored so the new one can still be
                // opened.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }
            // BeginSession errors propagate. ProcessRequest errors propagate only after the
            // finally block has ended the session.
            replyFromQB = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            try
            {
                respXmlStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(replyFromQB, inputXML);
            }
            finally
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(replyFromQB);
            }
            try
            {
                // Any failure from here on, including a null LOGS value, is swallowed by the catch
                // at the end, leaving the return value untouched.
                string logpath = ConfigurationManager.AppSettings.Get("LOGS");
                if (logpath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logpath = Application.StartupPath + logpath;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logpath = logpath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logpath = logpath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch
                    {
                    }
                }
                if (!Directory.Exists(logpath))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logpath = logpath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logpath = logpath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch
                    {
                    }
                    Directory.CreateDirectory(logpath);
                }
                // Request and response logs are overwritten on every call, so they only ever hold
                // the most recent exchange.
                doc.Save(logpath + "\\ExportRequest.xml");
                if (respXmlStr != string.Empty)
                {
                    XmlDocument responsedoc = new XmlDocument();
                    responsedoc.LoadXml(respXmlStr);
                    responsedoc.Save(logpath + "\\ExportResponse.xml");
                }
                string errormsg = string.Empty;
                if (respXmlStr != string.Empty)
                {
                    XmlDocument responsedoc = new XmlDocument();
                    responsedoc.LoadXml(respXmlStr);
                    // Each matching response node adds one line to sb when its severity is Info,
                    // Error or Warn.
                    foreach (XmlNode node in responsedoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statuscode = node.Attributes["statusSeverity"].Value.ToString();
                        if (((statuscode == "Info") || (statuscode == "Error")) || (statuscode == "Warn"))
                        {
                            try
                            {
                                node.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            errormsg = node.Attributes["statusMessage"].Value.ToString();
                            if (!errormsg.Contains("Status OK"))
                            {
                                errormsg = "\nThe Export Error is : ";
                                errormsg = errormsg + "\n ";
                                errormsg = errormsg + node.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                errormsg = string.Empty;
                            }
                            CommonUtilities.GetInstance().sb.AppendLine(errormsg.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
            // Callers receive the unparsed response XML, or whatever ProcessRequest returned if
            // that was empty.
            return respXmlStr;
        }

        /// <summary>
        /// Sends a query of type TransTypeReq against QBFileName with no date or entity filter and
        /// returns the raw response. The switch only adds options for each type. Transaction types
        /// ask for line items and list types ask for OwnerID 0. The two report types read their
        /// report kind from GeneralDetailReportValue, which must be set before the call. A type
        /// that matches no case is sent with only its requestID attribute.
        /// </summary>
        public static string GetListFromQuickBook(string TransTypeReq, string QBFileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
            doc.AppendChild(doc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = doc.CreateElement("QBXML");
            doc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = doc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement itemQueryRq = doc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(itemQueryRq);
            itemQueryRq.SetAttribute("requestID", "1");
            // No date or entity filter is added here, so the query is not narrowed by modification
            // time or name.
            switch (TransTypeReq)
            {
                // Each transaction query type requests its line items. These cases differ only in
                // the type name they match.
                case "ARRefundCreditCardQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "BillPaymentCheckQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "BillPaymentCreditCardQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "BillQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "CheckQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "CreditCardChargeQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "CreditCardCreditQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "CreditMemoQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "DepositQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "EstimateQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "InventoryAdjustmentQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "InvoiceQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "JournalEntryQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "PurchaseOrderQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "ReceivePaymentQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "SalesOrderQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "SalesReceiptQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "VendorCreditQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                case "TransferInventoryQueryRq":
                    {
                        XmlElement includeLineItems = doc.CreateElement("IncludeLineItems");
                        itemQueryRq.AppendChild(includeLineItems).InnerText = "1";
                        break;
                    }
                // Item list queries send OwnerID 0 and no IncludeLineItems element.
                case "ItemInventoryQueryRq":
                    {
                        XmlElement inventorytag = doc.CreateElement("OwnerID");
                        itemQueryRq.AppendChild(inventorytag).InnerText = "0";
                        break;
                    }
                case "ItemNonInventoryQueryRq":
                    {
                        XmlElement nonInventorytag = doc.CreateElement("OwnerID");
                        itemQueryRq.AppendChild(nonInventorytag).InnerText = "0";
                        break;
                    }
                case "ItemServiceQueryRq":
                    {
                        XmlElement serviceTag = doc.CreateElement("OwnerID");
                        itemQueryRq.AppendChild(serviceTag).InnerText = "0";
                        break;
                    }
                // Customer, vendor and employee queries share one case and also send OwnerID 0.
                case "CustomerQueryRq":
                case "VendorQueryRq":
                case "EmployeeQueryRq":
                    {
                        XmlElement EmployeeOwnerIDtag = doc.CreateElement("OwnerID");
                        itemQueryRq.AppendChild(EmployeeOwnerIDtag).InnerText = "0";
                        break;
                    }
                // GeneralDetailReportValue supplies the report type text. When it is
                // MissingChecks, a ReportAccountFilter limits the report to the account whose
                // FullName comes from AccountTypeFilterValue. Both are static members read at call
                // time, so stale values from an earlier call carry over unless reset.
                case "GeneralDetailReportQueryRq":
                    {
                        XmlElement GeneralDetailReportType = doc.CreateElement("GeneralDetailReportType");
                        itemQueryRq.AppendChild(GeneralDetailReportType).InnerText = GeneralDetailReportValue.ToString();
                        if (GeneralDetailReportValue.ToString() == "MissingChecks")
                        {
                            XmlElement ReportAccountFiltertag = doc.CreateElement("ReportAccountFilter");
                            itemQueryRq.AppendChild(ReportAccountFiltertag);
                            XmlElement AccountTypeFilter = doc.CreateElement("FullName");
                            ReportAccountFiltertag.AppendChild(AccountTypeFilter).InnerText = AccountTypeFilterValue.ToString();
                        }
                        break;
                    }
                // The summary report also takes its type text from GeneralDetailReportValue, so
                // callers set that same member for both report kinds.
                case "GeneralSummaryReportQueryRq":
                    {
                        XmlElement GeneralSummaryReportType = doc.CreateElement("GeneralSummaryReportType");
                        itemQueryRq.AppendChild(GeneralSummaryReportType).InnerText = GeneralDetailReportValue.ToString();
                        break;
                    }
            }
            // The finished request is serialized before any session work begins, so the switch has
            // no effect on session handling.
            string inputXML = doc.OuterXml;
            string replyFromQB = string.Empty;
            string respXmlStr = string.Empty;
            try
            {
                // Ending the previously recorded session first means only the session opened below
                // is in use for this request.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }
            // The session is opened without a preferred open mode. Its ticket lives only in this
            // method and is ended in the finally block.
            replyFromQB = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            try
            {
                respXmlStr = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(replyFromQB, inputXML);
            }
            finally
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(replyFromQB);
            }
            try
            {
                // Log folder resolution and the catch-all around logging match the date-filtered
                // methods above.
                string logpath = ConfigurationManager.AppSettings.Get("LOGS");
                if (logpath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logpath = Application.StartupPath + logpath;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logpath = logpath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logpath = logpath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch
                    {
                    }
                }
                if (!Directory.Exists(logpath))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logpath = logpath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logpath = logpath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch
                    {
                    }
                    Directory.CreateDirectory(logpath);
                }
                // The unfiltered request overwrites the same ExportRequest.xml used by the
                // date-filtered queries.
                doc.Save(logpath + "\\ExportRequest.xml");
                if (respXmlStr != string.Empty)
                {
                    XmlDocument responsedoc = new XmlDocument();
                    responsedoc.LoadXml(respXmlStr);
                    responsedoc.Save(logpath + "\\ExportResponse.xml");
                }
                string errormsg = string.Empty;
                if (respXmlStr != string.Empty)
                {
                    XmlDocument responsedoc = new XmlDocument();
                    responsedoc.LoadXml(respXmlStr);
                    // For report requests, the lookup becomes GeneralDetailReportQueryRs or
                    // GeneralSummaryReportQueryRs.
                    foreach (XmlNode node in responsedoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statuscode = node.Attributes["statusSeverity"].Value.ToString();
                        if (((statuscode == "Info") || (statuscode == "Error")) || (statuscode == "Warn"))
                        {
                            try
                            {
                                node.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            {
                            }
                            errormsg = node.Attributes["statusMessage"].Value.ToString();
                            if (!errormsg.Contains("Status OK"))
                            {
                                errormsg = "\nThe Export Error is : ";
                                errormsg = errormsg + "\n ";
                                errormsg = errormsg + node.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                errormsg = string.Empty;
                            }
                            CommonUtilities.GetInstance().sb.AppendLine(errormsg.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
            // The response is returned unparsed. Status text for it is available only in sb, and
            // only if logging and parsing succeeded.
            return respXmlStr;
        }
    }
}

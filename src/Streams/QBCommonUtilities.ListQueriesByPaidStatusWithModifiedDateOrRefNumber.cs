/*
 * Builds qbXML query requests for QuickBooks that filter by paid status plus either a
 * modified-date range or a reference-number range, each with an overload that can also narrow to
 * one entity by full name. Every method takes the same path: it assembles an XmlDocument request,
 * ends any session held by the shared CommonUtilities instance, opens a session on the given
 * company file, and passes the request text to ProcessRequestAndEndSession. It then saves the
 * request and the raw response into the LOGS folder and appends each status message from the
 * matching response node to the shared sb builder. Failures in logging or status parsing are
 * swallowed, so they never change the returned response string.
 */
using System;
using System.Xml;
using System.Configuration;
using System.Windows.Forms;
using System.IO;
using BriveVel;
using Interop.QBXMLRP2;
using System.Xml.Serialization;
using System.Xml.Schema;
namespace Streams
{
    public partial class QBCommonUtilities
    {
        #region GetXML for QuickBook

        /// <summary>
        /// Queries records of the request type named by TransTypeReq that were modified between
        /// FromDate and ToDate and have the given PaidStatus text. The query is limited to one
        /// entity unless entityFilter is exactly "All". Returns whatever
        /// ProcessRequestAndEndSession produced.
        /// </summary>
        public static string ModifiedGetListFromQuickBookDatePaid(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate, string paidStatus, string entityFilter)
        {
            XmlDocument requestXmlDoc = new XmlDocument();
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
            // The qbxml processing instruction takes its version from
            // CommonUtilities.SuportedVersion, so changing that setting changes which qbXML
            // version every request here declares.
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // With stopOnError, QuickBooks stops at the first failing request in the message set.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // The element name is TransTypeReq itself, for example "InvoiceQueryRq", so the caller
            // chooses the query type. The variable is named InvoiceQueryRq but holds whatever type
            // was passed. The same string later selects the response node and decides which
            // optional children are added below.
            XmlElement InvoiceQueryRq = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(InvoiceQueryRq);
            InvoiceQueryRq.SetAttribute("requestID", "1");

            // Children are written in the order they are appended. Here the
            // ModifiedDateRangeFilter comes first, then EntityFilter, then PaidStatus, so a new
            // filter has to be appended at the position it should occupy in the request.
            XmlElement ModifiedDateRngFltr = requestXmlDoc.CreateElement("ModifiedDateRangeFilter");
            InvoiceQueryRq.AppendChild(ModifiedDateRngFltr);

            // The offset is looked up separately for each date. A range that crosses a
            // daylight-saving change can therefore carry a different offset on each end.
            TimeZone curTimeZone = TimeZone.CurrentTimeZone;
            TimeSpan fromUTC = curTimeZone.GetUtcOffset(FromDate);
            string tzFrom = string.Empty;
            // TimeSpan.ToString() prints "hh:mm:ss", with a leading "-" for negative offsets and
            // never a "+". This branch therefore handles zero and positive offsets, adding "+" and
            // cutting the last three characters (":ss"). For example, +05:30 prints "05:30:00" and
            // becomes "+05:30", and a zero offset becomes "+00:00".
            if (!fromUTC.ToString().Contains("-") && !fromUTC.ToString().Contains("+"))
            {
                tzFrom = "+" + fromUTC.ToString().Substring(0, fromUTC.ToString().Length - 3);
            }
            else if (fromUTC.ToString().Contains("-"))
            {
                // A negative offset already has its sign: -05:00 prints "-05:00:00" and becomes
                // "-05:00".
                tzFrom = fromUTC.ToString().Substring(0, fromUTC.ToString().Length - 3);
            }
            else if (fromUTC.ToString().Contains("+"))
            {
                tzFrom = "+" + fromUTC.ToString().Substring(0, fromUTC.ToString().Length - 3);
            }
            XmlElement fromdate = requestXmlDoc.CreateElement("FromModifiedDate");
            // The time is written as local clock time followed by the offset. A FromDate at
            // 14:05:00 in a +05:30 zone yields "yyyy-MM-ddT14:05:00+05:30", with the calendar part
            // filled from the date.
            ModifiedDateRngFltr.AppendChild(fromdate).InnerText = FromDate.ToString(@"yyyy-MM-ddTHH:mm:ss") + tzFrom.ToString();
            // ToDate gets its own offset lookup and the same sign and trimming steps as FromDate.
            TimeSpan ToUTC = curTimeZone.GetUtcOffset(ToDate);
            string tzTo = string.Empty;
            if (!ToUTC.ToString().Contains("-") && !ToUTC.ToString().Contains("+"))
            {
                tzTo = "+" + ToUTC.ToString().Substring(0, ToUTC.ToString().Length - 3);
            }
            else if (ToUTC.ToString().Contains("-"))
            {
                tzTo = ToUTC.ToString().Substring(0, ToUTC.ToString().Length - 3);
            }
            else if (ToUTC.ToString().Contains("+"))
            {
                tzTo = "+" + ToUTC.ToString().Substring(0, ToUTC.ToString().Length - 3);
            }
            XmlElement todate = requestXmlDoc.CreateElement("ToModifiedDate");
            ModifiedDateRngFltr.AppendChild(todate).InnerText = ToDate.ToString(@"yyyy-MM-ddTHH:mm:ss") + tzTo.ToString();
            // "All" is the only value that skips entity filtering. The comparison is exact and
            // case-sensitive, so "all" or an empty string would be sent as a FullName.
            if (entityFilter != "All")
            {
                XmlElement EntityFilter = requestXmlDoc.CreateElement("EntityFilter");
                InvoiceQueryRq.AppendChild(EntityFilter);
                XmlElement FullName = requestXmlDoc.CreateElement("FullName");
                EntityFilter.AppendChild(FullName).InnerText = entityFilter;
            }
            XmlElement paidstatus = requestXmlDoc.CreateElement("PaidStatus");
            // paidStatus is inserted as given. Nothing here checks it against the values
            // QuickBooks accepts, so a bad value shows up only as an error status in the response.
            InvoiceQueryRq.AppendChild(paidstatus).InnerText = paidStatus;
            // TimeTrackingQueryRq is the only type that gets no IncludeLineItems element; every
            // other request type asks for line items.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItems = requestXmlDoc.CreateElement("IncludeLineItems");
                InvoiceQueryRq.AppendChild(IncludeLineItems).InnerText = "1";
            }
            // Each of the three item query types gets an OwnerID of 0. The checks are separate
            // ifs, but at most one can match a given TransTypeReq.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            // OuterXml serializes the whole document, including the declaration and the qbxml
            // processing instruction, into the text sent to QuickBooks.
            string inputXML = requestXmlDoc.OuterXml;
            string resp = string.Empty;
            string strresp = string.Empty;
            try
            {
                // This ends whatever ticket the shared instance currently holds before a new
                // session is opened. Any failure, such as no open session, is ignored so the query
                // still goes ahead.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }
            // qbFileOpenDoNotCare lets QuickBooks open QBFileName in whatever mode it is already
            // running in. This method keeps the new ticket only in resp. Exceptions from
            // BeginSession or from the processing call are outside any try block and reach the
            // caller.
            resp = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            // ProcessRequestAndEndSession receives the processor, the new ticket and the request
            // text. Its return value is the response this method hands back.
            strresp = ProcessRequestAndEndSession(CommonUtilities.GetInstance().QBRequestProcessor, resp, inputXML);
            // From here on the code only logs and collects statuses. The empty catch at the end
            // means a missing LOGS setting, an unwritable folder or malformed response XML just
            // skips the remaining steps, and strresp is still returned.
            try
            {
                // If LOGS is absent, Get returns null and the StartsWith call below throws. The
                // outer catch absorbs that, so nothing is logged.
                string strvale = ConfigurationManager.AppSettings.Get("LOGS");
                string fstchar = strvale;
                // A LOGS value that starts with the directory separator is treated as relative to
                // the application folder. "Program Files" in the combined path is then swapped for
                // the shared public Documents folder, using the XP layout when OSName contains
                // "XP". For example, a StartupPath of C:\Program Files\App with LOGS "\Logs"
                // becomes C:\Users\Public\Documents\App\Logs on later systems.
                if (fstchar.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    strvale = Application.StartupPath + strvale;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strvale = strvale.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strvale = strvale.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    }
                }
                // When the folder does not exist, the same swap runs again. This also rewrites
                // absolute LOGS values that point into Program Files, and it leaves a path already
                // rewritten above unchanged. CreateDirectory then builds every missing folder in
                // the chain.
                if (!(Directory.Exists(strvale)))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strvale = strvale.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strvale = strvale.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    }
                    Directory.CreateDirectory(strvale);
                }
                // Both log files have fixed names, so each call overwrites the request and
                // response saved by the previous call.
                requestXmlDoc.Save(strvale + "\\ExportRequest.xml");
                if (strresp != String.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    // LoadXml throws on a response that is not well-formed XML, and that ends
                    // logging through the outer catch.
                    responseXmlDoc.LoadXml(strresp);
                    responseXmlDoc.Save(strvale + "\\ExportResponse.xml");
                }
                string errorMssg = string.Empty;
                string errorMssgDup = string.Empty;
                // The response is parsed a second time here, separately from the copy saved above.
                if (strresp != String.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(strresp);
                    // The response node name comes from replacing "Rq" with "Rs", so
                    // "InvoiceQueryRq" becomes "InvoiceQueryRs". Replace changes every occurrence,
                    // so a type name containing "Rq" anywhere else would produce a different path.
                    foreach (XmlNode responseNode in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        // A node without a statusSeverity attribute throws here. Through the outer
                        // catch, that also stops processing of any later nodes.
                        string statusSeverity = responseNode.Attributes["statusSeverity"].Value.ToString();
                        // Only these three severities are collected; a node with any other
                        // severity adds nothing to sb.
                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            string statuscode = string.Empty;
                            string RequestID = string.Empty;
                            try
                            {
                                // requestID is read inside its own try, so a missing attribute
                                // does not end the loop.
                                RequestID = responseNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            errorMssg = responseNode.Attributes["statusMessage"].Value.ToString();
                            // A message containing "Status OK" is blanked rather than skipped, so
                            // AppendLine still adds an empty line to sb for a successful query.
                            // Any other message is prefixed with an export-error heading.
                            if (!(errorMssg.Contains("Status OK")))
                            {
                                errorMssg = "\nThe Export Error is : ";
                                errorMssg += "\n ";
                                errorMssg += responseNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                errorMssg = string.Empty;
                            }
                            // sb belongs to the shared CommonUtilities instance and keeps growing
                            // across calls; nothing in these methods clears it.
                            CommonUtilities.GetInstance().sb.AppendLine(errorMssg.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
            // Callers receive the raw response text whether or not logging succeeded. Problems
            // reported by QuickBooks reach them only through sb and the saved files.
            return strresp;
        }
        /// <summary>
        /// Works like the overload above but without entity filtering. The request holds only the
        /// modified-date range, PaidStatus and the per-type extras; session handling, logging and
        /// status collection are identical.
        /// </summary>
        public static string ModifiedGetListFromQuickBookDatePaid(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate, string paidStatus)
        {
            XmlDocument requestXmlDoc = new XmlDocument();
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement InvoiceQueryRq = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(InvoiceQueryRq);
            InvoiceQueryRq.SetAttribute("requestID", "1");

            XmlElement ModifiedDateRngFltr = requestXmlDoc.CreateElement("ModifiedDateRangeFilter");
            InvoiceQueryRq.AppendChild(ModifiedDateRngFltr);

            // The same per-date offset lookup is used, so each end of the range carries the offset
            // in force at that moment.
            TimeZone curTimeZone = TimeZone.CurrentTimeZone;
            TimeSpan fromUTC = curTimeZone.GetUtcOffset(FromDate);
            string tzFrom = string.Empty;
            // The offset gets the same sign handling and ":ss" trimming as above; for example,
            // -08:00 gives "-08:00" and +01:00 gives "+01:00".
            if (!fromUTC.ToString().Contains("-") && !fromUTC.ToString().Contains("+"))
            {
                tzFrom = "+" + fromUTC.ToString().Substring(0, fromUTC.ToString().Length - 3);
            }
            else if (fromUTC.ToString().Contains("-"))
            {
                tzFrom = fromUTC.ToString().Substring(0, fromUTC.ToString().Length - 3);
            }
            else if (fromUTC.ToString().Contains("+"))
            {
                tzFrom = "+" + fromUTC.ToString().Substring(0, fromUTC.ToString().Length - 3);
            }
            XmlElement fromdate = requestXmlDoc.CreateElement("FromModifiedDate");
            ModifiedDateRngFltr.AppendChild(fromdate).InnerText = FromDate.ToString(@"yyyy-MM-ddTHH:mm:ss") + tzFrom.ToString();
            TimeSpan ToUTC = curTimeZone.GetUtcOffset(ToDate);
            string tzTo = string.Empty;
            if (!ToUTC.ToString().Contains("-") && !ToUTC.ToString().Contains("+"))
            {
                tzTo = "+" + ToUTC.ToString().Substring(0, ToUTC.ToString().Length - 3);
            }
            else if (ToUTC.ToString().Contains("-"))
            {
                tzTo = ToUTC.ToString().Substring(0, ToUTC.ToString().Length - 3);
            }
            else if (ToUTC.ToString().Contains("+"))
            {
                tzTo = "+" + ToUTC.ToString().Substring(0, ToUTC.ToString().Length - 3);
            }
            XmlElement todate = requestXmlDoc.CreateElement("ToModifiedDate");
            ModifiedDateRngFltr.AppendChild(todate).InnerText = ToDate.ToString(@"yyyy-MM-ddTHH:mm:ss") + tzTo.ToString();
            // With no EntityFilter, PaidStatus follows the ModifiedDateRangeFilter directly.
            XmlElement paidstatus = requestXmlDoc.CreateElement("PaidStatus");
            InvoiceQueryRq.AppendChild(paidstatus).InnerText = paidStatus;
            // Line items are requested for every type except TimeTrackingQueryRq, matching the
            // other overloads.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItems = requestXmlDoc.CreateElement("IncludeLineItems");
                InvoiceQueryRq.AppendChild(IncludeLineItems).InnerText = "1";
            }
            // The item query types get an OwnerID of 0, as in every method of this file.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            string inputXML = requestXmlDoc.OuterXml;
            string resp = string.Empty;
            string strresp = string.Empty;
            try
            {
                // Any prior session from the shared instance is ended first, and errors are
                // ignored so a stale or missing ticket does not block the query.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }
            // Failures while opening the file or sending the request are not caught here and
            // propagate to the caller.
            resp = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            strresp = ProcessRequestAndEndSession(CommonUtilities.GetInstance().QBRequestProcessor, resp, inputXML);
            try
            {
                string strvale = ConfigurationManager.AppSettings.Get("LOGS");
                string fstchar = strvale;
                // The same relative-path and Program Files rewrite is applied before the log
                // folder is checked.
                if (fstchar.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    strvale = Application.StartupPath + strvale;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strvale = strvale.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strvale = strvale.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    }
                }
                if (!(Directory.Exists(strvale)))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strvale = strvale.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strvale = strvale.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    }
                    Directory.CreateDirectory(strvale);
                }
                // Writes to the same ExportRequest.xml and ExportResponse.xml names as the other
                // methods, so whichever query ran last is the one on disk.
                requestXmlDoc.Save(strvale + "\\ExportRequest.xml");
                if (strresp != String.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(strresp);
                    responseXmlDoc.Save(strvale + "\\ExportResponse.xml");
                }
                string errorMssg = string.Empty;
                string errorMssgDup = string.Empty;
                if (strresp != String.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(strresp);
                    // For example, "BillQueryRq" selects nodes at /QBXML/QBXMLMsgsRs/BillQueryRs.
                    foreach (XmlNode responseNode in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statusSeverity = responseNode.Attributes["statusSeverity"].Value.ToString();
                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            string statuscode = string.Empty;
                            string RequestID = string.Empty;
                            try
                            {
                                RequestID = responseNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            errorMssg = responseNode.Attributes["statusMessage"].Value.ToString();
                            // As above, successful statuses add a blank line and failures add the
                            // QuickBooks statusMessage under a heading.
                            if (!(errorMssg.Contains("Status OK")))
                            {
                                errorMssg = "\nThe Export Error is : ";
                                errorMssg += "\n ";
                                errorMssg += responseNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                errorMssg = string.Empty;
                            }
                            CommonUtilities.GetInstance().sb.AppendLine(errorMssg.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
            // Returns the unparsed response even when the status loop stopped early.
            return strresp;
        }

        /// <summary>
        /// Queries records of the TransTypeReq type whose reference numbers fall between FromRefnum
        /// and ToRefnum with the given PaidStatus, optionally for one entity. Unlike the date
        /// overload, EntityFilter is appended before the range filter here.
        /// </summary>
        public static string GetListFromQuickBookRefPaid(string TransTypeReq, string QBFileName, string FromRefnum, string ToRefnum, string paidStatus, string entityFilter)
        {
            XmlDocument requestXmlDoc = new XmlDocument();
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement InvoiceQueryRq = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(InvoiceQueryRq);
            InvoiceQueryRq.SetAttribute("requestID", "1");
            // As in the date query, only the exact string "All" leaves out the entity filter.
            if (entityFilter != "All")
            {
                XmlElement EntityFilter = requestXmlDoc.CreateElement("EntityFilter");
                InvoiceQueryRq.AppendChild(EntityFilter);
                XmlElement FullName = requestXmlDoc.CreateElement("FullName");
                EntityFilter.AppendChild(FullName).InnerText = entityFilter;
            }
            // RefNumberRangeFilter goes after any EntityFilter and before PaidStatus. Moving these
            // appends changes the element order in the request.
            XmlElement RefNumberRngFltr = requestXmlDoc.CreateElement("RefNumberRangeFilter");
            InvoiceQueryRq.AppendChild(RefNumberRngFltr);
            XmlElement fromrefnum = requestXmlDoc.CreateElement("FromRefNumber");
            // FromRefnum and ToRefnum are written as given. Nothing checks that they are non-empty
            // or that the first sorts before the second.
            RefNumberRngFltr.AppendChild(fromrefnum).InnerText = FromRefnum;
            XmlElement torefnum = requestXmlDoc.CreateElement("ToRefNumber");
            RefNumberRngFltr.AppendChild(torefnum).InnerText = ToRefnum;
            XmlElement paidstatus = requestXmlDoc.CreateElement("PaidStatus");
            InvoiceQueryRq.AppendChild(paidstatus).InnerText = paidStatus;
            // Every type except TimeTrackingQueryRq asks for line items here too.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItems = requestXmlDoc.CreateElement("IncludeLineItems");
                InvoiceQueryRq.AppendChild(IncludeLineItems).InnerText = "1";
            }

            // The same OwnerID of 0 is added for the three item query types.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            string inputXML = requestXmlDoc.OuterXml;
            string resp = string.Empty;
            string strresp = string.Empty;
            try
            {
                // Ending the earlier session first means each call works in a fresh session on
                // QBFileName.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }
            // The ticket from BeginSession goes straight to ProcessRequestAndEndSession, and
            // exceptions from either call reach the caller.
            resp = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            strresp = ProcessRequestAndEndSession(CommonUtilities.GetInstance().QBRequestProcessor, resp, inputXML);
            try
            {
                // The log folder comes from the LOGS setting, resolved the same way as in the date
                // queries.
                string strvale = ConfigurationManager.AppSettings.Get("LOGS");
                string fstchar = strvale;
                if (fstchar.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    strvale = Application.StartupPath + strvale;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strvale = strvale.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strvale = strvale.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    }
                }
                // A missing folder triggers the Program Files swap again and is then created.
                if (!(Directory.Exists(strvale)))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strvale = strvale.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strvale = strvale.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    }
                    Directory.CreateDirectory(strvale);
                }
                // The request document is saved even when the response is empty.
                requestXmlDoc.Save(strvale + "\\ExportRequest.xml");
                if (strresp != String.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(strresp);
                    responseXmlDoc.Save(strvale + "\\ExportResponse.xml");
                }
                string errorMssg = string.Empty;
                string errorMssgDup = string.Empty;
                if (strresp != String.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(strresp);
                    // The response node is found by the Rq-to-Rs renaming of TransTypeReq, so each
                    // queried type is matched to its own response element.
                    foreach (XmlNode responseNode in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statusSeverity = responseNode.Attributes["statusSeverity"].Value.ToString();
                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            string statuscode = string.Empty;
                            string RequestID = string.Empty;
                            try
                            {
                                RequestID = responseNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            errorMssg = responseNode.Attributes["statusMessage"].Value.ToString();
                            // A successful status still appends an empty line, and any other
                            // message is logged under the export-error heading.
                            if (!(errorMssg.Contains("Status OK")))
                            {
                                errorMssg = "\nThe Export Error is : ";
                                errorMssg += "\n ";
                                errorMssg += responseNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                errorMssg = string.Empty;
                            }
                            CommonUtilities.GetInstance().sb.AppendLine(errorMssg.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
            // The response text is returned as is, independent of whether the log files were
            // written.
            return strresp;
        }

        /// <summary>
        /// Works like the reference-number overload above but with no entity filter. The request
        /// holds the range, PaidStatus and per-type extras, and sending and logging are unchanged.
        /// </summary>
        public static string GetListFromQuickBookRefPaid(string TransTypeReq, string QBFileName, string FromRefnum, string ToRefnum, string paidStatus)
        {
            XmlDocument requestXmlDoc = new XmlDocument();
            requestXmlDoc.AppendChild(requestXmlDoc.CreateXmlDeclaration("1.0", null, null));
            requestXmlDoc.AppendChild(requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement InvoiceQueryRq = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(InvoiceQueryRq);
            InvoiceQueryRq.SetAttribute("requestID", "1");
            // With no EntityFilter, RefNumberRangeFilter is the first child of the query element.
            XmlElement RefNumberRngFltr = requestXmlDoc.CreateElement("RefNumberRangeFilter");
            InvoiceQueryRq.AppendChild(RefNumberRngFltr);
            XmlElement fromrefnum = requestXmlDoc.CreateElement("FromRefNumber");
            RefNumberRngFltr.AppendChild(fromrefnum).InnerText = FromRefnum;
            XmlElement torefnum = requestXmlDoc.CreateElement("ToRefNumber");
            RefNumberRngFltr.AppendChild(torefnum).InnerText = ToRefnum;
            XmlElement paidstatus = requestXmlDoc.CreateElement("PaidStatus");
            InvoiceQueryRq.AppendChild(paidstatus).InnerText = paidStatus;
            // As in all four methods, TimeTrackingQueryRq alone gets no IncludeLineItems.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItems = requestXmlDoc.CreateElement("IncludeLineItems");
                InvoiceQueryRq.AppendChild(IncludeLineItems).InnerText = "1";
            }
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerId = requestXmlDoc.CreateElement("OwnerID");
                InvoiceQueryRq.AppendChild(OwnerId).InnerText = "0";
            }
            string inputXML = requestXmlDoc.OuterXml;
            string resp = string.Empty;
            string strresp = string.Empty;
            try
            {
                // Any failure while ending the prior session is ignored.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }
            // Opens the company file in its current mode and sends the request; errors here
            // propagate.
            resp = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            strresp = ProcessRequestAndEndSession(CommonUtilities.GetInstance().QBRequestProcessor, resp, inputXML);
            try
            {
                string strvale = ConfigurationManager.AppSettings.Get("LOGS");
                string fstchar = strvale;
                // A LOGS path that starts with the separator is anchored at
                // Application.StartupPath before the Program Files rewrite.
                if (fstchar.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    strvale = Application.StartupPath + strvale;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strvale = strvale.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strvale = strvale.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    }
                }
                if (!(Directory.Exists(strvale)))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            strvale = strvale.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            strvale = strvale.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch
                    {
                    }
                    // Creates the full folder chain when it is missing, after the same path
                    // rewrite.
                    Directory.CreateDirectory(strvale);
                }
                requestXmlDoc.Save(strvale + "\\ExportRequest.xml");
                if (strresp != String.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(strresp);
                    responseXmlDoc.Save(strvale + "\\ExportResponse.xml");
                }
                string errorMssg = string.Empty;
                string errorMssgDup = string.Empty;
                // Skipped when the response is empty, so an empty reply adds nothing to sb.
                if (strresp != String.Empty)
                {
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.LoadXml(strresp);
                    foreach (XmlNode responseNode in responseXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statusSeverity = responseNode.Attributes["statusSeverity"].Value.ToString();
                        // Info, Warn and Error statuses are all reported; other severity values
                        // are ignored.
                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            string statuscode = string.Empty;
                            string RequestID = string.Empty;
                            try
                            {
                                RequestID = responseNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            errorMssg = responseNode.Attributes["statusMessage"].Value.ToString();
                            if (!(errorMssg.Contains("Status OK")))
                            {
                                errorMssg = "\nThe Export Error is : ";
                                errorMssg += "\n ";
                                errorMssg += responseNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                errorMssg = string.Empty;
                            }
                            // Adds one line per matching response node to the shared builder,
                            // blank when the status is OK.
                            CommonUtilities.GetInstance().sb.AppendLine(errorMssg.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
            // The raw response is returned after logging, whether or not any step inside the
            // logging block failed.
            return strresp;
        }
        #endregion
    }
}

/*
 * Builds a qbXML query for one request type, filtered by a date range and a reference-number
 * range, and sends it through the request processor held by the BriveVel.CommonUtilities
 * singleton, returning the raw response text. Two overloads filter on modification time with the
 * local UTC offset appended, and two filter on transaction date only; in each pair the
 * seven-argument form can also add an EntityFilter by full name. Every method first tries to end
 * the session under the singleton's stored ticket, then opens a new one on the given company file.
 * Afterwards it writes the request and response to the configured LOGS folder and appends status
 * text to the singleton's shared sb builder.
 */
using System;
using System.IO;
using System.Xml;
using Interop.QBXMLRP2;
using System.Windows.Forms;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Timers;
using System.Configuration;
using System.Xml.Serialization;
using System.Management;
using Tamir.SharpSsh;
namespace Streams
{
    public partial class QBCommonUtilities
    {
        #region Public Methods

        /// <summary>
        /// Added for Timezone Conversions
        /// </summary>
        public static string ModifiedGetListFromQuickBook(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum, string entityFilter)
        {
            // Filters TransTypeReq by last-modified time between FromDate and ToDate, by an
            // optional entity full name and by the FromRefNum to ToRefNum range, and returns the
            // string from ProcessRequestAndEndSession unchanged. Exceptions while opening the
            // session or processing the request reach the caller. Exceptions in the logging and
            // status-parsing block are swallowed and do not change the return value. Children are
            // appended top-down, so the order of the AppendChild calls below is the order of the
            // elements in the sent request.
            XmlDocument requestXmlDoc = new XmlDocument();

            //Step 1: Add the prolog processing instructions
            //Add the xml declaration section
            XmlDeclaration xmldecl;
            xmldecl = requestXmlDoc.CreateXmlDeclaration("1.0", null, null);
            requestXmlDoc.AppendChild(xmldecl);

            //Add the qbxml processing instructions
            XmlProcessingInstruction qbDecl;
            // The version attribute comes from the singleton's SuportedVersion, so every request
            // built in this class declares the same qbXML version.
            qbDecl = requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\"");
            requestXmlDoc.AppendChild(qbDecl);

            //Step 2: Add the root element                 
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);

            //Step 3: Create QBXMLMsgsRq elment and add it into the root element
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            //Step 4: Create XXX Element and add it into QBXMLMsgsRq Element
            XmlElement Elem_XXX = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(Elem_XXX);
            // The requestID is always 1. The response loop below does not match on it and reads
            // every response node whose name matches.
            Elem_XXX.SetAttribute("requestID", "1");

            //Step 6: Add ModifiedDateRangeFilter to XXX Element
            XmlElement modifiedDateRangeFilterElem = requestXmlDoc.CreateElement("ModifiedDateRangeFilter");
            Elem_XXX.AppendChild(modifiedDateRangeFilterElem);

            //QB With TimeZone Conversions
            TimeZone CurTimeZone = TimeZone.CurrentTimeZone;
            // The offset is looked up for FromDate's own instant, so daylight saving in force at
            // that moment is applied. ToDate is looked up separately, and a range that spans a
            // clock change can therefore send two different offsets, such as -05:00 and -04:00.
            TimeSpan FromCurTimeZone = CurTimeZone.GetUtcOffset(FromDate);
            string fromSpan = string.Empty;
            // TimeSpan.ToString yields "hh:mm:ss" with a leading "-" only when the offset is
            // negative and never writes a "+", so zero and positive offsets land here. Dropping
            // the last three characters removes ":ss": 05:30:00 becomes "+05:30" and 00:00:00
            // becomes "+00:00".
            if (!(FromCurTimeZone.ToString()).Contains("-") && !(FromCurTimeZone.ToString()).Contains("+"))
            {
                fromSpan = "+" + FromCurTimeZone.ToString().Substring(0, FromCurTimeZone.ToString().Length - 3);
            }
            else if ((FromCurTimeZone.ToString()).Contains("-"))
            {
                // A negative offset keeps its own sign, so -08:00:00 becomes "-08:00".
                fromSpan = FromCurTimeZone.ToString().Substring(0, FromCurTimeZone.ToString().Length - 3);
            }
            else if ((FromCurTimeZone.ToString()).Contains("+"))
            {
                fromSpan = "+" + FromCurTimeZone.ToString().Substring(0, FromCurTimeZone.ToString().Length - 3);
            }
            XmlElement fromModifiedDateElem = requestXmlDoc.CreateElement("FromModifiedDate");
            // The local wall-clock value is written as it stands, with no conversion to UTC,
            // followed by the offset. For example, a FromDate whose time is 09:15:00 in a zone at
            // -05:00 is sent with "T09:15:00-05:00" after the date.
            modifiedDateRangeFilterElem.AppendChild(fromModifiedDateElem).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + fromSpan.ToString();

            TimeSpan ToCurTimeZone = CurTimeZone.GetUtcOffset(ToDate);
            string toSpan = string.Empty;
            // The same sign and trimming rules apply to ToDate's offset, which may differ from
            // fromSpan.
            if (!(ToCurTimeZone.ToString()).Contains("-") && !(ToCurTimeZone.ToString()).Contains("+"))
            {
                toSpan = "+" + ToCurTimeZone.ToString().Substring(0, ToCurTimeZone.ToString().Length - 3); ;
            }
            else if ((ToCurTimeZone.ToString()).Contains("-"))
            {
                toSpan = ToCurTimeZone.ToString().Substring(0, ToCurTimeZone.ToString().Length - 3); ;
            }
            else if ((ToCurTimeZone.ToString()).Contains("+"))
            {
                toSpan = "+" + ToCurTimeZone.ToString().Substring(0, ToCurTimeZone.ToString().Length - 3); ;
            }
            XmlElement toModifiedDateElem = requestXmlDoc.CreateElement("ToModifiedDate");
            // ToDate's time of day is kept exactly as passed. The upper bound is not rounded to
            // the end of that day.
            modifiedDateRangeFilterElem.AppendChild(toModifiedDateElem).InnerText = ToDate.ToString("yyyy-MM-ddTHH:mm:ss") + toSpan.ToString();
            // "All" is a case-sensitive sentinel. Any other value, including "all" or an empty
            // string, is sent as a FullName inside EntityFilter, and that element sits between the
            // date filter and the reference-number filter.
            if (entityFilter !="All")
            {
                XmlElement entityelement = requestXmlDoc.CreateElement("EntityFilter");
                Elem_XXX.AppendChild(entityelement);
                XmlElement entityname = requestXmlDoc.CreateElement("FullName");
                entityelement.AppendChild(entityname).InnerText = entityFilter;
            }
           
            //Step 7: Add RefNumberRangeFilter to XXX Element
            XmlElement refNumberRangeFilterElem = requestXmlDoc.CreateElement("RefNumberRangeFilter");
            // The reference-number range is always sent. Empty FromRefNum or ToRefNum values
            // produce empty FromRefNumber or ToRefNumber elements rather than being left out.
            Elem_XXX.AppendChild(refNumberRangeFilterElem);

            //Step 8: Add FromRefNumber
            XmlElement fromRefNumberElem = requestXmlDoc.CreateElement("FromRefNumber");
            refNumberRangeFilterElem.AppendChild(fromRefNumberElem).InnerText = FromRefNum;

            XmlElement toRefNumberElem = requestXmlDoc.CreateElement("ToRefNumber");
            refNumberRangeFilterElem.AppendChild(toRefNumberElem).InnerText = ToRefNum;

            // Line items are requested for every type except an exact, case-sensitive match on
            // TimeTrackingQueryRq.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItems = requestXmlDoc.CreateElement("IncludeLineItems");
                Elem_XXX.AppendChild(IncludeLineItems).InnerText = "1";
            }

            // OwnerID 0 is added only for the three item query types below. The comparisons are
            // exact, so at most one of them adds the element, and it always follows
            // IncludeLineItems.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }

            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }

            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }
          

            // The request is serialized once here. The same XmlDocument is saved to the log later,
            // so the logged request matches the text that was sent.
            string inputString = requestXmlDoc.OuterXml;

            //Step 11: execute the request and get response
            string ticket = string.Empty;
            string responseString = string.Empty;

            try
            {
                // Whatever EndSession throws for the stored ticket is discarded, so a new session
                // is always attempted. This method never writes the new ticket back to
                // QBSessionTicket; the new ticket lives only in the local variable.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            // qbFileOpenDoNotCare accepts the file in whichever open mode is available. This call
            // and the next sit outside any try, so a failure here skips logging and reaches the
            // caller.
            ticket = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            responseString = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, ticket, inputString);
            try
            {
                // If the LOGS setting is missing, Get returns null and the StartsWith call throws.
                // The outer catch then skips all logging and status parsing, and the response is
                // still returned.
                string logsPath = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                string strFilterDirectorySeparator = logsPath;
                // A leading separator marks the setting as relative to the executable folder. For
                // example, "\Logs" under "C:\Program Files\App" becomes "C:\Program
                // Files\App\Logs". Replacing "Program Files" then turns it into
                // "C:\Users\Public\Documents\App\Logs", or into the All Users Documents folder
                // when OSName contains "XP".
                if (strFilterDirectorySeparator.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logsPath = System.Windows.Forms.Application.StartupPath + logsPath;
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logsPath = logsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logsPath = logsPath.Replace("Program Files", @"Users\Public\Documents");
                        }

                    }
                    catch { }
                }
                // An absolute path that does not exist gets the same "Program Files" substitution
                // before creation. A relative path was already substituted above, so a second
                // Replace finds nothing to change. An existing path is used as it stands, and
                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(logsPath))
                {
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logsPath = logsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logsPath = logsPath.Replace("Program Files", @"Users\Public\Documents");
                        }

                    }
                    catch { }
                    Directory.CreateDirectory(logsPath);
                }
                // Both file names are fixed and shared by all four methods, and Save overwrites
                // them, so only the most recent request and response pair is kept.
                requestXmlDoc.Save(logsPath + @"\ExportRequest.xml");
                if (responseString != string.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    // The response is reparsed here. A response that is not well-formed XML
                    // throws, and the outer catch then skips the status parsing as well.
                    responseDoc.LoadXml(responseString);
                    responseDoc.Save(logsPath + @"\ExportResponse.xml");
                }


                string message = string.Empty;
                string requestID = string.Empty;
                if (responseString != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();

                    // The response node name is the request name with "Rq" replaced by "Rs", so
                    // InvoiceQueryRq is read as /QBXML/QBXMLMsgsRs/InvoiceQueryRs. Replace changes
                    // every occurrence of "Rq", not only the suffix.
                    outputXMLDoc.LoadXml(responseString);
                    //Get a list of all nodes and parse through them
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {

                        // A node without statusSeverity throws here, and the outer catch ends the
                        // loop for the remaining nodes. Severities other than Info, Error and Warn
                        // are skipped without appending anything.
                        string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            requestID = string.Empty;
                            try
                            { requestID = oNode.Attributes["requestID"].Value.ToString(); }
                            catch { } message = oNode.Attributes["statusMessage"].Value.ToString();
                            // The OK test is a substring check on statusMessage. Any other message
                            // is wrapped as a line break, "The Export Error is : ", another line
                            // break and a space, then the message itself.
                            if (!message.Contains("Status OK"))
                            {
                                message = "\nThe Export Error is : ";
                                message += "\n ";
                                message += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                // An OK status still reaches AppendLine below as an empty string,
                                // so sb gains a blank line.
                                message = string.Empty;
                            }
                            // sb belongs to the singleton and this method never clears it, so
                            // messages from successive calls accumulate there.
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine(message.ToString());
                        }
                    }

                }
            }
            catch { }
            // The response is returned whether or not logging and status parsing succeeded. It is
            // empty when ProcessRequestAndEndSession returned an empty string.
            return responseString;
        }
        /// <summary>
        /// Added for Timezone Conversions
        /// </summary>
        public static string ModifiedGetListFromQuickBook(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum)
        {
            // Builds and sends the same modified-time query as the seven-argument overload but
            // never adds an EntityFilter. The request therefore carries only the date filter, the
            // reference-number filter, IncludeLineItems and the item OwnerID. Session handling,
            // logging and status collection follow the same steps, and the raw response is
            // returned.
            XmlDocument requestXmlDoc = new XmlDocument();

            //Step 1: Add the prolog processing instructions
            //Add the xml declaration section
            XmlDeclaration xmldecl;
            xmldecl = requestXmlDoc.CreateXmlDeclaration("1.0", null, null);
            requestXmlDoc.AppendChild(xmldecl);

            //Add the qbxml processing instructions
            XmlProcessingInstruction qbDecl;
            qbDecl = requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\"");
            requestXmlDoc.AppendChild(qbDecl);

            //Step 2: Add the root element                 
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);

            //Step 3: Create QBXMLMsgsRq elment and add it into the root element
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            //Step 4: Create XXX Element and add it into QBXMLMsgsRq Element
            XmlElement Elem_XXX = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(Elem_XXX);
            // The fixed requestID 1 is not used when the response nodes are read.
            Elem_XXX.SetAttribute("requestID", "1");

            //Step 6: Add ModifiedDateRangeFilter to XXX Element
            XmlElement modifiedDateRangeFilterElem = requestXmlDoc.CreateElement("ModifiedDateRangeFilter");
            Elem_XXX.AppendChild(modifiedDateRangeFilterElem);

            //QB With TimeZone Conversions
            TimeZone CurTimeZone = TimeZone.CurrentTimeZone;
            // The offset for FromDate comes from the current machine zone at that instant. A range
            // crossing a daylight-saving change can yield a different offset for ToDate.
            TimeSpan FromCurTimeZone = CurTimeZone.GetUtcOffset(FromDate);
            string fromSpan = string.Empty;
            // Only negative spans carry a sign in TimeSpan.ToString, so this branch adds "+" for
            // zero and positive offsets. For example, 09:00:00 is trimmed to "09:00" and sent as
            // "+09:00".
            if (!(FromCurTimeZone.ToString()).Contains("-") && !(FromCurTimeZone.ToString()).Contains("+"))
            {
                fromSpan = "+" + FromCurTimeZone.ToString().Substring(0, FromCurTimeZone.ToString().Length - 3);
            }
            else if ((FromCurTimeZone.ToString()).Contains("-"))
            {
                fromSpan = FromCurTimeZone.ToString().Substring(0, FromCurTimeZone.ToString().Length - 3);
            }
            else if ((FromCurTimeZone.ToString()).Contains("+"))
            {
                fromSpan = "+" + FromCurTimeZone.ToString().Substring(0, FromCurTimeZone.ToString().Length - 3);
            }
            XmlElement fromModifiedDateElem = requestXmlDoc.CreateElement("FromModifiedDate");
            // The date is written in local time with the offset suffix and no UTC conversion.
            modifiedDateRangeFilterElem.AppendChild(fromModifiedDateElem).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + fromSpan.ToString();

            TimeSpan ToCurTimeZone = CurTimeZone.GetUtcOffset(ToDate);
            string toSpan = string.Empty;
            if (!(ToCurTimeZone.ToString()).Contains("-") && !(ToCurTimeZone.ToString()).Contains("+"))
            {
                toSpan = "+" + ToCurTimeZone.ToString().Substring(0, ToCurTimeZone.ToString().Length - 3); ;
            }
            else if ((ToCurTimeZone.ToString()).Contains("-"))
            {
                toSpan = ToCurTimeZone.ToString().Substring(0, ToCurTimeZone.ToString().Length - 3); ;
            }
            else if ((ToCurTimeZone.ToString()).Contains("+"))
            {
                toSpan = "+" + ToCurTimeZone.ToString().Substring(0, ToCurTimeZone.ToString().Length - 3); ;
            }

            XmlElement toModifiedDateElem = requestXmlDoc.CreateElement("ToModifiedDate");
            modifiedDateRangeFilterElem.AppendChild(toModifiedDateElem).InnerText = ToDate.ToString("yyyy-MM-ddTHH:mm:ss") + toSpan.ToString();

            //Step 7: Add RefNumberRangeFilter to XXX Element
            XmlElement refNumberRangeFilterElem = requestXmlDoc.CreateElement("RefNumberRangeFilter");
            Elem_XXX.AppendChild(refNumberRangeFilterElem);

            //Step 8: Add FromRefNumber
            XmlElement fromRefNumberElem = requestXmlDoc.CreateElement("FromRefNumber");
            // Empty reference-number arguments still produce the filter with empty child elements.
            refNumberRangeFilterElem.AppendChild(fromRefNumberElem).InnerText = FromRefNum;

            XmlElement toRefNumberElem = requestXmlDoc.CreateElement("ToRefNumber");
            refNumberRangeFilterElem.AppendChild(toRefNumberElem).InnerText = ToRefNum;

            // Every type except TimeTrackingQueryRq asks for line items.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItems = requestXmlDoc.CreateElement("IncludeLineItems");
                Elem_XXX.AppendChild(IncludeLineItems).InnerText = "1";
            }

            // Only these three exact item request names get an OwnerID of 0.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }

            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }

            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }

            string inputString = requestXmlDoc.OuterXml;

            //Step 11: execute the request and get response

            string ticket = string.Empty;
            string responseString = string.Empty;

            try
            {
                // Any failure ending the previous session is ignored so that the BeginSession
                // below still runs.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            // Exceptions from opening the session or processing the request are not caught and
            // pass straight to the caller.
            ticket = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            responseString = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, ticket, inputString);
            try
            {
                string logsPath = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                string strFilterDirectorySeparator = logsPath;
                // A LOGS value beginning with a separator is joined to the startup folder, and
                // "Program Files" is replaced by the public documents folder for this OS.
                if (strFilterDirectorySeparator.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logsPath = System.Windows.Forms.Application.StartupPath + logsPath;
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logsPath = logsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logsPath = logsPath.Replace("Program Files", @"Users\Public\Documents");
                        }

                    }
                    catch { }
                }
                // A missing folder is created after the same substitution, including any parent
                // folders.
                if (!Directory.Exists(logsPath))
                {
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logsPath = logsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logsPath = logsPath.Replace("Program Files", @"Users\Public\Documents");
                        }

                    }
                    catch { }
                    Directory.CreateDirectory(logsPath);
                }
                // The request and response files are overwritten on each call.
                requestXmlDoc.Save(logsPath + @"\ExportRequest.xml");
                if (responseString != string.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.LoadXml(responseString);
                    responseDoc.Save(logsPath + @"\ExportResponse.xml");
                }

                string message = string.Empty;
                string requestID = string.Empty;
                if (responseString != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(responseString);
                    //Get a list of all nodes and parse through them
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            requestID = string.Empty;
                            try
                            { requestID = oNode.Attributes["requestID"].Value.ToString(); }
                            catch { } message = oNode.Attributes["statusMessage"].Value.ToString();
                            // An OK message adds a blank line to sb, and any other message adds
                            // the "Export Error" text followed by the status message.
                            if (!message.Contains("Status OK"))
                            {
                                message = "\nThe Export Error is : ";
                                message += "\n ";
                                message += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                message = string.Empty;
                            }
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine(message.ToString());
                        }
                    }

                }
            }
            catch { }
            // The raw response is returned even when logging or parsing threw.
            return responseString;
        }

        /// <summary>
        /// Builds the same kind of query as the modified-time overloads, but filters on transaction
        /// date with a TxnDateRangeFilter and can add an EntityFilter by full name. Only the
        /// calendar date of each bound is sent, with no time and no UTC offset. The session,
        /// logging and status steps match the other methods, and the raw response string is
        /// returned.
        /// </summary>
        public static string GetListFromQuickBookTxnDate(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum, string entityFilter)
        {
            XmlDocument requestXmlDoc = new XmlDocument();

            //Step 1: Add the prolog processing instructions
            //Add the xml declaration section
            XmlDeclaration xmldecl;
            xmldecl = requestXmlDoc.CreateXmlDeclaration("1.0", null, null);
            requestXmlDoc.AppendChild(xmldecl);

            //Add the qbxml processing instructions
            XmlProcessingInstruction qbDecl;
            qbDecl = requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\"");
            requestXmlDoc.AppendChild(qbDecl);

            //Step 2: Add the root element                 
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);

            //Step 3: Create QBXMLMsgsRq elment and add it into the root element
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            //Step 4: Create XXX Element and add it into QBXMLMsgsRq Element
            XmlElement Elem_XXX = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(Elem_XXX);
            Elem_XXX.SetAttribute("requestID", "1");

            //Step 6: Add TxnDateRangeFilter to XXX Element
            XmlElement txnDateRangeFilterElem = requestXmlDoc.CreateElement("TxnDateRangeFilter");
            Elem_XXX.AppendChild(txnDateRangeFilterElem);

            XmlElement fromTxnDateElem = requestXmlDoc.CreateElement("FromTxnDate");
            // Formatting with "yyyy-MM-dd" drops the time of day and the time zone, so FromDate at
            // any hour sends the same date.
            txnDateRangeFilterElem.AppendChild(fromTxnDateElem).InnerText = FromDate.ToString("yyyy-MM-dd");

            XmlElement toTxnDateElem = requestXmlDoc.CreateElement("ToTxnDate");
            // ToDate is reduced to its date in the same way, so both bounds name whole calendar
            // days.
            txnDateRangeFilterElem.AppendChild(toTxnDateElem).InnerText = ToDate.ToString("yyyy-MM-dd");

            // Any value other than the exact string "All" is sent as the entity FullName. The
            // EntityFilter is placed after the transaction-date filter and before the
            // reference-number filter.
            if (entityFilter != "All")
            {
                XmlElement entityelement = requestXmlDoc.CreateElement("EntityFilter");
                Elem_XXX.AppendChild(entityelement);
                XmlElement entityname = requestXmlDoc.CreateElement("FullName");
                entityelement.AppendChild(entityname).InnerText = entityFilter;
            }
           

            //Step 7: Add RefNumberRangeFilter to XXX Element
            XmlElement refNumberRangeFilterElem = requestXmlDoc.CreateElement("RefNumberRangeFilter");
            // The reference-number filter is always present, even when both reference numbers are
            // empty.
            Elem_XXX.AppendChild(refNumberRangeFilterElem);

            //Step 8: Add FromRefNumber
            XmlElement fromRefNumberElem = requestXmlDoc.CreateElement("FromRefNumber");
            refNumberRangeFilterElem.AppendChild(fromRefNumberElem).InnerText = FromRefNum;

            XmlElement toRefNumberElem = requestXmlDoc.CreateElement("ToRefNumber");
            refNumberRangeFilterElem.AppendChild(toRefNumberElem).InnerText = ToRefNum;

            // Line items are requested for all types except TimeTrackingQueryRq.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItems = requestXmlDoc.CreateElement("IncludeLineItems");
                Elem_XXX.AppendChild(IncludeLineItems).InnerText = "1";
            }

            // OwnerID 0 is added for the three item query names only, and at most one of these
            // checks can match.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }

            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }

            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }
           
            // The serialized text sent below is the same document that is later saved as
            // ExportRequest.xml.
            string inputString = requestXmlDoc.OuterXml;

            //Step 11: execute the request and get response
            string ticket = string.Empty;
            string responseString = string.Empty;

            try
            {
                // Ending the earlier session is best effort, and any exception is dropped.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            // The new ticket is kept only locally and passed straight to
            // ProcessRequestAndEndSession, and failures here reach the caller.
            ticket = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            responseString = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, ticket, inputString);
            try
            {
                string logsPath = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                string strFilterDirectorySeparator = logsPath;
                // A relative LOGS value is resolved against the startup folder and moved out of
                // "Program Files". A missing LOGS setting throws, and that exception ends the
                // whole logging block.
                if (strFilterDirectorySeparator.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logsPath = System.Windows.Forms.Application.StartupPath + logsPath;
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logsPath = logsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logsPath = logsPath.Replace("Program Files", @"Users\Public\Documents");
                        }

                    }
                    catch { }
                }
                // When the folder does not exist, the path first has "Program Files" replaced and
                // is then created.
                if (!Directory.Exists(logsPath))
                {
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logsPath = logsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logsPath = logsPath.Replace("Program Files", @"Users\Public\Documents");
                        }

                    }
                    catch { }
                    Directory.CreateDirectory(logsPath);
                }
                // These fixed file names are shared with the other overloads, so each call
                // overwrites what the previous one wrote.
                requestXmlDoc.Save(logsPath + @"\ExportRequest.xml");
                if (responseString != string.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.LoadXml(responseString);
                    responseDoc.Save(logsPath + @"\ExportResponse.xml");
                }

                string message = string.Empty;
                string requestID = string.Empty;
                if (responseString != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(responseString);
                    //Get a list of all nodes and parse through them
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            requestID = string.Empty;
                            try
                            { requestID = oNode.Attributes["requestID"].Value.ToString(); }
                            catch { } message = oNode.Attributes["statusMessage"].Value.ToString();
                            // Messages containing "Status OK" add a blank line to sb, and any
                            // other message adds the error header and the status message.
                            if (!message.Contains("Status OK"))
                            {
                                message = "\nThe Export Error is : ";
                                message += "\n ";
                                message += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                message = string.Empty;
                            }
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine(message.ToString());
                        }
                    }

                }
            }
            catch { }
            // The response is returned unchanged, or as an empty string if the processor returned
            // nothing.
            return responseString;
        }

        /// <summary>
        /// Sends a transaction-date and reference-number query with no EntityFilter. Apart from
        /// that, the request layout, session handling, log files and status collection are the same
        /// as in the seven-argument overload, and the raw response text is returned.
        /// </summary>
        public static string GetListFromQuickBookTxnDate(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefNum, string ToRefNum)
        {
            XmlDocument requestXmlDoc = new XmlDocument();

            //Step 1: Add the prolog processing instructions
            //Add the xml declaration section
            XmlDeclaration xmldecl;
            xmldecl = requestXmlDoc.CreateXmlDeclaration("1.0", null, null);
            requestXmlDoc.AppendChild(xmldecl);

            //Add the qbxml processing instructions
            XmlProcessingInstruction qbDecl;
            qbDecl = requestXmlDoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\"");
            requestXmlDoc.AppendChild(qbDecl);

            //Step 2: Add the root element                 
            XmlElement qbXML = requestXmlDoc.CreateElement("QBXML");
            requestXmlDoc.AppendChild(qbXML);

            //Step 3: Create QBXMLMsgsRq elment and add it into the root element
            XmlElement qbXMLMsgsRq = requestXmlDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");

            //Step 4: Create XXX Element and add it into QBXMLMsgsRq Element
            XmlElement Elem_XXX = requestXmlDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(Elem_XXX);
            Elem_XXX.SetAttribute("requestID", "1");

            //Step 6: Add TxnDateRangeFilter to XXX Element
            XmlElement txnDateRangeFilterElem = requestXmlDoc.CreateElement("TxnDateRangeFilter");
            Elem_XXX.AppendChild(txnDateRangeFilterElem);

            XmlElement fromTxnDateElem = requestXmlDoc.CreateElement("FromTxnDate");
            // Only the date part of FromDate is sent; the time and zone are dropped.
            txnDateRangeFilterElem.AppendChild(fromTxnDateElem).InnerText = FromDate.ToString("yyyy-MM-dd");

            XmlElement toTxnDateElem = requestXmlDoc.CreateElement("ToTxnDate");
            // ToDate is also cut to its date, so the range is whole days from one date through the
            // other.
            txnDateRangeFilterElem.AppendChild(toTxnDateElem).InnerText = ToDate.ToString("yyyy-MM-dd");

            //Step 7: Add RefNumberRangeFilter to XXX Element
            XmlElement refNumberRangeFilterElem = requestXmlDoc.CreateElement("RefNumberRangeFilter");
            Elem_XXX.AppendChild(refNumberRangeFilterElem);

            //Step 8: Add FromRefNumber
            XmlElement fromRefNumberElem = requestXmlDoc.CreateElement("FromRefNumber");
            // Empty reference numbers still produce empty FromRefNumber and ToRefNumber elements.
            refNumberRangeFilterElem.AppendChild(fromRefNumberElem).InnerText = FromRefNum;

            XmlElement toRefNumberElem = requestXmlDoc.CreateElement("ToRefNumber");
            refNumberRangeFilterElem.AppendChild(toRefNumberElem).InnerText = ToRefNum;

            // Every type except an exact TimeTrackingQueryRq requests line items.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement IncludeLineItems = requestXmlDoc.CreateElement("IncludeLineItems");
                Elem_XXX.AppendChild(IncludeLineItems).InnerText = "1";
            }

            // The three item query types each receive OwnerID 0 after IncludeLineItems.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }

            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }

            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = requestXmlDoc.CreateElement("OwnerID");
                Elem_XXX.AppendChild(OwnerID).InnerText = "0";
            }

            string inputString = requestXmlDoc.OuterXml;
            //Step 11: execute the request and get response
            string ticket = string.Empty;
            string responseString = string.Empty;

            try
            {
                // The stored ticket is ended first, and any exception from that is ignored.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            // Opening the file and processing the request are not guarded, so their exceptions
            // propagate and no log files are written.
            ticket = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            responseString = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, ticket, inputString);
            try
            {
                string logsPath = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                string strFilterDirectorySeparator = logsPath;
                // A leading separator makes LOGS relative to the startup folder, and "Program
                // Files" is then swapped for the public documents folder matching OSName.
                if (strFilterDirectorySeparator.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    logsPath = System.Windows.Forms.Application.StartupPath + logsPath;
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logsPath = logsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logsPath = logsPath.Replace("Program Files", @"Users\Public\Documents");
                        }

                    }
                    catch { }
                }
                // A folder that does not exist is created after the same substitution.
                if (!Directory.Exists(logsPath))
                {
                    try
                    {
                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            logsPath = logsPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            logsPath = logsPath.Replace("Program Files", @"Users\Public\Documents");
                        }

                    }
                    catch { }
                    Directory.CreateDirectory(logsPath);
                }
                // The request is logged, and the response is logged only when it is non-empty;
                // both files are overwritten each time.
                requestXmlDoc.Save(logsPath + @"\ExportRequest.xml");
                if (responseString != string.Empty)
                {
                    XmlDocument responseDoc = new XmlDocument();
                    responseDoc.LoadXml(responseString);
                    responseDoc.Save(logsPath + @"\ExportResponse.xml");
                }

                string message = string.Empty;
                string requestID = string.Empty;
                if (responseString != string.Empty)
                {
                    XmlDocument outputXMLDoc = new XmlDocument();
                    outputXMLDoc.LoadXml(responseString);
                    //Get a list of all nodes and parse through them
                    foreach (XmlNode oNode in outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {

                        string statusSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            requestID = string.Empty;
                            try { requestID = oNode.Attributes["requestID"].Value.ToString(); }
                            catch { } message = oNode.Attributes["statusMessage"].Value.ToString();
                            // A non-OK status message is wrapped with the "Export Error" header,
                            // while an OK message becomes an empty line in sb.
                            if (!message.Contains("Status OK"))
                            {
                                message = "\nThe Export Error is : ";
                                message += "\n ";
                                message += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                message = string.Empty;
                            }
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine(message.ToString());
                        }
                    }

                }
            }
            catch { }
            // The response is returned whether or not the logging and parsing block completed.
            return responseString;
        }

        #endregion
    }
}

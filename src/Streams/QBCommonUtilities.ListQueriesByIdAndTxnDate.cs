/*
 * Builds qbXML query requests, sends each one through the request processor held by the
 * CommonUtilities singleton in a new session on the named company file, and returns the raw
 * response text. Every method builds the same envelope: an XML declaration, a qbxml version
 * instruction, QBXML, QBXMLMsgsRq set to stopOnError, and one query element with requestID 1. The
 * methods differ only in the filter children they add, either a list of ListID or TxnID values, or
 * a transaction date range with an optional entity name, IncludeLineItems and OwnerID. Before
 * sending, each method ends the singleton's stored ticket and opens its own session. Afterwards it
 * saves the request and response to fixed file names in the LOGS folder and appends the status
 * text of the matching response nodes to the shared sb builder, swallowing any failure in that
 * phase.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Streams
{
    public partial class QBCommonUtilities
    {
        /// <summary>
        /// Fetches records by identifier. Report query types get no filter children, the nine list
        /// types tested below get one ListID per entry, and every other type gets one TxnID per
        /// entry, in list order. An empty list yields a query element with only its requestID. For
        /// non-report types, a null list throws a NullReferenceException from Count before any
        /// session call. The response comes back as received, even when it reports an error, so
        /// callers must check its status themselves.
        /// </summary>
        public static string GetListByTxnIDAndListIDFromQuickBook(string TransTypeReq, string QBFileName, List<string> ListAndTxnId)
        {
            // The processor comes from the singleton and is shared with the other methods. This
            // method opens and hands on sessions but never creates or releases the processor
            // itself.
            Interop.QBXMLRP2.IRequestProcessor4 myRequestProcessor = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor;
            XmlDocument inputXMLDoc = new XmlDocument();
            // The declaration and the qbxml instruction are appended before the QBXML root so they
            // serialize ahead of it in OuterXml.
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            // The version attribute is copied from SuportedVersion on the singleton, so every
            // request uses whatever version that property holds at call time.
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // onError is set on the message set rather than on the query element. This envelope
            // never holds more than one message.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // The element name is TransTypeReq verbatim, so it must be a valid XML name. An empty
            // or space-containing value makes CreateElement throw before any session work starts.
            XmlElement ele = inputXMLDoc.CreateElement(TransTypeReq);
             string statusSeverity = string.Empty;
                string myResponse = string.Empty;
            qbXMLMsgsRq.AppendChild(ele);

            // requestID is always "1" here. The status pass later tries to read the same attribute
            // back from each response node.
            ele.SetAttribute("requestID", "1");

            // Both report query types leave the element without children, so ListAndTxnId is
            // ignored for them.
            if (TransTypeReq == "GeneralDetailReportQueryRq")
            {

            }

            else if (TransTypeReq == "GeneralSummaryReportQueryRq")
            {

            }

            else
            {
                // Matching is exact and case-sensitive, and any type not named here falls through
                // to the TxnID branch. Example: "CustomerQueryRq" with two ids gives two ListID
                // children, while any unlisted type with the same two ids gives two TxnID
                // children.
                if (TransTypeReq == "CustomerQueryRq" || TransTypeReq == "EmployeeQueryRq" || TransTypeReq == "VendorQueryRq"
                    || TransTypeReq == "ItemQueryRq" || TransTypeReq == "OtherNameQueryRq" || TransTypeReq == "ItemInventoryQueryRq"
                    || TransTypeReq == "PriceLevelQueryRq" || TransTypeReq == "ItemNonInventoryQueryRq" || TransTypeReq == "ItemServiceQueryRq")
                {


                    if (ListAndTxnId.Count > 0)
                    {
                        // No deduplication happens: a repeated id becomes a second ListID element
                        // at its own position in the list.
                        foreach (string ListId in ListAndTxnId)
                        {
                            XmlElement txnid = inputXMLDoc.CreateElement("ListID");
                            txnid.InnerText = ListId;

                            ele.AppendChild(txnid);
                        }
                    }

                }
                else
                {
                    if (ListAndTxnId.Count > 0)
                    {
                        // Same rule for transaction types: one TxnID element per entry, in list
                        // order, duplicates included.
                        foreach (string txn in ListAndTxnId)
                        {
                            XmlElement txnid = inputXMLDoc.CreateElement("TxnID");
                            txnid.InnerText = txn;
                            ele.AppendChild(txnid);
                        }
                    }


                }
            }


            // The request is serialized here. The XmlDocument itself stays alive so it can be
            // saved to ExportRequest.xml after the response arrives.
            string inputxml = inputXMLDoc.OuterXml;


            // The ticket stored on the singleton is ended first, and any exception from that call
            // is discarded so a stale or absent ticket cannot block the query. The singleton's
            // QBSessionTicket is not replaced by the new ticket afterwards.
            try
            {
                myRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            // BeginSession sits outside every try block, so a failure to open QBFileName
            // propagates to the caller and neither log file is written.
            string ticket1 = myRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            // The new ticket and the serialized request go to ProcessRequestAndEndSession.
            // Whatever string it returns, empty included, becomes this method's return value.
            myResponse = ProcessRequestAndEndSession(myRequestProcessor, ticket1, inputxml);


                // Everything in this block is diagnostic. A missing LOGS setting, an unwritable
                // folder, malformed response XML or a missing attribute is swallowed by the final
                // catch, and the response already obtained is still returned.
                try
                {

                    // AppSettings.Get returns null when LOGS is absent. StartsWith then throws,
                    // which skips both files and the status messages.
                    string LoggingFolder = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                    // Only a value that starts with the directory separator counts as relative to
                    // the startup folder. Example: "\Logs" under a startup path inside Program
                    // Files becomes that path plus "\Logs", and the Program Files segment is then
                    // swapped for a public documents folder.
                    if (LoggingFolder.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        LoggingFolder = System.Windows.Forms.Application.StartupPath + LoggingFolder;
                        try
                        {
                            // An OSName containing "XP" picks the Documents and Settings layout,
                            // and any other value picks Users\Public\Documents. A null OSName
                            // throws inside this inner try and leaves the path unsubstituted.
                            if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch
                        {
                        }

                    }
                    // When the folder is missing, the substitution runs again. This matters for
                    // absolute LOGS values that skipped the first block; on a path already
                    // substituted, Replace finds no "Program Files" and changes nothing.
                    if (System.IO.Directory.Exists(LoggingFolder) == false)
                    {
                        try
                        {
                            if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch
                        {
                        }

                        // CreateDirectory builds any missing parent folders too. If it fails, the
                        // outer catch skips all remaining logging and status work.
                        System.IO.Directory.CreateDirectory(LoggingFolder);
                    }


                    // The file names are fixed, so every call of any of these methods overwrites
                    // the previous request and response files.
                    inputXMLDoc.Save(LoggingFolder + "\\ExportRequest.xml");
                    if (myResponse != string.Empty)
                    {

                        // The response is parsed and saved again rather than written as text. A
                        // response that is not well-formed XML throws here, so the status pass
                        // below never runs.
                        XmlDocument ResponseoutputXMLDoc = new XmlDocument();
                        ResponseoutputXMLDoc.LoadXml(myResponse);
                        ResponseoutputXMLDoc.Save(LoggingFolder + "\\ExportResponse.xml");

                    }


                    string statusMessage = string.Empty;
                    string statuscode = string.Empty;
                    if (myResponse != string.Empty)
                    {

                        XmlDocument outputXMLDoc = new XmlDocument();

                        outputXMLDoc.LoadXml(myResponse);
                        // The response element name is the request name with "Rq" replaced by
                        // "Rs". Example: "VendorQueryRq" selects
                        // "/QBXML/QBXMLMsgsRs/VendorQueryRs". Replace changes every "Rq"
                        // occurrence in the name, not just the suffix.
                        XmlNodeList QBXMLMsgsRsNodeList = outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs"));
                        foreach (XmlNode rsNode in QBXMLMsgsRsNodeList)
                        {


                            // If statusSeverity is missing, the indexer returns null and .Value
                            // throws. The outer catch then ends the loop, and later nodes get no
                            // lines.
                            statusSeverity = rsNode.Attributes["statusSeverity"].Value.ToString();

                            // Only these three exact severities produce a line in sb. Any other
                            // value is passed over silently.
                            if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                            {
                                statuscode = string.Empty;

                                // A missing requestID attribute is tolerated here: its exception
                                // is swallowed and statuscode stays empty.
                                try
                                {
                                    statuscode = rsNode.Attributes["requestID"].Value.ToString();
                                }
                                catch { }
                                // Unlike requestID, statusMessage is read without a guard, so a
                                // node lacking it aborts the status pass through the outer catch.
                                statusMessage = rsNode.Attributes["statusMessage"].Value.ToString();

                                // A message containing "Status OK" becomes an empty string, so
                                // AppendLine still adds a blank line. Any other message gets a
                                // header. Example: message "M" becomes a newline, "The Export
                                // Error is : ", a newline, a space and "M".
                                if (!statusMessage.Contains("Status OK"))
                                {
                                    statusMessage = "\nThe Export Error is : ";
                                    statusMessage += "\n ";
                                    statusMessage += rsNode.Attributes["statusMessage"].Value.ToString();
                                }
                                else
                                {
                                    statusMessage = string.Empty;
                                }
                                // sb belongs to the singleton and is not cleared here, so lines
                                // from successive calls, and from all of these methods, accumulate
                                // in it.
                                BriveVel.CommonUtilities.GetInstance().sb.AppendLine(statusMessage.ToString());
                            }

                        }
                    }
                }
                catch { }

            // The response is returned whether or not logging succeeded and whatever status it
            // reports. An empty string means the processing call returned nothing.
            return myResponse;
        }

     
        
        /// <summary>
        /// Sends a query limited to a transaction date range, optionally narrowed to one entity by
        /// full name, and returns the raw response. An entityFilter of exactly "All" means no
        /// entity filter. TimeTrackingQueryRq uses TimeTrackingEntityFilter instead of EntityFilter
        /// and omits IncludeLineItems. Session handling, file logging and status collection follow
        /// GetListByTxnIDAndListIDFromQuickBook step for step.
        /// </summary>
        public static string GetListFromQuickBook(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {

           // Same shared processor as the other methods; only a session is opened on it here.
           Interop.QBXMLRP2.IRequestProcessor4 myRequestProcessor = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor;
            XmlDocument inputXMLDoc = new XmlDocument();
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", null, null));
           // The envelope matches the one built by the identifier-based method, including the
           // version taken from SuportedVersion.
           inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // TransTypeReq becomes the element name as given, so it must be a valid XML name or
            // CreateElement throws.
            XmlElement ele = inputXMLDoc.CreateElement(TransTypeReq);
             string statusSeverity = string.Empty;
            qbXMLMsgsRq.AppendChild(ele);

            ele.SetAttribute("requestID", "1");
            // The date range filter is the first child. The later children are appended in code
            // order, which is the order they appear in the serialized request, so moving these
            // blocks reorders the XML.
            XmlElement TxnDateRangeFilter = inputXMLDoc.CreateElement("TxnDateRangeFilter");
            ele.AppendChild(TxnDateRangeFilter);

            XmlElement FromTxnDate = inputXMLDoc.CreateElement("FromTxnDate");
            // The "yyyy-MM-dd" format keeps only the calendar date: any time of day in FromDate or
            // ToDate is dropped. The two dates are not compared, so a From later than To is sent
            // unchanged.
            FromTxnDate.InnerText = FromDate.ToString("yyyy-MM-dd");
            TxnDateRangeFilter.AppendChild(FromTxnDate);

            XmlElement ToTxnDate = inputXMLDoc.CreateElement("ToTxnDate");
            // ToDate is formatted the same way, so both bounds carry only year, month and day.
            ToTxnDate.InnerText = ToDate.ToString("yyyy-MM-dd");
            TxnDateRangeFilter.AppendChild(ToTxnDate);


            // The comparison is exact and case-sensitive: "all" or "ALL" would be sent as a
            // FullName value. A null entityFilter also passes this test.
            if (entityFilter != "All")
            {
                // Every type except TimeTrackingQueryRq wraps the name in EntityFilter/FullName.
                // The text goes in verbatim, and XmlElement escapes any markup characters on
                // output.
                if (TransTypeReq != "TimeTrackingQueryRq")
                {
                    XmlElement Entity = inputXMLDoc.CreateElement("EntityFilter");
                    ele.AppendChild(Entity);

                    XmlElement EntityFullName = inputXMLDoc.CreateElement("FullName");
                    Entity.AppendChild(EntityFullName);
                    EntityFullName.InnerText = entityFilter;
                }
                else
                {
                    // Time tracking queries need the differently named TimeTrackingEntityFilter,
                    // still holding a single FullName child.
                    XmlElement TimeTrackingEntity = inputXMLDoc.CreateElement("TimeTrackingEntityFilter");
                    ele.AppendChild(TimeTrackingEntity);

                    XmlElement TimeTrackingEntityFullName = inputXMLDoc.CreateElement("FullName");
                    TimeTrackingEntity.AppendChild(TimeTrackingEntityFullName);
                    TimeTrackingEntityFullName.InnerText = entityFilter;
                }



            }


            // IncludeLineItems "1" is added for every type except TimeTrackingQueryRq, including
            // the item types that get OwnerID below.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement includeLineItems = inputXMLDoc.CreateElement("IncludeLineItems");
                ele.AppendChild(includeLineItems);
                includeLineItems.InnerText = "1";
            }


            // The three OwnerID checks are independent. Since TransTypeReq can equal only one
            // string, at most one OwnerID "0" is added, after IncludeLineItems.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }

            // Same OwnerID "0" rule for ItemNonInventoryQueryRq.
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }

            // Same OwnerID "0" rule for ItemServiceQueryRq. Any other type gets no OwnerID.
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }





            // The request is serialized after every filter child is in place. Later changes to
            // inputXMLDoc would reach the saved log file but not the sent request.
            string inputxml = inputXMLDoc.OuterXml;
            string responseStr = string.Empty;
            
            string ticket1 = string.Empty;
            // As before, ending the stored ticket may fail, and that failure is ignored.
            try
            {
                myRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            // Opening the file is not guarded, so failures here reach the caller directly.
            ticket1 = myRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);

            // The response comes from ProcessRequestAndEndSession with this method's own ticket.
            responseStr = ProcessRequestAndEndSession(myRequestProcessor, ticket1, inputxml);


                // This diagnostic block repeats the identifier-based method: every exception
                // inside it is discarded and responseStr is still returned.
                try
                {

                    // A missing LOGS value makes the next line throw and silently skips all
                    // logging.
                    string LoggingFolder = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                    // Relative values must start with the directory separator to be joined to the
                    // startup path.
                    if (LoggingFolder.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        LoggingFolder = System.Windows.Forms.Application.StartupPath + LoggingFolder;
                        try
                        {
                            // The same XP test picks which public documents folder replaces
                            // "Program Files".
                            if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch
                        {
                        }

                    }
                    // Runs the substitution a second time when the folder is missing, then creates
                    // the folder.
                    if (System.IO.Directory.Exists(LoggingFolder) == false)
                    {
                        try
                        {
                            if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch
                        {
                        }

                        System.IO.Directory.CreateDirectory(LoggingFolder);
                    }


                    // Overwrites the ExportRequest.xml written by any earlier call of these
                    // methods.
                    inputXMLDoc.Save(LoggingFolder + "\\ExportRequest.xml");
                    if (responseStr != string.Empty)
                    {
                        // Reparsing means malformed response text throws here and skips the status
                        // pass.
                        XmlDocument ResponseoutputXMLDoc = new XmlDocument();
                        ResponseoutputXMLDoc.LoadXml(responseStr);
                        ResponseoutputXMLDoc.Save(LoggingFolder + "\\ExportResponse.xml");
                    }


                    string statusMessage = string.Empty;
                    string statuscode = string.Empty;
                    if (responseStr != string.Empty)
                    {

                        XmlDocument outputXMLDoc = new XmlDocument();

                        outputXMLDoc.LoadXml(responseStr);
                        // The element name is derived by replacing "Rq" with "Rs". Example:
                        // "TimeTrackingQueryRq" selects TimeTrackingQueryRs nodes.
                        XmlNodeList QBXMLMsgsRsNodeList = outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs"));
                        foreach (XmlNode rsNode in QBXMLMsgsRsNodeList)
                        {


                            // The method-level statusSeverity is overwritten for each node. It is
                            // not read after the loop.
                            statusSeverity = rsNode.Attributes["statusSeverity"].Value.ToString();

                            // Severities other than Info, Error and Warn add nothing to sb.
                            if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                            {
                                statuscode = string.Empty;

                                // A missing requestID is tolerated, and statuscode stays empty.
                                try
                                {
                                    statuscode = rsNode.Attributes["requestID"].Value.ToString();
                                }
                                catch { }
                                statusMessage = rsNode.Attributes["statusMessage"].Value.ToString();

                                // "Status OK" anywhere in the message yields a blank line. Other
                                // text gets the export error header.
                                if (!statusMessage.Contains("Status OK"))
                                {
                                    statusMessage = "\nThe Export Error is : ";
                                    statusMessage += "\n ";
                                    statusMessage += rsNode.Attributes["statusMessage"].Value.ToString();
                                }
                                else
                                {
                                    statusMessage = string.Empty;
                                }
                                // Lines go to the singleton's builder, where they pile up across
                                // calls.
                                BriveVel.CommonUtilities.GetInstance().sb.AppendLine(statusMessage.ToString());
                            }

                        }
                    }
                }
                catch { }

            // The response is returned even when its status reports an error or logging failed.
            return responseStr;
        }

        /// <summary>
        /// Sends a date-ranged query with no entity filter and returns the raw response. Apart from
        /// the missing entity branch it builds the same children as the five-argument overload: the
        /// date range, IncludeLineItems except for time tracking, and OwnerID for the three item
        /// types. Sessions, logging and status collection are unchanged.
        /// </summary>
        public static string GetListFromQuickBook(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate)
        {

            Interop.QBXMLRP2.IRequestProcessor4 myRequestProcessor = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor;
            XmlDocument inputXMLDoc = new XmlDocument();
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // The element name is TransTypeReq unchanged, so invalid XML names throw before any
            // session is touched.
            XmlElement ele = inputXMLDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(ele);

            ele.SetAttribute("requestID", "1");
            // With no entity filter, the date range is followed directly by IncludeLineItems and
            // then any OwnerID.
            XmlElement TxnDateRangeFilter = inputXMLDoc.CreateElement("TxnDateRangeFilter");
            ele.AppendChild(TxnDateRangeFilter);

            XmlElement FromTxnDate = inputXMLDoc.CreateElement("FromTxnDate");
            // Only the date part of FromDate survives the format, and the same holds for ToDate.
            FromTxnDate.InnerText = FromDate.ToString("yyyy-MM-dd");
            TxnDateRangeFilter.AppendChild(FromTxnDate);

            XmlElement ToTxnDate = inputXMLDoc.CreateElement("ToTxnDate");
            ToTxnDate.InnerText = ToDate.ToString("yyyy-MM-dd");
            TxnDateRangeFilter.AppendChild(ToTxnDate);



            // TimeTrackingQueryRq is the only type that leaves out IncludeLineItems here.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement includeLineItems = inputXMLDoc.CreateElement("IncludeLineItems");
                ele.AppendChild(includeLineItems);
                includeLineItems.InnerText = "1";
            }



            // Each of the three item types gets one OwnerID "0". Other types get none.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }

            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }

            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }





            // The request is captured as text before any session call.
            string inputxml = inputXMLDoc.OuterXml;
            string myResponse = string.Empty;
            
            string ticket1 = string.Empty;
            // The stored ticket is ended with its failure swallowed, and the new ticket is not
            // stored back on the singleton.
            try
            {
                myRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }

            // An exception from BeginSession propagates, because it is outside the try blocks.
            ticket1 = myRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            
            // The return value of ProcessRequestAndEndSession is what this method finally returns.
            myResponse = ProcessRequestAndEndSession(myRequestProcessor, ticket1, inputxml);


                // All logging and status work below swallows its own exceptions.
                try
                {

                    // A null LOGS setting aborts the block at StartsWith without writing files.
                    string LoggingFolder = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                    // A leading separator marks the setting as relative to the startup folder,
                    // which then gets the Program Files substitution.
                    if (LoggingFolder.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        LoggingFolder = System.Windows.Forms.Application.StartupPath + LoggingFolder;
                        try
                        {
                            if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch
                        {
                        }

                    }
                    // A missing folder triggers the substitution again, which is harmless on an
                    // already substituted path, and then CreateDirectory.
                    if (System.IO.Directory.Exists(LoggingFolder) == false)
                    {
                        try
                        {
                            if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch
                        {
                        }

                        System.IO.Directory.CreateDirectory(LoggingFolder);
                    }


                    // ExportRequest.xml is overwritten on every call.
                    inputXMLDoc.Save(LoggingFolder + "\\ExportRequest.xml");
                    if (myResponse != string.Empty)
                    {

                        XmlDocument ResponseoutputXMLDoc = new XmlDocument();
                        // The response must be well-formed XML, or this throws and the status pass
                        // is skipped.
                        ResponseoutputXMLDoc.LoadXml(myResponse);
                        ResponseoutputXMLDoc.Save(LoggingFolder + "\\ExportResponse.xml");

                    }


                    string statusMessage = string.Empty;
                    string statuscode = string.Empty;
                    if (myResponse != string.Empty)
                    {

                        XmlDocument outputXMLDoc = new XmlDocument();

                        outputXMLDoc.LoadXml(myResponse);
                        // Response nodes are found by turning the "Rq" in the request name into
                        // "Rs".
                        XmlNodeList QBXMLMsgsRsNodeList = outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs"));
                        foreach (XmlNode rsNode in QBXMLMsgsRsNodeList)
                        {


                            // This statusSeverity is local to the loop body. A node without the
                            // attribute throws and ends the loop.
                            string statusSeverity = rsNode.Attributes["statusSeverity"].Value.ToString();

                            // Only Info, Error and Warn nodes append a line.
                            if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                            {
                                statuscode = string.Empty;

                                try
                                {
                                    statuscode = rsNode.Attributes["requestID"].Value.ToString();
                                }
                                catch { }
                                statusMessage = rsNode.Attributes["statusMessage"].Value.ToString();

                                // An OK message becomes empty, and anything else gets the export
                                // error header.
                                if (!statusMessage.Contains("Status OK"))
                                {
                                    statusMessage = "\nThe Export Error is : ";
                                    statusMessage += "\n ";
                                    statusMessage += rsNode.Attributes["statusMessage"].Value.ToString();
                                }
                                else
                                {
                                    statusMessage = string.Empty;
                                }
                                // The shared builder is not cleared between calls.
                                BriveVel.CommonUtilities.GetInstance().sb.AppendLine(statusMessage.ToString());
                            }

                        }
                    }
                }
                catch { }

            // The raw response is returned regardless of its status or any logging failure.
            return myResponse;
        }

        /// <summary>
        /// Sends a date-ranged query with an optional entity name and returns the raw response.
        /// Unlike the five-argument GetListFromQuickBook, it always uses EntityFilter, even for
        /// TimeTrackingQueryRq; time tracking queries still skip IncludeLineItems. Everything else
        /// matches that overload.
        /// </summary>
        public static string GetListFromQuickBookTxnDate(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate, string entityFilter)
        {

             Interop.QBXMLRP2.IRequestProcessor4 myRequestProcessor = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor;
            XmlDocument inputXMLDoc = new XmlDocument();
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement ele = inputXMLDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(ele);

            // requestID is again fixed at "1".
            ele.SetAttribute("requestID", "1");
            XmlElement TxnDateRangeFilter = inputXMLDoc.CreateElement("TxnDateRangeFilter");
            ele.AppendChild(TxnDateRangeFilter);

            XmlElement FromTxnDate = inputXMLDoc.CreateElement("FromTxnDate");
            // Only the date part of each bound is sent, and the bounds are not checked against
            // each other.
            FromTxnDate.InnerText = FromDate.ToString("yyyy-MM-dd");
            TxnDateRangeFilter.AppendChild(FromTxnDate);

            XmlElement ToTxnDate = inputXMLDoc.CreateElement("ToTxnDate");
            ToTxnDate.InnerText = ToDate.ToString("yyyy-MM-dd");
            TxnDateRangeFilter.AppendChild(ToTxnDate);


            // Any value other than exactly "All", null included, adds EntityFilter/FullName
            // whatever the query type.
            if (entityFilter != "All")
            {
                XmlElement Entity = inputXMLDoc.CreateElement("EntityFilter");
                ele.AppendChild(Entity);

                XmlElement EntityFullName = inputXMLDoc.CreateElement("FullName");
                Entity.AppendChild(EntityFullName);
                EntityFullName.InnerText = entityFilter;
            }


            // Time tracking queries are still the one type without IncludeLineItems.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement includeLineItems = inputXMLDoc.CreateElement("IncludeLineItems");
                ele.AppendChild(includeLineItems);
                includeLineItems.InnerText = "1";
            }


            // OwnerID "0" goes only to the three item query types, appended last.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }

            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }

            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }





            // The request text is fixed here, after all filter children are added.
            string inputxml = inputXMLDoc.OuterXml;
            string myResponse = string.Empty;
            
            string ticket1 = string.Empty;
            // A failure to end the singleton's stored ticket is ignored.
            try
            {
                myRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }

            // Opening the company file can throw straight to the caller.
            ticket1 = myRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            // The response comes from the request processed on this call's own ticket.
            myResponse = ProcessRequestAndEndSession(myRequestProcessor, ticket1, inputxml);


                // Any exception from here on is swallowed, and myResponse is still returned.
                try
                {

                    // A missing LOGS setting throws at StartsWith and skips all logging and status
                    // work.
                    string LoggingFolder = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                    if (LoggingFolder.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        LoggingFolder = System.Windows.Forms.Application.StartupPath + LoggingFolder;
                        try
                        {
                            if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch
                        {
                        }

                    }
                    // The folder is created, after a second substitution pass, only when it does
                    // not exist yet.
                    if (System.IO.Directory.Exists(LoggingFolder) == false)
                    {
                        try
                        {
                            if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch
                        {
                        }

                        System.IO.Directory.CreateDirectory(LoggingFolder);
                    }


                    // The fixed file name means only the latest request is kept on disk.
                    inputXMLDoc.Save(LoggingFolder + "\\ExportRequest.xml");
                    if (myResponse != string.Empty)
                    {

                        XmlDocument ResponseoutputXMLDoc = new XmlDocument();
                        ResponseoutputXMLDoc.LoadXml(myResponse);
                        ResponseoutputXMLDoc.Save(LoggingFolder + "\\ExportResponse.xml");

                    }


                    string statusMessage = string.Empty;
                    string statuscode = string.Empty;
                    if (myResponse != string.Empty)
                    {

                        XmlDocument outputXMLDoc = new XmlDocument();

                        // Parsing the response a second time here lets it be searched by path.
                        outputXMLDoc.LoadXml(myResponse);
                        // The XPath is built by replacing "Rq" with "Rs" in the request name.
                        XmlNodeList QBXMLMsgsRsNodeList = outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs"));
                        foreach (XmlNode rsNode in QBXMLMsgsRsNodeList)
                        {


                            // A missing statusSeverity attribute throws, and the outer catch ends
                            // status collection.
                            string statusSeverity = rsNode.Attributes["statusSeverity"].Value.ToString();

                            if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                            {
                                statuscode = string.Empty;

                                try
                                {
                                    statuscode = rsNode.Attributes["requestID"].Value.ToString();
                                }
                                catch { }
                                statusMessage = rsNode.Attributes["statusMessage"].Value.ToString();

                                // "Status OK" gives an empty line. Any other message is reported
                                // under the export error header.
                                if (!statusMessage.Contains("Status OK"))
                                {
                                    statusMessage = "\nThe Export Error is : ";
                                    statusMessage += "\n ";
                                    statusMessage += rsNode.Attributes["statusMessage"].Value.ToString();
                                }
                                else
                                {
                                    statusMessage = string.Empty;
                                }
                                // Appended to the singleton's builder, which keeps lines across
                                // calls.
                                BriveVel.CommonUtilities.GetInstance().sb.AppendLine(statusMessage.ToString());
                            }

                        }
                    }
                }
                catch { }

            // Returned unchanged whether the query succeeded or not.
            return myResponse;
        }

        /// <summary>
        /// Builds exactly the same request as the four-argument GetListFromQuickBook, so identical
        /// arguments produce identical XML, sessions, log files and sb lines. The request holds the
        /// date range, IncludeLineItems except for time tracking, and OwnerID "0" for the three
        /// item types.
        /// </summary>
        public static string GetListFromQuickBookTxnDate(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            Interop.QBXMLRP2.IRequestProcessor4 myRequestProcessor = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor;
            XmlDocument inputXMLDoc = new XmlDocument();
            inputXMLDoc.AppendChild(inputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            inputXMLDoc.AppendChild(inputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = inputXMLDoc.CreateElement("QBXML");
            inputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = inputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement ele = inputXMLDoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(ele);

            // requestID "1" is the value the status pass tries to read back.
            ele.SetAttribute("requestID", "1");
            XmlElement TxnDateRangeFilter = inputXMLDoc.CreateElement("TxnDateRangeFilter");
            ele.AppendChild(TxnDateRangeFilter);

            XmlElement FromTxnDate = inputXMLDoc.CreateElement("FromTxnDate");
            // The format drops the time of day, so the range covers whole calendar dates as the
            // caller passed them.
            FromTxnDate.InnerText = FromDate.ToString("yyyy-MM-dd");
            TxnDateRangeFilter.AppendChild(FromTxnDate);

            XmlElement ToTxnDate = inputXMLDoc.CreateElement("ToTxnDate");
            ToTxnDate.InnerText = ToDate.ToString("yyyy-MM-dd");
            TxnDateRangeFilter.AppendChild(ToTxnDate);



            // Every type except TimeTrackingQueryRq asks for line items.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement includeLineItems = inputXMLDoc.CreateElement("IncludeLineItems");
                ele.AppendChild(includeLineItems);
                includeLineItems.InnerText = "1";
            }



            // Only the three item query types get OwnerID "0", after IncludeLineItems.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }

            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }

            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = inputXMLDoc.CreateElement("OwnerID");
                ele.AppendChild(OwnerID);
                OwnerID.InnerText = "0";
            }





            // Serialized once, and this text is what gets sent.
            string inputxml = inputXMLDoc.OuterXml;
            string myResponse = string.Empty;
           
            string ticket1 = string.Empty;
            // Ending the old stored ticket is best-effort, and its exception is dropped.
            try
            {
                myRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            // The new ticket stays local and is never stored on the singleton.
            ticket1 = myRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            // An empty return from ProcessRequestAndEndSession skips both the response file and
            // the status pass below.
            myResponse = ProcessRequestAndEndSession(myRequestProcessor, ticket1, inputxml);


                // Diagnostic phase: every exception is swallowed so the response can still be
                // returned.
                try
                {

                    // The LOGS setting must exist, or StartsWith throws and nothing is logged.
                    string LoggingFolder = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                    if (LoggingFolder.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        LoggingFolder = System.Windows.Forms.Application.StartupPath + LoggingFolder;
                        try
                        {
                            if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch
                        {
                        }

                    }
                    // A missing folder gets the second substitution pass and is then created with
                    // any missing parents.
                    if (System.IO.Directory.Exists(LoggingFolder) == false)
                    {
                        try
                        {
                            if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                            }
                            else
                            {
                                LoggingFolder = LoggingFolder.Replace("Program Files", "Users\\Public\\Documents");
                            }
                        }
                        catch
                        {
                        }

                        System.IO.Directory.CreateDirectory(LoggingFolder);
                    }


                    // The request file is overwritten on every call of any of these methods.
                    inputXMLDoc.Save(LoggingFolder + "\\ExportRequest.xml");
                    if (myResponse != string.Empty)
                    {

                        XmlDocument ResponseoutputXMLDoc = new XmlDocument();
                        ResponseoutputXMLDoc.LoadXml(myResponse);
                        ResponseoutputXMLDoc.Save(LoggingFolder + "\\ExportResponse.xml");

                    }


                    string statusMessage = string.Empty;
                    string statuscode = string.Empty;
                    if (myResponse != string.Empty)
                    {

                        XmlDocument outputXMLDoc = new XmlDocument();

                        // Malformed response XML throws here and ends the diagnostic phase.
                        outputXMLDoc.LoadXml(myResponse);
                        // The "Rq" in the request name becomes "Rs" to find the matching response
                        // nodes.
                        XmlNodeList QBXMLMsgsRsNodeList = outputXMLDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs"));
                        foreach (XmlNode rsNode in QBXMLMsgsRsNodeList)
                        {


                            string statusSeverity = rsNode.Attributes["statusSeverity"].Value.ToString();

                            // Other severities are skipped without adding a line.
                            if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                            {
                                statuscode = string.Empty;

                                try
                                {
                                    statuscode = rsNode.Attributes["requestID"].Value.ToString();
                                }
                                catch { }
                                statusMessage = rsNode.Attributes["statusMessage"].Value.ToString();

                                // Only messages without "Status OK" are reported under the export
                                // error header.
                                if (!statusMessage.Contains("Status OK"))
                                {
                                    statusMessage = "\nThe Export Error is : ";
                                    statusMessage += "\n ";
                                    statusMessage += rsNode.Attributes["statusMessage"].Value.ToString();
                                }
                                else
                                {
                                    statusMessage = string.Empty;
                                }
                                // Lines accumulate in the shared builder across calls.
                                BriveVel.CommonUtilities.GetInstance().sb.AppendLine(statusMessage.ToString());
                            }

                        }
                    }
                }
                catch { }

            // The raw response is returned, empty if the processing call returned nothing.
            return myResponse;
        }

    }


}

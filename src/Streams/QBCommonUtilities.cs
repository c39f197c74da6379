using Interop.QBXMLRP2;
using System;
using System.Configuration;
using System.Windows.Forms;
using System.Xml;
using BriveVel;
using System.Linq;
using System.Resources;
using System.Security.Cryptography.X509Certificates;
using System.IO;

namespace Streams
{
    public partial class QBCommonUtilities
    {
        private static string m_GeneralDetailReportType;
        /// <summary>
        /// Account full name used as the ReportAccountFilter when GeneralDetailReportValue is
        /// "MissingChecks"; exposed through AccountTypeFilterValue.
        /// </summary>
        private static string m_AccountTypeFilter;

        /// <summary>
        /// This is shared static state. It must be set before
        /// GetListFromQuickBookByDateGeneralReport is called, and it applies to every later call
        /// until it is changed.
        /// </summary>
        public static string GeneralDetailReportValue
        {
            get { return m_GeneralDetailReportType; }
            set { m_GeneralDetailReportType = value; }
        }

        public static string AccountTypeFilterValue
        {
            get { return m_AccountTypeFilter; }
            set { m_AccountTypeFilter = value; }
        }

        #region "For Export"
        // Created on 20112007 For Export By date range

        public static string GetListFromQuickBookByDate(string TransTypeReq, string QBFileName, DateTime FromDate, string ToDate)
        {
            #region CustomerQueryRq
            XmlDocument pxmldoc = new XmlDocument();
            pxmldoc.AppendChild(pxmldoc.CreateXmlDeclaration("1.0", null, null));
            //Version of qb which we are using, its dynamic to the version user is using.
            pxmldoc.AppendChild(pxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = pxmldoc.CreateElement("QBXML");
            pxmldoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = pxmldoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // With stopOnError, processing halts at the first failing request. Only one request is
            // built here, and it carries requestID "1".
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // TransTypeReq becomes the request element name as given, and it must end in "Rq". The
            // response lookup below derives the response element name from it.
            XmlElement CustomerQueryRq = pxmldoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(CustomerQueryRq);
            CustomerQueryRq.SetAttribute("requestID", "1");
            XmlElement CustActiveStatus = pxmldoc.CreateElement("ActiveStatus");
            CustomerQueryRq.AppendChild(CustActiveStatus).InnerText = "All";
            XmlElement CustFromModifiedDate = pxmldoc.CreateElement("FromModifiedDate");
            #region Time Format Change
            /* TimeFormat fix
             * Reason : To Avoid Faliure when importing data to other QuickBooks
             * Support Time Zone */
            System.TimeZone zone = System.TimeZone.CurrentTimeZone;
            // The offset is taken for FromDate itself, not for the current moment, so
            // daylight-saving time in the machine's local zone at that date decides the suffix.
            TimeSpan utctimespan = zone.GetUtcOffset(FromDate);
            string UTCFormatTime = string.Empty;
            // TimeSpan.ToString() gives "hh:mm:ss" with a leading "-" only for negative offsets
            // and never a "+", so a zero or positive offset lands here. Dropping the last three
            // characters removes ":ss". For example, an offset of 05:30 gives "05:30:00", which
            // becomes "+05:30", and a zero offset becomes "+00:00".
            if (utctimespan.ToString().Contains("-") == false && utctimespan.ToString().Contains("+") == false)
            {
                UTCFormatTime = "+" + utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            else if (utctimespan.ToString().Contains("-") == true)
            {
                // Negative offsets already carry their sign. For example, "-05:00:00" becomes
                // "-05:00".
                UTCFormatTime = utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            else if (utctimespan.ToString().Contains("+") == true)
            {
                UTCFormatTime = "+" + utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            // FromDate is written as local wall-clock time followed by the machine's offset. For
            // example, 2012-03-01 09:00 at +05:30 gives "2012-03-01T09:00:00+05:30".
            CustomerQueryRq.AppendChild(CustFromModifiedDate).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + UTCFormatTime.ToString();
            #endregion
            XmlElement CustToModifiedDate = pxmldoc.CreateElement("ToModifiedDate");
            // ToModifiedDate is always sent empty here; the ToDate argument does not reach the
            // request.
            CustomerQueryRq.AppendChild(CustToModifiedDate).InnerText = string.Empty;
            XmlElement CustIncludeRetElement = pxmldoc.CreateElement("IncludeRetElement");
            CustomerQueryRq.AppendChild(CustIncludeRetElement).InnerText = "";
            XmlElement CustOwnerID = pxmldoc.CreateElement("OwnerID");
            CustomerQueryRq.AppendChild(CustOwnerID).InnerText = "0";
            string pinput = pxmldoc.OuterXml;
            string qbresp = "";
            string qbXMLResp = "";
            try
            {
                // This ends whatever session the shared processor last recorded before a new one
                // is opened. Any exception is swallowed, for example when no session is open yet,
                // so the call is always followed by BeginSession.
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }

            // qbFileOpenDoNotCare opens the named company file in whatever mode it is already open
            // in. The returned ticket is kept only in this local variable.
            qbresp = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

            // Exceptions from BeginSession or ProcessRequest are not caught here and propagate to
            // the caller. In that case no log is written.
            qbXMLResp = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, qbresp, pinput);

            #region Logs
            // Everything from here on is best effort. Any exception is swallowed, and qbXMLResp is
            // still returned unchanged, so a logging or parsing failure never reaches the caller.
            try
            {
                string LoggerPath = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                string absolutePath = LoggerPath;
                char oschar = System.IO.Path.DirectorySeparatorChar;
                // A LOGS value that starts with the directory separator is treated as relative to
                // the executable's folder. Any other value is used as it stands.
                if (absolutePath.StartsWith(oschar.ToString()))
                {
                    //Assuming that path provided in app.config as absolute path
                    LoggerPath = System.Windows.Forms.Application.StartupPath + LoggerPath;
                    try
                    {
                        ////this is for Jump start changing the path of logs file....after installation the logs will happen in shared path of c:\documents and settings\all users\}....
                        // it does not throws error any other users...need to open file to write.in general user can not open this file and write.
                        //// so following text modification verifying the OS to write in logs.

                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP") == true)
                        {
                            // Ordinary users cannot write under Program Files, so the log folder
                            // is moved to the shared documents area. Replace changes every
                            // occurrence of "Program Files", and it leaves the path unchanged when
                            // the text is absent.
                            LoggerPath = LoggerPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                }

                // The same substitution runs again for a path that does not exist yet. For a path
                // already rewritten above, this is a no-op, because "Program Files" no longer
                // appears in it.
                if (!Directory.Exists(LoggerPath))
                {
                    try
                    {
                        ////this is for Jump start changing the path of logs file....after installation the logs will happen in shared path of c:\documents and settings\all users\}....
                        // it does not throws error any other users...need to open file to write.in general user can not open this file and write.
                        //// so following text modification verifying the OS to write in logs.

                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP") == true)
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                    // CreateDirectory also creates any missing parent folders, and it does nothing
                    // if the folder already exists.
                    Directory.CreateDirectory(LoggerPath);
                }
                //This part is written ,because when we jump start the "LoggerPath" is not existing it gets errors in saving,
                //but it is existing in Axis 4.1 so tested well.

                pxmldoc.Save(LoggerPath + "\\ExportRequest.xml");
                // ExportRequest.xml and ExportResponse.xml are overwritten on every call, so only
                // the latest exchange is kept. An empty response leaves the previous response file
                // in place.
                if (qbXMLResp != string.Empty)
                {
                    XmlDocument qbXMLResponse = new XmlDocument();
                    qbXMLResponse.LoadXml(qbXMLResp);
                    qbXMLResponse.Save(LoggerPath + "\\ExportResponse.xml");
                }

                string resultmsg = string.Empty;
                if (qbXMLResp != string.Empty)
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(qbXMLResp);
                    foreach (System.Xml.XmlNode oNode in
                            xmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        // A response node without statusSeverity throws here. The outer catch then
                        // ends the logging, so any later nodes are not reported.
                        string errorSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (errorSeverity == "Info" || errorSeverity == "Error" || errorSeverity == "Warn")
                        {

                            // lReqID is read but not used in the message that is built.
                            string lReqID = String.Empty;
                            try
                            {
                                lReqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            resultmsg = oNode.Attributes["statusMessage"].Value.ToString();
                            // A status message containing "Status OK" yields an empty string.
                            // AppendLine then still adds a blank line to the shared buffer.
                            if (!resultmsg.Contains("Status OK"))
                            {
                                // This method and ModifiedGetListFromQuickBook prefix the message
                                // with "\n". The two date-range methods do not.
                                resultmsg = "\nThe Export Error is : ";
                                resultmsg += "\n ";
                                resultmsg += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                resultmsg = string.Empty;
                            }
                            // The shared sb collects messages across calls and is never cleared
                            // here, so callers read and reset it.
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine(
                                                  resultmsg.ToString());

                        }
                    }

                }
            }
            catch
            { }
            #endregion
            return qbXMLResp;
            #endregion
        }


        /// <summary>
        /// This is the same as the overload above, except that ToModifiedDate is filled from
        /// ToDate, formatted the same way as FromDate.
        /// </summary>
        public static string GetListFromQuickBookByDate(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            #region CustomerQueryRq
            XmlDocument pxmldoc = new XmlDocument();
            pxmldoc.AppendChild(pxmldoc.CreateXmlDeclaration("1.0", null, null));
            //Version of qb which we are using, its dynamic to the version user is using.
            pxmldoc.AppendChild(pxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = pxmldoc.CreateElement("QBXML");
            pxmldoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = pxmldoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement CustomerQueryRq = pxmldoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(CustomerQueryRq);
            CustomerQueryRq.SetAttribute("requestID", "1");
            XmlElement CustActiveStatus = pxmldoc.CreateElement("ActiveStatus");
            CustomerQueryRq.AppendChild(CustActiveStatus).InnerText = "All";
            XmlElement CustFromModifiedDate = pxmldoc.CreateElement("FromModifiedDate");
            #region Time Format Change
            /* TimeFormat fix
             * Reason : To Avoid Faliure when importing data to other QuickBooks
             * Support Time Zone */
            System.TimeZone zone = System.TimeZone.CurrentTimeZone;
            TimeSpan utctimespan = zone.GetUtcOffset(FromDate);
            string UTCFormatTime = string.Empty;
            if (utctimespan.ToString().Contains("-") == false && utctimespan.ToString().Contains("+") == false)
            {
                UTCFormatTime = "+" + utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            else if (utctimespan.ToString().Contains("-") == true)
            {
                UTCFormatTime = utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            else if (utctimespan.ToString().Contains("+") == true)
            {
                UTCFormatTime = "+" + utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            CustomerQueryRq.AppendChild(CustFromModifiedDate).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + UTCFormatTime.ToString();
            #endregion
            XmlElement CustToModifiedDate = pxmldoc.CreateElement("ToModifiedDate");
            #region Time Format Change
            /* TimeFormat fix
             * Reason : To Avoid Faliure when importing data to other QuickBooks
             * Support Time Zone */
            TimeSpan toDateTimeSpan = zone.GetUtcOffset(ToDate);
            string ToDateUTCFormatTime = string.Empty;
            if (toDateTimeSpan.ToString().Contains("-") == false && toDateTimeSpan.ToString().Contains("+") == false)
            {
                ToDateUTCFormatTime = "+" + toDateTimeSpan.ToString().Substring(0, toDateTimeSpan.ToString().Length - 3);
            }
            else if (toDateTimeSpan.ToString().Contains("-") == true)
            {
                ToDateUTCFormatTime = toDateTimeSpan.ToString().Substring(0, toDateTimeSpan.ToString().Length - 3);
            }
            else if (toDateTimeSpan.ToString().Contains("+") == true)
            {
                ToDateUTCFormatTime = "+" + toDateTimeSpan.ToString().Substring(0, toDateTimeSpan.ToString().Length - 3);
            }
            // For example, 2012-03-31 18:00 at -04:00 gives "2012-03-31T18:00:00-04:00".
            CustomerQueryRq.AppendChild(CustToModifiedDate).InnerText = ToDate.ToString("yyyy-MM-ddTHH:mm:ss") + ToDateUTCFormatTime.ToString();
            #endregion
            XmlElement CustIncludeRetElement = pxmldoc.CreateElement("IncludeRetElement");
            CustomerQueryRq.AppendChild(CustIncludeRetElement).InnerText = "";
            XmlElement CustOwnerID = pxmldoc.CreateElement("OwnerID");
            CustomerQueryRq.AppendChild(CustOwnerID).InnerText = "0";
            string pinput = pxmldoc.OuterXml;
            string qbresp = "";
            string qbXMLResp = "";
            try
            {
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }

            qbresp = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

            qbXMLResp = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, qbresp, pinput);

            #region Logs
            try
            {
                string LoggerPath = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                string absolutePath = LoggerPath;
                char oschar = System.IO.Path.DirectorySeparatorChar;
                if (absolutePath.StartsWith(oschar.ToString()))
                {
                    //Assuming that path provided in app.config as absolute path
                    LoggerPath = System.Windows.Forms.Application.StartupPath + LoggerPath;
                    try
                    {
                        ////this is for Jump start changing the path of logs file....after installation the logs will happen in shared path of c:\documents and settings\all users\}....
                        // it does not throws error any other users...need to open file to write.in general user can not open this file and write.
                        //// so following text modification verifying the OS to write in logs.

                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP") == true)
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                }

                if (!Directory.Exists(LoggerPath))
                {
                    try
                    {
                        ////this is for Jump start changing the path of logs file....after installation the logs will happen in shared path of c:\documents and settings\all users\}....
                        // it does not throws error any other users...need to open file to write.in general user can not open this file and write.
                        //// so following text modification verifying the OS to write in logs.

                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP") == true)
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                    Directory.CreateDirectory(LoggerPath);
                }
                //This part is written ,because when we jump start the "LoggerPath" is not existing it gets errors in saving,
                //but it is existing in Axis 4.1 so tested well.

                pxmldoc.Save(LoggerPath + "\\ExportRequest.xml");
                if (qbXMLResp != string.Empty)
                {
                    XmlDocument qbXMLResponse = new XmlDocument();
                    qbXMLResponse.LoadXml(qbXMLResp);
                    qbXMLResponse.Save(LoggerPath + "\\ExportResponse.xml");
                }

                string resultmsg = string.Empty;
                if (qbXMLResp != string.Empty)
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(qbXMLResp);
                    foreach (System.Xml.XmlNode oNode in
                            xmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string errorSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (errorSeverity == "Info" || errorSeverity == "Error" || errorSeverity == "Warn")
                        {

                            string lReqID = String.Empty;
                            try
                            {
                                lReqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            resultmsg = oNode.Attributes["statusMessage"].Value.ToString();
                            if (!resultmsg.Contains("Status OK"))
                            {
                                resultmsg = "The Export Error is : ";
                                resultmsg += "\n ";
                                resultmsg += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                resultmsg = string.Empty;
                            }
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine(
                                                  resultmsg.ToString());

                        }
                    }

                }
            }
            catch
            { }
            #endregion
            return qbXMLResp;
            #endregion
        }

        //To remove name color and set the account type to All or Bank or income
        public static string GetListFromQuickBookByDateGeneralReport(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            #region GeneralDetailReportQueryRq
            XmlDocument pxmldoc = new XmlDocument();
            pxmldoc.AppendChild(pxmldoc.CreateXmlDeclaration("1.0", null, null));
            //Version of qb which we are using, its dynamic to the version user is using.
            pxmldoc.AppendChild(pxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = pxmldoc.CreateElement("QBXML");
            pxmldoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = pxmldoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement CustomerQueryRq = pxmldoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(CustomerQueryRq);
            CustomerQueryRq.SetAttribute("requestID", "1");

            if (TransTypeReq == "GeneralDetailReportQueryRq")
            {
                XmlElement GeneralDetailReportType = pxmldoc.CreateElement("GeneralDetailReportType");
                // The value comes from GeneralDetailReportValue. A null value leaves the element
                // empty.
                CustomerQueryRq.AppendChild(GeneralDetailReportType).InnerText = GeneralDetailReportValue;
            }
            else if (TransTypeReq == "GeneralSummaryReportQueryRq")
            {
                XmlElement GeneralSummaryReportType = pxmldoc.CreateElement("GeneralSummaryReportType");
                // The summary report also takes its type from GeneralDetailReportValue. There is
                // no separate summary setting.
                CustomerQueryRq.AppendChild(GeneralSummaryReportType).InnerText = GeneralDetailReportValue;
            }

            // Report dates sit inside ReportPeriod and carry only a date, without a time or
            // offset.
            XmlElement ReportPeriod = pxmldoc.CreateElement("ReportPeriod");
            CustomerQueryRq.AppendChild(ReportPeriod);
            XmlElement CustFromModifiedDate = pxmldoc.CreateElement("FromReportDate");
            System.TimeZone zone = System.TimeZone.CurrentTimeZone;
            TimeSpan utctimespan = zone.GetUtcOffset(FromDate);
            string UTCFormatTime = string.Empty;
            if (utctimespan.ToString().Contains("-") == false && utctimespan.ToString().Contains("+") == false)
            {
                UTCFormatTime = "+" + utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            else if (utctimespan.ToString().Contains("-") == true)
            {
                UTCFormatTime = utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            else if (utctimespan.ToString().Contains("+") == true)
            {
                UTCFormatTime = "+" + utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            // Only the date part of FromDate is sent. For example, 2012-03-01 09:00 becomes
            // "2012-03-01".
            ReportPeriod.AppendChild(CustFromModifiedDate).InnerText = FromDate.ToString("yyyy-MM-dd");

            TimeSpan toDateTimeSpan = zone.GetUtcOffset(ToDate);
            string ToDateUTCFormatTime = string.Empty;
            if (toDateTimeSpan.ToString().Contains("-") == false && toDateTimeSpan.ToString().Contains("+") == false)
            {
                ToDateUTCFormatTime = "+" + toDateTimeSpan.ToString().Substring(0, toDateTimeSpan.ToString().Length - 3);
            }
            else if (toDateTimeSpan.ToString().Contains("-") == true)
            {
                ToDateUTCFormatTime = toDateTimeSpan.ToString().Substring(0, toDateTimeSpan.ToString().Length - 3);
            }
            else if (toDateTimeSpan.ToString().Contains("+") == true)
            {
                ToDateUTCFormatTime = "+" + toDateTimeSpan.ToString().Substring(0, toDateTimeSpan.ToString().Length - 3);
            }

            //Create new node To reportDate
            XmlElement CustToModifiedDate = pxmldoc.CreateElement("ToReportDate");
            // ToReportDate is appended after FromReportDate. Children go out in append order, so
            // keep that order when adding elements.
            ReportPeriod.AppendChild(CustToModifiedDate).InnerText = ToDate.ToString("yyyy-MM-dd");

            string pinput = pxmldoc.OuterXml;
            string qbresp = "";
            string qbXMLResp = "";
            try
            {
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }

            qbresp = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

            qbXMLResp = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, qbresp, pinput);

            #region Logs
            try
            {
                string LoggerPath = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                string absolutePath = LoggerPath;
                char oschar = System.IO.Path.DirectorySeparatorChar;
                if (absolutePath.StartsWith(oschar.ToString()))
                {
                    //Assuming that path provided in app.config as absolute path
                    LoggerPath = System.Windows.Forms.Application.StartupPath + LoggerPath;
                    try
                    {
                        ////this is for Jump start changing the path of logs file....after installation the logs will happen in shared path of c:\documents and settings\all users\}....
                        // it does not throws error any other users...need to open file to write.in general user can not open this file and write.
                        //// so following text modification verifying the OS to write in logs.

                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP") == true)
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                }

                if (!Directory.Exists(LoggerPath))
                {
                    try
                    {
                        ////this is for Jump start changing the path of logs file....after installation the logs will happen in shared path of c:\documents and settings\all users\}....
                        // it does not throws error any other users...need to open file to write.in general user can not open this file and write.
                        //// so following text modification verifying the OS to write in logs.

                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP") == true)
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                    Directory.CreateDirectory(LoggerPath);
                }
                //This part is written ,because when we jump start the "LoggerPath" is not existing it gets errors in saving,
                //but it is existing in Axis 4.1 so tested well.

                pxmldoc.Save(LoggerPath + "\\ExportRequest.xml");
                if (qbXMLResp != string.Empty)
                {
                    XmlDocument qbXMLResponse = new XmlDocument();
                    qbXMLResponse.LoadXml(qbXMLResp);
                    qbXMLResponse.Save(LoggerPath + "\\ExportResponse.xml");
                }

                string resultmsg = string.Empty;
                if (qbXMLResp != string.Empty)
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(qbXMLResp);
                    foreach (System.Xml.XmlNode oNode in
                            xmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string errorSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (errorSeverity == "Info" || errorSeverity == "Error" || errorSeverity == "Warn")
                        {

                            string lReqID = String.Empty;
                            try
                            {
                                lReqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            resultmsg = oNode.Attributes["statusMessage"].Value.ToString();
                            if (!resultmsg.Contains("Status OK"))
                            {
                                resultmsg = "The Export Error is : ";
                                resultmsg += "\n ";
                                resultmsg += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                resultmsg = string.Empty;
                            }
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine(
                                                  resultmsg.ToString());
                        }
                    }

                }
            }
            catch
            { }
            #endregion

            return qbXMLResp;
            #endregion
        }
        #endregion

        #region "For Export Modified"

        /// <summary>
        /// This builds a query with a ModifiedDateRangeFilter, an optional entity filter, and extra
        /// elements that depend on TransTypeReq. The ToDate argument is not used, and the upper
        /// bound is sent empty.
        /// </summary>
        public static string ModifiedGetListFromQuickBook(string TransTypeReq, string QBFileName, DateTime FromDate, string ToDate, string entityFilter)
        {
            #region CustomerQueryRq
            XmlDocument pxmldoc = new XmlDocument();
            pxmldoc.AppendChild(pxmldoc.CreateXmlDeclaration("1.0", null, null));
            //Version of qb which we are using, its dynamic to the version user is using.
            pxmldoc.AppendChild(pxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + BriveVel.CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = pxmldoc.CreateElement("QBXML");
            pxmldoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = pxmldoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement CustomerQueryRq = pxmldoc.CreateElement(TransTypeReq);
            qbXMLMsgsRq.AppendChild(CustomerQueryRq);
            CustomerQueryRq.SetAttribute("requestID", "1");

            // The modified dates are nested inside this filter element, unlike the top-level
            // FromModifiedDate in GetListFromQuickBookByDate.
            XmlElement ModifiedDateRangeFilter = pxmldoc.CreateElement("ModifiedDateRangeFilter");
            CustomerQueryRq.AppendChild(ModifiedDateRangeFilter);
            #region Time Format Change
            /* TimeFormat fix
             * Reason : To Avoid Faliure when importing data to other QuickBooks
             * Support Time Zone */
            TimeZone zone = TimeZone.CurrentTimeZone;
            TimeSpan utctimespan = zone.GetUtcOffset(FromDate);
            string UTCFormatTime = string.Empty;
            if (utctimespan.ToString().Contains("-") == false && utctimespan.ToString().Contains("+") == false)
            {
                UTCFormatTime = "+" + utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            else if (utctimespan.ToString().Contains("-") == true)
            {
                UTCFormatTime = utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            else if (utctimespan.ToString().Contains("+") == true)
            {
                UTCFormatTime = "+" + utctimespan.ToString().Substring(0, utctimespan.ToString().Length - 3);
            }
            XmlElement CustFromModifiedDate = pxmldoc.CreateElement("FromModifiedDate");
            ModifiedDateRangeFilter.AppendChild(CustFromModifiedDate).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + UTCFormatTime.ToString();
            #endregion
            XmlElement CustToModifiedDate = pxmldoc.CreateElement("ToModifiedDate");
            // An empty ToModifiedDate is sent, so only the lower bound comes from the caller.
            ModifiedDateRangeFilter.AppendChild(CustToModifiedDate).InnerText = string.Empty;

            // "All", compared case-sensitively, means no entity filter. Any other value, including
            // an empty string, is sent as a FullName.
            if (entityFilter != "All")
            {
                // Time tracking uses its own filter element name. Every other query type uses
                // EntityFilter.
                if (TransTypeReq != "TimeTrackingQueryRq")
                {
                    XmlElement EntityFilter = pxmldoc.CreateElement("EntityFilter");
                    CustomerQueryRq.AppendChild(EntityFilter);
                    XmlElement EntityFilterFullName = pxmldoc.CreateElement("FullName");
                    EntityFilter.AppendChild(EntityFilterFullName).InnerText = entityFilter;
                }
                else
                {
                    XmlElement TimeTrackingEntityFilter = pxmldoc.CreateElement("TimeTrackingEntityFilter");
                    CustomerQueryRq.AppendChild(TimeTrackingEntityFilter);
                    XmlElement TimeTrackingEntityFullName = pxmldoc.CreateElement("FullName");
                    TimeTrackingEntityFilter.AppendChild(TimeTrackingEntityFullName).InnerText = entityFilter;
                }
            }

            // IncludeLineItems is added for every type except time tracking, including list types
            // such as items.
            if (TransTypeReq != "TimeTrackingQueryRq")
            {
                XmlElement CustIncludeRetlineitem = pxmldoc.CreateElement("IncludeLineItems");
                CustomerQueryRq.AppendChild(CustIncludeRetlineitem).InnerText = "1";
            }

            // OwnerID "0" is added only for the three item query types checked here. Other types
            // get no OwnerID.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement CustOwnerIDForInventory = pxmldoc.CreateElement("OwnerID");
                CustomerQueryRq.AppendChild(CustOwnerIDForInventory).InnerText = "0";
            }

            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement CustOwnerIDForNonInventory = pxmldoc.CreateElement("OwnerID");
                CustomerQueryRq.AppendChild(CustOwnerIDForNonInventory).InnerText = "0";
            }

            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement CustOwnerIDForService = pxmldoc.CreateElement("OwnerID");
                CustomerQueryRq.AppendChild(CustOwnerIDForService).InnerText = "0";
            }

            string pinput = pxmldoc.OuterXml;
            string qbresp = "";
            string qbXMLResp = "";
            try
            {
                BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            }

            qbresp = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

            qbXMLResp = ProcessRequestAndEndSession(BriveVel.CommonUtilities.GetInstance().QBRequestProcessor, qbresp, pinput);

            #region Logs
            try
            {
                string LoggerPath = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");
                string absolutePath = LoggerPath;
                char oschar = System.IO.Path.DirectorySeparatorChar;
                if (absolutePath.StartsWith(oschar.ToString()))
                {
                    //Assuming that path provided in app.config as absolute path
                    LoggerPath = System.Windows.Forms.Application.StartupPath + LoggerPath;
                    try
                    {
                        ////this is for Jump start changing the path of logs file....after installation the logs will happen in shared path of c:\documents and settings\all users\}....
                        // it does not throws error any other users...need to open file to write.in general user can not open this file and write.
                        //// so following text modification verifying the OS to write in logs.

                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP") == true)
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                }

                if (!Directory.Exists(LoggerPath))
                {
                    try
                    {
                        ////this is for Jump start changing the path of logs file....after installation the logs will happen in shared path of c:\documents and settings\all users\}....
                        // it does not throws error any other users...need to open file to write.in general user can not open this file and write.
                        //// so following text modification verifying the OS to write in logs.

                        if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP") == true)
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Documents and Settings\All Users\Documents");
                        }
                        else
                        {
                            LoggerPath = LoggerPath.Replace("Program Files", @"Users\Public\Documents");
                        }
                    }
                    catch { }
                    Directory.CreateDirectory(LoggerPath);
                }
                //This part is written ,because when we jump start the "LoggerPath" is not existing it gets errors in saving,
                //but it is existing in Axis 4.1 so tested well.

                pxmldoc.Save(LoggerPath + "\\ExportRequest.xml");
                if (qbXMLResp != string.Empty)
                {
                    XmlDocument qbXMLResponse = new XmlDocument();
                    qbXMLResponse.LoadXml(qbXMLResp);
                    qbXMLResponse.Save(LoggerPath + "\\ExportResponse.xml");
                }

                string resultmsg = string.Empty;
                if (qbXMLResp != string.Empty)
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(qbXMLResp);
                    foreach (System.Xml.XmlNode oNode in
                            xmldoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        string errorSeverity = oNode.Attributes["statusSeverity"].Value.ToString();
                        if (errorSeverity == "Info" || errorSeverity == "Error" || errorSeverity == "Warn")
                        {

                            string lReqID = String.Empty;
                            try
                            {
                                lReqID = oNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            resultmsg = oNode.Attributes["statusMessage"].Value.ToString();
                            if (!resultmsg.Contains("Status OK"))
                            {
                                resultmsg = "\nThe Export Error is : ";
                                resultmsg += "\n ";
                                resultmsg += oNode.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                            {
                                resultmsg = string.Empty;
                            }
                            BriveVel.CommonUtilities.GetInstance().sb.AppendLine(
                                                  resultmsg.ToString());

                        }
                    }

                }
            }
            catch
            { }
            #endregion
            return qbXMLResp;
            #endregion
        }
        #endregion

        /// <summary>
        /// Processes request in the session of ticket and then ends that session, also when the
        /// request throws. An error from EndSession is ignored; one from ProcessRequest reaches the
        /// caller.
        /// </summary>
        private static string ProcessRequestAndEndSession(IRequestProcessor4 processor, string ticket, string request)
        {
            try
            {
                return processor.ProcessRequest(ticket, request);
            }
            finally
            {
                try
                {
                    processor.EndSession(ticket);
                }
                catch { }
            }
        }
    }
}

/*
 * Builds a qbXML list query bounded by modification dates, sends it to QuickBooks through the
 * request processor held by the CommonUtilities singleton, and writes the request and response to
 * a logs folder while appending status messages to the shared sb builder. Three formatters then
 * take a qbXML response string, walk its CustomerRet or VendorRet elements, and append one
 * pipe-delimited line per record to an output file. The singleton supplies the qbXML version, the
 * current session ticket, the OS name that picks the logs folder, and the message buffer.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Configuration;
using System.IO;
using System.Management;
using BriveVel;
using Interop.QBXMLRP2;

namespace Streams
{
    public partial class QBCommonUtilities
    {
        /// <summary>
        /// Returns the raw response text from QuickBooks. Logging and status collection run inside
        /// a catch-all block, so a failure there never changes the returned string.
        /// </summary>
        public static String GetListFromQuickBookModifiedDate(string TransTypeReq, string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            XmlDocument inputXmlDoc1 = new XmlDocument();
            inputXmlDoc1.AppendChild(inputXmlDoc1.CreateXmlDeclaration("1.0", null, null));
            // The qbxml processing instruction carries the version from the singleton, so the
            // request is only valid for features that version supports.
            inputXmlDoc1.AppendChild(inputXmlDoc1.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXmlMsgsRq = inputXmlDoc1.CreateElement("QBXML");
            inputXmlDoc1.AppendChild(qbXmlMsgsRq);
            XmlElement qbXML = inputXmlDoc1.CreateElement("QBXMLMsgsRq");
            qbXmlMsgsRq.AppendChild(qbXML);
            // With stopOnError, QuickBooks halts at the first failing request; this document holds
            // only the one request.
            qbXML.SetAttribute("onError", "stopOnError");
            // TransTypeReq becomes the element name, so it must be a qbXML query request name such
            // as "CustomerQueryRq". The same string later gives the response element name.
            XmlElement qbXMLMsgsRq = inputXmlDoc1.CreateElement(TransTypeReq);
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("requestID", "1");
            XmlElement ActiveStatus = inputXmlDoc1.CreateElement("ActiveStatus");
            // "All" returns both active and inactive list entries.
            qbXMLMsgsRq.AppendChild(ActiveStatus).InnerText = "All";
            XmlElement FromModifiedDate = inputXmlDoc1.CreateElement("FromModifiedDate");
            // The UTC offset is taken separately for each date, so a range that crosses a
            // daylight-saving change gets a different offset on each end.
            System.TimeZone localZone = System.TimeZone.CurrentTimeZone;
            TimeSpan currentOffset = localZone.GetUtcOffset(FromDate);
            string fromOffSet = string.Empty;
            // TimeSpan.ToString writes a leading "-" for negative values and no sign otherwise, so
            // a non-negative offset needs a "+" added. Dropping the last three characters removes
            // the seconds, e.g. 5h30m gives "05:30:00" and then "+05:30", -8h gives "-08:00", and
            // zero gives "+00:00".
            if (!(((currentOffset.ToString().Contains("-")) || (currentOffset.ToString().Contains("+"))))) 
            {
                fromOffSet = "+" + (currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3));
            }
            else
                if (currentOffset.ToString().Contains("-")) 
                { 
                    fromOffSet = (currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3));
                }
                else 
                    if (currentOffset.ToString().Contains("+")) 
                    {
                        fromOffSet = "+" + (currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3));
                }
            // The result looks like "...T14:05:00+05:30": local clock time followed by the offset
            // computed above.
            qbXMLMsgsRq.AppendChild(FromModifiedDate).InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + fromOffSet.ToString();
            // The same sign and trim rules are applied to the upper bound's own offset.
            TimeSpan toOffSet = localZone.GetUtcOffset(ToDate);
            string toSetOffSet = string.Empty;
            if (!(((toOffSet.ToString().Contains("-")) || (toOffSet.ToString().Contains("+"))))) 
            {
                toSetOffSet = "+" + (toOffSet.ToString().Substring(0, toOffSet.ToString().Length - 3));
            }
            else
                if ((toOffSet.ToString().Contains("-"))) {
                toSetOffSet = (toOffSet.ToString().Substring(0, toOffSet.ToString().Length - 3));}
                else 
                    if ((toOffSet.ToString().Contains("+"))) {
                    toSetOffSet = "+" + (toOffSet.ToString().Substring(0, toOffSet.ToString().Length - 3));
                }
            XmlElement ToModifiedDate = inputXmlDoc1.CreateElement("ToModifiedDate");
            qbXMLMsgsRq.AppendChild(ToModifiedDate).InnerText = ToDate.ToString("yyyy-MM-ddTHH:mm:ss") + toSetOffSet.ToString();
            // All query types except time tracking and price level ask for line items.
            if ((TransTypeReq != "TimeTrackingQueryRq") && (TransTypeReq != "PriceLevelQueryRq"))
            {
                XmlElement IncludeLineItems = inputXmlDoc1.CreateElement("IncludeLineItems");
                qbXMLMsgsRq.AppendChild(IncludeLineItems).InnerText = "1";
            }
            // For the three item query types an OwnerID of 0 is added to the request.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement OwnerID = inputXmlDoc1.CreateElement("OwnerID");
                qbXMLMsgsRq.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement OwnerID = inputXmlDoc1.CreateElement("OwnerID");
                qbXMLMsgsRq.AppendChild(OwnerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement OwnerID = inputXmlDoc1.CreateElement("OwnerID");
                qbXMLMsgsRq.AppendChild(OwnerID).InnerText = "0";
            }
            string pXMLText = inputXmlDoc1.OuterXml;
            string resp = string.Empty;
            string strresponse = string.Empty;


            // Any session left open under the stored ticket is ended first. The error raised when
            // no session is open is ignored.
            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch { }
            // qbFileOpenDoNotCare lets QuickBooks open the company file in whatever mode is
            // available. The returned session ticket is passed with the request text to
            // ProcessRequestAndEndSession.
            resp = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);
            strresponse = ProcessRequestAndEndSession(CommonUtilities.GetInstance().QBRequestProcessor, resp, pXMLText);
            try
            {
                // If the LOGS setting is absent, the ToString call below throws. The outer catch
                // then skips logging and status collection entirely, but the response is still
                // returned.
                string LogsFilePath = System.Configuration.ConfigurationManager.AppSettings.Get("LOGS");

                // A path beginning with a separator is treated as relative to the startup folder.
                // "Program Files" is then swapped for the shared documents folder, which differs
                // on XP and later systems.
                if (LogsFilePath.ToString().StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    LogsFilePath = System.Windows.Forms.Application.StartupPath + LogsFilePath;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            LogsFilePath = LogsFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            LogsFilePath = LogsFilePath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch { }
                }
                // After the first replacement no "Program Files" text remains, so repeating the
                // substitution here only matters for paths that were not relative.
                if (!(Directory.Exists(LogsFilePath)))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        {
                            LogsFilePath = LogsFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        }
                        else
                        {
                            LogsFilePath = LogsFilePath.Replace("Program Files", "Users\\Public\\Documents");
                        }
                    }
                    catch { }
                    Directory.CreateDirectory(LogsFilePath);
                }
                // Both log files use fixed names, so each call overwrites the previous request and
                // response.
                inputXmlDoc1.Save(LogsFilePath + "\\ExportRequest.xml");
                // An empty response is not saved. Malformed response text makes LoadXml throw, and
                // the outer catch ends logging at that point.
                if (strresponse != string.Empty)
                {
                    XmlDocument xdoc1 = new XmlDocument();
                    xdoc1.LoadXml(strresponse);
                    xdoc1.Save(LogsFilePath + "\\ExportResponse.xml");
                }
                string Message = string.Empty;
                string _statusCode = string.Empty;
                if (strresponse != string.Empty)
                {
                    XmlDocument sumXmlDoc = new XmlDocument();
                    sumXmlDoc.LoadXml(strresponse);
                    // The response element name comes from the request name, e.g.
                    // "CustomerQueryRq" becomes "CustomerQueryRs". Replace changes every "Rq" in
                    // the string, not only the suffix.
                    foreach (XmlNode childNode in sumXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        // A response element without statusSeverity throws here and stops the loop
                        // for all remaining elements.
                        string _StatusSeverity = childNode.Attributes["statusSeverity"].Value.ToString();
                        if ((_StatusSeverity == "Info") || (_StatusSeverity == "Error") || (_StatusSeverity == "Warn"))
                        {
                            _statusCode = string.Empty;
                            try
                            {
                                _statusCode = childNode.Attributes["requestID"].Value.ToString();
                            }
                            catch { }
                            Message = childNode.Attributes["statusMessage"].Value.ToString();
                            // A successful status adds an empty line to the buffer, while any
                            // other message is added with an error heading.
                            if (!(Message.Contains("Status OK")))
                            {
                                Message = "\nThe Export Error is : ";
                                Message += "\n ";
                                Message += childNode.Attributes["statusMessage"].Value.ToString();

                            }
                            else
                            {
                                Message = string.Empty;
                            }
                            // The shared builder keeps collecting across calls, so these messages
                            // pile up in it.
                            CommonUtilities.GetInstance().sb.AppendLine(Message.ToString());
                        }
                    }

                }

            }
            catch { }

            return strresponse;
        }

        /// <summary>
        /// For each customer record, appends fileData followed by the phone and email joined with
        /// "|". fileData acts as a caller-built prefix for every line, and clientID is not read.
        /// </summary>
        public static string GenerateISISCustomerFormatNew(string fileData, string response, string ISMFilePath, string clientID)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(response);
            // Concatenating with an empty string turns the value into its string form for the
            // tag-name match. The same conversion is used for the child names below.
            XmlNodeList customerNodeList = doc.GetElementsByTagName(QBXmlCustomerList.CustomerRet + "");
            foreach (XmlNode customerNode in customerNodeList)
            {
                QBCustomerList customerList = new QBCustomerList();
                foreach (XmlNode node in customerNode.ChildNodes)
                {
                    // Only direct children are checked. If a tag repeats, the last occurrence
                    // wins.
                    if (node.Name.Equals(QBXmlCustomerList.Phone + ""))
                    {
                        customerList.Phone = node.InnerText;
                    }
                    if (node.Name.Equals(QBXmlCustomerList.Email + ""))
                    {
                        customerList.Email = node.InnerText;
                    }

                }
                // The output file is opened in append mode and closed once per record. Lines
                // accumulate across calls in document order, and existing content is never
                // cleared.
                if (!File.Exists(ISMFilePath))
                {
                    FileStream fs = File.Create(ISMFilePath);
                    fs.Close();
                }

                StreamWriter sw = new StreamWriter(ISMFilePath, true);
                //new line to add to write file
                sw.WriteLine(fileData + customerList.Phone + "|" + customerList.Email);
                //close writer
                sw.Close();
            }
            return ISMFilePath;
        }


        /// <summary>
        /// Writes one "RC|U|" line per customer with twelve fields. A missing field leaves an empty
        /// slot, because concatenating null gives an empty string: a customer with only FullName
        /// "A" and ListID "1" yields "RC|U|A|1||||||||||".
        /// </summary>
        public static string GenerateISISCustomerFormat(string response, string ISMFilePath, string clientID)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(response);
            // GetElementsByTagName searches the whole response, so CustomerRet elements at any
            // depth are included.
            XmlNodeList customerNodeList = doc.GetElementsByTagName("CustomerRet");
            foreach (XmlNode customerNode in customerNodeList)
            {
                QBCustomerList customerList = new QBCustomerList();
                foreach (XmlNode node in customerNode.ChildNodes)
                {
                    if (node.Name.Equals("FullName"))
                    {
                        customerList.FullName = node.InnerText;
                    }
                    if (node.Name.Equals("ListID"))
                    {
                        customerList.ListId = node.InnerText;
                    }
                    if (node.Name.Equals("CompanyName"))
                    {
                        customerList.ComapanyName = node.InnerText;
                    }
                    if (node.Name.Equals("Contact"))
                    {
                        customerList.Contact = node.InnerText;
                    }
                    if (node.Name.Equals("Phone"))
                    {
                        customerList.Phone = node.InnerText;
                    }
                    if (node.Name.Equals("Email"))
                    {
                        customerList.Email = node.InnerText;
                    }
                    // Only Addr1, Addr2, City, State, PostalCode and Country are read from the
                    // billing address. Other address lines are dropped.
                    if (node.Name.Equals("BillAddress"))
                    {
                        foreach (XmlNode addrNode in node.ChildNodes)
                        {
                            if (addrNode.Name.Equals("Addr1"))
                            {
                                customerList.BillAddr1 = addrNode.InnerText;
                            }
                            if (addrNode.Name.Equals("Addr2"))
                            {
                                customerList.BillAddr2 = addrNode.InnerText;
                            }
                            if (addrNode.Name.Equals("City"))
                            {
                                customerList.City = addrNode.InnerText;
                            }
                            if (addrNode.Name.Equals("State"))
                            {
                                customerList.State = addrNode.InnerText;
                            }
                            if (addrNode.Name.Equals("PostalCode"))
                            {
                                customerList.PostalCode = addrNode.InnerText;
                            }
                            if (addrNode.Name.Equals("Country"))
                            {
                                customerList.Country = addrNode.InnerText;
                            }
                        }
                    }
                }

                if (!File.Exists(ISMFilePath))
                {
                    FileStream fs = File.Create(ISMFilePath);
                    fs.Close();
                }

                // Field order is FullName, ListID, company, contact, phone, two address lines,
                // city, state, postal code, country, email. A downstream reader relies on these
                // positions.
                StreamWriter sw = new StreamWriter(ISMFilePath, true);
                //new line to add to write file
                sw.WriteLine("RC|U|" + customerList.FullName
                                     + "|" + customerList.ListId
                                     + "|" + customerList.ComapanyName
                                     + "|" + customerList.Contact
                                     + "|" + customerList.Phone
                                     + "|" + customerList.BillAddr1
                                     + "|" + customerList.BillAddr2
                                     + "|" + customerList.City
                                     + "|" + customerList.State
                                     + "|" + customerList.PostalCode
                                     + "|" + customerList.Country
                                     + "|" + customerList.Email);
                //close writer
                sw.Close();
            }
            return ISMFilePath;

        }

        /// <summary>
        /// Mirrors the customer formatter for VendorRet records, using Name and VendorAddress and
        /// producing the same twelve-field "RC|U|" layout.
        /// </summary>
        public static string GenerateISISVendorFormat(string response, string ISMFilePath, string clientID)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(response);
            XmlNodeList customerNodeList = doc.GetElementsByTagName("VendorRet");
            foreach (XmlNode customerNode in customerNodeList)
            {
                VendorList vendorList = new VendorList();
                foreach (XmlNode node in customerNode.ChildNodes)
                {
                    if (node.Name.Equals("Name"))
                    {
                        vendorList.Name = node.InnerText;
                    }
                    if (node.Name.Equals("ListID"))
                    {
                        // The vendor's ListID is stored in and read from the first slot of the
                        // ListID array.
                        vendorList.ListID[0] = node.InnerText;
                    }
                    if (node.Name.Equals("CompanyName"))
                    {
                        vendorList.CompanyName = node.InnerText;
                    }
                    if (node.Name.Equals("Contact"))
                    {
                        vendorList.Contact = node.InnerText;
                    }
                    if (node.Name.Equals("Phone"))
                    {
                        vendorList.Phone = node.InnerText;
                    }
                    if (node.Name.Equals("Email"))
                    {
                        vendorList.Email = node.InnerText;
                    }
                    // Address fields come from VendorAddress and fill the same positions as the
                    // customer billing address.
                    if (node.Name.Equals("VendorAddress"))
                    {
                        foreach (XmlNode addrNode in node.ChildNodes)
                        {
                            if (addrNode.Name.Equals("Addr1"))
                            {
                                vendorList.Addr1 = addrNode.InnerText;
                            }
                            if (addrNode.Name.Equals("Addr2"))
                            {
                                vendorList.Addr2 = addrNode.InnerText;
                            }
                            if (addrNode.Name.Equals("City"))
                            {
                                vendorList.City = addrNode.InnerText;
                            }
                            if (addrNode.Name.Equals("State"))
                            {
                                vendorList.State = addrNode.InnerText;
                            }
                            if (addrNode.Name.Equals("PostalCode"))
                            {
                                vendorList.PostalCode = addrNode.InnerText;
                            }
                            if (addrNode.Name.Equals("Country"))
                            {
                                vendorList.Country = addrNode.InnerText;
                            }
                        }
                    }
                }

                if (!File.Exists(ISMFilePath))
                {
                    FileStream fs = File.Create(ISMFilePath);
                    fs.Close();
                }

                // As with customers, the file is reopened in append mode for every vendor, so
                // repeated calls add duplicate lines rather than replacing them.
                StreamWriter sw = new StreamWriter(ISMFilePath, true);
                //new line to add to write file
                sw.WriteLine("RC|U|" + vendorList.Name
                                     + "|" + vendorList.ListID[0]
                                     + "|" + vendorList.CompanyName
                                     + "|" + vendorList.Contact
                                     + "|" + vendorList.Phone
                                     + "|" + vendorList.Addr1
                                     + "|" + vendorList.Addr2
                                     + "|" + vendorList.City
                                     + "|" + vendorList.State
                                     + "|" + vendorList.PostalCode
                                     + "|" + vendorList.Country
                                     + "|" + vendorList.Email);
                //close writer
                sw.Close();
            }
            // The path is returned unchanged, even when no vendor records were found and nothing
            // was written.
            return ISMFilePath;
        }
    }

}

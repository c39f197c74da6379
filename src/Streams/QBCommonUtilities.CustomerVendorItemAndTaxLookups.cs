/*
 * Sends single qbXML queries to QuickBooks through the QBXMLRP2 request processor, then either
 * returns the raw response or pulls one value out of it. Every method builds its request the same
 * way: it takes the qbXML version from the CommonUtilities singleton, creates one stopOnError
 * message set and puts in it one query with requestID 1. Each method then ends the session named
 * by the singleton's QBSessionTicket, opens a new session on the given company file, sends the
 * request and ends that new session in a finally block; none of them updates the singleton's
 * ticket. The methods that return the raw response also save the request and response under the
 * folder named by the LOGS app setting, while the lookup methods walk the response, keep the last
 * matching value and return an empty string when nothing matches. Error handling differs: four
 * methods let processor exceptions through, one logs them and returns empty, and three rethrow COM
 * errors as plain exceptions.
 */
using BriveVel;
using Interop.QBXMLRP2;
using System;
using System.Xml;
using System.Configuration;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace Streams
{
    public partial class QBCommonUtilities
    {
        /// <summary>
        /// Getting Customer List by customer name
        /// </summary>
        /// <param name="QBFileName">path of QB company file</param>
        /// <param name="name">customer name</param>
        /// <returns>xml response string that is returned from the QB</returns>
        public static string GetCustomerListByName(string QBFileName, string name)
        {
            // The request is built as a DOM and serialized once with OuterXml, so special
            // characters in the filter text are escaped by XmlDocument rather than by hand.
            XmlDocument inputxmldoc = new XmlDocument();
            inputxmldoc.AppendChild(inputxmldoc.CreateXmlDeclaration("1.0", null, null));
            // The qbxml processing instruction must come before the QBXML root element; its
            // version comes from the singleton's SuportedVersion, so every request in this class
            // asks for the same qbXML version.
            inputxmldoc.AppendChild(inputxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement QBXML = inputxmldoc.CreateElement("QBXML");
            inputxmldoc.AppendChild(QBXML);

            XmlElement QBXMLMsgsRq = inputxmldoc.CreateElement("QBXMLMsgsRq");
            QBXML.AppendChild(QBXMLMsgsRq);
            // stopOnError makes QuickBooks stop at the first failing request in this message set;
            // there is only one request here, tagged requestID 1.
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement CustListQueryRq = inputxmldoc.CreateElement("CustomerQueryRq");
            QBXMLMsgsRq.AppendChild(CustListQueryRq);
            CustListQueryRq.SetAttribute("requestID", "1");

            XmlElement NameFilter = inputxmldoc.CreateElement("FullName");
            // AppendChild returns the appended node, so the InnerText assignment fills the
            // FullName element that now sits inside CustomerQueryRq.
            CustListQueryRq.AppendChild(NameFilter).InnerText = name;

            string qbXMLMsgs = inputxmldoc.OuterXml;

            string resp = string.Empty;
            string strResponse = string.Empty;

            // The session that the singleton's ticket names is ended first, and any failure, such
            // as an already closed or empty ticket, is ignored so that the call can still go on to
            // open its own session below.
            try
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {

            }

            // If BeginSession or ProcessRequest fails here, the exception goes straight to the
            // caller, because there is no catch around these calls.
            resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

            // The finally ends the session opened above even if ProcessRequest throws; the
            // exception itself still reaches the caller, and the logging below is then skipped.
            try
            {
                // resp is the session ticket returned by BeginSession, so the request runs inside
                // that new session and not the singleton's one.
                strResponse = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(resp, qbXMLMsgs);
            }
            finally
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(resp);
            }

            // All of the logging sits inside one catch-all block, so a missing setting, an
            // unwritable folder or a malformed response only skips the log files and never changes
            // the returned response.
            try
            {
                // AppSettings.Get returns null when the LOGS key is absent; StartsWith then
                // throws, the outer catch takes it, and nothing is logged.
                string LogPath = ConfigurationManager.AppSettings.Get("LOGS");

                // A leading separator marks the setting as relative to the application folder. For
                // example, a startup path of C:\Program Files\App and a setting of \Logs give
                // C:\Program Files\App\Logs.
                if (LogPath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    // The Program Files part is then swapped for the shared documents folder of
                    // the platform. On a non-XP system the example above becomes
                    // C:\Users\Public\Documents\App\Logs; if OSName is null, the inner catch keeps
                    // the unswapped path.
                    LogPath = Application.StartupPath + LogPath;
                    try
                    {
                        // Only the substring "XP" in the singleton's OSName picks the older All
                        // Users layout; every other value gets the Users\Public layout.
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            LogPath = LogPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            LogPath = LogPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                }

                // The same swap is also applied to absolute settings whose folder does not exist
                // yet; CreateDirectory then creates any missing parent folders along with the last
                // one.
                if (!Directory.Exists(LogPath))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            LogPath = LogPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            LogPath = LogPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                    Directory.CreateDirectory(LogPath);
                }
                // The file names are fixed and shared by every method in this class, so each call
                // overwrites the request and response files left by the previous call.
                inputxmldoc.Save(LogPath + "\\ExportRequest.xml");
                // An empty response means no response file is written; only the request file is
                // saved for that call.
                if (strResponse != string.Empty)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // The response text is parsed again before saving, so text that is not
                    // well-formed XML makes LoadXml throw; the request file has already been
                    // written by then.
                    xmlDoc.LoadXml(strResponse);
                    xmlDoc.Save(LogPath + "\\ExportResponse.xml");
                }
            }
            catch
            {
            }
            // The raw qbXML text is returned even when QuickBooks reports an error status inside
            // it, so callers must check the status attributes themselves.
            return strResponse;
        }

        /// <summary>
        /// Getting Customer List by List ID
        /// </summary>
        /// <param name="QBFileName">path of QB company file</param>
        /// <param name="listID">Customer listID</param>
        /// <returns>xml response string that is returned from the QB</returns>
        public static string GetCustomerList(string QBFileName, string listID)
        {
            XmlDocument inputxmldoc = new XmlDocument();
            inputxmldoc.AppendChild(inputxmldoc.CreateXmlDeclaration("1.0", null, null));
            inputxmldoc.AppendChild(inputxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement QBXML = inputxmldoc.CreateElement("QBXML");
            inputxmldoc.AppendChild(QBXML);

            XmlElement QBXMLMsgsRq = inputxmldoc.CreateElement("QBXMLMsgsRq");
            QBXML.AppendChild(QBXMLMsgsRq);
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement CustListQueryRq = inputxmldoc.CreateElement("CustomerQueryRq");
            QBXMLMsgsRq.AppendChild(CustListQueryRq);
            CustListQueryRq.SetAttribute("requestID", "1");

            XmlElement CustListFilter = inputxmldoc.CreateElement("ListID");
            // Filtering by ListID instead of FullName is the only difference from
            // GetCustomerListByName; the session handling and logging are the same.
            CustListQueryRq.AppendChild(CustListFilter).InnerText = listID;

            string qbXMLMsgs = inputxmldoc.OuterXml;

            string resp = string.Empty;
            string strResponse = string.Empty;

            try
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {

            }

            // BeginSession is outside any try, so if it throws, no EndSession is attempted for
            // this call and the exception goes to the caller.
            resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

            try
            {
                strResponse = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(resp, qbXMLMsgs);
            }
            finally
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(resp);
            }

            try
            {
                string LogPath = ConfigurationManager.AppSettings.Get("LOGS");

                if (LogPath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    LogPath = Application.StartupPath + LogPath;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            LogPath = LogPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            LogPath = LogPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                }

                if (!Directory.Exists(LogPath))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            LogPath = LogPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            LogPath = LogPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                    Directory.CreateDirectory(LogPath);
                }
                inputxmldoc.Save(LogPath + "\\ExportRequest.xml");
                if (strResponse != string.Empty)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strResponse);
                    xmlDoc.Save(LogPath + "\\ExportResponse.xml");
                }
            }
            catch
            {
            }
            return strResponse;
        }

        /// <summary>
        /// Getting Vender List by List ID
        /// </summary>
        /// <param name="QBFileName">path of QB company file</param>
        /// <param name="listID">Vendor listID</param>
        /// <returns>xml response string that is returned from the QB</returns>
        public static string GetVendorList(string QBFileName, string listID)
        {
            XmlDocument inputxmldoc = new XmlDocument();
            inputxmldoc.AppendChild(inputxmldoc.CreateXmlDeclaration("1.0", null, null));
            inputxmldoc.AppendChild(inputxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement QBXML = inputxmldoc.CreateElement("QBXML");
            inputxmldoc.AppendChild(QBXML);

            XmlElement QBXMLMsgsRq = inputxmldoc.CreateElement("QBXMLMsgsRq");
            QBXML.AppendChild(QBXMLMsgsRq);
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // The query filters vendors by ListID and is built the same way as the customer
            // queries.
            XmlElement VendorListQueryRq = inputxmldoc.CreateElement("VendorQueryRq");
            QBXMLMsgsRq.AppendChild(VendorListQueryRq);
            VendorListQueryRq.SetAttribute("requestID", "1");

            XmlElement VendorListFilter = inputxmldoc.CreateElement("ListID");
            VendorListQueryRq.AppendChild(VendorListFilter).InnerText = listID;

            string qbXMLMsgs = inputxmldoc.OuterXml;

            string resp = string.Empty;
            string strResponse = string.Empty;

            try
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {

            }

            // The session opened here stays open through the log block below and is ended only by
            // the finally that wraps ProcessRequest.
            resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

            try
            {
                string LogPath = ConfigurationManager.AppSettings.Get("LOGS");

                if (LogPath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    LogPath = Application.StartupPath + LogPath;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            LogPath = LogPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            LogPath = LogPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                }

                if (!Directory.Exists(LogPath))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            LogPath = LogPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            LogPath = LogPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                    Directory.CreateDirectory(LogPath);
                }
                inputxmldoc.Save(LogPath + "\\ExportRequest.xml");
                if (strResponse != string.Empty)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strResponse);
                    xmlDoc.Save(LogPath + "\\ExportResponse.xml");
                }
            }
            catch
            {
            }
            // The finally ends the session opened above whether or not ProcessRequest succeeds;
            // any exception from ProcessRequest reaches the caller.
            try
            {
                strResponse = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(resp, qbXMLMsgs);
            }
            finally
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(resp);
            }
            return strResponse;
        }

        /// <summary>
        /// Getting Item Service Price
        /// </summary>
        /// <param name="QBFileName">path of QB company file</param>
        /// <param name="ItemServiceName">Item Service Name</param>
        /// <returns>price of the service item, or an empty string</returns>
        public static string GetPriceFromItemSerivceQuery(string QBFileName, string ItemServiceName)
        {
            XmlDocument inputxmldoc = new XmlDocument();
            inputxmldoc.AppendChild(inputxmldoc.CreateXmlDeclaration("1.0", null, null));
            inputxmldoc.AppendChild(inputxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement QBXML = inputxmldoc.CreateElement("QBXML");
            inputxmldoc.AppendChild(QBXML);

            XmlElement QBXMLMsgsRq = inputxmldoc.CreateElement("QBXMLMsgsRq");
            QBXML.AppendChild(QBXMLMsgsRq);
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement ItemServiceQueryRq = inputxmldoc.CreateElement("ItemServiceQueryRq");
            QBXMLMsgsRq.AppendChild(ItemServiceQueryRq);
            ItemServiceQueryRq.SetAttribute("requestID", "1");

            XmlElement NameFilter = inputxmldoc.CreateElement("FullName");
            // The service item is looked up by its full name; the price is read from the reply
            // below rather than returned raw.
            ItemServiceQueryRq.AppendChild(NameFilter).InnerText = ItemServiceName;

            string qbXMLMsgs = inputxmldoc.OuterXml;

            string resp = string.Empty;
            string strResponse = string.Empty;

            string itemPrice = string.Empty;

            try
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {

            }

            // BeginSession and ProcessRequest share one try block, so a failure in either is
            // logged instead of thrown.
            try
            {
                resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

                strResponse = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(resp, qbXMLMsgs);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                // Any exception is written to the error log as its message followed by its stack
                // trace, and the price is returned empty; the finally below still runs before this
                // return.
                return itemPrice;
            }
            finally
            {
                // If BeginSession failed, resp is still empty and this EndSession call may fail as
                // well; that failure is swallowed so it cannot replace the logged error.
                try { ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(resp); }
                catch { }
            }

            XmlDocument custRetDoc = new XmlDocument();

            // An empty response skips parsing and the method returns the empty itemPrice.
            if (strResponse != string.Empty)
            {
                custRetDoc.LoadXml(strResponse);
                XmlNodeList custNodes = custRetDoc.GetElementsByTagName("ItemServiceRet");
                // GetElementsByTagName searches the whole reply, and every match overwrites
                // itemPrice, so the last price wins. For example, two ItemServiceRet nodes priced
                // 10 and 25 return "25".
                foreach (XmlNode node in custNodes)
                {
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // A SalesOrPurchase block holds a single Price, which is taken as is.
                        if (childNode.Name.Equals("SalesOrPurchase"))
                        {
                            foreach (XmlNode childNode1 in childNode.ChildNodes)
                            {
                                if (childNode1.Name.Equals("Price"))
                                {
                                    itemPrice = childNode1.InnerText;
                                }
                            }
                        }
                        // A SalesAndPurchase block holds separate sales and purchase prices; only
                        // SalesPrice is read, so the purchase cost is never returned.
                        if (childNode.Name.Equals("SalesAndPurchase"))
                        {
                            foreach (XmlNode childNode1 in childNode.ChildNodes)
                            {
                                if (childNode1.Name.Equals("SalesPrice"))
                                {
                                    itemPrice = childNode1.InnerText;
                                }
                            }
                        }
                    }
                }
            }
            // The price comes back as the text found in the reply; no numeric parsing or
            // formatting is done here.
            return itemPrice;
        }

        /// <summary>
        /// Getting Item Sale Tax 
        /// </summary>
        /// <param name="QBFileName">path of QB company file</param>
        /// <param name="FullName">Sales tax code full name</param>
        /// <returns>full name of the item sales tax, or an empty string</returns>
        public static string GetItemSaleTaxFullName(string QBFileName, string FullName)
        {
            string itemSaleTx = string.Empty;
            XmlDocument inputxmldoc = new XmlDocument();
            inputxmldoc.AppendChild(inputxmldoc.CreateXmlDeclaration("1.0", null, null));
            inputxmldoc.AppendChild(inputxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement QBXML = inputxmldoc.CreateElement("QBXML");
            inputxmldoc.AppendChild(QBXML);

            XmlElement QBXMLMsgsRq = inputxmldoc.CreateElement("QBXMLMsgsRq");
            QBXML.AppendChild(QBXMLMsgsRq);
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement itemSaltaxQueryRq = inputxmldoc.CreateElement("SalesTaxCodeQueryRq");
            QBXMLMsgsRq.AppendChild(itemSaltaxQueryRq);
            itemSaltaxQueryRq.SetAttribute("requestID", "1");
            XmlElement NameFilter = inputxmldoc.CreateElement("FullName");
            NameFilter.InnerText = FullName;
            // Setting InnerText before appending gives the same FullName element as the
            // append-then-set style used in the methods above.
            itemSaltaxQueryRq.AppendChild(NameFilter);

            string qbXMLMsgs = inputxmldoc.OuterXml;

            string resp = string.Empty;
            string strResponse = string.Empty;

            try
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {

            }

            // Both COM calls share one try, so a COMException from either of them goes through the
            // rewrap below.
            try
            {
                resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

                strResponse = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(resp, qbXMLMsgs);
            }
            catch (COMException ex)
            {
                // Only the message of the COMException survives in the new plain Exception; its
                // error code and stack trace are lost. Other exception types pass through
                // unchanged.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The session is ended on every path, and any error from ending it is ignored so
                // that it cannot hide the exception above.
                try { ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(resp); }
                catch { }
            }

            XmlDocument custRetDoc = new XmlDocument();

            if (strResponse != string.Empty)
            {
                custRetDoc.LoadXml(strResponse);
                // Each SalesTaxCodeRet in the reply is scanned; a FullName query normally returns
                // at most one, but if there are more, the last one scanned wins.
                XmlNodeList custNodes = custRetDoc.GetElementsByTagName("SalesTaxCodeRet");
                foreach (XmlNode node in custNodes)
                {
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // Only the FullName inside ItemSalesTaxRef is read; the ListID in the same
                        // reference is ignored.
                        if (childNode.Name.Equals("ItemSalesTaxRef"))
                        {
                            foreach (XmlNode TNode in childNode.ChildNodes)
                            {
                                if (TNode.Name.Equals("FullName"))
                                {
                                    itemSaleTx = TNode.InnerText;
                                }
                            }
                        }
                    }
                }
            }
            // An empty result means no response, no SalesTaxCodeRet, or a tax code without an
            // ItemSalesTaxRef.
            return itemSaleTx;
        }

        /// <summary>
        /// Getting Item Purchase Tax 
        /// </summary>
        /// <param name="QBFileName">path of QB company file</param>
        /// <param name="FullName">Sales tax code full name</param>
        /// <returns>full name of the item purchase tax, or an empty string</returns>
        public static string GetItemPurchaseTaxFullName(string QBFileName, string FullName)
        {
            string itemSaleTx = string.Empty;
            XmlDocument inputxmldoc = new XmlDocument();
            inputxmldoc.AppendChild(inputxmldoc.CreateXmlDeclaration("1.0", null, null));
            inputxmldoc.AppendChild(inputxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement QBXML = inputxmldoc.CreateElement("QBXML");
            inputxmldoc.AppendChild(QBXML);

            XmlElement QBXMLMsgsRq = inputxmldoc.CreateElement("QBXMLMsgsRq");
            QBXML.AppendChild(QBXMLMsgsRq);
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // This sends the same SalesTaxCodeQueryRq as GetItemSaleTaxFullName; only the
            // reference read from the reply differs.
            XmlElement itemPurhsTaxRq = inputxmldoc.CreateElement("SalesTaxCodeQueryRq");
            QBXMLMsgsRq.AppendChild(itemPurhsTaxRq);
            itemPurhsTaxRq.SetAttribute("requestID", "1");
            XmlElement NameFilter = inputxmldoc.CreateElement("FullName");
            NameFilter.InnerText = FullName;
            itemPurhsTaxRq.AppendChild(NameFilter);

            string qbXMLMsgs = inputxmldoc.OuterXml;

            string resp = string.Empty;
            string strResponse = string.Empty;

            try
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {

            }

            try
            {
                resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

                strResponse = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(resp, qbXMLMsgs);
            }
            catch (COMException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                try { ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(resp); }
                catch { }
            }

            XmlDocument custRetDoc = new XmlDocument();

            if (strResponse != string.Empty)
            {
                custRetDoc.LoadXml(strResponse);
                XmlNodeList custNodes = custRetDoc.GetElementsByTagName("SalesTaxCodeRet");
                foreach (XmlNode node in custNodes)
                {
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // ItemPurchaseTaxRef is read here in place of ItemSalesTaxRef, and again
                        // the last FullName found wins.
                        if (childNode.Name.Equals("ItemPurchaseTaxRef"))
                        {
                            foreach (XmlNode TNode in childNode.ChildNodes)
                            {
                                if (TNode.Name.Equals("FullName"))
                                {
                                    itemSaleTx = TNode.InnerText;
                                }
                            }
                        }
                    }
                }
            }
            // The result is empty when the tax code has no purchase tax reference or the reply is
            // empty.
            return itemSaleTx;
        }

        /// <summary>
        /// Getting Tax Rate from Tax Code or item Sale Tax
        /// </summary>
        /// <param name="QBFileName">path of QB company file</param>
        /// <param name="name">Name</param>
        /// <returns>tax rate of the matching item sales tax, or an empty string</returns>
        public static string GetTaxRateFromSalesTaxCode(string QBFileName, string name)
        {
            string _taxRate = string.Empty;
            XmlDocument inputxmldoc = new XmlDocument();
            inputxmldoc.AppendChild(inputxmldoc.CreateXmlDeclaration("1.0", null, null));
            inputxmldoc.AppendChild(inputxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement QBXML = inputxmldoc.CreateElement("QBXML");
            inputxmldoc.AppendChild(QBXML);

            XmlElement QBXMLMsgsRq = inputxmldoc.CreateElement("QBXMLMsgsRq");
            QBXML.AppendChild(QBXMLMsgsRq);
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            XmlElement itemSaltaxQueryRq = inputxmldoc.CreateElement("ItemSalesTaxQueryRq");
            QBXMLMsgsRq.AppendChild(itemSaltaxQueryRq);
            itemSaltaxQueryRq.SetAttribute("requestID", "1");
            // This query uses a NameFilter instead of an exact FullName, so its match is broader
            // than in the other lookups.
            XmlElement NameFilter = inputxmldoc.CreateElement("NameFilter");
            itemSaltaxQueryRq.AppendChild(NameFilter);
            XmlElement MatchCriterion = inputxmldoc.CreateElement("MatchCriterion");
            // Contains matches every item sales tax whose name includes the given text. For
            // example, "State" matches both "State Tax" and "Upstate".
            MatchCriterion.InnerText = "Contains";
            NameFilter.AppendChild(MatchCriterion);
            XmlElement Name = inputxmldoc.CreateElement("Name");
            Name.InnerText = name;
            NameFilter.AppendChild(Name);

            string qbXMLMsgs = inputxmldoc.OuterXml;

            string resp = string.Empty;
            string strResponse = string.Empty;

            try
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {

            }

            try
            {
                // BeginSession and ProcessRequest run in one try, so COM failures from both are
                // rewrapped in the same way as in the tax name lookups.
                resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

                strResponse = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(resp, qbXMLMsgs);
            }
            catch (COMException ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                try { ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(resp); }
                catch { }
            }

            XmlDocument mainDoc = new XmlDocument();

            if (strResponse != string.Empty)
            {
                mainDoc.LoadXml(strResponse);
                // Every ItemSalesTaxRet that the Contains filter returned is scanned in the order
                // of the reply.
                XmlNodeList nodeList = mainDoc.GetElementsByTagName("ItemSalesTaxRet");
                foreach (XmlNode node in nodeList)
                {
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // Each TaxRate overwrites the last one, so when several names match, the
                        // rate of the last match in the reply is returned.
                        if (childNode.Name.Equals("TaxRate"))
                        {
                            _taxRate = childNode.InnerText;
                        }
                    }
                }
            }
            return _taxRate;
        }

        /// <summary>
        /// Getting All the From Quick Book with Modified Date Filter
        /// </summary>
        /// <param name="QBFileName">path of file</param>
        /// <param name="FromDate">Start Date</param>
        /// <param name="ToDate">To Date</param>
        /// <returns>xml response string that is returned from the QB</returns>
        public static string GetListFromQuickBookModifiedDate(string TransTypeReq, string QBFileName, DateTime FromDate, string ToDate)
        {

            // TransTypeReq is used as the query element's name and, with Rq changed to Rs, as the
            // response element to look for, so it must be a qbXML query request name ending in Rq.
            XmlDocument inputxmldoc = new XmlDocument();
            inputxmldoc.AppendChild(inputxmldoc.CreateXmlDeclaration("1.0", null, null));
            inputxmldoc.AppendChild(inputxmldoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));

            XmlElement QBXML = inputxmldoc.CreateElement("QBXML");
            inputxmldoc.AppendChild(QBXML);
            XmlElement QBXMLMsgsRq = inputxmldoc.CreateElement("QBXMLMsgsRq");
            QBXML.AppendChild(QBXMLMsgsRq);
            QBXMLMsgsRq.SetAttribute("onError", "stopOnError");

            // The caller's TransTypeReq becomes the element name directly, for example
            // InvoiceQueryRq, so a single method serves every list and transaction type.
            XmlElement TxnQueryRq = inputxmldoc.CreateElement(TransTypeReq);
            QBXMLMsgsRq.AppendChild(TxnQueryRq);
            TxnQueryRq.SetAttribute("requestID", "1");


            XmlElement modifiedDateFilter = inputxmldoc.CreateElement("ModifiedDateRangeFilter");
            TxnQueryRq.AppendChild(modifiedDateFilter);

            // The UTC offset is taken at FromDate rather than now, so a daylight-saving change
            // between the two dates gives the offset that was in force on FromDate.
            TimeZone localZone = TimeZone.CurrentTimeZone;
            TimeSpan currentOffset = localZone.GetUtcOffset(FromDate);
            string offSet = string.Empty;
            // TimeSpan.ToString gives "hh:mm:ss" with a leading minus only for negative offsets,
            // and dropping the last three characters removes ":ss". For example, 05:30:00 becomes
            // "+05:30", -08:00:00 becomes "-08:00", and zero becomes "+00:00".
            if (!currentOffset.ToString().Contains("-") && !currentOffset.ToString().Contains("+"))
            {
                offSet = "+" + currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3);
            }
            else if (currentOffset.ToString().Contains("-"))
            {
                offSet = currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3);
            }
            else if (currentOffset.ToString().Contains("+"))
            {
                offSet = "+" + currentOffset.ToString().Substring(0, currentOffset.ToString().Length - 3);
            }

            XmlElement fromModifiedDate = inputxmldoc.CreateElement("FromModifiedDate");
            XmlElement FromModifiedDate = (XmlElement)modifiedDateFilter.AppendChild(fromModifiedDate);
            // The local time is written without a zone and then the offset is appended, giving the
            // form yyyy-MM-ddTHH:mm:ss+05:30 that the qbXML date-time fields accept.
            FromModifiedDate.InnerText = FromDate.ToString("yyyy-MM-ddTHH:mm:ss") + offSet.ToString();

            XmlElement ToModifiedDate = inputxmldoc.CreateElement("ToModifiedDate");
            XmlElement toModifiedDate = (XmlElement)modifiedDateFilter.AppendChild(ToModifiedDate);
            toModifiedDate.InnerText = string.Empty;

            // Children are serialized in the order they are appended, so IncludeLineItems always
            // follows ModifiedDateRangeFilter. It is added for every query type except
            // TimeTrackingQueryRq and PriceLevelQueryRq.
            if (TransTypeReq != "TimeTrackingQueryRq" && TransTypeReq != "PriceLevelQueryRq")
            {
                XmlElement IncludeLineItems = inputxmldoc.CreateElement("IncludeLineItems");
                TxnQueryRq.AppendChild(IncludeLineItems).InnerText = "1";
            }

            // OwnerID 0 asks QuickBooks to include public custom fields in each returned item.
            // Only the inventory, non-inventory and service item queries get it.
            if (TransTypeReq == "ItemInventoryQueryRq")
            {
                XmlElement ownerID = inputxmldoc.CreateElement("OwnerID");
                TxnQueryRq.AppendChild(ownerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemNonInventoryQueryRq")
            {
                XmlElement ownerID = inputxmldoc.CreateElement("OwnerID");
                TxnQueryRq.AppendChild(ownerID).InnerText = "0";
            }
            if (TransTypeReq == "ItemServiceQueryRq")
            {
                XmlElement ownerID = inputxmldoc.CreateElement("OwnerID");
                TxnQueryRq.AppendChild(ownerID).InnerText = "0";
            }

            string qbXMLMsgs = inputxmldoc.OuterXml;

            string resp = string.Empty;
            string strResponse = string.Empty;


            try
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {

            }

            // As in the customer queries, a BeginSession failure here skips the EndSession in the
            // finally and reaches the caller.
            resp = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).BeginSession(QBFileName, QBFileMode.qbFileOpenDoNotCare);

            try
            {
                strResponse = ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).ProcessRequest(resp, qbXMLMsgs);
            }
            finally
            {
                ((IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).EndSession(resp);
            }

            // Both the file logging and the status collection sit in one catch-all block, so a
            // failure in either only stops them and the raw response is still returned.
            try
            {
                string LogPath = ConfigurationManager.AppSettings.Get("LOGS");

                if (LogPath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    LogPath = Application.StartupPath + LogPath;
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            LogPath = LogPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            LogPath = LogPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                }

                if (!Directory.Exists(LogPath))
                {
                    try
                    {
                        if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            LogPath = LogPath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
                        else
                            LogPath = LogPath.Replace("Program Files", "Users\\Public\\Documents");
                    }
                    catch { }
                    Directory.CreateDirectory(LogPath);
                }
                inputxmldoc.Save(LogPath + "\\ExportRequest.xml");
                if (strResponse != string.Empty)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strResponse);
                    xmlDoc.Save(LogPath + "\\ExportResponse.xml");
                }
                string msg = string.Empty;
                string listIDs = string.Empty;
                // The response is parsed a second time here, independently of the copy saved
                // above, to read the status attributes.
                if (strResponse != string.Empty)
                {
                    XmlDocument oXmlDoc = new XmlDocument();
                    oXmlDoc.LoadXml(strResponse);
                    // The response path comes from the request name: InvoiceQueryRq gives
                    // /QBXML/QBXMLMsgsRs/InvoiceQueryRs. Replace changes every "Rq" in the name,
                    // not just the suffix.
                    foreach (XmlNode node in oXmlDoc.SelectNodes("/QBXML/QBXMLMsgsRs/" + TransTypeReq.Replace("Rq", "Rs")))
                    {
                        // A missing statusSeverity attribute throws a NullReferenceException that
                        // the outer catch swallows, which ends the collection for this call.
                        string statusSeverity = node.Attributes["statusSeverity"].Value.ToString();
                        // Only the Info, Error and Warn severities add a line; any other value is
                        // skipped.
                        if (statusSeverity == "Info" || statusSeverity == "Error" || statusSeverity == "Warn")
                        {
                            listIDs = string.Empty;
                            try
                            {
                                node.Attributes["requestID"].Value.ToString();
                            }
                            catch
                            { }
                            // statusMessage must be present too, or the outer catch ends the loop
                            // in the same way.
                            msg = node.Attributes["statusMessage"].Value.ToString();
                            // Any message without "Status OK" is kept with an "Export Error"
                            // heading; a successful status becomes an empty string, so a blank
                            // line is still appended for it.
                            if (!msg.Contains("Status OK"))
                            {
                                msg = "\nThe Export Error is : ";
                                msg += "\n ";
                                msg += node.Attributes["statusMessage"].Value.ToString();
                            }
                            else
                                msg = string.Empty;
                            // The text goes into the singleton's shared sb, so each call adds to
                            // the messages built up by earlier calls rather than replacing them.
                            CommonUtilities.GetInstance().sb.AppendLine(msg.ToString());
                        }

                    }
                }
            }
            catch
            { }

            // The raw response is returned whether or not the status loop found errors; the error
            // text exists only in the shared sb.
            return strResponse;
        }
    }
}

/*
 * Queries QuickBooks with qbXML requests for accounts and items, and collects their full names
 * into this collection, a string list or a DataTable. Each Populate method and GetItemType builds
 * its own request document and ends the shared session from CommonUtilities. It then opens a new
 * session on the given file, sends the request, closes that session in a finally block, and
 * appends one QBAccountQueryList per returned Ret element. GetAllAccountList and
 * GetAllAccountNameType instead fetch through QBCommonUtilities.GetListFromQuickBook and keep the
 * raw reply in XmlFileData. They stop handling nodes once the TransactionImporter form's loader
 * worker is cancelled. Entries are appended and never cleared, so repeated calls on one instance
 * add to earlier results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using Streams;
namespace BriveVel
{
    /// <summary>
    /// Derives from Collection&lt;QBAccountQueryList&gt; so each Populate method can add to the
    /// instance and return it, letting callers bind or iterate the same object.
    /// </summary>
    public class QBAccountQueryListCollection : Collection<QBAccountQueryList>
    {
        /// <summary>
        /// Returns this collection after adding the full name of every Income account in
        /// QBFileName. Any QuickBooks or XML parsing error propagates to the caller.
        /// </summary>
        public Collection<QBAccountQueryList> PopulateIncomeAccountQuery(string QBFileName)
        {
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            // The qbxml processing instruction carries the version from
            // CommonUtilities.SuportedVersion, so the request is written against that version.
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            // With stopOnError, processing of the message set stops at the first failing request;
            // here there is only one request, with requestID 1.
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement accountQueryRq = outputXMLDoc.CreateElement("AccountQueryRq");
            qbXMLMsgsRq.AppendChild(accountQueryRq);
            accountQueryRq.SetAttribute("requestID", "1");
            XmlElement accountType = outputXMLDoc.CreateElement("AccountType");
            // AccountType filters the query to Income accounts, and IncludeRetElement limits each
            // returned AccountRet to its FullName child.
            accountQueryRq.AppendChild(accountType).InnerText = "Income";
            XmlElement includeRetElement = outputXMLDoc.CreateElement("IncludeRetElement");
            accountQueryRq.AppendChild(includeRetElement).InnerText = "FullName";
            string ticket = string.Empty;
            string response = string.Empty;
            try
            {
                // Closes whatever session the shared ticket refers to before a new one is opened
                // on QBFileName; any exception from this call is swallowed, so a stale or empty
                // ticket does not stop the query.
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            } //Do not care on these exception.

            // The new ticket is kept only in this local and its session is ended once the
            // request has been processed.
            ticket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            try
            {
                // The finally block closes the session even when ProcessRequest throws; the
                // exception still propagates, and no entries are added.
                response = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, outputXMLDoc.OuterXml);
            }
            finally
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(ticket);
            }
            // Only an empty reply skips parsing; any non-empty reply goes to LoadXml, which throws
            // if it is not well-formed XML.
            if (response != string.Empty)
            {
                XmlDocument outputXMLDocChartAccount = new XmlDocument();
                outputXMLDocChartAccount.LoadXml(response);
                // GetElementsByTagName matches AccountRet at any depth, so every account in the
                // reply is visited in document order.
                XmlNodeList nodeListChartAccount = outputXMLDocChartAccount.GetElementsByTagName("AccountRet");
                foreach (XmlNode node in nodeListChartAccount)
                {
                    QBAccountQueryList objAccountQueryList = new QBAccountQueryList();
                    // If an AccountRet has several FullName children the last one wins; if it has
                    // none, the entry is still added with FullName left at its default.
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name.Equals("FullName"))
                        {
                            objAccountQueryList.FullName = childNode.InnerText;
                        }
                    }
                    // One entry per AccountRet, with no duplicate check: three accounts in the
                    // reply add three entries after whatever the collection already held.
                    this.Add(objAccountQueryList);
                }
            }
            return this;
        }
        /// <summary>
        /// Follows the same steps as PopulateIncomeAccountQuery, but the AccountType filter is
        /// CostOfGoodsSold.
        /// </summary>
        public Collection<QBAccountQueryList> PopulateCOGSAccountQuery(string QBFileName)
        {
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement accountQueryRq = outputXMLDoc.CreateElement("AccountQueryRq");
            qbXMLMsgsRq.AppendChild(accountQueryRq);
            accountQueryRq.SetAttribute("requestID", "1");
            XmlElement accountType = outputXMLDoc.CreateElement("AccountType");
            accountQueryRq.AppendChild(accountType).InnerText = "CostOfGoodsSold";
            XmlElement includeRetElement = outputXMLDoc.CreateElement("IncludeRetElement");
            accountQueryRq.AppendChild(includeRetElement).InnerText = "FullName";
            string ticket = string.Empty;
            string response = string.Empty;
            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            } //Do not care on these exception.

            // Opens a separate session for this call; nothing is shared with sessions opened by
            // the other Populate methods apart from the swallowed EndSession on the shared ticket.
            ticket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            try
            {
                response = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, outputXMLDoc.OuterXml);
            }
            finally
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(ticket);
            }
            if (response != string.Empty)
            {
                XmlDocument outputXMLDocChartAccount = new XmlDocument();
                outputXMLDocChartAccount.LoadXml(response);
                XmlNodeList nodeListChartAccount = outputXMLDocChartAccount.GetElementsByTagName("AccountRet");
                foreach (XmlNode node in nodeListChartAccount)
                {
                    QBAccountQueryList objAccountQueryList = new QBAccountQueryList();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name.Equals("FullName"))
                        {
                            objAccountQueryList.FullName = childNode.InnerText;
                        }
                    }
                    this.Add(objAccountQueryList);
                }
            }
            return this;
        }
        /// <summary>
        /// Follows the same steps as the other account queries, but writes three AccountType
        /// elements instead of one.
        /// </summary>
        public Collection<QBAccountQueryList> PopulateAssetAccountQuery(string QBFileName)
        {
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement accountQueryRq = outputXMLDoc.CreateElement("AccountQueryRq");
            qbXMLMsgsRq.AppendChild(accountQueryRq);
            accountQueryRq.SetAttribute("requestID", "1");
            XmlElement accountType1 = outputXMLDoc.CreateElement("AccountType");
            // The three AccountType elements are appended in the order FixedAsset, OtherAsset,
            // OtherCurrentAsset, before IncludeRetElement, and are all sent in the one
            // AccountQueryRq.
            accountQueryRq.AppendChild(accountType1).InnerText = "FixedAsset";
            XmlElement accountType2 = outputXMLDoc.CreateElement("AccountType");
            accountQueryRq.AppendChild(accountType2).InnerText = "OtherAsset";
            XmlElement accountType3 = outputXMLDoc.CreateElement("AccountType");
            accountQueryRq.AppendChild(accountType3).InnerText = "OtherCurrentAsset";
            XmlElement includeRetElement = outputXMLDoc.CreateElement("IncludeRetElement");
            accountQueryRq.AppendChild(includeRetElement).InnerText = "FullName";
            string ticket = string.Empty;
            string response = string.Empty;
            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            } //Do not care on these exception.

            ticket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            try
            {
                response = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, outputXMLDoc.OuterXml);
            }
            finally
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(ticket);
            }
            if (response != string.Empty)
            {
                XmlDocument outputXMLDocChartAccount = new XmlDocument();
                outputXMLDocChartAccount.LoadXml(response);
                XmlNodeList nodeListChartAccount = outputXMLDocChartAccount.GetElementsByTagName("AccountRet");
                foreach (XmlNode node in nodeListChartAccount)
                {
                    QBAccountQueryList objAccountQueryList = new QBAccountQueryList();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name.Equals("FullName"))
                        {
                            objAccountQueryList.FullName = childNode.InnerText;
                        }
                    }
                    // Results from all three asset types land in this collection in the order the
                    // reply lists them.
                    this.Add(objAccountQueryList);
                }
            }
            return this;
        }
        /// <summary>
        /// Runs one item query named by currentqueryRequest and adds an entry for each element
        /// named queryRet. For example, ItemServiceQueryRq paired with ItemServiceRet. The two
        /// names must match one another, or the reply's Ret elements are not found and nothing is
        /// added.
        /// </summary>
        private void GetItemType(string QBFileName, string currentqueryRequest, string queryRet)
        {
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.AppendChild(outputXMLDoc.CreateXmlDeclaration("1.0", null, null));
            outputXMLDoc.AppendChild(outputXMLDoc.CreateProcessingInstruction("qbxml", "version=\"" + CommonUtilities.GetInstance().SuportedVersion + "\""));
            XmlElement qbXML = outputXMLDoc.CreateElement("QBXML");
            outputXMLDoc.AppendChild(qbXML);
            XmlElement qbXMLMsgsRq = outputXMLDoc.CreateElement("QBXMLMsgsRq");
            qbXML.AppendChild(qbXMLMsgsRq);
            qbXMLMsgsRq.SetAttribute("onError", "stopOnError");
            // The request element name comes straight from the argument; CreateElement throws if
            // it is not a valid XML name.
            XmlElement QBServiceQueryRq = outputXMLDoc.CreateElement(currentqueryRequest);
            qbXMLMsgsRq.AppendChild(QBServiceQueryRq);
            QBServiceQueryRq.SetAttribute("requestID", "1");
            XmlElement includeRetElement = outputXMLDoc.CreateElement("IncludeRetElement");
            // No type filter is written here, only IncludeRetElement, so every item of the
            // requested kind is returned with just its FullName.
            QBServiceQueryRq.AppendChild(includeRetElement).InnerText = "FullName";
            string ticket = string.Empty;
            string response = string.Empty;
            try
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
            }
            catch
            {
            } //Do not care on these exception.

            ticket = CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(QBFileName, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
            try
            {
                response = CommonUtilities.GetInstance().QBRequestProcessor.ProcessRequest(ticket, outputXMLDoc.OuterXml);
            }
            finally
            {
                CommonUtilities.GetInstance().QBRequestProcessor.EndSession(ticket);
            }
            if (response != string.Empty)
            {
                XmlDocument outputXMLDocChartAccount = new XmlDocument();
                outputXMLDocChartAccount.LoadXml(response);
                // Searching by queryRet rather than AccountRet is what lets one helper handle
                // service, other-charge and discount items.
                XmlNodeList nodeListChartAccount = outputXMLDocChartAccount.GetElementsByTagName(queryRet);
                foreach (XmlNode node in nodeListChartAccount)
                {
                    QBAccountQueryList objAccountQueryList = new QBAccountQueryList();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name.Equals("FullName"))
                        {
                            objAccountQueryList.FullName = childNode.InnerText;
                        }
                    }
                    // Entries are added to this collection directly, which is why the method
                    // returns nothing.
                    this.Add(objAccountQueryList);
                }
            }
        }
        /// <summary>
        /// Returns this collection with "&lt;None&gt;" at index 0, followed by service items and
        /// then other-charge items. For example, two services and one other charge give four
        /// entries.
        /// </summary>
        public Collection<QBAccountQueryList> PopulateServiceAndOtherChargeItemType(string QBFileName)
        {
            QBAccountQueryList objAccountQueryList = new QBAccountQueryList();
            objAccountQueryList.FullName = "<None>";
            this.Add(objAccountQueryList);
            // Each GetItemType call opens and closes its own session, so the two queries run one
            // after the other, not in one request.
            GetItemType(QBFileName, "ItemServiceQueryRq", "ItemServiceRet");
            GetItemType(QBFileName, "ItemOtherChargeQueryRq", "ItemOtherChargeRet");
            return this;
        }
        /// <summary>
        /// Returns this collection with "&lt;None&gt;" first, then every discount item's full name.
        /// </summary>
        public Collection<QBAccountQueryList> PopulateDiscountItemType(string QBFileName)
        {
            QBAccountQueryList objAccountQueryList = new QBAccountQueryList();
            objAccountQueryList.FullName = "<None>";
            this.Add(objAccountQueryList);
            GetItemType(QBFileName, "ItemDiscountQueryRq", "ItemDiscountRet");
            return this;
        }
        /// <summary>
        /// Holds the raw reply of the last GetAllAccountList or GetAllAccountNameType call on this
        /// instance; the Populate methods do not set it.
        /// </summary>
        private string XmlFileData = string.Empty;

        public List<string> GetAllAccountList(string QBFileName)
        {
            // Gets the unfiltered account list through the shared helper, not a locally built
            // request. An empty result gives an empty list; LoadXml below throws if it is not XML.
            var xmlRespone=QBCommonUtilities.GetListFromQuickBook("AccountQueryRq",QBFileName);
            // The list is built fresh on each call, so unlike the Populate methods it does not
            // accumulate across calls.
            List<string> accountList=new List<string>();
            if (xmlRespone == string.Empty)
                return accountList;
            XmlDocument xl = new XmlDocument();
            xl.LoadXml(xmlRespone);
            // XmlFileData is set only after LoadXml succeeds, so a malformed reply leaves the
            // previous value in place.
            this.XmlFileData = xmlRespone;

            // The form named TransactionImporter must be open, since its
            // backgroundWorkerQBItemLoader is read on the next line and polled for cancellation.
            var obj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker worker = obj.backgroundWorkerQBItemLoader;

            XmlNodeList nodeListClassQueryRs = xl.GetElementsByTagName(QBXmlAccountList.AccountRet.ToString());
            foreach (XmlNode subAccountQueryRs in nodeListClassQueryRs)
            {
                // After cancellation is requested, the loop still walks the remaining nodes but
                // skips them, and the names gathered so far are returned.
                if (!worker.CancellationPending)
                {
                    QBAccountQueryList objAccountQueryList = new QBAccountQueryList();
                    foreach (XmlNode childProducts in subAccountQueryRs.ChildNodes)
                    {
                        if (childProducts.Name.Equals(QBXmlAccountList.FullName.ToString()))
                        {
                            // Contains uses the default ordinal string comparison, so "Checking"
                            // twice adds one entry but "checking" and "Checking" add two.
                            if (!accountList.Contains(childProducts.InnerText))
                            {
                                accountList.Add(childProducts.InnerText);
                            }
                        }
                    } 
                }
            }
            return accountList;
        }
        /// <summary>
        /// Returns a two-column table, FullName and AccountType, holding only Bank and CreditCard
        /// accounts. There is no empty-reply check here, so an empty reply makes LoadXml throw.
        /// </summary>
        public DataTable GetAllAccountNameType(string QBFileName)
        {
            var xmlRespone = QBCommonUtilities.GetListFromQuickBook("AccountQueryRq", QBFileName);
            XmlDocument xl = new XmlDocument();
            xl.LoadXml(xmlRespone);
            this.XmlFileData = xmlRespone;

            // Needs the same open TransactionImporter form as GetAllAccountList, for cancellation
            // polling.
            var obj = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker worker = obj.backgroundWorkerQBItemLoader;

            XmlNodeList nodeListClassQueryRs = xl.GetElementsByTagName(QBXmlAccountList.AccountRet.ToString());
            DataTable dtAccountList = new DataTable();
            DataColumn dcFullName = new DataColumn("FullName");
            DataColumn dcAccountType = new DataColumn("AccountType");
            dtAccountList.Columns.Add(dcFullName);
            dtAccountList.Columns.Add(dcAccountType);
            object objFullname = null;

            foreach (XmlNode subAccountQueryRs in nodeListClassQueryRs)
            {
                // objFullname is reset for each AccountRet so a name from the previous account
                // cannot be paired with this account's type.
                objFullname = null;
                if (!worker.CancellationPending)
                {
                    QBAccountQueryList objAccountQueryList = new QBAccountQueryList();
                    object[] objRowItems = new object[2];
                    foreach (XmlNode childProducts in subAccountQueryRs.ChildNodes)
                    {
                        if (childProducts.Name.Equals(QBXmlAccountList.FullName.ToString()))
                        {
                            // FullName must come before AccountType in the AccountRet for the row
                            // to carry a name; if AccountType comes first, the row's first cell is
                            // null.
                            objFullname = childProducts.InnerText;
                        }
                        if (childProducts.Name.Equals(QBXmlAccountList.AccountType.ToString()))
                        {
                            // The comparison is exact and case-sensitive; an AccountType of Bank
                            // or CreditCard adds a row, and every other type is skipped.
                            if (childProducts.InnerText.Equals("Bank") || childProducts.InnerText.Equals("CreditCard"))
                            {
                                objRowItems[0] = objFullname;
                                objRowItems[1] = childProducts.InnerText;
                                // The table has no primary key, so LoadDataRow always adds a new
                                // row, marked Unchanged because acceptChanges is true; duplicate
                                // names are not removed.
                                dtAccountList.LoadDataRow(objRowItems, true);
                            }
                        }
                    }
                }
            }
            // Rows appear in reply order; if cancellation was requested part way, only accounts
            // handled before it are included.
            return dtAccountList;
        }

    }
}

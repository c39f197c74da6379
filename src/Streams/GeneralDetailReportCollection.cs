/*
 * Turns XML responses into GeneralDetailReport objects appended to this collection, and separately
 * lists account names. Each report reader gets a response string from a QBCommonUtilities query
 * helper, loads it into an XmlDocument, and keeps the raw text in XmlFileData for GetXmlFileData.
 * It then walks every ReportRet element and builds one report per element. Between elements it
 * polls the background worker on the open TransactionImporter form and returns null once
 * cancellation is requested. The three PopulateGeneralDetailReportList overloads differ in the
 * query helper they call and in which child elements they read, and the collection is never
 * cleared, so repeated calls add to the reports already held.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriveVel;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace Streams
{
    public class GeneralDetailReportCollection : Collection<GeneralDetailReport>
    {
        /// <summary>
        /// Reads the fullest set of fields: row and column counts, column titles, and data, text,
        /// subtotal and total rows. An empty response skips parsing and returns the collection
        /// unchanged.
        /// </summary>
        public Collection<GeneralDetailReport> PopulateGeneralDetailReportList(string QBFileName)
        {
            string outputXMLResponse = string.Empty;
            outputXMLResponse = QBCommonUtilities.GetListFromQuickBook("GeneralDetailReportQueryRq", QBFileName);
            GeneralDetailReport generalDetailReport;
            // Requires a form named TransactionImporter to be open. Otherwise the lookup yields
            // null and the next line throws a NullReferenceException.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker QBItemListLoader = transactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDoc = new XmlDocument();
            string filePath = string.Empty;
            string regionInfo = RegionInfo.CurrentRegion.DisplayName;
            if (outputXMLResponse != string.Empty)
            {
                outputXMLDoc.LoadXml(outputXMLResponse);
                // Stored only for a non-empty response, so an empty one leaves the XML from the
                // previous call in place.
                XmlFileData = outputXMLResponse;
                // GetElementsByTagName collects every ReportRet element in the document, at any
                // depth, in document order.
                XmlNodeList invoiceNodeList = outputXMLDoc.GetElementsByTagName(QBGeneralDetailReport.ReportRet.ToString());

                foreach (XmlNode invoiceNode in invoiceNodeList)
                {
                    // Cancellation is checked once per report, not inside the row loops. Reports
                    // added before the request stay in this collection even though the caller
                    // receives null.
                    if (!QBItemListLoader.CancellationPending)
                    {
                        // Both indexes restart for each report. colDescCount counts ColDesc
                        // elements, and countRowData is one running position shared by data,
                        // subtotal and total rows.
                        int colDescCount = 0;
                        int countRowData = 0;
                        generalDetailReport = new GeneralDetailReport();
                        foreach (XmlNode invoiceElement in invoiceNode.ChildNodes)
                        {
                            // Children are matched by exact, case-sensitive comparison with the
                            // text of the QBGeneralDetailReport enum members.
                            if (invoiceElement.Name.Equals(QBGeneralDetailReport.NumRows.ToString()))
                            {
                                generalDetailReport.NumRows = invoiceElement.InnerText;
                            }
                            if (invoiceElement.Name.Equals(QBGeneralDetailReport.NumColumns.ToString()))
                            {
                                generalDetailReport.NumColumns = invoiceElement.InnerText;
                            }
                            if (invoiceElement.Name.Equals(QBGeneralDetailReport.ColDesc.ToString()))
                            {
                                foreach (XmlNode ColDesc in invoiceElement.ChildNodes)
                                {
                                    if (ColDesc.Name.Equals(QBGeneralDetailReport.ColTitle.ToString()))
                                    {
                                        // A ColTitle whose value attribute is missing or empty is
                                        // skipped and does not overwrite its slot.
                                        if (ColDesc.Attributes["value"] != null && !string.IsNullOrEmpty(ColDesc.Attributes["value"].Value.ToString()))
                                        {
                                            generalDetailReport.ColDescColTitle[colDescCount] = ColDesc.Attributes["value"].Value.ToString();
                                        }
                                    }
                                }
                                // The index moves once per ColDesc element, not per ColTitle, so
                                // several ColTitle children of one ColDesc overwrite the same slot
                                // and the last non-empty one wins. For example, three ColDesc
                                // elements fill slots 0, 1 and 2. A ColDesc with no usable title
                                // leaves its slot unset but still advances the index.
                                colDescCount++;
                            }
                            if (invoiceElement.Name.Equals(QBGeneralDetailReport.ReportData.ToString()))
                            {
                                foreach (XmlNode ReportData in invoiceElement.ChildNodes)
                                {

                                    if (ReportData.Name.Equals(QBGeneralDetailReport.DataRow.ToString()))
                                    {

                                        foreach (XmlNode DataRow in ReportData.ChildNodes)
                                        {
                                            if (DataRow.Name.Equals(QBGeneralDetailReport.RowData.ToString()))
                                            {
                                                // The RowData and ColData children of one DataRow
                                                // land at consecutive positions. For example, a
                                                // first DataRow with RowData, ColData, ColData uses
                                                // positions 0, 1 and 2, and the next row starts at
                                                // 3.
                                                generalDetailReport.DataRowRowData[countRowData] = DataRow.Attributes["value"].Value.ToString();
                                            }
                                            if (DataRow.Name.Equals(QBGeneralDetailReport.ColData.ToString()))
                                            {
                                                generalDetailReport.DataRowColData[countRowData] = DataRow.Attributes["value"].Value.ToString();
                                            }
                                            if (DataRow.Name.Equals(QBGeneralDetailReport.ColData.ToString()))
                                            {
                                                // The colID goes into a parallel array at the same
                                                // position as its value, so DataRowColData[i] and
                                                // DataRowColID[i] describe one cell.
                                                generalDetailReport.DataRowColID[countRowData] = DataRow.Attributes["colID"].Value.ToString();
                                            }                                        
                                            // Advances for every child node, matched or not, so
                                            // any other child kind also takes up a position.
                                            countRowData++;
                                        }
                                    }
                                    if (ReportData.Name.Equals(QBGeneralDetailReport.TextRow.ToString()))
                                    {
                                        // Item(1) is the second attribute by position. When it
                                        // exists, the value attribute goes to slot rowNumber - 1,
                                        // so rowNumber 3 fills TextRow[2]. Without it, only row 1
                                        // is set, to an empty string, and other rows are left as
                                        // they were.
                                        if (ReportData.Attributes.Item(1) != null)
                                        {
                                            generalDetailReport.TextRow[Convert.ToInt32(ReportData.Attributes["rowNumber"].Value.ToString()) - 1] = ReportData.Attributes["value"].Value.ToString();
                                        }
                                        else if (Convert.ToInt32(ReportData.Attributes["rowNumber"].Value.ToString()) == 1)
                                        {
                                            generalDetailReport.TextRow[Convert.ToInt32(ReportData.Attributes["rowNumber"].Value.ToString()) - 1] = "";
                                        }

                                    }
                                    if (ReportData.Name.Equals(QBGeneralDetailReport.SubtotalRow.ToString()))
                                    {
                                        // Subtotal cells continue from where the data rows
                                        // stopped, so they occupy indexes that the data-row arrays
                                        // leave unset, and vice versa. For example, after data
                                        // rows used 0 to 5, a subtotal row with two ColData
                                        // children uses 6 and 7.
                                        foreach (XmlNode SubtotalRow in ReportData.ChildNodes)
                                        {
                                            if (SubtotalRow.Name.Equals(QBGeneralDetailReport.RowData.ToString()))
                                            {
                                                generalDetailReport.SubtotalRowRowData[countRowData] = SubtotalRow.Attributes["value"].Value.ToString();
                                            }
                                            if (SubtotalRow.Name.Equals(QBGeneralDetailReport.ColData.ToString()))
                                            {
                                                generalDetailReport.SubtotalRowColData[countRowData] = SubtotalRow.Attributes["value"].Value.ToString();
                                            }
                                            if (SubtotalRow.Name.Equals(QBGeneralDetailReport.ColData.ToString()))
                                            {
                                                generalDetailReport.SubtotalRowColID[countRowData] = SubtotalRow.Attributes["colID"].Value.ToString();
                                            }
                                            countRowData++;
                                        }
                                    }
                                    if (ReportData.Name.Equals(QBGeneralDetailReport.TotalRow.ToString()))
                                    {
                                        // Total rows read only ColData children. Any other child
                                        // is not stored but still advances the shared position.
                                        foreach (XmlNode TotalRow in ReportData.ChildNodes)
                                        {
                                            if (TotalRow.Name.Equals(QBGeneralDetailReport.ColData.ToString()))
                                            {
                                                generalDetailReport.TotalRowColData[countRowData] = TotalRow.Attributes["value"].Value.ToString();
                                            }
                                            if (TotalRow.Name.Equals(QBGeneralDetailReport.ColData.ToString()))
                                            {
                                                generalDetailReport.TotalRowColID[countRowData] = TotalRow.Attributes["colID"].Value.ToString();
                                            }
                                            countRowData++;
                                        }
                                    }
                                }
                            }
                        }
                        // Added even when no child was recognized, in which case the report holds
                        // only its defaults.
                        this.Add(generalDetailReport);
                    }
                    else
                    {
                        return null;
                    }
                }
                // Clears the parsed document's nodes once all reports are read. The raw text
                // remains in XmlFileData.
                outputXMLDoc.RemoveAll();
            }
            // Returns this same instance, including any reports added by earlier calls.
            return this;
        }
        /// <summary>
        /// Takes the end date as a string and calls the by-date query helper. Only column titles
        /// and data rows are read, so row and column counts, text rows, and subtotal and total rows
        /// keep their defaults.
        /// </summary>
        public Collection<GeneralDetailReport> PopulateGeneralDetailReportList(string QBFileName, DateTime FromDate, string ToDate)
        {
            string outputXMLResponse = string.Empty;
            outputXMLResponse = QBCommonUtilities.GetListFromQuickBookByDate("GeneralDetailReportQueryRq", QBFileName, FromDate, ToDate);
            GeneralDetailReport generalDetailReport;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker QBItemListLoader = transactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDoc = new XmlDocument();
            string filePath = string.Empty;
            string regionInfo = RegionInfo.CurrentRegion.DisplayName;
            if (outputXMLResponse != string.Empty)
            {
                outputXMLDoc.LoadXml(outputXMLResponse);
                XmlFileData = outputXMLResponse;
                XmlNodeList invoiceNodeList = outputXMLDoc.GetElementsByTagName(QBGeneralDetailReport.ReportRet.ToString());

                foreach (XmlNode invoiceNode in invoiceNodeList)
                {
                    if (!QBItemListLoader.CancellationPending)
                    {
                        int colDescCount = 0;
                        int countRowData = 0;
                        generalDetailReport = new GeneralDetailReport();
                        foreach (XmlNode invoiceElement in invoiceNode.ChildNodes)
                        {

                            if (invoiceElement.Name.Equals(QBGeneralDetailReport.ColDesc.ToString()))
                            {
                                foreach (XmlNode ColDesc in invoiceElement.ChildNodes)
                                {
                                    if (ColDesc.Name.Equals(QBGeneralDetailReport.ColTitle.ToString()))
                                    {
                                        if (ColDesc.Attributes["value"] != null && !string.IsNullOrEmpty(ColDesc.Attributes["value"].Value.ToString()))
                                        {
                                            generalDetailReport.ColDescColTitle[colDescCount] = ColDesc.Attributes["value"].Value.ToString();
                                        }
                                    }
                                }
                                colDescCount++;
                            }

                            if (invoiceElement.Name.Equals(QBGeneralDetailReport.ReportData.ToString()))
                            {
                                foreach (XmlNode ReportData in invoiceElement.ChildNodes)

                                {
                                    if (ReportData.Name.Equals(QBGeneralDetailReport.DataRow.ToString()))
                                    {
                                        foreach (XmlNode DataRow in ReportData.ChildNodes)
                                        {
                                            if (DataRow.Name.Equals(QBGeneralDetailReport.RowData.ToString()))
                                            {
                                                generalDetailReport.DataRowRowData[countRowData] = DataRow.Attributes["value"].Value.ToString();
                                            }
                                            if (DataRow.Name.Equals(QBGeneralDetailReport.ColData.ToString()))
                                            {
                                                generalDetailReport.DataRowColData[countRowData] = DataRow.Attributes["value"].Value.ToString();
                                            }
                                       
                                            if (DataRow.Name.Equals(QBGeneralDetailReport.ColData.ToString()))
                                            {
                                                generalDetailReport.DataRowColID[countRowData] = DataRow.Attributes["colID"].Value.ToString();
                                            }
                                            countRowData++;
                                        }
                                    }
                                }
                            }
                        }
                        this.Add(generalDetailReport);
                    }
                    else
                    {
                        return null;
                    }
                }
                outputXMLDoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// Takes the date range as two DateTime values and uses the general-report query builder;
        /// it parses the same fields as the overload above, and the row and column counts.
        /// </summary>
        public Collection<GeneralDetailReport> PopulateGeneralDetailReportList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // Text, subtotal and total rows are not read here either, so those fields keep their
            // defaults.
            string outputXMLResponse = string.Empty;
            outputXMLResponse = QBCommonUtilities.GetListFromQuickBookByDateGeneralReport("GeneralDetailReportQueryRq", QBFileName, FromDate, ToDate);
            GeneralDetailReport generalDetailReport;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker QBItemListLoader = transactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument outputXMLDoc = new XmlDocument();
            string filePath = string.Empty;
            string regionInfo = RegionInfo.CurrentRegion.DisplayName;
            if (outputXMLResponse != string.Empty)
            {
                outputXMLDoc.LoadXml(outputXMLResponse);
                XmlFileData = outputXMLResponse;
                XmlNodeList invoiceNodeList = outputXMLDoc.GetElementsByTagName(QBGeneralDetailReport.ReportRet.ToString());

                foreach (XmlNode invoiceNode in invoiceNodeList)
                {
                    if (!QBItemListLoader.CancellationPending)
                    {
                        int colDescCount = 0;
                        int countRowData = 0;
                        generalDetailReport = new GeneralDetailReport();
                        foreach (XmlNode invoiceElement in invoiceNode.ChildNodes)
                        {
                            if (invoiceElement.Name.Equals(QBGeneralDetailReport.NumRows.ToString()))
                                generalDetailReport.NumRows = invoiceElement.InnerText;
                            if (invoiceElement.Name.Equals(QBGeneralDetailReport.NumColumns.ToString()))
                                generalDetailReport.NumColumns = invoiceElement.InnerText;

                            if (invoiceElement.Name.Equals(QBGeneralDetailReport.ColDesc.ToString()))
                            {
                                foreach (XmlNode ColDesc in invoiceElement.ChildNodes)
                                {
                                    if (ColDesc.Name.Equals(QBGeneralDetailReport.ColTitle.ToString()))
                                    {
                                        if (ColDesc.Attributes["value"] != null && !string.IsNullOrEmpty(ColDesc.Attributes["value"].Value.ToString()))
                                        {
                                            generalDetailReport.ColDescColTitle[colDescCount] = ColDesc.Attributes["value"].Value.ToString();
                                        }
                                    }
                                }
                                colDescCount++;
                            }

                            if (invoiceElement.Name.Equals(QBGeneralDetailReport.ReportData.ToString()))
                            {
                                foreach (XmlNode ReportData in invoiceElement.ChildNodes)

                                {
                                    if (ReportData.Name.Equals(QBGeneralDetailReport.DataRow.ToString()))
                                    {
                                        foreach (XmlNode DataRow in ReportData.ChildNodes)
                                        {
                                            if (DataRow.Name.Equals(QBGeneralDetailReport.RowData.ToString()))
                                            {
                                                generalDetailReport.DataRowRowData[countRowData] = DataRow.Attributes["value"].Value.ToString();
                                            }
                                            if (DataRow.Name.Equals(QBGeneralDetailReport.ColData.ToString()))
                                            {
                                                generalDetailReport.DataRowColData[countRowData] = DataRow.Attributes["value"].Value.ToString();
                                            }
                                           
                                            if (DataRow.Name.Equals(QBGeneralDetailReport.ColData.ToString()))
                                            {
                                                generalDetailReport.DataRowColID[countRowData] = DataRow.Attributes["colID"].Value.ToString();
                                            }
                                            countRowData++;
                                        }
                                    }
                                }
                            }
                        }
                        this.Add(generalDetailReport);
                    }
                    else
                    {
                        return null;
                    }
                }
                outputXMLDoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// Holds the raw text of the most recent non-empty response from any reader in this class,
        /// including GetAllAccountList. It starts as an empty string.
        /// </summary>
        private string XmlFileData = string.Empty;
        public string GetXmlFileData()
        {
            return XmlFileData;
        }
        /// <summary>
        /// Returns distinct account full names in the order first seen. As in the report readers,
        /// an empty response gives an empty list.
        /// </summary>
        public List<string> GetAllAccountList(string QBFileName)
        {
            // Unlike the report readers, this method looks up the form only after the empty check,
            // so an empty response returns without needing the TransactionImporter form.
            string outputXMLResponse = QBCommonUtilities.GetListFromQuickBook("AccountQueryRq", QBFileName);
            List<string> accountList = new List<string>();
            if (outputXMLResponse == string.Empty)
                return accountList;
            XmlDocument outputXMLDoc = new XmlDocument();
            outputXMLDoc.LoadXml(outputXMLResponse);
            // Overwrites any report XML stored by an earlier call, so GetXmlFileData then returns
            // the account response.
            XmlFileData = outputXMLResponse;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker QBItemListLoader = transactionImporter.backgroundWorkerQBItemLoader;
            XmlNodeList transactionNodeList = outputXMLDoc.GetElementsByTagName(QBAccountList.AccountRet.ToString());
            foreach (XmlNode transactionNode in transactionNodeList)
            {
                // On cancellation this method does not return null. It skips the remaining
                // AccountRet elements and returns the names gathered so far.
                if (!QBItemListLoader.CancellationPending)
                {
                    foreach (XmlNode transactionElement in transactionNode.ChildNodes)
                    {
                        if (transactionElement.Name.Equals(QBAccountList.FullName.ToString()))
                        {
                            // Contains scans the whole list, so deduplication time grows with the
                            // square of the number of accounts. Only exact, case-sensitive matches
                            // count as duplicates.
                            if (!accountList.Contains(transactionElement.InnerText))
                            {
                                accountList.Add(transactionElement.InnerText);
                            }
                        }

                    }
                }
            }

            return accountList;
        }
    }
}

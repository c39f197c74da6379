/*
 * Queries the company file for a general summary report, parses the XML response and stores one
 * GeneralSummaryReport per ReportRet element in this collection. Both overloads follow the same
 * path. Each gets the main TransactionImporter form to reach its item-loader BackgroundWorker,
 * requests the response string through QBCommonUtilities, keeps the raw text in XmlFileData, and
 * then walks each ReportRet's children into the report object's arrays. The overloads differ in
 * the request helper they call and in how much of ReportData they read. GetXmlFileData returns the
 * raw XML kept by the last populate call, so it is only meaningful after one of them has run.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using BriveVel;

namespace Streams
{
    /// <summary>
    /// Reports are appended to this collection itself and both populate methods return this.
    /// Calling them again on the same instance adds to the reports already held rather than
    /// replacing them.
    /// </summary>
    public class GeneralSummaryReportCollection : Collection<GeneralSummaryReport>
    {
        /// <summary>
        /// Holds the raw response text of the most recent populate call that got a non-empty
        /// answer. It stays empty until then, and an empty response does not clear it.
        /// </summary>
        private string XmlFileData = string.Empty;

        /// <summary>
        /// This function will populate the GeneralSummaryReport list
        /// </summary>
        /// <param name="QBFileName">File name on which operation need to perform</param>
        /// <returns>GeneralSummaryReport list </returns>
        public Collection<GeneralSummaryReport> PopulateGeneralSummaryReportList(string QBFileName)
        {
            // Looks up the open main form by name to reach its background worker. The cast and
            // member access assume that form is open, and the loop below reads cancellation from
            // this worker.
            TransactionImporter.TransactionImporter MainFrm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker worker = MainFrm.backgroundWorkerQBItemLoader;

            string strResponseXML_OutPut = string.Empty;

            // The request name selects the report query. An empty string back means nothing is
            // parsed and the collection is returned as it was.
            strResponseXML_OutPut = QBCommonUtilities.GetListFromQuickBook("GeneralSummaryReportQueryRq", QBFileName);

            GeneralSummaryReport objGeneralSummaryReport;

            XmlDocument outputXMLDoc = new XmlDocument();

            if (strResponseXML_OutPut != string.Empty)
            {
                outputXMLDoc.LoadXml(strResponseXML_OutPut);
                XmlFileData = strResponseXML_OutPut;
                // Every ReportRet element in the response becomes one report object, whatever
                // depth it sits at.
                XmlNodeList responseList = outputXMLDoc.GetElementsByTagName(QBGeneralSummaryReport.ReportRet.ToString());
                foreach (XmlNode TbyTag in responseList)
                {
                    // Cancellation is checked once per ReportRet, before parsing it. Reports added
                    // earlier in the loop stay in the collection even though the method then
                    // returns null.
                    if (!worker.CancellationPending)
                    {
                        // i counts ColDesc elements and picks the column title slot. k is a single
                        // running index shared by data, subtotal and total rows within one report,
                        // and it is reset only per ReportRet.
                        int i = 0;
                        int k = 0;
                        objGeneralSummaryReport = new GeneralSummaryReport();
                        foreach (XmlNode TbySubTag in TbyTag.ChildNodes)
                        {
                            if (TbySubTag.Name.Equals(QBGeneralSummaryReport.NumRows.ToString()))
                                objGeneralSummaryReport.NumRows = TbySubTag.InnerText;
                            if (TbySubTag.Name.Equals(QBGeneralSummaryReport.NumColumns.ToString()))
                                objGeneralSummaryReport.NumColumns = TbySubTag.InnerText;

                            //ColDesc
                            if (TbySubTag.Name.Equals(QBGeneralSummaryReport.ColDesc.ToString()))
                            {
                                foreach (XmlNode ColDesc in TbySubTag.ChildNodes)
                                {
                                    // Only ColTitle children with a present, non-empty value
                                    // attribute contribute; other children leave the slot
                                    // untouched.
                                    if (ColDesc.Name.Equals(QBGeneralSummaryReport.ColTitle.ToString()) && ColDesc.Attributes["value"] != null && !string.IsNullOrEmpty(ColDesc.Attributes["value"].Value.ToString()))
                                    {
                                        // Titles are appended with a leading space, so a ColDesc
                                        // with titles "Jan" and "Total" adds " Jan" and then "
                                        // Total" to whatever the slot already held.
                                        objGeneralSummaryReport.ColDescColTitle[i] = objGeneralSummaryReport.ColDescColTitle[i] + " " + ColDesc.Attributes["value"].Value.ToString();
                                    }
                                }
                                // Advances once per ColDesc, even when none of its titles had a
                                // value, so column slots follow the order of the ColDesc elements.
                                i++;
                            }

                            if (TbySubTag.Name.Equals(QBGeneralSummaryReport.ReportData.ToString()))
                            {
                                foreach (XmlNode ReportData in TbySubTag.ChildNodes)
                                {
                                    if (ReportData.Name.Equals(QBGeneralSummaryReport.DataRow.ToString()))
                                    {
                                        // k advances for every child node, whether it matches or
                                        // not, and is not reset between DataRow elements. With two
                                        // DataRows of three children each, the second row writes
                                        // at indices 3 to 5.
                                        foreach (XmlNode DataRow in ReportData.ChildNodes)
                                        {
                                            if (DataRow.Name.Equals(QBGeneralSummaryReport.RowData.ToString()))
                                            {
                                                // RowData and ColData each use k at their own child
                                                // position, so a row's label and its values land in
                                                // different slots of the parallel arrays.
                                                objGeneralSummaryReport.DataRowRowData[k] = DataRow.Attributes["value"].Value.ToString();
                                            }
                                            if (DataRow.Name.Equals(QBGeneralSummaryReport.ColData.ToString()))
                                            {
                                                objGeneralSummaryReport.DataRowColData[k] = DataRow.Attributes["value"].Value.ToString();
                                            }
                                            if (DataRow.Name.Equals(QBGeneralSummaryReport.ColData.ToString()))
                                            {
                                                // The ColData name is matched a second time so that
                                                // the value and its colID are stored at the same
                                                // index k. A ColData without a colID attribute makes
                                                // the attribute lookup return null and the Value
                                                // access fail.
                                                objGeneralSummaryReport.DataRowColID[k] = DataRow.Attributes["colID"].Value.ToString();
                                            }
                                            k++;
                                        }
                                    }
                                    if (ReportData.Name.Equals(QBGeneralSummaryReport.TextRow.ToString()))
                                    {
                                        // Item(1) is the second attribute, or null when the
                                        // element has fewer than two. When it is present the value
                                        // attribute is stored; otherwise only row number 1 gets an
                                        // empty string.
                                        if (ReportData.Attributes.Item(1) != null)
                                        {
                                            // rowNumber is one-based in the response and is
                                            // converted to a zero-based index, so rowNumber 3
                                            // fills TextRow[2].
                                            objGeneralSummaryReport.TextRow[Convert.ToInt32(ReportData.Attributes["rowNumber"].Value.ToString()) - 1] = ReportData.Attributes["value"].Value.ToString();
                                        }
                                        else if (Convert.ToInt32(ReportData.Attributes["rowNumber"].Value.ToString()) == 1)
                                        {
                                            objGeneralSummaryReport.TextRow[Convert.ToInt32(ReportData.Attributes["rowNumber"].Value.ToString()) - 1] = "";
                                        }
                                    }
                                    if (ReportData.Name.Equals(QBGeneralSummaryReport.SubtotalRow.ToString()))
                                    {
                                        // Subtotal cells continue the same k that DataRow children
                                        // advanced. After five DataRow children, the first
                                        // subtotal cell is written at index 5, not 0.
                                        foreach (XmlNode SubtotalRow in ReportData.ChildNodes)
                                        {
                                            if (SubtotalRow.Name.Equals(QBGeneralSummaryReport.ColData.ToString()))
                                            {
                                                objGeneralSummaryReport.SubtotalRowColData[k] = SubtotalRow.Attributes["value"].Value.ToString();
                                            }
                                            if (SubtotalRow.Name.Equals(QBGeneralSummaryReport.ColData.ToString()))
                                            {
                                                objGeneralSummaryReport.SubtotalRowColID[k] = SubtotalRow.Attributes["colID"].Value.ToString();
                                            }
                                            k++;
                                        }
                                    }
                                    if (ReportData.Name.Equals(QBGeneralSummaryReport.TotalRow.ToString()))
                                    {
                                        // Total cells likewise continue k after all DataRow and
                                        // SubtotalRow children that came before them in
                                        // ReportData.
                                        foreach (XmlNode TotalRow in ReportData.ChildNodes)
                                        {
                                            if (TotalRow.Name.Equals(QBGeneralSummaryReport.ColData.ToString()))
                                            {
                                                objGeneralSummaryReport.TotalRowColData[k] = TotalRow.Attributes["value"].Value.ToString();
                                            }
                                            if (TotalRow.Name.Equals(QBGeneralSummaryReport.ColData.ToString()))
                                            {
                                                objGeneralSummaryReport.TotalRowColID[k] = TotalRow.Attributes["colID"].Value.ToString();
                                            }
                                            k++;
                                        }
                                    }
                                }
                            }
                        }
                        // The report is added even when ReportData was absent, carrying only the
                        // fields that were read.
                        Add(objGeneralSummaryReport);
                    }
                    else
                    {
                        // Returning null is how callers learn the load was cancelled. The partly
                        // filled collection remains on this instance.
                        return null;
                    }
                }
                // Clears the parsed document once all reports are read. This step is not reached
                // when cancellation returns early.
                outputXMLDoc.RemoveAll();
            }

            // Returns the collection itself, including reports added by earlier calls.
            return this;
        }

        /// <summary>
        /// This function will populate the General SummaryReport from quick book by using date filter
        /// </summary>
        /// <param name="QBFileName">File name on which operation need to perform</param>
        /// <param name="FromDate">From date for the filter</param>
        /// <param name="ToDate">To date for the filter</param>
        /// <returns>General SummaryReport list</returns>
        public Collection<GeneralSummaryReport> PopulateGeneralSummaryReportList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // Uses the same form lookup and worker dependency as the undated overload.
            TransactionImporter.TransactionImporter MainFrm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker worker = MainFrm.backgroundWorkerQBItemLoader;
            string strResponseXML_OutPut = string.Empty;

            // The date range is passed to the request helper in QBCommonUtilities. This method
            // does no date filtering on the result itself.
            strResponseXML_OutPut = QBCommonUtilities.GetListFromQuickBookByDateGeneralReport("GeneralSummaryReportQueryRq", QBFileName, FromDate, ToDate);

            GeneralSummaryReport objGeneralSummaryReport;

            XmlDocument outputXMLDoc = new XmlDocument();
            

            if (strResponseXML_OutPut != string.Empty)
            {
                outputXMLDoc.LoadXml(strResponseXML_OutPut);
                XmlFileData = strResponseXML_OutPut;
                XmlNodeList responseList = outputXMLDoc.GetElementsByTagName(QBGeneralSummaryReport.ReportRet.ToString());
                foreach (XmlNode TbyTag in responseList)
                {
                    if (!worker.CancellationPending)
                    {
                        int i = 0;
                        // k starts at 1 here, so the first DataRow child is written at index 1 and
                        // this overload never fills index 0 of the data arrays.
                        int k = 1;
                        objGeneralSummaryReport = new GeneralSummaryReport();
                        // This variant reads only counts, column titles and data rows. Text,
                        // subtotal and total rows are not read here.
                        foreach (XmlNode TbySubTag in TbyTag.ChildNodes)
                        {
                            if (TbySubTag.Name.Equals(QBGeneralSummaryReport.NumRows.ToString()))
                                objGeneralSummaryReport.NumRows = TbySubTag.InnerText;
                            if (TbySubTag.Name.Equals(QBGeneralSummaryReport.NumColumns.ToString()))
                                objGeneralSummaryReport.NumColumns = TbySubTag.InnerText;
                            //ColDesc
                            if (TbySubTag.Name.Equals(QBGeneralSummaryReport.ColDesc.ToString()))
                            {
                                foreach (XmlNode ColDesc in TbySubTag.ChildNodes)
                                {
                                    if (ColDesc.Name.Equals(QBGeneralSummaryReport.ColTitle.ToString()) && ColDesc.Attributes["value"] != null && !string.IsNullOrEmpty(ColDesc.Attributes["value"].Value.ToString()))
                                    {
                                        objGeneralSummaryReport.ColDescColTitle[i] = objGeneralSummaryReport.ColDescColTitle[i] + " " + ColDesc.Attributes["value"].Value.ToString();
                                    }
                                }
                                i++;
                            }

                            if (TbySubTag.Name.Equals(QBGeneralSummaryReport.ReportData.ToString()))
                            {
                                foreach (XmlNode ReportData in TbySubTag.ChildNodes)
                                {
                                    if (ReportData.Name.Equals(QBGeneralSummaryReport.DataRow.ToString()))
                                    {
                                        foreach (XmlNode DataRow in ReportData.ChildNodes)
                                        {
                                            if (DataRow.Name.Equals(QBGeneralSummaryReport.RowData.ToString()))
                                            {
                                                // As in the undated overload, k advances per child
                                                // across all DataRow elements of the report.
                                                objGeneralSummaryReport.DataRowRowData[k] = DataRow.Attributes["value"].Value.ToString();
                                            }
                                            if (DataRow.Name.Equals(QBGeneralSummaryReport.ColData.ToString()))
                                            {
                                                objGeneralSummaryReport.DataRowColData[k] = DataRow.Attributes["value"].Value.ToString();
                                            }
                                            if (DataRow.Name.Equals(QBGeneralSummaryReport.ColData.ToString()))
                                            {
                                                objGeneralSummaryReport.DataRowColID[k] = DataRow.Attributes["colID"].Value.ToString();
                                            }
                                            k++;
                                        }
                                    }
                                }
                            }
                        }
                        Add(objGeneralSummaryReport);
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
        /// Returns the raw XML of the last non-empty response, or an empty string if no call has
        /// received one yet.
        /// </summary>
        public string GetXmlFileData()
        {
            return this.XmlFileData;
        }
    }
}

/*
 * Builds a DataTable from a collection of general detail reports and another from a collection of
 * general summary reports, and puts every report of a collection into one table. For each report,
 * AddReportColumn turns the column titles into table columns. Each of the NumRows rows is then
 * filled in one of two ways: a text line goes into column 0, or the code walks parallel cell
 * arrays that hold data, subtotal and total values with their 1-based column IDs. One running cell
 * position carries over from row to row, so cells are used in order, and a row ends when the next
 * cell's column ID does not rise or equals 1. A row is dropped when its first NumColumns columns
 * are all empty, and the table gets its name just before it is returned.
 */
using Streams;
using System;
using System.Data;
using System.Xml.Serialization;

namespace BriveVel
{
    public partial class GenerateExportData
    {
        /// <summary>
        /// Only reports whose ColDescColTitle is not null add columns or rows. The walk used for a
        /// report depends on the string form of the instance's GeneralReportValue, not on the
        /// report itself. The collection must not be null for the foreach. An empty collection
        /// returns a table with no columns and no rows, still named GeneralDetailReport.
        /// </summary>
        public DataTable CreateGeneralDetailReportDataTable(GeneralDetailReportCollection QBGeneralDetailColl)
        {
            DataTable objDataTable = new DataTable();
            // This row is made before the table has any columns and is replaced at the start of
            // each row iteration, so it never reaches the table.
            DataRow dr = objDataTable.NewRow();

            // Every report appends its columns and rows to the same table, so a collection of two
            // reports yields one table with both sets of columns side by side.
            foreach (GeneralDetailReport objGeneralDetailReport in QBGeneralDetailColl)
            {


                if (objGeneralDetailReport.ColDescColTitle != null)
                {
                    // Only a null first title becomes a column, named with a single space; null
                    // titles after index 0 are skipped. For example, titles {null, "Date", null}
                    // give two columns, " " and "Date".
                    for (int i = 0; i < objGeneralDetailReport.ColDescColTitle.Length; i++)
                    {
                        if (objGeneralDetailReport.ColDescColTitle.GetValue(i) == null && i == 0)
                        {
                            AddReportColumn(objDataTable, " ");
                            continue;
                        }
                        else if (objGeneralDetailReport.ColDescColTitle.GetValue(i) != null)
                        {
                            AddReportColumn(objDataTable, objGeneralDetailReport.ColDescColTitle.GetValue(i).ToString());
                            continue;
                        }
                    }
                    // These nine report names take this walk and MissingChecks takes the next one.
                    // Every other value falls to the last branch, whose code is the same as this
                    // one.
                    if (GeneralReportValue.ToString() == "AuditTrail" || GeneralReportValue.ToString() == "SalesByRepDetail" || GeneralReportValue.ToString() == "TxnListByDate" || GeneralReportValue.ToString() == "CheckDetail" || GeneralReportValue.ToString() == "DepositDetail" || GeneralReportValue.ToString() == "IncomeTaxDetail" || GeneralReportValue.ToString() == "Journal" || GeneralReportValue.ToString() == "OpenPOs" || GeneralReportValue.ToString() == "PendingSales")
                    {
                        // Declared inside the branch, these counters start at zero for each report
                        // in the collection.
                        int TextRow = 0;
                        // resultColumn is the running position in the flat cell arrays and is not
                        // reset between rows. resultColumn4 records where the last finished row
                        // stopped, so the next row's walk may take at most NumColumns steps from
                        // there.
                        int resultColumn = 0;
                        int resultColumn4 = 0;

                        // A null NumRows converts to 0 through Convert.ToInt32, which gives no
                        // rows.
                        for (; TextRow < System.Convert.ToInt32(objGeneralDetailReport.NumRows); TextRow++)
                        {

                            dr = objDataTable.NewRow();
                            // TextRow is indexed by row number, not by cell position. A text row
                            // fills only column 0 and leaves resultColumn where it was, so the
                            // next cell row continues from the same position.
                            if (objGeneralDetailReport.TextRow.GetValue(TextRow) != null)
                            {

                                dr[0] = objGeneralDetailReport.TextRow.GetValue(TextRow).ToString();
                            }
                            else
                            {
                                // Example with NumColumns 3 and data IDs 1, 2, 3, 1 at positions 0
                                // to 3: positions 0 and 1 go to columns 0 and 1 by the continue
                                // path. At position 2 the next ID, 1, is not greater than 3, so
                                // column 2 is written, resultColumn and resultColumn4 become 3,
                                // and the row ends. The next row may then run while resultColumn
                                // is below 6.
                                while (resultColumn < System.Convert.ToInt32(objGeneralDetailReport.NumColumns) + resultColumn4)
                                {

                                    // A data cell at this position takes precedence: each of its
                                    // paths ends in continue or break, so the subtotal and total
                                    // arrays are read only where DataRowColData is null.
                                    if (objGeneralDetailReport.DataRowColData.GetValue(resultColumn) != null)
                                    {
                                        // The test looks one position ahead, so the arrays need an
                                        // element after the current position. Convert.ToInt32
                                        // turns a null ID into 0, so a missing next ID fails this
                                        // test and the cell is treated as the last of its row.
                                        if (System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) < System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn + 1)))
                                        {
                                            // If the next position has no data or has column ID 1,
                                            // a new row starts there, so the current cell closes
                                            // this row.
                                            if (objGeneralDetailReport.DataRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                            {
                                                // Subtracting one from the 1-based ID gives the
                                                // DataTable column index. IDs count from the table's
                                                // first column, so cells of every report in the
                                                // collection are written to the leading columns.
                                                dr[System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.DataRowColData.GetValue(resultColumn).ToString();
                                                resultColumn++;
                                                continue;
                                            }
                                            else
                                            {
                                                dr[System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.DataRowColData.GetValue(resultColumn).ToString();
                                                resultColumn++;
                                                // resultColumn4 takes the position just after the
                                                // last cell, which is where the next cell row starts
                                                // and from which its bound is counted.
                                                resultColumn4 = resultColumn;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // The next ID is not larger, so the row wraps here; a
                                            // following ID of 1, or any lower one, starts the next
                                            // row.
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.DataRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            resultColumn4 = resultColumn;
                                            break;
                                        }
                                    }
                                    // Subtotal cells close a row by a narrower test than data
                                    // cells. No ID comparison is made, so only a missing next
                                    // subtotal value or a next ID of 1 ends the row.
                                    if (objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn) != null)
                                    {
                                        if (objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralDetailReport.SubtotalRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.SubtotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            continue;
                                        }
                                        else
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.SubtotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            resultColumn4 = resultColumn;
                                            break;
                                        }
                                    }
                                    // Total cells follow the subtotal rule, but the continuing
                                    // path does not advance here; the shared increment after this
                                    // block moves to the next position.
                                    if (objGeneralDetailReport.TotalRowColData.GetValue(resultColumn) != null)
                                    {
                                        if (objGeneralDetailReport.TotalRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralDetailReport.TotalRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.TotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.TotalRowColData.GetValue(resultColumn).ToString();
                                        }
                                        else
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.TotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.TotalRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            resultColumn4 = resultColumn;
                                            break;
                                        }
                                    }
                                    // Reached only when data and subtotal are both null at this
                                    // position. Either a total cell continues the row, or the
                                    // position is empty in all three arrays and is skipped.
                                    resultColumn++;
                                }
                            }
                            // The scan reads columns 0 to NumColumns - 1, so the table needs at
                            // least that many columns. A row whose walk wrote nothing into them is
                            // not added.
                            bool flag = false;
                            for (int column = 0; column < Convert.ToInt32(objGeneralDetailReport.NumColumns); column++)
                            {
                                if (dr.IsNull(column) == false)
                                {
                                    flag = true;
                                    break;
                                }

                            };

                            if (flag == true)
                            {
                                // NewRow only creates a row matching the table's schema; the row
                                // becomes part of the table when it is added here.
                                objDataTable.Rows.Add(dr);
                            }

                        }
                    }
                    else if (GeneralReportValue.ToString() == "MissingChecks")
                    {
                        // MissingChecks uses the same cell walk as the first branch; only the
                        // handling of text lines differs.
                        int TextRow = 0;
                        int resultColumn = 0;
                        int resultColumn4 = 0;
                        for (; TextRow < System.Convert.ToInt32(objGeneralDetailReport.NumRows); TextRow++)
                        {

                            dr = objDataTable.NewRow();

                            if (objGeneralDetailReport.TextRow.GetValue(TextRow) != null)
                            {
                                // A text line at row 0 is not written, so that row stays empty,
                                // fails the emptiness check and is not added. Because text rows
                                // use no cell positions, the cells still start at position 0 for
                                // the next row.
                                if (TextRow > 0)
                                {
                                    dr[0] = objGeneralDetailReport.TextRow.GetValue(TextRow).ToString();
                                }
                            }
                            else
                            {
                                // From here to the end of the row loop, this walk matches the
                                // first branch statement for statement.
                                while (resultColumn < System.Convert.ToInt32(objGeneralDetailReport.NumColumns) + resultColumn4)
                                {

                                    if (objGeneralDetailReport.DataRowColData.GetValue(resultColumn) != null)
                                    {
                                        // Example: with IDs 1 and 2 at positions 0 and 1 and
                                        // nothing at position 2, position 1 compares 2 with
                                        // Convert.ToInt32(null), which is 0, so it takes the path
                                        // that closes the row.
                                        if (System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) < System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn + 1)))
                                        {
                                            if (objGeneralDetailReport.DataRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                            {
                                                dr[System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.DataRowColData.GetValue(resultColumn).ToString();
                                                resultColumn++;
                                                continue;
                                            }
                                            else
                                            {
                                                dr[System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.DataRowColData.GetValue(resultColumn).ToString();
                                                resultColumn++;
                                                resultColumn4 = resultColumn;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.DataRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            resultColumn4 = resultColumn;
                                            break;
                                        }
                                    }
                                    if (objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn) != null)
                                    {
                                        if (objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralDetailReport.SubtotalRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.SubtotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            continue;
                                        }
                                        else
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.SubtotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            resultColumn4 = resultColumn;
                                            break;
                                        }
                                    }
                                    if (objGeneralDetailReport.TotalRowColData.GetValue(resultColumn) != null)
                                    {
                                        if (objGeneralDetailReport.TotalRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralDetailReport.TotalRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.TotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.TotalRowColData.GetValue(resultColumn).ToString();
                                        }
                                        else
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.TotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.TotalRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            resultColumn4 = resultColumn;
                                            break;
                                        }
                                    }
                                    resultColumn++;
                                }
                            }
                            // As in the first branch, a text row written at an index above 0
                            // always passes this check, because column 0 holds its text.
                            bool flag = false;
                            for (int column = 0; column < Convert.ToInt32(objGeneralDetailReport.NumColumns); column++)
                            {
                                if (dr.IsNull(column) == false)
                                {
                                    flag = true;
                                    break;
                                }

                            };

                            if (flag == true)
                            {
                                objDataTable.Rows.Add(dr);
                            }

                        }
                    }
                    else
                    {

                        // Reached for every GeneralReportValue not named above; every step from
                        // here on is the same as in the first branch.
                        int TextRow = 0;
                        int resultColumn = 0;
                        int resultColumn4 = 0;
                        for (; TextRow < System.Convert.ToInt32(objGeneralDetailReport.NumRows); TextRow++)
                        {

                            dr = objDataTable.NewRow();
                            if (objGeneralDetailReport.TextRow.GetValue(TextRow) != null)
                            {

                                dr[0] = objGeneralDetailReport.TextRow.GetValue(TextRow).ToString();
                            }
                            else
                            {
                                // Because resultColumn carries over between rows, the bound grows
                                // with resultColumn4; after a row ending at position 5, the next
                                // may run while resultColumn is below NumColumns plus 5.
                                while (resultColumn < System.Convert.ToInt32(objGeneralDetailReport.NumColumns) + resultColumn4)
                                {

                                    if (objGeneralDetailReport.DataRowColData.GetValue(resultColumn) != null)
                                    {
                                        if (System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) < System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn + 1)))
                                        {
                                            if (objGeneralDetailReport.DataRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                            {
                                                dr[System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.DataRowColData.GetValue(resultColumn).ToString();
                                                resultColumn++;
                                                continue;
                                            }
                                            else
                                            {
                                                dr[System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.DataRowColData.GetValue(resultColumn).ToString();
                                                resultColumn++;
                                                resultColumn4 = resultColumn;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.DataRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            resultColumn4 = resultColumn;
                                            break;
                                        }
                                    }
                                    if (objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn) != null)
                                    {
                                        if (objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralDetailReport.SubtotalRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.SubtotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            continue;
                                        }
                                        else
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.SubtotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.SubtotalRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            resultColumn4 = resultColumn;
                                            break;
                                        }
                                    }
                                    if (objGeneralDetailReport.TotalRowColData.GetValue(resultColumn) != null)
                                    {
                                        if (objGeneralDetailReport.TotalRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralDetailReport.TotalRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.TotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.TotalRowColData.GetValue(resultColumn).ToString();
                                        }
                                        else
                                        {
                                            dr[System.Convert.ToInt32(objGeneralDetailReport.TotalRowColID.GetValue(resultColumn)) - 1] = objGeneralDetailReport.TotalRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            resultColumn4 = resultColumn;
                                            break;
                                        }
                                    }
                                    resultColumn++;
                                }
                            }

                            // Same check as in the other branches; text rows pass it at every
                            // index here, because this branch writes row 0's text too.
                            bool flag = false;
                            for (int column = 0; column < Convert.ToInt32(objGeneralDetailReport.NumColumns); column++)
                            {
                                if (dr.IsNull(column) == false)
                                {
                                    flag = true;
                                    break;
                                }

                            };

                            if (flag == true)
                            {
                                objDataTable.Rows.Add(dr);
                            }

                        }
                    }

                }
            }
            // The name is set after all reports are read and is the only thing that tells this
            // table apart from the summary table.
            objDataTable.TableName = "GeneralDetailReport";
            return objDataTable;


        }
        /// <summary>
        /// Adds a report column. A title the table already has, as when the collection holds two
        /// reports, gets a default name and keeps the title as its caption.
        /// </summary>
        private static void AddReportColumn(DataTable objDataTable, string title)
        {
            // Two reports in one collection often repeat titles, and adding a column with a name
            // the table already has would fail, so the duplicate is detected first.
            if (objDataTable.Columns.Contains(title))
            {
                // A DataColumn added with no name gets a generated default name, and Caption keeps
                // the report title for display.
                objDataTable.Columns.Add(new DataColumn { Caption = title });
            }
            else
            {
                // Columns.Add with a name creates a string-typed column, which matches the cell
                // values, since every value is stored by ToString.
                objDataTable.Columns.Add(title);
            }
        }
        /// <summary>
        /// Builds one table from a summary report collection, using the same column and cell walk
        /// as the detail table. The difference is that the row limit uses &lt;= instead of &lt;.
        /// </summary>
        public DataTable CreateGeneralSummaryReportDataTable(GeneralSummaryReportCollection QBGeneralSummaryColl)
        {
            // An empty collection returns a table named GeneralSummaryReport with no columns and
            // no rows.
            DataTable objDataTable = new DataTable();
            // Replaced at the start of each row iteration, so this first row never reaches the
            // table.
            DataRow dr = objDataTable.NewRow();
            // These counters are declared outside the report loop and reset for each report, so
            // every report starts at row and cell position zero.
            int TextRow = 0;
            int resultColumn = 0;
            int resultColumn4 = 0;

            // As in the detail method, every report adds its columns and rows to one table, and a
            // report with null ColDescColTitle adds nothing.
            foreach (GeneralSummaryReport objGeneralSummaryReport in QBGeneralSummaryColl)
            {

                if (objGeneralSummaryReport.ColDescColTitle != null)
                {
                    // Titles follow the detail rule: only a null first title becomes a " " column,
                    // and repeated titles get default names.
                    for (int i = 0; i < objGeneralSummaryReport.ColDescColTitle.Length; i++)
                    {
                        if (objGeneralSummaryReport.ColDescColTitle.GetValue(i) == null && i == 0)
                        {
                            AddReportColumn(objDataTable, " ");
                            continue;
                        }
                        else if (objGeneralSummaryReport.ColDescColTitle.GetValue(i) != null)
                        {
                            AddReportColumn(objDataTable, objGeneralSummaryReport.ColDescColTitle.GetValue(i).ToString());
                            continue;
                        }
                    }
                    TextRow = 0;
                    resultColumn = 0;
                    resultColumn4 = 0;
                    // No report type is checked here: every report uses this one walk, and text
                    // lines are written at every row index, including 0.
                    for (; TextRow < System.Convert.ToInt32(objGeneralSummaryReport.NumRows); TextRow++)
                    {

                        dr = objDataTable.NewRow();
                        if (objGeneralSummaryReport.TextRow.GetValue(TextRow) != null)
                        {

                            dr[0] = objGeneralSummaryReport.TextRow.GetValue(TextRow).ToString();
                        }
                        else
                        {
                            // With NumColumns 3, a row starting at position 0 may visit positions
                            // 0 through 3, one more than the detail walk allows. A row still ends
                            // at the first break, which comes when a cell's next neighbour starts
                            // a new row.
                            while (resultColumn <= System.Convert.ToInt32(objGeneralSummaryReport.NumColumns) + resultColumn4)
                            {

                                // A data cell at this position ends every pass through the loop
                                // body with continue or break, so the subtotal and total arrays
                                // are read only where the data array holds nothing.
                                if (objGeneralSummaryReport.DataRowColData.GetValue(resultColumn) != null)
                                {
                                    // A null next ID converts to 0, so the last data cell before
                                    // an empty position always takes the path that closes the row.
                                    if (System.Convert.ToInt32(objGeneralSummaryReport.DataRowColID.GetValue(resultColumn)) < System.Convert.ToInt32(objGeneralSummaryReport.DataRowColID.GetValue(resultColumn + 1)))
                                    {
                                        if (objGeneralSummaryReport.DataRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralSummaryReport.DataRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                        {
                                            dr[System.Convert.ToInt32(objGeneralSummaryReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralSummaryReport.DataRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            continue;
                                        }
                                        else
                                        {
                                            dr[System.Convert.ToInt32(objGeneralSummaryReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralSummaryReport.DataRowColData.GetValue(resultColumn).ToString();
                                            resultColumn++;
                                            resultColumn4 = resultColumn;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        dr[System.Convert.ToInt32(objGeneralSummaryReport.DataRowColID.GetValue(resultColumn)) - 1] = objGeneralSummaryReport.DataRowColData.GetValue(resultColumn).ToString();
                                        resultColumn++;
                                        resultColumn4 = resultColumn;
                                        break;
                                    }
                                }
                                // Subtotal cells close a row only when the next subtotal value is
                                // missing or the next ID is 1; no ID comparison is made.
                                if (objGeneralSummaryReport.SubtotalRowColData.GetValue(resultColumn) != null)
                                {
                                    if (objGeneralSummaryReport.SubtotalRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralSummaryReport.SubtotalRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                    {
                                        dr[System.Convert.ToInt32(objGeneralSummaryReport.SubtotalRowColID.GetValue(resultColumn)) - 1] = objGeneralSummaryReport.SubtotalRowColData.GetValue(resultColumn).ToString();
                                        resultColumn++;
                                        continue;
                                    }
                                    else
                                    {
                                        dr[System.Convert.ToInt32(objGeneralSummaryReport.SubtotalRowColID.GetValue(resultColumn)) - 1] = objGeneralSummaryReport.SubtotalRowColData.GetValue(resultColumn).ToString();
                                        resultColumn++;
                                        resultColumn4 = resultColumn;
                                        break;
                                    }
                                }
                                // On the continuing total path nothing advances here; the
                                // increment at the end of the loop body moves to the next
                                // position.
                                if (objGeneralSummaryReport.TotalRowColData.GetValue(resultColumn) != null)
                                {
                                    if (objGeneralSummaryReport.TotalRowColData.GetValue(resultColumn + 1) != null && System.Convert.ToInt32(objGeneralSummaryReport.TotalRowColID.GetValue(resultColumn + 1).ToString()) != 1)
                                    {
                                        dr[System.Convert.ToInt32(objGeneralSummaryReport.TotalRowColID.GetValue(resultColumn)) - 1] = objGeneralSummaryReport.TotalRowColData.GetValue(resultColumn).ToString();
                                    }
                                    else
                                    {
                                        dr[System.Convert.ToInt32(objGeneralSummaryReport.TotalRowColID.GetValue(resultColumn)) - 1] = objGeneralSummaryReport.TotalRowColData.GetValue(resultColumn).ToString();
                                        resultColumn++;
                                        resultColumn4 = resultColumn;
                                        break;
                                    }
                                }
                                // Empty positions in all three arrays are skipped here, and each
                                // one counts against the row's bound.
                                resultColumn++;
                            }
                        }
                        bool flag = false;
                        // ItemArray has one entry per table column, so this skips the scan when
                        // the report's titles produced no columns.
                        if (dr.ItemArray.Length > 0)
                        {
                            // Only the first NumColumns columns are checked, so the table needs at
                            // least that many; a row with none of them set is dropped.
                            for (int column = 0; column < Convert.ToInt32(objGeneralSummaryReport.NumColumns); column++)
                            {
                                if (dr.IsNull(column) == false)
                                {
                                    flag = true;
                                    break;
                                }

                            };
                        }

                        if (flag == true)
                        {
                            // Rows from every report land in this same table, in report order and
                            // row order.
                            objDataTable.Rows.Add(dr);
                        }

                    }
                }
            }
            // The name is set after all reports are read; it is what separates this table from the
            // detail table built above.
            objDataTable.TableName = "GeneralSummaryReport";
            return objDataTable;
        }
    }
}

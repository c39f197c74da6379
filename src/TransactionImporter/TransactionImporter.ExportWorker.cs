/*
 * Runs an export on a background thread. It reads filter settings from the form, loads sales
 * orders, invoices, sales receipts or purchase orders into a collection held in a form field, and
 * narrows that collection to the rows ticked in the result grid. It then writes the records
 * through a generator that returns file paths. The block that runs is chosen by selectedDataTypes,
 * selectedExportFormat and, for some formats, strConnectedSoftware. Every file from one run shares
 * one fileStamp, and several blocks read a stored last export date before the fetch and save a new
 * one after generation.
 */
namespace TransactionImporter
{
    using DBConnection;
    using BriveVel;
    using EDI.Constant;
    using EDI.Exports;
    using MYOBEntities;
    using Streams;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class TransactionImporter : Form
    {
        /// <summary>
        /// Runs on the BackgroundWorker thread, so every control read that needs the UI thread goes
        /// through Invoke. Checkbox, text box and date picker values are read directly. The branch
        /// is picked by selectedDataTypes and selectedExportFormat. Within a branch, the first
        /// matching combination of filter checkboxes decides which Populate overload fills the
        /// collection.
        /// </summary>
        private void backgroundWorkerExportData_DoWork(object sender, DoWorkEventArgs e)
        {
            // objSMessage is used only for its ISMFilePath. Every generator and stream-file
            // controller below receives that path as its output location.
            StaticMessages objSMessage = new StaticMessages();
            // One stamp is shared by every file written in this run. Generators and outbox exports
            // all receive it, so files from the same export carry the same name stamp. "hh" is the
            // 12-hour clock with no AM/PM, so 09:15 and 21:15 give the same stamp.
            string fileStamp = DateTime.Now.ToString("MMddhhmmss");
            // Hours, minutes and seconds are not zero-padded; 9:05:07 becomes "9:5:7". The same
            // time of day is appended to every date text below, so picker dates and the saved
            // export date share one clock time.
            string timeOfDay = DateTime.Now.TimeOfDay.Hours.ToString() + ":" + DateTime.Now.TimeOfDay.Minutes.ToString() + ":" + DateTime.Now.TimeOfDay.Seconds.ToString();
            // Before any branch reads it, this start value is replaced by the combo box text when
            // the entity box is ticked, or by "None" otherwise. A selected entity whose text is
            // "None" takes the same overloads as an unticked box.
            string entityName = string.Empty;
            // The combo box belongs to the UI thread, so its selection is read through Invoke. The
            // call blocks until the delegate has run, which means entityName is set before it is
            // used. With no selected item, SelectedItem.ToString() throws, and the outer catch
            // logs it.
            if (checkBoxEntityFilter.Checked)
            {
                MethodInvoker method = null;
                if (method == null)
                {
                    // The anonymous method captures the local entityName. The value it assigns on
                    // the UI thread is therefore the value this thread reads once Invoke returns.
                    method = delegate {
                        entityName = comboBoxEntityFilter.SelectedItem.ToString();
                    };
                }
                // Invoke blocks the worker until the UI thread has run the delegate, and raises
                // here any exception thrown inside it. This call sits before the try below. Such
                // an exception therefore leaves DoWork instead of being logged, and a
                // BackgroundWorker passes it to its completion handler as the error.
                base.Invoke(method);
            }
            else
            {
                // "None" is the sentinel that the branches below test. It picks the Populate
                // overloads that take no entity name.
                entityName = "None";
            }
            // Start value of the timestamp saved as the last export date. The "last export"
            // branches rebuild it with the same date and time parts, so it stays in the short-date
            // format that Convert.ToDateTime parses back.
            string exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
            // Everything from here on is inside one try. The final catch writes the message and
            // stack trace and then lets DoWork return normally. A BackgroundWorker completion
            // handler therefore sees no error for any failure caught there.
            try
            {
                // The four data-type blocks are separate ifs, not else-ifs. Only one can match
                // because selectedDataTypes holds one name.
                if (selectedDataTypes.Equals("Sales Order"))
                {
                    // The three Sales Order formats run the same fetch and narrowing steps and
                    // differ only at the end. Shipping Request sends every generated file to the
                    // outbox, and EDI Outbox only stores the generated path. ISIS Format depends
                    // on the connected software and then saves the last export date. A format text
                    // matching none of the three does nothing for sales orders.
                    if (selectedExportFormat.Equals("Shipping Request"))
                    {
                        // The shared collection is emptied first, so a failed query below does not
                        // leave records from an earlier run to be exported.
                        this.QBSalesOrderListColl.Clear();
                        // The date is read under the same text that selectedDataTypes holds in
                        // this block. That is also the key SaveLastExportDate writes under later,
                        // so each data type tracks its own last export time.
                        DateTime lastExportDate = DateTime.MinValue;
                        try
                        {
                            // A failure to read the stored date is logged and not rethrown.
                            // lastExportDate then stays DateTime.MinValue, and the "last export"
                            // branches query from that date.
                            lastExportDate = this.exportSettings.GetLastExportDate("Sales Order");
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        // Picker dates get the current time of day instead of their own time. For
                        // example, picking 3/1 to 3/5 at 14:20:05 queries 3/1 14:20:05 to 3/5
                        // 14:20:05.
                        string fromDateText = this.dateTimePickerFrom.Value.ToShortDateString() + " " + timeOfDay;
                        string toDateText = this.dateTimePickerTo.Value.ToShortDateString() + " " + timeOfDay;
                        // Convert.ToDateTime parses with the current culture. This matches the
                        // culture ToShortDateString used to build the text.
                        DateTime fromDate = Convert.ToDateTime(fromDateText);
                        // The picked range is not checked for order. A From date later than the To
                        // date is passed as it is to whichever overload runs.
                        DateTime toDate = Convert.ToDateTime(toDateText);
                        // This inner try covers only the populate calls and the XML read. A
                        // COMException goes on to the outer catch. Any other exception is logged,
                        // and the block continues to the grid and generator steps with whatever
                        // collection the field then refers to.
                        try
                        {
                            // When ExportStatus is true, every filter checkbox is ignored and the
                            // whole list is loaded.
                            if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                            {
                                // The flag comes from the CommonUtilities instance rather than
                                // from a control on this form. When it is set, the one-argument
                                // overload loads the list for the company file named in
                                // growLabelQBCompanyFile, and every ticked box is passed over.
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text);
                            }
                            else if ((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxRefnumber.Checked)
                            {
                                // The upper bound is raised to the last export date when that date
                                // is later than the picked end date, so the range always reaches
                                // the last export.
                                if (lastExportDate > toDate)
                                {
                                    // For example, a picked range of 3/1 to 3/5 at 14:20:05 and a
                                    // stored last export of 3/8 09:00:00 give toDate 3/8 09:00:00.
                                    // fromDate stays at 3/1 14:20:05.
                                    toDate = lastExportDate;
                                }
                                // Each branch assigns a new collection before populating it. The
                                // Clear at the start of the block therefore matters only when no
                                // branch runs.
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                // The entity-aware overloads take the combo box text read at the
                                // start of the method. The "None" sentinel picks the overloads
                                // that have no entity argument.
                                if (!entityName.Equals("None"))
                                {
                                    // The two ref-number text boxes are passed as typed, with no
                                    // trimming or check in this method. Blank boxes reach the
                                    // overload as empty strings, since TextBox.Text is never null.
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked)
                            {
                                // With the ref-number box unticked, the window runs from the
                                // picked start to the possibly raised end and is narrowed only by
                                // the optional entity.
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked && this.checkBoxRefnumber.Checked)
                            {
                                // Without the last-export box, the picked dates are used
                                // unchanged, so the stored last export date has no effect on this
                                // query.
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    // This is the same six-argument call the three-box branch
                                    // makes. The only difference is the window, because toDate is
                                    // not raised here.
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxRefnumber.Checked)
                            {
                                // In "last export" mode the range runs from the stored last export
                                // date to now. exportDateText is rebuilt with the same parts, so
                                // the value saved later equals toDate.
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                // timeOfDay was fixed when the method began. The rebuilt text
                                // therefore differs from its start value only when the calendar
                                // day has changed since then.
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    // The Modified overload is used whenever the window starts at
                                    // the stored last export date. The ref-number bounds narrow
                                    // the result inside that window.
                                    this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked)
                            {
                                // The window is the same as in the branch above, from the stored
                                // last export date to now, but no ref-number bounds are passed.
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    // This overload takes the upper bound as text, formatted by
                                    // DateTime.ToString under the current culture.
                                    this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString(), entityName);
                                }
                                else
                                {
                                    // fromDate is passed as a DateTime while the upper bound is
                                    // passed as the text form of toDate.
                                    this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString());
                                }
                            }
                            else if (this.checkBoxRefnumber.Checked)
                            {
                                // Ref numbers alone pass no dates, so the query is bounded only by
                                // the two text boxes and the optional entity. toDate still holds
                                // the picked end date.
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked)
                            {
                                // Date range alone queries from the picked start to the picked
                                // end, each carrying the shared time of day.
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    // This is the same call as in the last-export-plus-date-range
                                    // branch, except that toDate was not raised to the stored date
                                    // here.
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxEntityFilter.Checked)
                            {
                                // This branch runs only when the entity box is the sole filter
                                // ticked. It passes the entityFilter field, not the entityName
                                // text read from the combo box at the start.
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                this.QBSalesOrderListColl.PopulateSalesOrderListEntityFilter(this.growLabelQBCompanyFile.Text, this.entityFilter);
                            }
                            // ExportToDate is set only when population succeeds. If population
                            // fails, ExportToDate keeps its value from the previous run.
                            this.xmlFileContent = this.QBSalesOrderListColl.GetXmlFileData();
                            // In branches that pass no dates, toDate is still the picked end date
                            // with the shared time, and that is what ExportToDate keeps. If no
                            // branch ran, both the XML and this value come from the collection
                            // emptied by Clear and from the picked end date.
                            ExportToDate = toDate;
                        }
                        catch (COMException)
                        {
                            // A QuickBooks error while loading ends the export in the outer
                            // catch: no file from a partial collection, no last export date.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            // Failures other than COM errors, from the populate calls or
                            // GetXmlFileData, are logged here. The block then goes on, and the
                            // grid matching and generation below run on the collection as it
                            // stands.
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        // Builds a "~"-separated list of the TxnIDs in ticked grid rows, taken
                        // from column 1 with the tick box in column 0. Adjacent ticked rows with
                        // the same TxnID, such as line rows of one transaction, add the ID only
                        // once. The same ID in rows that are not adjacent is added again. For
                        // example, ticked rows A, A, B, A give "A~B~A~".
                        string selectedTxnList = string.Empty;
                        // previousTxnId suppresses repeats only within a run of ticked rows.
                        // Because it starts empty, the first ticked row is added unless its ID
                        // text is itself empty.
                        string previousTxnId = string.Empty;
                        // Rows are walked top to bottom. This fixes the order of the IDs in the
                        // list, and the positional matching below depends on that order.
                        for (int rowIndex = 0; rowIndex < this.dataGridViewResult.Rows.Count; rowIndex++)
                        {
                            // Convert.ToBoolean returns false for a null FormattedValue, so a tick
                            // cell with no value counts as unticked.
                            if (Convert.ToBoolean(this.dataGridViewResult.Rows[rowIndex].Cells[0].FormattedValue))
                            {
                                // The ID is taken from the text the grid displays
                                // (FormattedValue), not from the bound value, so any cell
                                // formatting becomes part of the compared ID.
                                string txnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                                if (!previousTxnId.Equals(txnId))
                                {
                                    selectedTxnList = selectedTxnList + txnId + "~";
                                }
                                // previousTxnId changes only on ticked rows. Unticked rows between
                                // two ticked rows with the same ID therefore do not split the run:
                                // ticked A, unticked B, ticked A gives "A~".
                                previousTxnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                            }
                        }
                        // Drops the trailing "~". When no row is ticked the string is empty,
                        // Remove(-1, 1) throws, and the outer catch logs it. In that case no file
                        // is generated and the last export date is not saved.
                        selectedTxnList = selectedTxnList.Remove(selectedTxnList.Length - 1, 1);
                        // recordCount is a local copy of the collection size. It is lowered with
                        // every successful RemoveAt, so the loop bound follows the shrinking
                        // collection.
                        int recordCount = this.QBSalesOrderListColl.Count;
                        // A TxnID that itself contains "~" would be split into two entries.
                        string[] selectedTxnIds = selectedTxnList.Split(new char[] { '~' });
                        // Worked case: records A, B, C, D with ticked IDs A and C. Index 0 matches
                        // A. Index 1 compares C with B, so B is removed and the index steps back.
                        // Index 1 then matches C. Index 2 is past the two IDs, so D is removed. A
                        // and C remain.
                        int index = 0;
                        // Pairs the ticked IDs with collection records by position, not by lookup.
                        // This relies on the collection holding records in the same order as the
                        // grid.
                        while (index < recordCount)
                        {
                            // When there are at least as many ticked IDs as records, nothing is
                            // removed and every record is exported. For example, 3 records with 3
                            // ticked IDs leave all 3, even if the IDs differ.
                            if (selectedTxnIds.Length < recordCount)
                            {
                                // Records past the end of the ID list are dropped. For example, 5
                                // records with 2 IDs keep at most indexes 0 and 1.
                                if (index >= selectedTxnIds.Length)
                                {
                                    // After RemoveAt, the next record shifts into this index.
                                    // Decrementing index and then incrementing it below
                                    // re-examines the same slot, and recordCount shrinks to match.
                                    this.QBSalesOrderListColl.RemoveAt(index);
                                    recordCount--;
                                    index--;
                                }
                                else if (!selectedTxnIds[index].Equals(this.QBSalesOrderListColl[index].TxnID))
                                {
                                    // If RemoveAt throws, neither counter changes and the loop
                                    // moves on to the next index, so that record is kept.
                                    try
                                    {
                                        this.QBSalesOrderListColl.RemoveAt(index);
                                        recordCount--;
                                        index--;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            // The length test above is evaluated again on every pass. Once
                            // removals bring recordCount down to the number of ticked IDs, no
                            // later record is removed.
                            index++;
                        }
                        // Generation returns one or more file paths. All of them are sent to the
                        // outbox with the shared fileStamp.
                        this.strSalesOrderQBpathShipping = this.QBSalesOrderListColl.GenerateISISFileFormat(fileStamp, objSMessage.ISMFilePath, QB_Connected_FileName);
                        string operationName = "Sales Order list update";
                        // Files are sent in the order the generator returned them. A generation
                        // that returns no paths sends nothing and shows no message.
                        foreach (string exportFile in this.strSalesOrderQBpathShipping)
                        {
                            // Stops at the first file that fails to reach the outbox. Files
                            // already sent stay sent, and this branch never saves the last export
                            // date.
                            if (!Exports.ExportISMtoOutBox(exportFile, fileStamp, operationName))
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG074"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }
                    else if (selectedExportFormat.Equals("EDI Outbox"))
                    {
                        // The EDI Outbox branch repeats the Shipping Request branch and differs
                        // only in the generator used at the end. It neither sends the file to the
                        // outbox here nor saves the last export date.
                        this.QBSalesOrderListColl.Clear();
                        // The date is read under "Sales Order" as in the Shipping Request block.
                        // This block uses it only to shape the query window, because it saves no
                        // date.
                        DateTime lastExportDate = DateTime.MinValue;
                        try
                        {
                            lastExportDate = this.exportSettings.GetLastExportDate("Sales Order");
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        string fromDateText = this.dateTimePickerFrom.Value.ToShortDateString() + " " + timeOfDay;
                        string toDateText = this.dateTimePickerTo.Value.ToShortDateString() + " " + timeOfDay;
                        DateTime fromDate = Convert.ToDateTime(fromDateText);
                        DateTime toDate = Convert.ToDateTime(toDateText);
                        try
                        {
                            if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                            {
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text);
                            }
                            else if ((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxRefnumber.Checked)
                            {
                                // The raised end only widens the window. When the stored date is
                                // earlier than the picked end, toDate stays as picked.
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked)
                            {
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked && this.checkBoxRefnumber.Checked)
                            {
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxRefnumber.Checked)
                            {
                                // exportDateText is rebuilt here even though this block saves no
                                // date. The rebuilt value serves only as the query's upper bound.
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked)
                            {
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString(), entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString());
                                }
                            }
                            else if (this.checkBoxRefnumber.Checked)
                            {
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked)
                            {
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                }
                                else
                                {
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxEntityFilter.Checked)
                            {
                                // When the entity box is the only filter ticked, the entityFilter
                                // field is used again, not the entityName local.
                                this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                this.QBSalesOrderListColl.PopulateSalesOrderListEntityFilter(this.growLabelQBCompanyFile.Text, this.entityFilter);
                            }
                            // xmlFileContent is a form field, and each fetch in this method
                            // overwrites it with the XML of the collection just loaded.
                            this.xmlFileContent = this.QBSalesOrderListColl.GetXmlFileData();
                            // ExportToDate is a field, so the value set here remains until a later
                            // run overwrites it. The paths that call UpdateExprotFilter pass
                            // whatever value it holds.
                            ExportToDate = toDate;
                        }
                        catch (COMException)
                        {
                            // Ends the export in the outer catch, as in the first branch.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        // This is the same tick scan as in the Shipping Request block, reading the
                        // TxnID from column 1 of each ticked row.
                        string selectedTxnList = string.Empty;
                        string previousTxnId = string.Empty;
                        for (int rowIndex = 0; rowIndex < this.dataGridViewResult.Rows.Count; rowIndex++)
                        {
                            if (Convert.ToBoolean(this.dataGridViewResult.Rows[rowIndex].Cells[0].FormattedValue))
                            {
                                string txnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                                if (!previousTxnId.Equals(txnId))
                                {
                                    selectedTxnList = selectedTxnList + txnId + "~";
                                }
                                previousTxnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                            }
                        }
                        // With no ticked rows, this Remove throws before generation, so no EDI
                        // file is produced for an empty selection.
                        selectedTxnList = selectedTxnList.Remove(selectedTxnList.Length - 1, 1);
                        int recordCount = this.QBSalesOrderListColl.Count;
                        string[] selectedTxnIds = selectedTxnList.Split(new char[] { '~' });
                        int index = 0;
                        while (index < recordCount)
                        {
                            if (selectedTxnIds.Length < recordCount)
                            {
                                if (index >= selectedTxnIds.Length)
                                {
                                    this.QBSalesOrderListColl.RemoveAt(index);
                                    recordCount--;
                                    index--;
                                }
                                else if (!selectedTxnIds[index].Equals(this.QBSalesOrderListColl[index].TxnID))
                                {
                                    try
                                    {
                                        this.QBSalesOrderListColl.RemoveAt(index);
                                        recordCount--;
                                        index--;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            index++;
                        }
                        // The path is only stored; nothing in this method sends it on.
                        this.strSalesOrderQBpath = this.QBSalesOrderListColl.GenerateISISFileFormatEDI(fileStamp, objSMessage.ISMFilePath, QB_Connected_FileName);
                    }
                    else if (selectedExportFormat.Equals("ISIS Format"))
                    {
                        // The ISIS Format branch splits by connected software. The QuickBooks path
                        // uses the same fetch-and-filter steps, and the MYOB path queries MYOB
                        // directly.
                        if (this.strConnectedSoftware.Equals("QuickBooks"))
                        {
                            this.QBSalesOrderListColl.Clear();
                            // The stored date read here shapes the last-export windows. The date
                            // saved at the end of this block replaces it for the next run.
                            DateTime lastExportDate = DateTime.MinValue;
                            try
                            {
                                lastExportDate = this.exportSettings.GetLastExportDate("Sales Order");
                            }
                            catch (Exception ex)
                            {
                                CommonUtilities.WriteErrorLog(ex.Message);
                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                            }
                            string fromDateText = this.dateTimePickerFrom.Value.ToShortDateString() + " " + timeOfDay;
                            string toDateText = this.dateTimePickerTo.Value.ToShortDateString() + " " + timeOfDay;
                            DateTime fromDate = Convert.ToDateTime(fromDateText);
                            DateTime toDate = Convert.ToDateTime(toDateText);
                            try
                            {
                                if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                                {
                                    this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                    this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text);
                                }
                                else if ((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxRefnumber.Checked)
                                {
                                    if (lastExportDate > toDate)
                                    {
                                        toDate = lastExportDate;
                                    }
                                    this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                    }
                                    else
                                    {
                                        this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                    }
                                }
                                else if (this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked)
                                {
                                    if (lastExportDate > toDate)
                                    {
                                        toDate = lastExportDate;
                                    }
                                    this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                    }
                                    else
                                    {
                                        this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                    }
                                }
                                else if (this.checkBoxDaterange.Checked && this.checkBoxRefnumber.Checked)
                                {
                                    this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                    }
                                    else
                                    {
                                        this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                    }
                                }
                                else if (this.checkBoxLastExport.Checked && this.checkBoxRefnumber.Checked)
                                {
                                    // The rebuilt text is both this query's upper bound and,
                                    // through SaveLastExportDate at the end of the block, the next
                                    // run's lower bound. A run at 3/8 14:20:05 saves 3/8 14:20:05,
                                    // and the next last-export run starts its window there.
                                    exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                    fromDate = lastExportDate;
                                    toDate = Convert.ToDateTime(exportDateText);
                                    this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                    }
                                    else
                                    {
                                        this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                    }
                                }
                                else if (this.checkBoxLastExport.Checked)
                                {
                                    // This branch shares the same boundary with the next run as
                                    // the branch above, but passes no ref numbers.
                                    exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                    fromDate = lastExportDate;
                                    toDate = Convert.ToDateTime(exportDateText);
                                    this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString(), entityName);
                                    }
                                    else
                                    {
                                        this.QBSalesOrderListColl.ModifiedPopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString());
                                    }
                                }
                                else if (this.checkBoxRefnumber.Checked)
                                {
                                    this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                    }
                                    else
                                    {
                                        this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                    }
                                }
                                else if (this.checkBoxDaterange.Checked)
                                {
                                    this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                    }
                                    else
                                    {
                                        this.QBSalesOrderListColl.PopulateSalesOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                    }
                                }
                                else if (this.checkBoxEntityFilter.Checked)
                                {
                                    this.QBSalesOrderListColl = new QBSalesOrderCollection();
                                    this.QBSalesOrderListColl.PopulateSalesOrderListEntityFilter(this.growLabelQBCompanyFile.Text, this.entityFilter);
                                }
                                this.xmlFileContent = this.QBSalesOrderListColl.GetXmlFileData();
                                // In the last-export branches, the toDate recorded here equals the
                                // instant about to be saved as the last export date.
                                ExportToDate = toDate;
                            }
                            catch (COMException)
                            {
                                // Ends the export in the outer catch, as in the first branch.
                                throw;
                            }
                            catch (Exception ex)
                            {
                                CommonUtilities.WriteErrorLog(ex.Message);
                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                            }
                            string selectedTxnList = string.Empty;
                            string previousTxnId = string.Empty;
                            for (int rowIndex = 0; rowIndex < this.dataGridViewResult.Rows.Count; rowIndex++)
                            {
                                if (Convert.ToBoolean(this.dataGridViewResult.Rows[rowIndex].Cells[0].FormattedValue))
                                {
                                    string txnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                                    if (!previousTxnId.Equals(txnId))
                                    {
                                        selectedTxnList = selectedTxnList + txnId + "~";
                                    }
                                    previousTxnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                                }
                            }
                            // An empty selection throws here. That skips both the generator and
                            // SaveLastExportDate for this run, so the stored date stays as it was.
                            selectedTxnList = selectedTxnList.Remove(selectedTxnList.Length - 1, 1);
                            int recordCount = this.QBSalesOrderListColl.Count;
                            string[] selectedTxnIds = selectedTxnList.Split(new char[] { '~' });
                            int index = 0;
                            while (index < recordCount)
                            {
                                if (selectedTxnIds.Length < recordCount)
                                {
                                    if (index >= selectedTxnIds.Length)
                                    {
                                        this.QBSalesOrderListColl.RemoveAt(index);
                                        recordCount--;
                                        index--;
                                    }
                                    else if (!selectedTxnIds[index].Equals(this.QBSalesOrderListColl[index].TxnID))
                                    {
                                        try
                                        {
                                            this.QBSalesOrderListColl.RemoveAt(index);
                                            recordCount--;
                                            index--;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                index++;
                            }
                            // The generated file path is stored, then control falls to the
                            // SaveLastExportDate call at the end of this branch.
                            this.strSalesOrderQBpath = this.QBSalesOrderListColl.GenerateISISFileFormatEDI_OUTBOX(fileStamp, objSMessage.ISMFilePath, QB_Connected_FileName);
                        }
                        else if (this.strConnectedSoftware.Equals("MYOB"))
                        {
                            // Re-runs the first stored query. Grid row N is taken as row N of this
                            // result, so the query must return rows in the same order and count as
                            // when the grid was filled.
                            DataSet allOrders = MYOBConnection.GetInstance().GetData(this.salesOrderQueries[0].ToString());
                            DataSet selectedOrders = new DataSet();
                            // Clone copies only the schema; ticked rows are imported one at a time
                            // below.
                            selectedOrders = allOrders.Clone();
                            // Without Select All, only grid rows whose tick cell converts to true
                            // are copied. The grid index is used directly as the row index into
                            // the re-run result, so a grid longer than that result throws when the
                            // loop reaches a missing row.
                            if (!this.checkBoxSelectAll.Checked)
                            {
                                for (int rowIndex = 0; rowIndex < this.dataGridViewResult.Rows.Count; rowIndex++)
                                {
                                    if (Convert.ToBoolean(this.dataGridViewResult.Rows[rowIndex].Cells[0].FormattedValue))
                                    {
                                        // ImportRow copies the row's values into the cloned table,
                                        // which has the same columns, and leaves allOrders itself
                                        // unchanged.
                                        selectedOrders.Tables[0].ImportRow(allOrders.Tables[0].Rows[rowIndex]);
                                    }
                                }
                                // Setting allOrders to null drops this method's reference to the
                                // full result. Only selectedOrders is used from here on.
                                allOrders = null;
                            }
                            else
                            {
                                // With Select All ticked, the whole result is exported and grid
                                // ticks are ignored.
                                selectedOrders = allOrders;
                                allOrders = null;
                            }
                            // Each of the three invokers is created just before its first use, and
                            // only on the path where an order stream was produced.
                            MethodInvoker invokerClearGrid = null;
                            MethodInvoker invokerHideGrid = null;
                            MethodInvoker invokerHideFormat = null;
                            // customerStream and itemStream stay empty when no customer or item
                            // rows were found, and their attachments are then not sent.
                            string customerStream = string.Empty;
                            string itemStream = string.Empty;
                            string salesOrderStream = string.Empty;
                            if (selectedOrders != null)
                            {
                                // The sales order, customer and item files are all created with
                                // the same fileStamp. Each Generate call below writes into the
                                // path that its controller returned.
                                SalesOrderController salesOrderController = new SalesOrderController();
                                // The sales order and customer output files are created before any
                                // rows are written. Their paths are passed to every stream call.
                                string salesOrderFile = salesOrderController.ConvertToISISstreams(objSMessage.ISMFilePath.ToString(), fileStamp);
                                CustomerListController customerController = new CustomerListController();
                                string customerFile = customerController.ConvertToISISstreams(objSMessage.ISMFilePath, fileStamp);
                                ItemListController itemController = new ItemListController();
                                // One customer query per order, joined to the address with
                                // location 1 or no address. Each call returns the customer stream
                                // path, so customerStream holds the value from the last order that
                                // had customer rows.
                                foreach (DataRow orderRow in selectedOrders.Tables[0].Rows)
                                {
                                    // The customer ID is placed into the SQL unquoted, so it must
                                    // be numeric text.
                                    DataSet customerData = MYOBConnection.GetInstance().GetData(string.Format("SELECT CUSTOMERS.NAME, CUSTOMERS.CUSTOMERID , ADDRESS.CONTACTNAME,ADDRESS.PHONE1,ADDRESS.STREETLINE1,ADDRESS.STREETLINE2,ADDRESS.CITY,ADDRESS.STATE,ADDRESS.POSTCODE,ADDRESS.COUNTRY,ADDRESS.EMAIL FROM CUSTOMERS LEFT OUTER JOIN ADDRESS ON CUSTOMERS.CARDRECORDID = ADDRESS.CARDRECORDID  WHERE CUSTOMERS.CUSTOMERID = {0} AND (ADDRESS.LOCATION = 1 OR ADDRESS.LOCATION IS NULL)", orderRow["CustomerID"].ToString()));
                                    // A customer with an address at location 1 gets that row. A
                                    // customer with no address row at all comes back once, with
                                    // null address columns. A customer whose addresses are all at
                                    // other locations returns no rows and writes no customer
                                    // record.
                                    if (customerData != null)
                                    {
                                        if (customerData.Tables[0].Rows.Count != 0)
                                        {
                                            // A customer shared by several selected orders is
                                            // queried and written once for each of those orders.
                                            customerStream = MYOBConnection.GetInstance().GenerateISMCustomerStream(customerData.Tables[0], fileStamp, customerFile);
                                        }
                                        customerData.Dispose();
                                    }
                                }
                                // The item file is created only after all customer streams are
                                // written.
                                string itemFile = itemController.ConvertToISISstreams(objSMessage.ISMFilePath, fileStamp);
                                // This second pass walks the same selected rows in the same order.
                                // It writes each order with its lines, and the items those lines
                                // use, into their files.
                                foreach (DataRow orderRow in selectedOrders.Tables[0].Rows)
                                {
                                    // The invoice number is quoted, and any embedded quote is
                                    // doubled, so a value such as O'Neil stays one string literal.
                                    // Only sale lines with status 'OR' are fetched.
                                    DataSet lineData = MYOBConnection.GetInstance().GetData(string.Format("SELECT SALES.InvoiceNumber,ItemSaleLines.LineNumber,Items.ItemNumber,ItemSaleLines.Quantity,Items.Itemid FROM SALES JOIN ITEMSALELINES ON SALES.SaleId = ItemSaleLines.SaleId JOIN Items ON ItemSaleLines.ItemID = Items.Itemid WHERE SALES.INVOICESTATUSID ='OR' AND SALES.INVOICENUMBER='{0}'", orderRow["InvoiceNumber"].ToString().Replace("'", "''")));
                                    // Called even when lineData is null. salesOrderStream keeps
                                    // the last returned path, and it decides below whether
                                    // anything is exported.
                                    salesOrderStream = MYOBConnection.GetInstance().GenerateISMSalesOrderStream(orderRow, lineData, fileStamp, salesOrderFile);
                                    // Items are looked up only when the line query returned a
                                    // DataSet.
                                    if (lineData != null)
                                    {
                                        // Lines are handled in the order the query returns them. A
                                        // line whose item lookup returns no rows adds nothing to
                                        // the item file.
                                        foreach (DataRow lineRow in lineData.Tables[0].Rows)
                                        {
                                            // One item query per sale line, so an item shared by
                                            // several lines is queried and streamed once per line.
                                            DataSet itemData = MYOBConnection.GetInstance().GetData(string.Format("SELECT ItemID,ItemNumber,ItemName,SupplierItemNumber,BaseSellingPrice,SellUnitMeasure,CustomField1 FROM ITEMS WHERE ITEMID = {0} ", lineRow["ItemID"].ToString()));
                                            if (itemData != null)
                                            {
                                                if (itemData.Tables[0].Rows.Count != 0)
                                                {
                                                    // itemStream keeps the path from the last line whose
                                                    // item was found, and that value is later sent as
                                                    // the item attachment.
                                                    itemStream = MYOBConnection.GetInstance().GenerateISMItemStream(itemData.Tables[0], fileStamp, itemFile);
                                                }
                                                itemData.Dispose();
                                            }
                                            // The item controller is cleared after every line.
                                            itemController.Clear();
                                        }
                                        lineData.Dispose();
                                    }
                                    // Disposing lineData a second time has no further effect.
                                    if (lineData != null)
                                    {
                                        lineData.Dispose();
                                    }
                                }
                                // With Select All ticked, this disposes the DataSet returned by
                                // the query itself, because selectedOrders then refers to it.
                                selectedOrders.Dispose();
                            }
                            // An empty stream path means no order was written. The error message
                            // is shown, and the method returns before saving the last export date.
                            if (salesOrderStream != string.Empty)
                            {
                                // strSalesOrderMYOBpath keeps the stream path in a form field
                                // after this method returns.
                                this.strSalesOrderMYOBpath = salesOrderStream;
                                if (invokerClearGrid == null)
                                {
                                    // The grid and the format box are UI controls, so they are
                                    // changed through Invoke from this worker thread. Each
                                    // delegate is created only once, when its variable is still
                                    // null.
                                    invokerClearGrid = delegate {
                                        this.dataGridViewResult.DataSource = null;
                                    };
                                }
                                // The grid is unbound before the send, so from here on
                                // dataGridViewResult has no rows. Any code that reads the ticks
                                // must run above this point.
                                base.Invoke(invokerClearGrid);
                                if (invokerHideGrid == null)
                                {
                                    invokerHideGrid = delegate {
                                        this.dataGridViewResult.Visible = false;
                                    };
                                }
                                base.Invoke(invokerHideGrid);
                                if (invokerHideFormat == null)
                                {
                                    invokerHideFormat = delegate {
                                        this.groupBoxExportFormat.Visible = false;
                                    };
                                }
                                // After these three calls, the grid and the export format group
                                // box are hidden whatever the outcome of the send below.
                                base.Invoke(invokerHideFormat);
                                string operationName = "Sales Order list update";
                                // filePath is the sales order stream path. It is the only file
                                // deleted after a successful send; the customer and item files are
                                // left in place.
                                string filePath = salesOrderStream.ToString();
                                // The main file is sent first. Customer and item attachments are
                                // sent whatever the main result, and their results are not
                                // checked.
                                bool exported = Exports.ExportISMtoOutBox(filePath, fileStamp, operationName);
                                // An attachment is sent only if its Generate call returned a path
                                // during this run.
                                if (customerStream != string.Empty)
                                {
                                    // The attachment goes out with the same fileStamp as the main
                                    // file, so every file of the run carries one stamp.
                                    MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(customerStream.ToString(), fileStamp);
                                }
                                if (itemStream != string.Empty)
                                {
                                    MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(itemStream.ToString(), fileStamp);
                                }
                                // Only a successful main send updates the export filter, shows the
                                // success message and deletes the local file. After a failed main
                                // send, any attachments sent above have still gone out.
                                if (exported)
                                {
                                    string dataTypeName = string.Empty;
                                    // The data type name is read from the combo box on the UI
                                    // thread. It keys the export filter row updated in MySQL
                                    // together with ExportToDate.
                                    base.Invoke(new MethodInvoker(delegate {
                                        dataTypeName = this.comboBoxDatatype.SelectedItem.ToString();
                                    }));
                                    // ExportToDate is set only in the QuickBooks fetch paths. On
                                    // this MYOB path it keeps its previous value.
                                    MySqlDataAcess.UpdateExprotFilter(ExportToDate, dataTypeName);
                                    // MessageBox.Show is modal and runs before the delete, so the
                                    // file stays on disk until the message is dismissed.
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG073"), "Zed Axis", MessageBoxButtons.OK);
                                    try
                                    {
                                        // The local file is deleted once the outbox copy succeeds.
                                        // The return that follows also skips SaveLastExportDate.
                                        // If the delete throws, the error is swallowed and
                                        // execution falls through to SaveLastExportDate.
                                        File.Delete(filePath);
                                        return;
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    // On a failed main send, this return skips both the export
                                    // filter update and SaveLastExportDate. The next last-export
                                    // run therefore starts from the earlier saved date.
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG074"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            else
                            {
                                // This message appears when salesOrderStream is still empty, for
                                // example when Select All is off and no grid row is ticked.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis ER011"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return;
                            }
                        }
                        // Saves the export time, which is the current time unless a "last export"
                        // branch rebuilt it. The next "last export" run starts from this value.
                        this.exportSettings.SaveLastExportDate(selectedDataTypes, Convert.ToDateTime(exportDateText));
                    }
                }
                // For this type, the stored last export date and the saved one both use the
                // "Invoices" key.
                if (selectedDataTypes.Equals("Invoices"))
                {
                    // The invoice chain tests seventeen cases in this order. First ExportStatus,
                    // then all four boxes. Then the three-box sets: last export, date range and
                    // ref number; last export, date range and paid status; last export, ref number
                    // and paid status; date range, ref number and paid status. Then the pairs in
                    // the order the code lists them, then last export, ref number, date range and
                    // paid status alone, and last the entity box alone.
                    if (selectedExportFormat.Equals("Shipping Request"))
                    {
                        // The invoice branches add the paid-status checkbox to the filter
                        // combinations. The four-box combination is tested first, then three-box,
                        // two-box and single-box combinations, so the most specific match wins.
                        this.QBInvoiceListColl.Clear();
                        // The date is read under "Invoices", the same text SaveLastExportDate uses
                        // for this type in the ISIS Format block. This Shipping Request block
                        // reads it but saves no new one.
                        DateTime lastExportDate = DateTime.MinValue;
                        try
                        {
                            lastExportDate = this.exportSettings.GetLastExportDate("Invoices");
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        string fromDateText = this.dateTimePickerFrom.Value.ToShortDateString() + " " + timeOfDay;
                        string toDateText = this.dateTimePickerTo.Value.ToShortDateString() + " " + timeOfDay;
                        DateTime fromDate = Convert.ToDateTime(fromDateText);
                        DateTime toDate = Convert.ToDateTime(toDateText);
                        try
                        {
                            if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                            {
                                // ExportStatus again loads the whole invoice list, passing over
                                // the paid-status box as well as the others.
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text);
                            }
                            else if ((((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxRefnumber.Checked) && this.checkBoxPaidStatus.Checked))
                            {
                                // With all four boxes ticked, the picked start and the raised end
                                // go to the Modified overload together with the ref numbers and
                                // paidStatus. The three-box and two-box date-range cases below
                                // call PopulateInvoicesList instead.
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    // When an entity name is given together with the paid status,
                                    // this overload is used without the filterByEntity flag.
                                    this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus, entityName);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus);
                                }
                            }
                            else if ((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxRefnumber.Checked)
                            {
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    // The extra true argument chooses the overload that filters by
                                    // entity name. It distinguishes this call from overloads with
                                    // the same leading parameters.
                                    bool filterByEntity = true;
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if ((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxPaidStatus.Checked)
                            {
                                // With last export, date range, paid status and the entity box
                                // ticked but ref number unticked, this branch runs. It passes the
                                // picked start, the raised end, paidStatus, entityName and true.
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    bool filterByEntity = true;
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus, entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus);
                                }
                            }
                            else if ((this.checkBoxLastExport.Checked && this.checkBoxRefnumber.Checked) && this.checkBoxPaidStatus.Checked)
                            {
                                // The window runs from the stored date to now, and the Modified
                                // overload receives both bounds as DateTime values, along with the
                                // ref numbers and paidStatus.
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus, entityName);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus);
                                }
                            }
                            else if ((this.checkBoxDaterange.Checked && this.checkBoxRefnumber.Checked) && this.checkBoxPaidStatus.Checked)
                            {
                                // The last-export box is unticked here, so the picked dates are
                                // used unchanged, together with the ref numbers and paidStatus.
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    // Every entity call in this chain that passes both ref-number
                                    // texts and paidStatus, like this one, omits the
                                    // filterByEntity flag. The other entity calls add true.
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus, entityName);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked)
                            {
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    bool filterByEntity = true;
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked && this.checkBoxRefnumber.Checked)
                            {
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    bool filterByEntity = true;
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxRefnumber.Checked)
                            {
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    bool filterByEntity = true;
                                    // The no-entity call below omits both the entity name and the
                                    // flag.
                                    this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxPaidStatus.Checked)
                            {
                                // The window runs from the stored date to now, narrowed by
                                // paidStatus. No ref numbers are passed.
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    bool filterByEntity = true;
                                    this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus, entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked && this.checkBoxPaidStatus.Checked)
                            {
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    bool filterByEntity = true;
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus, entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus);
                                }
                            }
                            else if (this.checkBoxRefnumber.Checked && this.checkBoxPaidStatus.Checked)
                            {
                                // Ref numbers with paid status pass no dates, so the query has no
                                // time bound.
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus, entityName);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked)
                            {
                                // This is the only branch in the invoice chain that passes the
                                // upper bound as text, through toDate.ToString().
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    bool filterByEntity = true;
                                    this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString(), entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString());
                                }
                            }
                            else if (this.checkBoxRefnumber.Checked)
                            {
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    bool filterByEntity = true;
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked)
                            {
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    bool filterByEntity = true;
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxPaidStatus.Checked)
                            {
                                // Paid status alone passes neither dates nor ref numbers, only
                                // paidStatus and the optional entity.
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    bool filterByEntity = true;
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.paidStatus, entityName, filterByEntity);
                                }
                                else
                                {
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.paidStatus);
                                }
                            }
                            else if (this.checkBoxEntityFilter.Checked)
                            {
                                // When the entity box is the only filter ticked, the entityFilter
                                // field is passed, as in the sales order chain.
                                this.QBInvoiceListColl = new QBInvoicesListCollection();
                                this.QBInvoiceListColl.PopulateInvoicesListEntityFilter(this.growLabelQBCompanyFile.Text, this.entityFilter);
                            }
                            // xmlFileContent is overwritten with the invoice XML, replacing
                            // whatever an earlier fetch left in the field.
                            this.xmlFileContent = this.QBInvoiceListColl.GetXmlFileData();
                            ExportToDate = toDate;
                        }
                        catch (COMException)
                        {
                            // Ends the export in the outer catch, as in the first branch.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        string selectedTxnList = string.Empty;
                        string previousTxnId = string.Empty;
                        for (int rowIndex = 0; rowIndex < this.dataGridViewResult.Rows.Count; rowIndex++)
                        {
                            if (Convert.ToBoolean(this.dataGridViewResult.Rows[rowIndex].Cells[0].FormattedValue))
                            {
                                string txnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                                if (!previousTxnId.Equals(txnId))
                                {
                                    selectedTxnList = selectedTxnList + txnId + "~";
                                }
                                previousTxnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                            }
                        }
                        selectedTxnList = selectedTxnList.Remove(selectedTxnList.Length - 1, 1);
                        int recordCount = this.QBInvoiceListColl.Count;
                        string[] selectedTxnIds = selectedTxnList.Split(new char[] { '~' });
                        int index = 0;
                        while (index < recordCount)
                        {
                            if (selectedTxnIds.Length < recordCount)
                            {
                                if (index >= selectedTxnIds.Length)
                                {
                                    this.QBInvoiceListColl.RemoveAt(index);
                                    recordCount--;
                                    index--;
                                }
                                else if (!selectedTxnIds[index].Equals(this.QBInvoiceListColl[index].TxnID))
                                {
                                    try
                                    {
                                        this.QBInvoiceListColl.RemoveAt(index);
                                        recordCount--;
                                        index--;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            index++;
                        }
                        // GenerateISISFileFormat returns the paths that the loop below sends, and
                        // strInvoiceQBpathShipping keeps them after this method returns.
                        this.strInvoiceQBpathShipping = this.QBInvoiceListColl.GenerateISISFileFormat(fileStamp, objSMessage.ISMFilePath, QB_Connected_FileName);
                        string operationName = "Invoice list update";
                        foreach (string exportFile in this.strInvoiceQBpathShipping)
                        {
                            if (!Exports.ExportISMtoOutBox(exportFile, fileStamp, operationName))
                            {
                                // Stops at the first file that fails to reach the outbox. Files
                                // already sent stay sent, and this branch never saves the last
                                // export date.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG0129"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }
                    else if (selectedExportFormat.Equals("ISIS Format"))
                    {
                        // Only "QuickBooks" and "MYOB" are tested here. Any other value of
                        // strConnectedSoftware skips both branches and goes straight to
                        // SaveLastExportDate.
                        if (this.strConnectedSoftware.Equals("QuickBooks"))
                        {
                            this.QBInvoiceListColl.Clear();
                            DateTime lastExportDate = DateTime.MinValue;
                            try
                            {
                                // Both ISIS Format paths for invoices lead to the block's final
                                // SaveLastExportDate, but only this path reads the stored date.
                                lastExportDate = this.exportSettings.GetLastExportDate("Invoices");
                            }
                            catch (Exception ex)
                            {
                                CommonUtilities.WriteErrorLog(ex.Message);
                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                            }
                            string fromDateText = this.dateTimePickerFrom.Value.ToShortDateString() + " " + timeOfDay;
                            string toDateText = this.dateTimePickerTo.Value.ToShortDateString() + " " + timeOfDay;
                            DateTime fromDate = Convert.ToDateTime(fromDateText);
                            DateTime toDate = Convert.ToDateTime(toDateText);
                            try
                            {
                                if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                                {
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text);
                                }
                                else if ((((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxRefnumber.Checked) && this.checkBoxPaidStatus.Checked))
                                {
                                    if (lastExportDate > toDate)
                                    {
                                        toDate = lastExportDate;
                                    }
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus, entityName);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus);
                                    }
                                }
                                else if ((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxRefnumber.Checked)
                                {
                                    if (lastExportDate > toDate)
                                    {
                                        toDate = lastExportDate;
                                    }
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                    }
                                }
                                else if ((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxPaidStatus.Checked)
                                {
                                    if (lastExportDate > toDate)
                                    {
                                        toDate = lastExportDate;
                                    }
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus, entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus);
                                    }
                                }
                                else if ((this.checkBoxLastExport.Checked && this.checkBoxRefnumber.Checked) && this.checkBoxPaidStatus.Checked)
                                {
                                    // As in the sales order ISIS block, this rebuilt text is both
                                    // this query's upper bound and the last export date saved at
                                    // the end of the block.
                                    exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                    fromDate = lastExportDate;
                                    toDate = Convert.ToDateTime(exportDateText);
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus, entityName);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus);
                                    }
                                }
                                else if ((this.checkBoxDaterange.Checked && this.checkBoxRefnumber.Checked) && this.checkBoxPaidStatus.Checked)
                                {
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus, entityName);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus);
                                    }
                                }
                                else if (this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked)
                                {
                                    if (lastExportDate > toDate)
                                    {
                                        toDate = lastExportDate;
                                    }
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                    }
                                }
                                else if (this.checkBoxDaterange.Checked && this.checkBoxRefnumber.Checked)
                                {
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                    }
                                }
                                else if (this.checkBoxLastExport.Checked && this.checkBoxRefnumber.Checked)
                                {
                                    exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                    fromDate = lastExportDate;
                                    toDate = Convert.ToDateTime(exportDateText);
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                    }
                                }
                                else if (this.checkBoxLastExport.Checked && this.checkBoxPaidStatus.Checked)
                                {
                                    exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                    fromDate = lastExportDate;
                                    toDate = Convert.ToDateTime(exportDateText);
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus, entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus);
                                    }
                                }
                                else if (this.checkBoxDaterange.Checked && this.checkBoxPaidStatus.Checked)
                                {
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus, entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.paidStatus);
                                    }
                                }
                                else if (this.checkBoxRefnumber.Checked && this.checkBoxPaidStatus.Checked)
                                {
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus, entityName);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, this.paidStatus);
                                    }
                                }
                                else if (this.checkBoxLastExport.Checked)
                                {
                                    exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                    fromDate = lastExportDate;
                                    toDate = Convert.ToDateTime(exportDateText);
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString(), entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.ModifiedPopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString());
                                    }
                                }
                                else if (this.checkBoxRefnumber.Checked)
                                {
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                    }
                                }
                                else if (this.checkBoxDaterange.Checked)
                                {
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                    }
                                }
                                else if (this.checkBoxPaidStatus.Checked)
                                {
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    if (!entityName.Equals("None"))
                                    {
                                        bool filterByEntity = true;
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.paidStatus, entityName, filterByEntity);
                                    }
                                    else
                                    {
                                        this.QBInvoiceListColl.PopulateInvoicesList(this.growLabelQBCompanyFile.Text, this.paidStatus);
                                    }
                                }
                                else if (this.checkBoxEntityFilter.Checked)
                                {
                                    this.QBInvoiceListColl = new QBInvoicesListCollection();
                                    this.QBInvoiceListColl.PopulateInvoicesListEntityFilter(this.growLabelQBCompanyFile.Text, this.entityFilter);
                                }
                                this.xmlFileContent = this.QBInvoiceListColl.GetXmlFileData();
                                ExportToDate = toDate;
                            }
                            catch (COMException)
                            {
                                // Ends the export in the outer catch, as in the first branch.
                                throw;
                            }
                            catch (Exception ex)
                            {
                                CommonUtilities.WriteErrorLog(ex.Message);
                                CommonUtilities.WriteErrorLog(ex.StackTrace);
                            }
                            string selectedTxnList = string.Empty;
                            string previousTxnId = string.Empty;
                            for (int rowIndex = 0; rowIndex < this.dataGridViewResult.Rows.Count; rowIndex++)
                            {
                                if (Convert.ToBoolean(this.dataGridViewResult.Rows[rowIndex].Cells[0].FormattedValue))
                                {
                                    string txnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                                    if (!previousTxnId.Equals(txnId))
                                    {
                                        selectedTxnList = selectedTxnList + txnId + "~";
                                    }
                                    previousTxnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                                }
                            }
                            // An empty selection throws here before the generator, and the
                            // exception also skips SaveLastExportDate at the end of the block.
                            selectedTxnList = selectedTxnList.Remove(selectedTxnList.Length - 1, 1);
                            int recordCount = this.QBInvoiceListColl.Count;
                            string[] selectedTxnIds = selectedTxnList.Split(new char[] { '~' });
                            int index = 0;
                            while (index < recordCount)
                            {
                                if (selectedTxnIds.Length < recordCount)
                                {
                                    if (index >= selectedTxnIds.Length)
                                    {
                                        this.QBInvoiceListColl.RemoveAt(index);
                                        recordCount--;
                                        index--;
                                    }
                                    else if (!selectedTxnIds[index].Equals(this.QBInvoiceListColl[index].TxnID))
                                    {
                                        try
                                        {
                                            this.QBInvoiceListColl.RemoveAt(index);
                                            recordCount--;
                                            index--;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                index++;
                            }
                            // strInvoiceQBpath keeps the returned path, and execution then passes
                            // the MYOB branch to reach SaveLastExportDate.
                            this.strInvoiceQBpath = this.QBInvoiceListColl.GenerateISISFileFormatEDI_OUTBOX(fileStamp, objSMessage.ISMFilePath, QB_Connected_FileName);
                        }
                        else if (this.strConnectedSoftware.Equals("MYOB"))
                        {
                            // Re-runs the first stored invoice query, and grid row N is matched to
                            // result row N. The grid must therefore still show this query's rows
                            // in the same order.
                            DataSet allInvoices = MYOBConnection.GetInstance().GetData(this.invoiceQueries[0].ToString());
                            DataSet selectedInvoices = new DataSet();
                            selectedInvoices = allInvoices.Clone();
                            // This is the same positional copy as on the sales order path: grid
                            // row N selects row N of the re-run invoice query.
                            if (!this.checkBoxSelectAll.Checked)
                            {
                                for (int rowIndex = 0; rowIndex < this.dataGridViewResult.Rows.Count; rowIndex++)
                                {
                                    if (Convert.ToBoolean(this.dataGridViewResult.Rows[rowIndex].Cells[0].FormattedValue))
                                    {
                                        selectedInvoices.Tables[0].ImportRow(allInvoices.Tables[0].Rows[rowIndex]);
                                    }
                                }
                                allInvoices = null;
                            }
                            else
                            {
                                selectedInvoices = allInvoices;
                                allInvoices = null;
                            }
                            MethodInvoker invokerClearGrid = null;
                            MethodInvoker invokerHideGrid = null;
                            MethodInvoker invokerHideFormat = null;
                            string customerStream = string.Empty;
                            string itemStream = string.Empty;
                            string invoiceStream = string.Empty;
                            if (selectedInvoices != null)
                            {
                                // The invoice, customer and item files are created through their
                                // controllers with the shared fileStamp. The item file is created
                                // last, after every customer has been written.
                                InvoiceListController invoiceController = new InvoiceListController();
                                string invoiceFile = invoiceController.ConvertToISISstreams(objSMessage.ISMFilePath.ToString(), fileStamp);
                                CustomerListController customerController = new CustomerListController();
                                string customerFile = customerController.ConvertToISISstreams(objSMessage.ISMFilePath, fileStamp);
                                ItemListController itemController = new ItemListController();
                                foreach (DataRow invoiceRow in selectedInvoices.Tables[0].Rows)
                                {
                                    // This is the same customer query as on the sales order path,
                                    // so a customer shared by several invoices is queried once for
                                    // each invoice.
                                    DataSet customerData = MYOBConnection.GetInstance().GetData(string.Format("SELECT CUSTOMERS.NAME, CUSTOMERS.CUSTOMERID , ADDRESS.CONTACTNAME,ADDRESS.PHONE1,ADDRESS.STREETLINE1,ADDRESS.STREETLINE2,ADDRESS.CITY,ADDRESS.STATE,ADDRESS.POSTCODE,ADDRESS.COUNTRY,ADDRESS.EMAIL FROM CUSTOMERS LEFT OUTER JOIN ADDRESS ON CUSTOMERS.CARDRECORDID = ADDRESS.CARDRECORDID  WHERE CUSTOMERS.CUSTOMERID = {0} AND (ADDRESS.LOCATION = 1 OR ADDRESS.LOCATION IS NULL)", invoiceRow["CustomerID"].ToString()));
                                    if (customerData != null)
                                    {
                                        if (customerData.Tables[0].Rows.Count != 0)
                                        {
                                            customerStream = MYOBConnection.GetInstance().GenerateISMCustomerStream(customerData.Tables[0], fileStamp, customerFile);
                                        }
                                        customerData.Dispose();
                                    }
                                }
                                string itemFile = itemController.ConvertToISISstreams(objSMessage.ISMFilePath, fileStamp);
                                foreach (DataRow invoiceRow in selectedInvoices.Tables[0].Rows)
                                {
                                    // Only sale lines with status 'O' are fetched.
                                    DataSet lineData = MYOBConnection.GetInstance().GetData(string.Format("SELECT SALES.InvoiceNumber,ItemSaleLines.LineNumber,Items.ItemNumber,ItemSaleLines.Quantity,Items.Itemid FROM SALES JOIN ITEMSALELINES ON SALES.SaleId = ItemSaleLines.SaleId JOIN Items ON ItemSaleLines.ItemID = Items.Itemid WHERE SALES.INVOICESTATUSID ='O' AND SALES.INVOICENUMBER='{0}'", invoiceRow["InvoiceNumber"].ToString().Replace("'", "''")));
                                    // This is called for every selected invoice, even when
                                    // lineData is null, and invoiceStream keeps the last path
                                    // returned.
                                    invoiceStream = MYOBConnection.GetInstance().GenerateISMInvoiceStream(invoiceRow, lineData, fileStamp, invoiceFile);
                                    if (lineData != null)
                                    {
                                        foreach (DataRow lineRow in lineData.Tables[0].Rows)
                                        {
                                            DataSet itemData = MYOBConnection.GetInstance().GetData(string.Format("SELECT ItemID,ItemNumber,ItemName,SupplierItemNumber,BaseSellingPrice,SellUnitMeasure,CustomField1 FROM ITEMS WHERE ITEMID = {0} ", lineRow["ItemID"].ToString()));
                                            if (itemData != null)
                                            {
                                                if (itemData.Tables[0].Rows.Count != 0)
                                                {
                                                    itemStream = MYOBConnection.GetInstance().GenerateISMItemStream(itemData.Tables[0], fileStamp, itemFile);
                                                }
                                                itemData.Dispose();
                                            }
                                            itemController.Clear();
                                        }
                                        lineData.Dispose();
                                    }
                                    if (lineData != null)
                                    {
                                        lineData.Dispose();
                                    }
                                }
                                selectedInvoices.Dispose();
                            }
                            // An empty invoice stream path means nothing was written. The error
                            // message is shown and the method returns without saving the last
                            // export date.
                            if (invoiceStream != string.Empty)
                            {
                                // strInvoiceMYOBpath keeps the invoice stream path in a form field
                                // after this method returns.
                                this.strInvoiceMYOBpath = invoiceStream;
                                if (invokerClearGrid == null)
                                {
                                    invokerClearGrid = delegate {
                                        this.dataGridViewResult.DataSource = null;
                                    };
                                }
                                base.Invoke(invokerClearGrid);
                                if (invokerHideGrid == null)
                                {
                                    invokerHideGrid = delegate {
                                        this.dataGridViewResult.Visible = false;
                                    };
                                }
                                base.Invoke(invokerHideGrid);
                                if (invokerHideFormat == null)
                                {
                                    invokerHideFormat = delegate {
                                        this.groupBoxExportFormat.Visible = false;
                                    };
                                }
                                base.Invoke(invokerHideFormat);
                                string operationName = "Invoice list update";
                                string filePath = invoiceStream.ToString();
                                bool exported = Exports.ExportISMtoOutBox(filePath, fileStamp, operationName);
                                if (customerStream != string.Empty)
                                {
                                    MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(customerStream.ToString(), fileStamp);
                                }
                                if (itemStream != string.Empty)
                                {
                                    MYOBConnection.GetInstance().ExportAttachmentISMtoOutBox(itemStream.ToString(), fileStamp);
                                }
                                if (exported)
                                {
                                    string dataTypeName = string.Empty;
                                    base.Invoke(new MethodInvoker(delegate {
                                        dataTypeName = this.comboBoxDatatype.SelectedItem.ToString();
                                    }));
                                    MySqlDataAcess.UpdateExprotFilter(ExportToDate, dataTypeName);
                                    // This success text is a literal string, whereas the sales
                                    // order path looks its message up in MessageCodes.
                                    MessageBox.Show("Invoice exported successfully.", "Zed Axis", MessageBoxButtons.OK);
                                    try
                                    {
                                        // The file is deleted after a successful send, and the
                                        // return skips SaveLastExportDate. If the delete throws,
                                        // execution reaches SaveLastExportDate.
                                        File.Delete(filePath);
                                        return;
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG074"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                            else
                            {
                                // This message appears when invoiceStream is still empty, for
                                // example when Select All is off and no grid row is ticked.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis ER011"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return;
                            }
                        }
                        // Saves the export time. The QuickBooks path always reaches this line,
                        // while the MYOB path reaches it only when the file delete fails.
                        this.exportSettings.SaveLastExportDate(selectedDataTypes, Convert.ToDateTime(exportDateText));
                    }
                }
                // Neither block below tests strConnectedSoftware, so ISIS Format for receipts runs
                // the collection path whatever software is connected.
                if (selectedDataTypes.Equals("Sales Receipts"))
                {
                    // Sales Receipts have only QuickBooks paths. The filters are the same as for
                    // sales orders, with no paid status.
                    if (selectedExportFormat == "Shipping Request")
                    {
                        // The receipt collection is cleared and refilled in the same way as the
                        // sales order collection, and the stored date is read under "Sales
                        // Receipts".
                        this.QBSalesReceiptColl.Clear();
                        DateTime lastExportDate = DateTime.MinValue;
                        try
                        {
                            lastExportDate = this.exportSettings.GetLastExportDate("Sales Receipts");
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        string fromDateText = this.dateTimePickerFrom.Value.ToShortDateString() + " " + timeOfDay;
                        string toDateText = this.dateTimePickerTo.Value.ToShortDateString() + " " + timeOfDay;
                        DateTime fromDate = Convert.ToDateTime(fromDateText);
                        DateTime toDate = Convert.ToDateTime(toDateText);
                        try
                        {
                            if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                            {
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text);
                            }
                            else if ((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxRefnumber.Checked)
                            {
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked)
                            {
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked && this.checkBoxRefnumber.Checked)
                            {
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxRefnumber.Checked)
                            {
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked)
                            {
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString(), entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString());
                                }
                            }
                            else if (this.checkBoxRefnumber.Checked)
                            {
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked)
                            {
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxEntityFilter.Checked)
                            {
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                this.QBSalesReceiptColl.PopulateSalesReceiptListEntityFilter(this.growLabelQBCompanyFile.Text, this.entityFilter);
                            }
                            this.xmlFileContent = this.QBSalesReceiptColl.GetXmlFileData();
                            ExportToDate = toDate;
                        }
                        catch (COMException)
                        {
                            // Ends the export in the outer catch, as in the first branch.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        string selectedTxnList = string.Empty;
                        string previousTxnId = string.Empty;
                        for (int rowIndex = 0; rowIndex < this.dataGridViewResult.Rows.Count; rowIndex++)
                        {
                            if (Convert.ToBoolean(this.dataGridViewResult.Rows[rowIndex].Cells[0].FormattedValue))
                            {
                                string txnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                                if (!previousTxnId.Equals(txnId))
                                {
                                    selectedTxnList = selectedTxnList + txnId + "~";
                                }
                                previousTxnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                            }
                        }
                        selectedTxnList = selectedTxnList.Remove(selectedTxnList.Length - 1, 1);
                        int recordCount = this.QBSalesReceiptColl.Count;
                        string[] selectedTxnIds = selectedTxnList.Split(new char[] { '~' });
                        int index = 0;
                        while (index < recordCount)
                        {
                            if (selectedTxnIds.Length < recordCount)
                            {
                                if (index >= selectedTxnIds.Length)
                                {
                                    this.QBSalesReceiptColl.RemoveAt(index);
                                    recordCount--;
                                    index--;
                                }
                                else if (!selectedTxnIds[index].Equals(this.QBSalesReceiptColl[index].TxnID))
                                {
                                    try
                                    {
                                        this.QBSalesReceiptColl.RemoveAt(index);
                                        recordCount--;
                                        index--;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            index++;
                        }
                        // Each generated file goes to the outbox. The first failure shows a
                        // message and returns, and this branch never saves the last export date.
                        this.strSalesReceiptQBPathShipping = this.QBSalesReceiptColl.GenerateISISFileFormat(fileStamp, objSMessage.ISMFilePath, QB_Connected_FileName);
                        string operationName = "Sales Receipt list update";
                        foreach (string exportFile in this.strSalesReceiptQBPathShipping)
                        {
                            if (!Exports.ExportISMtoOutBox(exportFile, fileStamp, operationName))
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG0130"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }
                    else if (selectedExportFormat == "ISIS Format")
                    {
                        // The ISIS Format block for receipts fetches and narrows exactly like the
                        // Shipping Request block above it, then generates through the EDI_OUTBOX
                        // generator.
                        this.QBSalesReceiptColl.Clear();
                        DateTime lastExportDate = DateTime.MinValue;
                        try
                        {
                            lastExportDate = this.exportSettings.GetLastExportDate("Sales Receipts");
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        string fromDateText = this.dateTimePickerFrom.Value.ToShortDateString() + " " + timeOfDay;
                        string toDateText = this.dateTimePickerTo.Value.ToShortDateString() + " " + timeOfDay;
                        DateTime fromDate = Convert.ToDateTime(fromDateText);
                        DateTime toDate = Convert.ToDateTime(toDateText);
                        try
                        {
                            if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                            {
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text);
                            }
                            else if ((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxRefnumber.Checked)
                            {
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked)
                            {
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked && this.checkBoxRefnumber.Checked)
                            {
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxRefnumber.Checked)
                            {
                                // The rebuilt text is saved at the end of this block, so the next
                                // last-export run for receipts starts at this run's upper bound.
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked)
                            {
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString(), entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString());
                                }
                            }
                            else if (this.checkBoxRefnumber.Checked)
                            {
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked)
                            {
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                }
                                else
                                {
                                    this.QBSalesReceiptColl.PopulateSalesReceiptList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxEntityFilter.Checked)
                            {
                                this.QBSalesReceiptColl = new QBSalesReceiptListCollection();
                                this.QBSalesReceiptColl.PopulateSalesReceiptListEntityFilter(this.growLabelQBCompanyFile.Text, this.entityFilter);
                            }
                            this.xmlFileContent = this.QBSalesReceiptColl.GetXmlFileData();
                            ExportToDate = toDate;
                        }
                        catch (COMException)
                        {
                            // Ends the export in the outer catch, as in the first branch.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        string selectedTxnList = string.Empty;
                        string previousTxnId = string.Empty;
                        for (int rowIndex = 0; rowIndex < this.dataGridViewResult.Rows.Count; rowIndex++)
                        {
                            if (Convert.ToBoolean(this.dataGridViewResult.Rows[rowIndex].Cells[0].FormattedValue))
                            {
                                string txnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                                if (!previousTxnId.Equals(txnId))
                                {
                                    selectedTxnList = selectedTxnList + txnId + "~";
                                }
                                previousTxnId = this.dataGridViewResult.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                            }
                        }
                        selectedTxnList = selectedTxnList.Remove(selectedTxnList.Length - 1, 1);
                        int recordCount = this.QBSalesReceiptColl.Count;
                        string[] selectedTxnIds = selectedTxnList.Split(new char[] { '~' });
                        int index = 0;
                        while (index < recordCount)
                        {
                            if (selectedTxnIds.Length < recordCount)
                            {
                                if (index >= selectedTxnIds.Length)
                                {
                                    this.QBSalesReceiptColl.RemoveAt(index);
                                    recordCount--;
                                    index--;
                                }
                                else if (!selectedTxnIds[index].Equals(this.QBSalesReceiptColl[index].TxnID))
                                {
                                    try
                                    {
                                        this.QBSalesReceiptColl.RemoveAt(index);
                                        recordCount--;
                                        index--;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            index++;
                        }
                        // The file path is stored and the export date is saved straight away.
                        // Nothing in this method sends the file on.
                        this.strSalesReceiptQBpath = this.QBSalesReceiptColl.GenerateISISFileFormatEDI_OUTBOX(fileStamp, objSMessage.ISMFilePath, QB_Connected_FileName);
                        this.exportSettings.SaveLastExportDate(selectedDataTypes, Convert.ToDateTime(exportDateText));
                    }
                }
                // Purchase orders handle only the "ISIS Format" and "EDI Outbox" texts, and read
                // their stored date under "Purchase Order".
                if (selectedDataTypes.Equals("Purchase Order"))
                {
                    // Purchase orders in ISIS Format use the same fetch, filter and date rules as
                    // sales orders, then return early so the EDI Outbox check below is skipped.
                    if (selectedExportFormat.Equals("ISIS Format"))
                    {
                        // The fetch, date and narrowing rules are the same as in the sales order
                        // blocks, using PopulatePurchaseOrderList and its Modified and
                        // EntityFilter variants.
                        this.QBPurchaseOrderColl.Clear();
                        DateTime lastExportDate = DateTime.MinValue;
                        try
                        {
                            lastExportDate = this.exportSettings.GetLastExportDate("Purchase Order");
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        string fromDateText = this.dateTimePickerFrom.Value.ToShortDateString() + " " + timeOfDay;
                        string toDateText = this.dateTimePickerTo.Value.ToShortDateString() + " " + timeOfDay;
                        DateTime fromDate = Convert.ToDateTime(fromDateText);
                        DateTime toDate = Convert.ToDateTime(toDateText);
                        try
                        {
                            if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                            {
                                this.QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                                this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text);
                            }
                            else if ((this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked) && this.checkBoxRefnumber.Checked)
                            {
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxDaterange.Checked)
                            {
                                if (lastExportDate > toDate)
                                {
                                    toDate = lastExportDate;
                                }
                                this.QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                }
                                else
                                {
                                    this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked && this.checkBoxRefnumber.Checked)
                            {
                                this.QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked && this.checkBoxRefnumber.Checked)
                            {
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBPurchaseOrderColl.ModifiedPopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBPurchaseOrderColl.ModifiedPopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxLastExport.Checked)
                            {
                                exportDateText = DateTime.Now.ToShortDateString() + " " + timeOfDay;
                                fromDate = lastExportDate;
                                toDate = Convert.ToDateTime(exportDateText);
                                this.QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBPurchaseOrderColl.ModifiedPopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString(), entityName);
                                }
                                else
                                {
                                    this.QBPurchaseOrderColl.ModifiedPopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate.ToString());
                                }
                            }
                            else if (this.checkBoxRefnumber.Checked)
                            {
                                this.QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text, entityName);
                                }
                                else
                                {
                                    this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, this.textBoxFromRefnumber.Text, this.textBoxToRefNumber.Text);
                                }
                            }
                            else if (this.checkBoxDaterange.Checked)
                            {
                                this.QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                                if (!entityName.Equals("None"))
                                {
                                    this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate, entityName);
                                }
                                else
                                {
                                    this.QBPurchaseOrderColl.PopulatePurchaseOrderList(this.growLabelQBCompanyFile.Text, fromDate, toDate);
                                }
                            }
                            else if (this.checkBoxEntityFilter.Checked)
                            {
                                this.QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                                this.QBPurchaseOrderColl.PopulatePurchaseOrderListEntityFilter(this.growLabelQBCompanyFile.Text, this.entityFilter);
                            }
                            this.xmlFileContent = this.QBPurchaseOrderColl.GetXmlFileData();
                            ExportToDate = toDate;
                        }
                        catch (COMException)
                        {
                            // Ends the export in the outer catch, as in the first branch.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);
                        }
                        string selectedTxnList = string.Empty;
                        string previousTxnId = string.Empty;
                        for (int rowIndex = 0; rowIndex < this.dataGridViewResult.Rows.Count; rowIndex++)
                        {
                            if (Convert.ToBoolean(this.dataGridViewResult.Rows[rowIndex].Cells[0].FormattedValue))
                            {
                                // The purchase order grid holds RefNumber at column 1 and TxnID at 2.
                                string txnId = this.dataGridViewResult.Rows[rowIndex].Cells[2].FormattedValue.ToString();
                                // Repeats are suppressed by comparing TxnIDs from column 2.
                                // Adjacent ticked rows with the same TxnID therefore collapse into
                                // one entry even when their RefNumber cells differ.
                                if (!previousTxnId.Equals(txnId))
                                {
                                    selectedTxnList = selectedTxnList + txnId + "~";
                                }
                                previousTxnId = this.dataGridViewResult.Rows[rowIndex].Cells[2].FormattedValue.ToString();
                            }
                        }
                        selectedTxnList = selectedTxnList.Remove(selectedTxnList.Length - 1, 1);
                        int recordCount = this.QBPurchaseOrderColl.Count;
                        string[] selectedTxnIds = selectedTxnList.Split(new char[] { '~' });
                        int index = 0;
                        while (index < recordCount)
                        {
                            if (selectedTxnIds.Length < recordCount)
                            {
                                if (index >= selectedTxnIds.Length)
                                {
                                    this.QBPurchaseOrderColl.RemoveAt(index);
                                    recordCount--;
                                    index--;
                                }
                                else if (!selectedTxnIds[index].Equals(this.QBPurchaseOrderColl[index].TxnID))
                                {
                                    try
                                    {
                                        this.QBPurchaseOrderColl.RemoveAt(index);
                                        recordCount--;
                                        index--;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            index++;
                        }
                        // strQBISMFilePath keeps the generated result. This block neither sends it
                        // to the outbox nor checks it before saving the date.
                        this.strQBISMFilePath = this.QBPurchaseOrderColl.GenerateISISFileFormat(fileStamp, objSMessage.ISMFilePath, QB_Connected_FileName);
                        // Saved only when no exception was thrown earlier. An empty selection
                        // throws at the Remove call above, so the date is not saved in that case.
                        this.exportSettings.SaveLastExportDate(selectedDataTypes, Convert.ToDateTime(exportDateText));
                        // The return ends DoWork here. The EDI Outbox test below could not match
                        // anyway when the format is "ISIS Format".
                        return;
                    }
                    if (selectedExportFormat.Equals("EDI Outbox"))
                    {
                        // EDI Outbox for purchase orders does no fetch and no filtering. It
                        // generates from whatever the collection holds, and does not save the last
                        // export date.
                        this.strQBISMFilePath = this.QBPurchaseOrderColl.GenerateISISFileFormatEDI(fileStamp, objSMessage.ISMFilePath, QB_Connected_FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions reaching here include COM errors rethrown by the fetch steps and the
                // Remove call on an empty selection. After logging them, DoWork returns normally.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }
    }
}

/*
 * Loads one kind of list, transaction or report data from the open company file on a background
 * worker thread and turns it into XML for export. For the data type named in selectedDataTypes, it
 * reads the last export date stored for that type. It builds a from/to range from the two date
 * pickers plus the current clock time, then walks an ordered else-if chain over the filter
 * checkboxes to choose one Populate overload on a newly created collection. After loading, the
 * collection's XML goes into xmlFileContent, the range end goes into ExportToDate, and that end is
 * saved as the type's new last export date. Results stay in the shared fields status,
 * xmlFileContent and ExportToDate, not in e.Result, and failures show a message box and set status
 * to false.
 */
using System;
using System.Data;
using System.Web;
using System.Threading;
using System.Windows.Forms;
using System.Data.Odbc;

using BriveVel;
using EDI.Constant;
using Streams;
using EDI.Message;

namespace TransactionImporter
{
    /// <summary>
    /// TransactionImporter Implementation class
    /// </summary>
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        #region BackGround Thread For QB Item List Loading

        /// <summary>
        /// Backgroundworker to populate Items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerQBItemLoader_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // status is set to true at the start of every run, and only the catch blocks below set
            // it to false. A run that returns early because the stored last export date could not
            // be read therefore leaves status at true, and also leaves xmlFileContent as it was.
            status = true;

            // Current time of day as unpadded hour:minute:second text, so 14:03:09 becomes
            // "14:3:9". It is appended to every date string below, so the picker dates and the
            // "today" end date carry this run's clock time instead of midnight.
            string exportToTime = System.DateTime.Now.TimeOfDay.Hours.ToString() + ":" + System.DateTime.Now.TimeOfDay.Minutes.ToString() + ":" + System.DateTime.Now.TimeOfDay.Seconds.ToString();
            // The entity name handed to the per-entity Populate overloads. Every block later
            // compares it with the literal "None" to decide whether to call the entity-filtered
            // overload.
            string entityName = string.Empty;

            // DoWork runs on the worker thread, so the combo box is read through Invoke, which
            // runs the delegate on the UI thread and waits for it; entityName is assigned inside
            // the delegate. When the box is unchecked the sentinel "None" is used, so an entity
            // whose name is exactly "None" is handled the same as no filter.
            if (checkBoxEntityFilter.Checked)
                this.Invoke(new MethodInvoker(delegate() { entityName = comboBoxEntityFilter.SelectedItem.ToString(); }));
            else
                entityName = "None";

            // Every data type has its own block of the same shape: read the stored date, build the
            // range, pick a Populate call, then store the XML and save the new date. The blocks
            // are separate if statements, but selectedDataTypes can equal only one literal, so at
            // most one block runs. For Customer there are three modes: full list, last export and
            // date range.
            if (selectedDataTypes == "Customer")
            {
                // MinValue is a placeholder; the next step either replaces it with the stored date
                // or leaves the method.
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The read key is the same literal as the block's condition, and the save at
                    // the end writes under selectedDataTypes, which equals that literal here, so
                    // the read and the write use the same entry.
                    lastExportDate = exportSettings.GetLastExportDate("Customer");
                }
                catch (Exception ex)
                {
                    // A failed read logs the exception message and stack trace, shows the text
                    // looked up by MessageCodes, and returns from DoWork, so no Populate call runs
                    // and no date is saved.
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    // This return leaves the whole method, not just this block, so later blocks
                    // are never checked.
                    return;
                }

                // The picker date is rebuilt as text with this run's clock time; for a From value
                // on day D and a run at 14:3:9 the text is D's short date followed by " 14:3:9".
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                // The To picker goes through the same rebuild, so both ends share the same time of
                // day.
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                // Convert.ToDateTime parses with the current culture, the same culture
                // ToShortDateString wrote with. The round trip keeps the picker's calendar date
                // and replaces its time of day with the run time.
                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // ExportStatus on the CommonUtilities instance is tested before any checkbox.
                    // When it is true, the whole customer list is loaded with no date or filter
                    // arguments and every checkbox is ignored. dateTo still holds the To picker
                    // plus run time, and that value is saved below.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBCustListColl = new QBCustomerListCollection();
                        // Only the company file path shown in growLabelQBCompanyFile is passed to
                        // this overload.
                        QBCustListColl.PopulateCustomerList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // With last export and date range both checked, the start stays at the
                        // From picker, but the end is pushed out to the stored date when that is
                        // later. Example: To gives day 10 at 14:3:9 and the stored date is day 12
                        // at 08:00, so dateTo becomes day 12 at 08:00; with an earlier stored date
                        // the picker end stands.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBCustListColl = new QBCustomerListCollection();
                        // This is the same DateTime overload as the plain date-range mode; only
                        // the end value may differ.
                        QBCustListColl.PopulateCustomerList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone ignores both pickers. The range runs from the stored
                        // date up to today at the run time, so it covers what changed since the
                        // previous export.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        // dateFrom takes the stored value as it is, including its own time of day.
                        dateFrom = lastExportDate;
                        // This parse round-trips today's short date the same way the picker
                        // strings were handled.
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBCustListColl = new QBCustomerListCollection();
                        // The end is passed as dateTo.ToString(), culture-formatted text, to the
                        // string overload, while the other modes pass a DateTime.
                        QBCustListColl.PopulateCustomerList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        QBCustListColl = new QBCustomerListCollection();
                        // Date range alone passes the picker range unchanged.
                        QBCustListColl.PopulateCustomerList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    // This runs after whichever branch matched. ExportToDate is set before
                    // GetXmlFileData, so if building the XML throws, the field already holds the
                    // new end but the save below is skipped.
                    ExportToDate = dateTo;
                    // GetXmlFileData is called on the collection just created and filled, and its
                    // result replaces any earlier xmlFileContent.
                    xmlFileContent = QBCustListColl.GetXmlFileData();
                    // The save comes last, so an exception from Populate or GetXmlFileData skips
                    // it. The previous stored date then stays in place, and the next last-export
                    // run starts from the same point.
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // A COMException raised while talking to the company file shows its own
                    // message text, and status turns false.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    // Any other exception shows the message looked up by MessageCodes, with
                    // nothing written to the error log in this block.
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }

            // The vendor block has the same three modes as Customer: ExportStatus full load, last
            // export, and date range, with no reference-number or entity variants.
            if (selectedDataTypes == "Vendor")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;
                try
                {
                    // The stored date for "Vendor" is read before any date parsing, so a failure
                    // here returns before the pickers are touched.
                    lastExportDate = exportSettings.GetLastExportDate("Vendor");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    // The return ends DoWork entirely; status keeps the true set at the top.
                    return;
                }

                // From text is the picker's short date plus the run time string built once at the
                // top.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                // These parsed values are the defaults that the date-range mode uses unchanged.
                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // The full-load flag takes priority over every checkbox, and the saved date
                    // afterwards is still the To picker plus run time.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBVendListColl = new QBVendorListCollection();
                        QBVendListColl.PopulateVendorList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Range end widening: if the stored vendor date is after the To value, the
                        // stored date becomes the end, so the saved date never moves backwards in
                        // this mode.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBVendListColl = new QBVendorListCollection();
                        // The start stays at the From picker even when the end was widened.
                        QBVendListColl.PopulateVendorList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Today's date plus run time is the end of the last-export window; at
                        // 9:5:7 on day D the text is D's short date followed by " 9:5:7".
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBVendListColl = new QBVendorListCollection();
                        // As in the other list types, this mode hands the end over as text through
                        // dateTo.ToString().
                        QBVendListColl.PopulateVendorList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone reaches here only when last export is unchecked,
                        // because the combined case is tested first.
                        QBVendListColl = new QBVendorListCollection();
                        QBVendListColl.PopulateVendorList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    // ExportToDate reflects whichever end the branch used, including a widened or
                    // today-based one.
                    ExportToDate = dateTo;
                    xmlFileContent = QBVendListColl.GetXmlFileData();
                    // This is saved under selectedDataTypes, which is "Vendor" inside this block.
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // The COM exception text goes straight to the user.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    // Non-COM failures use the shared looked-up message.
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // The employee block follows the same three-mode layout as Customer and Vendor.
            if (selectedDataTypes == "Employee")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored employee date feeds both the widening check and the last-export
                    // start.
                    lastExportDate = exportSettings.GetLastExportDate("Employee");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    // Leaving here skips every later block and the save.
                    return;
                }

                // The run-time suffix is shared by all string dates in this method, so both ends
                // land on the same clock time.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A true ExportStatus loads every employee with no range.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBEmpListColl = new QBEmployeeListCollection();
                        QBEmpListColl.PopulateEmployeeList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Here the if has no braces, but the rule is the same: a later stored date
                        // replaces the picker end.
                        if (lastExportDate > dateTo)
                            dateTo = lastExportDate;

                        QBEmpListColl = new QBEmployeeListCollection();
                        QBEmpListColl.PopulateEmployeeList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // The last-export end is today at the run time, not the To picker.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBEmpListColl = new QBEmployeeListCollection();
                        // The string overload receives the culture-formatted end.
                        QBEmpListColl.PopulateEmployeeList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // The plain date-range call uses the DateTime overload with both picker
                        // values.
                        QBEmpListColl = new QBEmployeeListCollection();
                        QBEmpListColl.PopulateEmployeeList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    // The end chosen by the branch becomes ExportToDate before the XML is built.
                    ExportToDate = dateTo;
                    xmlFileContent = QBEmpListColl.GetXmlFileData();
                    // Persisting after the XML keeps a failed run from advancing the stored date.
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // The COM message is shown as raised.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    // Other exceptions show the looked-up message.
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Transfer inventory adds a reference-number checkbox, so the chain mixes date modes
            // with a From/To reference range taken from textBoxFromRefnumber and
            // textBoxToRefNumber. The text values are passed as typed, empty or not.
            if (selectedDataTypes == "TransferInventory")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date for transfer inventory is read first, as in the other
                    // blocks.
                    lastExportDate = exportSettings.GetLastExportDate("TransferInventory");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The picker dates are combined with the run time for every mode, including the
                // ones that ignore them.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // ExportStatus takes priority over all three checkboxes.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBTranInvListColl = new QBTransferInventoryListCollection();
                        QBTranInvListColl.PopulateTransferInventoryList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && !checkBoxRefnumber.Checked)
                    {
                        // This branch requires reference number to be unchecked, so it never takes
                        // the case the next branch handles, and the widened end is used with dates
                        // only.
                        if (lastExportDate > dateTo)
                            dateTo = lastExportDate;

                        QBTranInvListColl = new QBTransferInventoryListCollection();
                        QBTranInvListColl.PopulateTransferInventoryList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three checked: the end is widened the same way, then the reference
                        // range is passed along with the dates.
                        if (lastExportDate > dateTo)
                            dateTo = lastExportDate;

                        QBTranInvListColl = new QBTransferInventoryListCollection();
                        // This is the five-argument overload with both dates and both reference
                        // texts.
                        QBTranInvListColl.PopulateTransferInventoryList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number, but no last export, uses the picker
                        // range as it is.
                        QBTranInvListColl = new QBTransferInventoryListCollection();
                        QBTranInvListColl.PopulateTransferInventoryList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: the range runs from the stored date
                        // to today at the run time. Because the earlier branches take every case
                        // with date range checked, this one only sees date range unchecked.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBTranInvListColl = new QBTransferInventoryListCollection();
                        // This mode calls ModifiedPopulateTransferInventoryList with DateTime ends
                        // and the reference texts.
                        QBTranInvListColl.ModifiedPopulateTransferInventoryList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone uses the same today-based end.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBTranInvListColl = new QBTransferInventoryListCollection();
                        // Here the Modified overload receives the end as a string.
                        QBTranInvListColl.ModifiedPopulateTransferInventoryList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone passes the picker range.
                        QBTranInvListColl = new QBTransferInventoryListCollection();
                        QBTranInvListColl.PopulateTransferInventoryList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone passes no dates. dateTo keeps the picker value
                        // plus run time, and that value is saved below.
                        QBTranInvListColl = new QBTransferInventoryListCollection();
                        QBTranInvListColl.PopulateTransferInventoryList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }

                    // The saved date is whatever dateTo holds after the branch, even for modes
                    // that did not pass dates.
                    ExportToDate = dateTo;
                    xmlFileContent = QBTranInvListColl.GetXmlFileData();
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // Any COMException in this block shows a fixed message about
                    // transfer-inventory support instead of the exception text.
                    status = false;
                    MessageBox.Show("This version of QuickBooks does not support Transfer Inventory.", "Zed Axis");
                }
                catch
                {
                    // Other failures show the looked-up message.
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // The "Other" list block has the same three modes as Customer.
            if (selectedDataTypes == "Other")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;
                try
                {
                    // The stored date is keyed by "Other".
                    lastExportDate = exportSettings.GetLastExportDate("Other");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // Both picker strings get the run-time suffix.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // The ExportStatus flag forces a full list load.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBOthListColl = new QBOtherListCollection();
                        QBOthListColl.PopulateOtherList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // A stored date later than the To value replaces it as the end.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }
                        QBOthListColl = new QBOtherListCollection();
                        QBOthListColl.PopulateOtherList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: start at the stored date, end today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBOthListColl = new QBOtherListCollection();
                        // The string form of the end goes to the string overload.
                        QBOthListColl.PopulateOtherList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone keeps the picker values.
                        QBOthListColl = new QBOtherListCollection();
                        QBOthListColl.PopulateOtherList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    // ExportToDate then the XML, then the save, as in Customer.
                    ExportToDate = dateTo;
                    xmlFileContent = QBOthListColl.GetXmlFileData();
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show the raised message.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // The item block has the same three modes as Customer.
            if (selectedDataTypes == "Item")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "Item".
                    lastExportDate = exportSettings.GetLastExportDate("Item");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The run-time suffix keeps both ends on the same clock time.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores the checkboxes.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBItemListColl = new QBItemListCollection();
                        QBItemListColl.PopulateItemList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Widening example: To on day 3 at 10:0:0 with a stored date of day 4 at
                        // 09:00 gives an end of day 4 at 09:00.
                        if (lastExportDate > dateTo)
                            dateTo = lastExportDate;

                        QBItemListColl = new QBItemListCollection();
                        QBItemListColl.PopulateItemList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone builds its end from today, not from the To picker.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBItemListColl = new QBItemListCollection();
                        // The end is passed as text.
                        QBItemListColl.PopulateItemList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Plain date range with the picker values.
                        QBItemListColl = new QBItemListCollection();
                        QBItemListColl.PopulateItemList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    // The chosen end is kept in ExportToDate and saved after the XML.
                    ExportToDate = dateTo;
                    xmlFileContent = QBItemListColl.GetXmlFileData();
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // The COM message is shown unchanged.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Non-inventory items have the same three modes as Customer.
            if (selectedDataTypes == "NonInventoryItemList")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "NonInventoryItemList".
                    lastExportDate = exportSettings.GetLastExportDate("NonInventoryItemList");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The pickers are rebuilt with the run time as elsewhere.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // The full-load flag short-circuits the checkbox tests.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBNonInventoryItemListColl = new QBNonInventoryItemListCollection();
                        QBNonInventoryItemListColl.PopulateNonInventoryItemList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // The end is widened to the stored date when that is later.
                        if (lastExportDate > dateTo)
                            dateTo = lastExportDate;

                        QBNonInventoryItemListColl = new QBNonInventoryItemListCollection();
                        QBNonInventoryItemListColl.PopulateNonInventoryItemList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone runs from the stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBNonInventoryItemListColl = new QBNonInventoryItemListCollection();
                        // The string end goes to the string overload.
                        QBNonInventoryItemListColl.PopulateNonInventoryItemList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone uses the picker values.
                        QBNonInventoryItemListColl = new QBNonInventoryItemListCollection();
                        QBNonInventoryItemListColl.PopulateNonInventoryItemList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    // The end is stored, the XML is built, and then the date is saved.
                    ExportToDate = dateTo;
                    xmlFileContent = QBNonInventoryItemListColl.GetXmlFileData();
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM errors show their own text.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Service items have the same three modes as Customer.
            if (selectedDataTypes == "ItemService")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "ItemService".
                    lastExportDate = exportSettings.GetLastExportDate("ItemService");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // Run-time suffix on both picker dates.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores all checkboxes.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBItemServiceListColl = new QBItemServiceListCollection();
                        QBItemServiceListColl.PopulateItemServiceList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // The widening rule is unchanged from the other list blocks.
                        if (lastExportDate > dateTo)
                            dateTo = lastExportDate;

                        QBItemServiceListColl = new QBItemServiceListCollection();
                        QBItemServiceListColl.PopulateItemServiceList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // The last-export window ends today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBItemServiceListColl = new QBItemServiceListCollection();
                        // The end is handed over as text.
                        QBItemServiceListColl.PopulateItemServiceList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // The picker range is passed unchanged.
                        QBItemServiceListColl = new QBItemServiceListCollection();
                        QBItemServiceListColl.PopulateItemServiceList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    // The saved end follows the branch that ran.
                    ExportToDate = dateTo;
                    xmlFileContent = QBItemServiceListColl.GetXmlFileData();
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show their message.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Sales orders add reference-number and entity filtering. In each branch, a non-"None"
            // entityName selects the overload with an extra entity argument, so the entity filter
            // combines with whatever date or reference mode is chosen. The else-if order puts the
            // three-checkbox case first, then the pairs, then single checkboxes, because the first
            // matching branch wins.
            if (selectedDataTypes == "Sales Order")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;
                string refNumberFrom = string.Empty;
                string refNumberTo = string.Empty;

                try
                {
                    // The stored date is keyed by "Sales Order".
                    lastExportDate = exportSettings.GetLastExportDate("Sales Order");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // Both picker dates get the run-time suffix.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // ExportStatus still takes priority and loads all sales orders with no filter,
                    // ignoring the entity choice.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBSalesOrderListColl = new QBSalesOrderCollection();
                        QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three of last export, date range and reference number: the end is
                        // widened to a later stored date before filtering by reference range.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBSalesOrderListColl = new QBSalesOrderCollection();
                        // The entity overload is picked only when the entity checkbox supplied a
                        // name; otherwise the five-argument overload is used.
                        if (!entityName.Equals("None"))
                            QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range, without reference number: the same
                        // widening, then a dates-only call.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBSalesOrderListColl = new QBSalesOrderCollection();
                        // The entity name is passed as a fourth argument here.
                        if (!entityName.Equals("None"))
                            QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number, with last export unchecked since the
                        // earlier branches would have matched: the picker range is used unchanged.
                        QBSalesOrderListColl = new QBSalesOrderCollection();
                        if (!entityName.Equals("None"))
                            QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number (date range unchecked): the start is
                        // the stored date and the end is today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBSalesOrderListColl = new QBSalesOrderCollection();
                        // This pair uses ModifiedPopulateSalesOrderList with DateTime ends.
                        if (!entityName.Equals("None"))
                            QBSalesOrderListColl.ModifiedPopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBSalesOrderListColl.ModifiedPopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone uses the same today-based window.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBSalesOrderListColl = new QBSalesOrderCollection();
                        // Here the Modified overload takes the end as a string.
                        if (!entityName.Equals("None"))
                            QBSalesOrderListColl.ModifiedPopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName);
                        else
                            QBSalesOrderListColl.ModifiedPopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone passes no dates, but the To picker plus run time
                        // is still saved as the new last export date.
                        QBSalesOrderListColl = new QBSalesOrderCollection();
                        if (!entityName.Equals("None"))
                            QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone, with the optional entity argument.
                        QBSalesOrderListColl = new QBSalesOrderCollection();
                        if (!entityName.Equals("None"))
                            QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBSalesOrderListColl.PopulateSalesOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Reached only when no date or reference checkbox is checked but the
                        // entity filter is. This call passes the entityFilter field, not the
                        // entityName read from the combo box.
                        QBSalesOrderListColl = new QBSalesOrderCollection();
                        QBSalesOrderListColl.PopulateSalesOrderListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }
                    // In this block the XML is built before ExportToDate is set, so a failure in
                    // GetXmlFileData leaves ExportToDate unchanged.
                    xmlFileContent = QBSalesOrderListColl.GetXmlFileData();
                    ExportToDate = dateTo;
                    // The save runs only if every earlier step in the try succeeded.
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show their own text and set status to false.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    // Other failures show the looked-up message.
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Purchase orders use the same branch layout and entity handling as sales orders.
            if (selectedDataTypes == "Purchase Order")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;
                string refNumberFrom = string.Empty;
                string refNumberTo = string.Empty;

                try
                {
                    // The stored date is keyed by "Purchase Order".
                    lastExportDate = exportSettings.GetLastExportDate("Purchase Order");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The run-time suffix is applied to both picker values.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // The full load ignores the entity selection and all checkboxes.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                        QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three checked: a later stored date replaces the To value before the
                        // reference-range call.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                        // A non-"None" entity name selects the six-argument overload.
                        if (!entityName.Equals("None"))
                            QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range: widen, then filter by dates and the
                        // optional entity.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                        if (!entityName.Equals("None"))
                            QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number uses the picker values directly.
                        QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                        if (!entityName.Equals("None"))
                            QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: from the stored date to today at the
                        // run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                        // ModifiedPopulatePurchaseOrderList receives DateTime ends here.
                        if (!entityName.Equals("None"))
                            QBPurchaseOrderColl.ModifiedPopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBPurchaseOrderColl.ModifiedPopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone uses the same window.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                        // The Modified overload receives the end as text in this mode.
                        if (!entityName.Equals("None"))
                            QBPurchaseOrderColl.ModifiedPopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName);
                        else
                            QBPurchaseOrderColl.ModifiedPopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone ignores dates when loading, though dateTo is
                        // still saved.
                        QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                        if (!entityName.Equals("None"))
                            QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone, entity optional.
                        QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                        if (!entityName.Equals("None"))
                            QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBPurchaseOrderColl.PopulatePurchaseOrderList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone passes the entityFilter field.
                        QBPurchaseOrderColl = new QBPurchaseOrderCollection();
                        QBPurchaseOrderColl.PopulatePurchaseOrderListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }

                    // The XML is taken from the purchase-order collection just populated.
                    xmlFileContent = QBPurchaseOrderColl.GetXmlFileData();
                    ExportToDate = dateTo;

                    // The save comes after ExportToDate is set and after the XML is built.
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM exception text is shown to the user.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Invoices add a paid-status checkbox on top of last export, date range, reference
            // number and entity, and the chain lists combinations from four checkboxes down to
            // one. Example: last export and paid status checked, date range and reference number
            // unchecked, skips every earlier branch and lands on the last-export plus paid-status
            // branch. Several entity overloads here also pass a true IncludeLineItems flag.
            if (selectedDataTypes == "Invoices")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "Invoices".
                    lastExportDate = exportSettings.GetLastExportDate("Invoices");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // Both picker dates get the run-time suffix as in the other blocks.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load overrides every checkbox, paid status included.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked && checkBoxPaidStatus.Checked)
                    {
                        // All four filter checkboxes: the end is widened to a later stored date,
                        // then the Modified overload is called with dates, the reference range and
                        // paidStatus.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        // The entity name, when present, is the last argument after paidStatus.
                        if (!entityName.Equals("None"))
                            QBInvoiceListColl.ModifiedPopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus, entityName);
                        else
                            QBInvoiceListColl.ModifiedPopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export, date range and reference number, without paid status:
                        // widen, then the plain Populate overload.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        // The entity variant adds a true IncludeLineItems argument after the
                        // entity name; the non-entity call has no such flag.
                        if (!entityName.Equals("None"))
                        {
                            // The local flag is always true here and is passed straight to the
                            // call below.
                            bool IncludeLineItems = true;

                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName, IncludeLineItems);
                        }
                        else
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Last export, date range and paid status: widen, then filter by dates and
                        // paidStatus.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            // The entity variant again ends with IncludeLineItems set to true.
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus, entityName, IncludeLineItems);
                        }
                        else
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Last export, reference number and paid status, with date range
                        // unchecked: the window is the stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBInvoiceListColl = new QBInvoicesListCollection();
                        // The Modified overload takes DateTime ends, the reference texts and
                        // paidStatus, plus the entity when one is chosen.
                        if (!entityName.Equals("None"))
                            QBInvoiceListColl.ModifiedPopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus, entityName);

                        else
                            QBInvoiceListColl.ModifiedPopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus);
                    }

                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Date range, reference number and paid status, without last export: the
                        // picker range is used unchanged.
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus, entityName);
                        else
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus);
                    }

                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range only: widen the end, then a dates-only call.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                        {
                            // A true IncludeLineItem flag accompanies the entity name.
                            bool IncludeLineItem = true;

                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName, IncludeLineItem);
                        }
                        else
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }

                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number: picker range plus reference texts.
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName, IncludeLineItems);
                        }
                        else
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }

                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            // The entity form of the Modified overload also passes
                            // IncludeLineItems.
                            QBInvoiceListColl.ModifiedPopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName, IncludeLineItems);
                        }
                        else
                            QBInvoiceListColl.ModifiedPopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }

                    else if (checkBoxLastExport.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Last export with paid status: same today-based window, with paidStatus
                        // passed in.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            // Here the entity overload takes paidStatus, then the entity name,
                            // then the flag.
                            QBInvoiceListColl.ModifiedPopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus, entityName, IncludeLineItems);
                        }
                        else
                            QBInvoiceListColl.ModifiedPopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus);
                    }
                    else if (checkBoxDaterange.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Date range with paid status uses the picker values.
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItem = true;

                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus, entityName, IncludeLineItem);
                        }
                        else
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus);

                    }
                    else if (checkBoxRefnumber.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Reference number with paid status passes no dates; dateTo, the To picker
                        // plus run time, is still saved.
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus, entityName);
                        else
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: the end becomes today at the run time and is passed
                        // as text.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            // The string end is followed by the entity name and the flag when an
                            // entity is chosen.
                            QBInvoiceListColl.ModifiedPopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName, IncludeLineItems);
                        }
                        else
                            QBInvoiceListColl.ModifiedPopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone: no dates are passed to the call.
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName, IncludeLineItems);
                        }
                        else
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone: picker values, with the flag in the entity form.
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName, IncludeLineItems);
                        }
                        else
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxPaidStatus.Checked)
                    {
                        // Paid status alone: only paidStatus and the optional entity reach the
                        // collection.
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, paidStatus, entityName, IncludeLineItems);
                        }
                        else
                            QBInvoiceListColl.PopulateInvoicesList(growLabelQBCompanyFile.Text, paidStatus);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone passes the entityFilter field.
                        QBInvoiceListColl = new QBInvoicesListCollection();
                        QBInvoiceListColl.PopulateInvoicesListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }

                    // The XML is built before ExportToDate changes, then the date is saved.
                    xmlFileContent = QBInvoiceListColl.GetXmlFileData();
                    ExportToDate = dateTo;
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show the raised message.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch (Exception ex)
                {
                    // Unlike the other blocks, this catch writes the exception message and stack
                    // trace to the error log before showing the looked-up message.
                    status = false;
                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Sales receipts have the same branch layout as sales orders: three-checkbox case
            // first, then pairs, then single checkboxes, each with an optional entity argument.
            if (selectedDataTypes == "Sales Receipts")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "Sales Receipts".
                    lastExportDate = exportSettings.GetLastExportDate("Sales Receipts");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The pickers are rebuilt with the run time.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores all filters.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBSalesReceiptColl = new QBSalesReceiptListCollection();
                        QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three checked: a later stored date becomes the end before the
                        // reference-range call.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBSalesReceiptColl = new QBSalesReceiptListCollection();
                        // The entity overload is used only when entityName is not the "None"
                        // sentinel.
                        if (!entityName.Equals("None"))
                            QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range: widen, then dates only.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBSalesReceiptColl = new QBSalesReceiptListCollection();
                        if (!entityName.Equals("None"))
                            QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number: picker range unchanged.
                        QBSalesReceiptColl = new QBSalesReceiptListCollection();
                        if (!entityName.Equals("None"))
                            QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBSalesReceiptColl = new QBSalesReceiptListCollection();
                        // The Modified overload receives DateTime ends and the reference texts.
                        if (!entityName.Equals("None"))
                            QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: the same window, with the end passed as text.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBSalesReceiptColl = new QBSalesReceiptListCollection();
                        if (!entityName.Equals("None"))
                            QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName);
                        else
                            QBSalesReceiptColl.ModifiedPopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone passes no dates.
                        QBSalesReceiptColl = new QBSalesReceiptListCollection();
                        if (!entityName.Equals("None"))
                            QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone, entity optional.
                        QBSalesReceiptColl = new QBSalesReceiptListCollection();
                        if (!entityName.Equals("None"))
                            QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBSalesReceiptColl.PopulateSalesReceiptList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone uses the entityFilter field.
                        QBSalesReceiptColl = new QBSalesReceiptListCollection();
                        QBSalesReceiptColl.PopulateSalesReceiptListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }
                    // The XML first, then ExportToDate, then the save.
                    xmlFileContent = QBSalesReceiptColl.GetXmlFileData();
                    ExportToDate = dateTo;
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show their own message.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Credit memos follow the sales-receipt layout: reference-number branches, last-export
            // widening, and an entity argument whenever entityName is not "None".
            if (selectedDataTypes == "Credit Memo")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;
                try
                {
                    // The stored date is keyed by "Credit Memo".
                    lastExportDate = exportSettings.GetLastExportDate("Credit Memo");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // Run-time suffix on both picker dates.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // The full-load flag wins over every checkbox.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBCreditMemoColl = new QBCreditMemoListCollection();
                        QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three checked: the end moves to the stored date if it is later.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBCreditMemoColl = new QBCreditMemoListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        // Last export with date range, after the same widening.
                        QBCreditMemoColl = new QBCreditMemoListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number, picker range unchanged.
                        QBCreditMemoColl = new QBCreditMemoListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: from the stored date to today at the
                        // run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBCreditMemoColl = new QBCreditMemoListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditMemoColl.ModifiedPopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBCreditMemoColl.ModifiedPopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: the end is passed as text to the Modified overload.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBCreditMemoColl = new QBCreditMemoListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditMemoColl.ModifiedPopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName);
                        else
                            QBCreditMemoColl.ModifiedPopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone: no date arguments.
                        QBCreditMemoColl = new QBCreditMemoListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone with the optional entity.
                        QBCreditMemoColl = new QBCreditMemoListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBCreditMemoColl.PopulateCreditMemoList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone passes entityFilter.
                        QBCreditMemoColl = new QBCreditMemoListCollection();
                        QBCreditMemoColl.PopulateCreditMemoListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }
                    // The XML is read from the credit-memo collection before the end is recorded
                    // and saved.
                    xmlFileContent = QBCreditMemoColl.GetXmlFileData();
                    ExportToDate = dateTo;
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show the raised text.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Received payments use the same branch layout as sales receipts.
            if (selectedDataTypes == "Receive Payments")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;
                try
                {
                    // The stored date is keyed by "Receive Payments".
                    lastExportDate = exportSettings.GetLastExportDate("Receive Payments");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // Both ends get the run-time suffix.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores the checkboxes and the entity.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBReceivedPaymentsColl = new QBReceivedPaymentsListCollection();
                        QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three checked: widen the end to a later stored date.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBReceivedPaymentsColl = new QBReceivedPaymentsListCollection();
                        if (!entityName.Equals("None"))
                            QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range: widen, then dates only.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBReceivedPaymentsColl = new QBReceivedPaymentsListCollection();
                        if (!entityName.Equals("None"))
                            QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number uses the picker values.
                        QBReceivedPaymentsColl = new QBReceivedPaymentsListCollection();
                        if (!entityName.Equals("None"))
                            QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBReceivedPaymentsColl = new QBReceivedPaymentsListCollection();
                        if (!entityName.Equals("None"))
                            QBReceivedPaymentsColl.ModifiedPopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBReceivedPaymentsColl.ModifiedPopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: the end is handed over as text.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBReceivedPaymentsColl = new QBReceivedPaymentsListCollection();
                        if (!entityName.Equals("None"))
                            QBReceivedPaymentsColl.ModifiedPopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName);
                        else
                            QBReceivedPaymentsColl.ModifiedPopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone passes no dates.
                        QBReceivedPaymentsColl = new QBReceivedPaymentsListCollection();
                        if (!entityName.Equals("None"))
                            QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone, entity optional.
                        QBReceivedPaymentsColl = new QBReceivedPaymentsListCollection();
                        if (!entityName.Equals("None"))
                            QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBReceivedPaymentsColl.PopulateReceivedPaymentsList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone passes entityFilter.
                        QBReceivedPaymentsColl = new QBReceivedPaymentsListCollection();
                        QBReceivedPaymentsColl.PopulateReceivedPaymentsListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }

                    // The XML is built, then the end is recorded and saved.
                    xmlFileContent = QBReceivedPaymentsColl.GetXmlFileData();
                    ExportToDate = dateTo;
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show their message.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Bills mirror the invoice chain, with paid status alongside last export, date range
            // and reference number. The branches run from the four-checkbox case down to single
            // checkboxes, and several entity forms pass a true IncludeLineItems flag. Unlike
            // invoices, the four-checkbox case here calls PopulateBillList rather than the
            // Modified overload.
            if (selectedDataTypes == "Bills")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;
                try
                {
                    // The stored date is keyed by "Bills".
                    lastExportDate = exportSettings.GetLastExportDate("Bills");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The pickers get the run-time suffix.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load overrides all filters, including paid status.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBBillListColl = new QBBillListCollection();
                        QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked && checkBoxPaidStatus.Checked)
                    {
                        // All four checked: widen the end, then pass dates, reference range and
                        // paidStatus.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBBillListColl = new QBBillListCollection();
                        // The entity name follows paidStatus when an entity is chosen.
                        if (!entityName.Equals("None"))
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus, entityName);
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export, date range and reference number, without paid status:
                        // widen, then filter.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName, IncludeLineItems);
                        }
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Last export, date range and paid status: widen, then dates plus
                        // paidStatus.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }
                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus, entityName, IncludeLineItems);
                        }
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus);
                    }

                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Last export, reference number and paid status, with date range
                        // unchecked: the window runs from the stored date to today at the run
                        // time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;


                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                            QBBillListColl.ModifiedPopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus, entityName);
                        else
                            QBBillListColl.ModifiedPopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus);

                    }

                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Date range, reference number and paid status: picker range unchanged.
                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus, entityName);
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus);

                    }

                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range only: widen, then a dates-only call with the
                        // flag in the entity form.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }
                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItem = true;

                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName, IncludeLineItem);
                        }
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number: picker range plus reference texts.
                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName, IncludeLineItems);

                        }
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: today-based window and the Modified
                        // overload.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;

                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBBillListColl.ModifiedPopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName, IncludeLineItems);
                        }
                        else
                            QBBillListColl.ModifiedPopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }

                    else if (checkBoxLastExport.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Last export with paid status: the same window, with paidStatus passed.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;

                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBBillListColl.ModifiedPopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus, entityName, IncludeLineItems);
                        }
                        else
                            QBBillListColl.ModifiedPopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus);
                    }
                    else if (checkBoxDaterange.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Date range with paid status uses the picker values.
                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItem = true;

                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus, entityName, IncludeLineItem);
                        }
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, paidStatus);

                    }
                    else if (checkBoxRefnumber.Checked && checkBoxPaidStatus.Checked)
                    {
                        // Reference number with paid status passes no dates; the To picker plus
                        // run time is still saved.
                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus, entityName);
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, paidStatus);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: the end is passed as text.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBBillListColl.ModifiedPopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName, IncludeLineItems);
                        }
                        else
                            QBBillListColl.ModifiedPopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone: no dates in the call.
                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName, IncludeLineItems);
                        }
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone, with the flag in the entity form.
                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;

                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName, IncludeLineItems);
                        }
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxPaidStatus.Checked)
                    {
                        // Paid status alone: only paidStatus and the optional entity are passed.
                        QBBillListColl = new QBBillListCollection();
                        if (!entityName.Equals("None"))
                        {
                            bool IncludeLineItems = true;
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, paidStatus, entityName, IncludeLineItems);
                        }
                        else
                            QBBillListColl.PopulateBillList(growLabelQBCompanyFile.Text, paidStatus);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone passes entityFilter.
                        QBBillListColl = new QBBillListCollection();
                        QBBillListColl.PopulateBillListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }
                    // The XML first, then ExportToDate, then the save.
                    xmlFileContent = QBBillListColl.GetXmlFileData();
                    ExportToDate = dateTo;
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show the raised text.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Checks use the sales-receipt layout, with reference-number branches and an optional
            // entity argument.
            if (selectedDataTypes == "Check")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "Check".
                    lastExportDate = exportSettings.GetLastExportDate("Check");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // Both ends get the run-time suffix.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores all checkboxes.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBCheckListColl = new QBCheckListCollection();
                        QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three checked: a later stored date becomes the end.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBCheckListColl = new QBCheckListCollection();

                        // The entity overload is used only when entityName is not "None".
                        if (!entityName.Equals("None"))
                            QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range: widen, then dates only.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBCheckListColl = new QBCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number uses the picker values.
                        QBCheckListColl = new QBCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);

                        else
                            QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBCheckListColl = new QBCheckListCollection();

                        if (!entityName.Equals("None"))
                            QBCheckListColl.ModifiedPopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBCheckListColl.ModifiedPopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: the end is passed as text.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBCheckListColl = new QBCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBCheckListColl.ModifiedPopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName);

                        else
                            QBCheckListColl.ModifiedPopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone: no dates in the call.
                        QBCheckListColl = new QBCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);

                        else
                            QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone, entity optional.
                        QBCheckListColl = new QBCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);

                        else
                            QBCheckListColl.PopulateCheckList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone uses entityFilter.
                        QBCheckListColl = new QBCheckListCollection();
                        QBCheckListColl.PopulateCheckListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }
                    // The XML is built before the end is recorded and saved.
                    xmlFileContent = QBCheckListColl.GetXmlFileData();
                    ExportToDate = dateTo;
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show the exception text.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Credit card charges use the same layout as checks.
            if (selectedDataTypes == "Credit Card Charges")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;
                try
                {
                    // The stored date is keyed by "Credit Card Charges".
                    lastExportDate = exportSettings.GetLastExportDate("Credit Card Charges");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The pickers are rebuilt with the run time.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores filters.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBCreditCardChargeListColl = new QBCreditCardChargeListCollection();
                        QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three checked: widen the end to a later stored date.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBCreditCardChargeListColl = new QBCreditCardChargeListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range: widen, then dates only.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBCreditCardChargeListColl = new QBCreditCardChargeListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number, picker range unchanged.
                        QBCreditCardChargeListColl = new QBCreditCardChargeListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);

                        else
                            QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBCreditCardChargeListColl = new QBCreditCardChargeListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditCardChargeListColl.ModifiedPopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBCreditCardChargeListColl.ModifiedPopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: the end goes over as text.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBCreditCardChargeListColl = new QBCreditCardChargeListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditCardChargeListColl.ModifiedPopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName);
                        else
                            QBCreditCardChargeListColl.ModifiedPopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone passes no dates.
                        QBCreditCardChargeListColl = new QBCreditCardChargeListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);

                        else
                            QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone, entity optional.
                        QBCreditCardChargeListColl = new QBCreditCardChargeListCollection();
                        if (!entityName.Equals("None"))
                            QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBCreditCardChargeListColl.PopulateCreditCardChargeList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone uses entityFilter.
                        QBCreditCardChargeListColl = new QBCreditCardChargeListCollection();
                        QBCreditCardChargeListColl.PopulateCreditCardChargeListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }

                    // XML, then ExportToDate, then the save.
                    xmlFileContent = QBCreditCardChargeListColl.GetXmlFileData();
                    ExportToDate = dateTo;
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show the raised message.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Bill payments by cheque use the same layout as checks, calling the
            // PopulateBillPaymentList family.
            if (selectedDataTypes == "Bill Payment-Cheque")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "Bill Payment-Cheque".
                    lastExportDate = exportSettings.GetLastExportDate("Bill Payment-Cheque");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // Run-time suffix on both picker dates.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores all checkboxes.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBBillPaymentCheckList = new QBBillPaymentCheckListCollection();
                        QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three checked: widen the end to a later stored date.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBBillPaymentCheckList = new QBBillPaymentCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range: widen, then dates only.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBBillPaymentCheckList = new QBBillPaymentCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number uses the picker values.
                        QBBillPaymentCheckList = new QBBillPaymentCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);

                        else
                            QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBBillPaymentCheckList = new QBBillPaymentCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCheckList.ModifiedPopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBBillPaymentCheckList.ModifiedPopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: the end is passed as text.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBBillPaymentCheckList = new QBBillPaymentCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCheckList.ModifiedPopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName);
                        else
                            QBBillPaymentCheckList.ModifiedPopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone: no dates in the call.
                        QBBillPaymentCheckList = new QBBillPaymentCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);

                        else
                            QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone, entity optional.
                        QBBillPaymentCheckList = new QBBillPaymentCheckListCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);

                        else
                            QBBillPaymentCheckList.PopulateBillPaymentList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone passes entityFilter.
                        QBBillPaymentCheckList = new QBBillPaymentCheckListCollection();
                        QBBillPaymentCheckList.PopulateBillPaymentListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }

                    // The XML is built, then the end is recorded and saved.
                    xmlFileContent = QBBillPaymentCheckList.GetXmlFileData();
                    ExportToDate = dateTo;
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show their message.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Bill payments by credit card use the same layout, through the
            // PopulateBillPaymentCreditCard family.
            if (selectedDataTypes == "Bill Payment-CreditCard")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "Bill Payment-CreditCard".
                    lastExportDate = exportSettings.GetLastExportDate("Bill Payment-CreditCard");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // Both ends get the run-time suffix.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores every checkbox.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBBillPaymentCreditCardColl = new QBBillPaymentCreditCardCollection();
                        QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three checked: a later stored date becomes the end.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBBillPaymentCreditCardColl = new QBBillPaymentCreditCardCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range: widen, then dates only.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBBillPaymentCreditCardColl = new QBBillPaymentCreditCardCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number, picker values unchanged.
                        QBBillPaymentCreditCardColl = new QBBillPaymentCreditCardCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);

                        else
                            QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;

                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBBillPaymentCreditCardColl = new QBBillPaymentCreditCardCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCreditCardColl.ModifiedPopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);
                        else
                            QBBillPaymentCreditCardColl.ModifiedPopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: the end is passed as text.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBBillPaymentCreditCardColl = new QBBillPaymentCreditCardCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCreditCardColl.ModifiedPopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName);
                        else
                            QBBillPaymentCreditCardColl.ModifiedPopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone passes no dates.
                        QBBillPaymentCreditCardColl = new QBBillPaymentCreditCardCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text, entityName);

                        else
                            QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone, entity optional.
                        QBBillPaymentCreditCardColl = new QBBillPaymentCreditCardCollection();
                        if (!entityName.Equals("None"))
                            QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);

                        else
                            QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCard(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone uses entityFilter.
                        QBBillPaymentCreditCardColl = new QBBillPaymentCreditCardCollection();
                        QBBillPaymentCreditCardColl.PopulateBillPaymentCreditCardEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }

                    // XML, then ExportToDate, then the save.
                    xmlFileContent = QBBillPaymentCreditCardColl.GetXmlFileData();
                    ExportToDate = dateTo;
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show the raised text.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Journal entries support last export, date range and reference number but have no
            // entity variants, so entityName is never used in this block.
            if (selectedDataTypes == "Journal Entries")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "Journal Entries".
                    lastExportDate = exportSettings.GetLastExportDate("Journal Entries");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The pickers are rebuilt with the run time.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores the checkboxes.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBJournalEntryListColl = new QBJournalEntryListCollection();
                        QBJournalEntryListColl.PopulateJournalEntryList(growLabelQBCompanyFile.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // All three checked: widen the end, then call with dates and the reference
                        // range.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBJournalEntryListColl = new QBJournalEntryListCollection();
                        QBJournalEntryListColl.PopulateJournalEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range: widen, then dates only.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBJournalEntryListColl = new QBJournalEntryListCollection();
                        QBJournalEntryListColl.PopulateJournalEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }
                    else if (checkBoxDaterange.Checked && checkBoxRefnumber.Checked)
                    {
                        // Date range with reference number uses the picker values.
                        QBJournalEntryListColl = new QBJournalEntryListCollection();
                        QBJournalEntryListColl.PopulateJournalEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxRefnumber.Checked)
                    {
                        // Last export with reference number: stored date to today at the run time,
                        // through the Modified overload.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBJournalEntryListColl = new QBJournalEntryListCollection();
                        QBJournalEntryListColl.ModifiedPopulateJournalEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: the end is passed as text.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBJournalEntryListColl = new QBJournalEntryListCollection();
                        QBJournalEntryListColl.ModifiedPopulateJournalEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }
                    else if (checkBoxRefnumber.Checked)
                    {
                        // Reference number alone passes no dates.
                        QBJournalEntryListColl = new QBJournalEntryListCollection();
                        QBJournalEntryListColl.PopulateJournalEntryList(growLabelQBCompanyFile.Text, textBoxFromRefnumber.Text, textBoxToRefNumber.Text);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone with the picker values.
                        QBJournalEntryListColl = new QBJournalEntryListCollection();
                        QBJournalEntryListColl.PopulateJournalEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    // The XML is built before the end is recorded and saved.
                    xmlFileContent = QBJournalEntryListColl.GetXmlFileData();
                    ExportToDate = dateTo;
                   exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show their message.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Price levels have the full, last-export and date-range modes only. Every date mode,
            // last export included, calls the DateTime overload.
            if (selectedDataTypes == "Price Level")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "Price Level".
                    lastExportDate = exportSettings.GetLastExportDate("Price Level");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // Both picker dates get the run-time suffix.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores the checkboxes.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBPriceLevelListColl = new PriceLevelListCollection();
                        QBPriceLevelListColl.PopulatePriceLevelList(growLabelQBCompanyFile.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // With last export and date range, a later stored date replaces the To
                        // value.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBPriceLevelListColl = new PriceLevelListCollection();
                        QBPriceLevelListColl.PopulatePriceLevelList(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }
                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBPriceLevelListColl = new PriceLevelListCollection();
                        // Unlike the list blocks above, this mode passes dateTo as a DateTime, not
                        // as text.
                        QBPriceLevelListColl.PopulatePriceLevelList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }
                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone uses the picker values.
                        QBPriceLevelListColl = new PriceLevelListCollection();
                        QBPriceLevelListColl.PopulatePriceLevelList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    // The XML is built before ExportToDate is set and saved.
                    xmlFileContent = QBPriceLevelListColl.GetXmlFileData();
                    ExportToDate = dateTo;

                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show the exception text.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // Time entries support last export, date range and entity filtering, with no
            // reference-number branches. Their methods are named with a lowercase populate.
            if (selectedDataTypes == "Time Entries")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;
                try
                {
                    // The stored date is keyed by "Time Entries".
                    lastExportDate = exportSettings.GetLastExportDate("Time Entries");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The pickers are rebuilt with the run time.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load ignores filters.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBTimeEntryListColl = new QBTimeEntryListCollection();
                        QBTimeEntryListColl.populateTimeEntryList(growLabelQBCompanyFile.Text);

                    }
                    else if (checkBoxLastExport.Checked && checkBoxDaterange.Checked)
                    {
                        // Last export with date range: widen the end to a later stored date.
                        if (lastExportDate > dateTo)
                        {
                            dateTo = lastExportDate;
                        }

                        QBTimeEntryListColl = new QBTimeEntryListCollection();
                        // The entity overload is used when entityName is not "None".
                        if (!entityName.Equals("None"))
                            QBTimeEntryListColl.populateTimeEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBTimeEntryListColl.populateTimeEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    else if (checkBoxLastExport.Checked)
                    {
                        // Last export alone: stored date to today at the run time.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBTimeEntryListColl = new QBTimeEntryListCollection();
                        // ModifiedpopulateTimeEntryList receives the end as text, plus the entity
                        // when one is chosen.
                        if (!entityName.Equals("None"))
                            QBTimeEntryListColl.ModifiedpopulateTimeEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString(), entityName);
                        else
                            QBTimeEntryListColl.ModifiedpopulateTimeEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo.ToString());
                    }

                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range alone, entity optional.
                        QBTimeEntryListColl = new QBTimeEntryListCollection();
                        if (!entityName.Equals("None"))
                            QBTimeEntryListColl.populateTimeEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo, entityName);
                        else
                            QBTimeEntryListColl.populateTimeEntryList(growLabelQBCompanyFile.Text, dateFrom, dateTo);
                    }

                    else if (checkBoxEntityFilter.Checked)
                    {
                        // Entity filter alone passes entityFilter.
                        QBTimeEntryListColl = new QBTimeEntryListCollection();
                        QBTimeEntryListColl.populateTimeEntryListEntityFilter(growLabelQBCompanyFile.Text, entityFilter);
                    }
                    // XML, then ExportToDate, then the save.
                    xmlFileContent = QBTimeEntryListColl.GetXmlFileData();
                    ExportToDate = dateTo;
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException comExcep)
                {
                    // COM failures show the raised message.
                    status = false;
                    MessageBox.Show(comExcep.Message, "Zed Axis");
                }
                catch
                {
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // The general detail report is driven by the report-type checkbox instead of the
            // last-export checkbox, which this block never reads. The stored date is still read,
            // and the end chosen below is still saved.
            if (selectedDataTypes == "GeneralDetailReport")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "GeneralDetailReport" and is used only in the
                    // report-type-only branch.
                    lastExportDate = exportSettings.GetLastExportDate("GeneralDetailReport");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The pickers get the run-time suffix for the date-range report.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load takes priority as in the other blocks.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBGeneraldetail = new GeneralDetailReportCollection();
                        QBGeneraldetail.PopulateGeneralDetailReportList(growLabelQBCompanyFile.Text);

                    }
                    else if (checkBoxDaterange.Checked && checkBoxReportType.Checked)
                    {
                        // Date range with report type passes the picker range to the report call.
                        QBGeneraldetail = new GeneralDetailReportCollection();
                        QBGeneraldetail.PopulateGeneralDetailReportList(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }
                    else if (checkBoxReportType.Checked)
                    {
                        // Report type alone computes a window from the stored date to today at the
                        // run time. The report call below takes no dates, so this window only
                        // decides the date saved afterwards.
                        string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                        dateFrom = lastExportDate;
                        dateTo = System.Convert.ToDateTime(lastToDate);

                        QBGeneraldetail = new GeneralDetailReportCollection();
                        // The report is loaded with the company file argument only.
                        QBGeneraldetail.PopulateGeneralDetailReportList(growLabelQBCompanyFile.Text);
                    }

                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range without report type shows a warning and returns from DoWork.
                        // Because this return is inside the try, the XML assignment and the save
                        // are skipped, and status stays true.
                        MessageBox.Show("Please select Report Type", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Here ExportToDate is set before the XML is built.
                    ExportToDate = dateTo;
                    xmlFileContent = QBGeneraldetail.GetXmlFileData();
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // Any COMException shows a fixed message about report support instead of the
                    // exception text.
                    status = false;
                    MessageBox.Show("This version of QuickBooks does not support General Detail Report.", "Zed Axis");
                }
                catch
                {
                    // Other failures show the looked-up message.
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }
            // The general summary report uses the same report-type rules as the detail report,
            // through GeneralSummaryReportCollection.
            if (selectedDataTypes == "GeneralSummaryReport")
            {
                System.DateTime lastExportDate = System.DateTime.MinValue;

                try
                {
                    // The stored date is keyed by "GeneralSummaryReport".
                    lastExportDate = exportSettings.GetLastExportDate("GeneralSummaryReport");
                }
                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(MessageCodes.GetValue("Unable to open Registry."), "Zed Axis");
                    return;
                }

                // The pickers get the run-time suffix.
                string fromDate = dateTimePickerFrom.Value.ToShortDateString() + " " + exportToTime;
                string toDate = dateTimePickerTo.Value.ToShortDateString() + " " + exportToTime;

                DateTime dateFrom = System.Convert.ToDateTime(fromDate);
                DateTime dateTo = System.Convert.ToDateTime(toDate);

                try
                {
                    // A full load takes priority.
                    if (CommonUtilities.GetInstance().ExportStatus.Equals(true))
                    {
                        QBGeneralSummary = new GeneralSummaryReportCollection();
                        QBGeneralSummary.PopulateGeneralSummaryReportList(growLabelQBCompanyFile.Text);

                    }
                    else if (checkBoxDaterange.Checked && checkBoxReportType.Checked)
                    {
                        // Date range with report type passes the picker range.
                        QBGeneralSummary = new GeneralSummaryReportCollection();
                        QBGeneralSummary.PopulateGeneralSummaryReportList(growLabelQBCompanyFile.Text, dateFrom, dateTo);

                    }
                    else if (checkBoxReportType.Checked)
                    {
                        {
                            // Report type alone: the window from the stored date to today at the
                            // run time sets only the saved date, since the call below passes no
                            // dates.
                            string lastToDate = System.DateTime.Now.ToShortDateString() + " " + exportToTime;
                            dateFrom = lastExportDate;
                            dateTo = System.Convert.ToDateTime(lastToDate);

                            QBGeneralSummary = new GeneralSummaryReportCollection();
                            // Only the company file argument is passed.
                            QBGeneralSummary.PopulateGeneralSummaryReportList(growLabelQBCompanyFile.Text);
                        }
                    }

                    else if (checkBoxDaterange.Checked)
                    {
                        // Date range without report type warns and returns inside the try,
                        // skipping the XML and the save.
                        MessageBox.Show("Please select Report Type", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // ExportToDate first, then the XML, then the save.
                    ExportToDate = dateTo;
                    xmlFileContent = QBGeneralSummary.GetXmlFileData();
                    exportSettings.SaveLastExportDate(selectedDataTypes, ExportToDate);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // Any COMException shows the same fixed report-support message text that the
                    // detail report block uses.
                    status = false;
                    MessageBox.Show("This version of QuickBooks does not support General Detail Report.", "Zed Axis");
                }
                catch
                {
                    // Other failures show the looked-up message.
                    status = false;
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER010"), "Zed Axis");
                }
            }

        }
        #endregion
    }
}

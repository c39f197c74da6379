/*
 * Handles the form's Get and Clear buttons: Get checks the chosen filters, rebuilds the
 * export-format list and starts fetching records, while Clear resets filter controls and hides any
 * earlier results. Get first fills comboBoxExportFormat from selectedDataTypes, then narrows that
 * list by strConnectedSoftware. One connected package takes a branch that checks dates, reference
 * numbers and paid status, saves the settings, starts backgroundWorkerQBItemLoader and shows a
 * splash. The other saves the settings and calls a Show method for the chosen data type after its
 * own filter checks. CommonUtilities.GetInstance().ExportStatus records whether the user agreed to
 * fetch with no filters, and ClearFilters serves both Clear paths.
 */
namespace TransactionImporter
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using BriveVel;

    /// <summary>
    /// TransactionImporter:class to export Quickbooks data to Text and Excel format
    /// </summary>
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        /// <summary>
        /// Buttons the get_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonGet_Click(object sender, System.EventArgs e)
        {

             m_IsBusy = true;
            try
            {
                // Dropping the data source first unbinds the grid, so the loop below only has to
                // remove the extra columns and leaves column 0 in place.
                dataGridViewResult.DataSource = null;
                // The columns added for purchase orders go as well; the check box column stays.
                while (dataGridViewResult.Columns.Count > 1)
                    dataGridViewResult.Columns.RemoveAt(1);
                dataGridViewResult.Visible = false;
                groupBoxExportFormat.Visible = false;
                // Reset on every click so that a confirmation given for an earlier unfiltered
                // fetch does not carry over. Only the confirmation dialogs below set it back to
                // true.
                BriveVel.CommonUtilities.GetInstance().ExportStatus = false;

                // Report types need a report type to be picked. This check returns before the
                // format list or any settings change. If no data type is selected, SelectedItem is
                // null and ToString throws, which ends in the catch at the bottom.
                if (comboBoxDatatype.SelectedItem.ToString() == "GeneralDetailReport" || comboBoxDatatype.SelectedItem.ToString() == "GeneralSummaryReport")
                {
                    if (checkBoxReportType.Checked == false)
                    {
                        MessageBox.Show("Please select Report Type", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                // The format list is keyed on the selectedDataTypes field, not on the combo box
                // text used elsewhere. For example, "Invoices" gives six entries: Excel 2007,
                // Excel, Text, XML, Shipping Request and ISIS Format. A list type such as "Vendor"
                // gives only the first four.
                if (selectedDataTypes == "Invoices" || selectedDataTypes == "Sales Receipts" ||
                    selectedDataTypes == "Credit Memo" || selectedDataTypes == "Receive Payments" ||
                    selectedDataTypes == "Bills" || selectedDataTypes == "Check" ||
                    selectedDataTypes == "Credit Card Charges" || selectedDataTypes == "Bill Payment-Cheque" ||
                    selectedDataTypes == "Bill Payment-CreditCard" || selectedDataTypes == "Journal Entries" ||
                    selectedDataTypes == "Time Entries" || selectedDataTypes == "Price Level" ||
                    selectedDataTypes == "Employee" || selectedDataTypes == "Vendor" ||
                    selectedDataTypes == "Other" || selectedDataTypes == "TransferInventory" ||
                    selectedDataTypes == "NonInventoryItemList" || selectedDataTypes == "ItemService" ||
                    selectedDataTypes == "GeneralDetailReport" || selectedDataTypes == "GeneralSummaryReport")
                {
                    comboBoxExportFormat.Items.Clear();
                    comboBoxExportFormat.Items.Add("Excel 2007");
                    comboBoxExportFormat.Items.Add("Excel");
                    comboBoxExportFormat.Items.Add("Text");
                    comboBoxExportFormat.Items.Add("XML");
                    // Only these two types in this group offer the shipping and ISIS formats.
                    if (selectedDataTypes == "Invoices" || selectedDataTypes == "Sales Receipts")
                    {
                        comboBoxExportFormat.Items.Add("Shipping Request");
                        comboBoxExportFormat.Items.Add("ISIS Format");
                    }
                }
                else
                {
                    // Any type not named above gets the four common formats plus ISIS Format. The
                    // two checks below rebuild the list for orders.
                    comboBoxExportFormat.Items.Clear();
                    comboBoxExportFormat.Items.Add("Excel 2007");
                    comboBoxExportFormat.Items.Add("Excel");
                    comboBoxExportFormat.Items.Add("Text");
                    comboBoxExportFormat.Items.Add("XML");
                    comboBoxExportFormat.Items.Add("ISIS Format");

                    if (selectedDataTypes == "Purchase Order")
                    {
                        comboBoxExportFormat.Items.Clear();
                        comboBoxExportFormat.Items.Add("Excel 2007");
                        comboBoxExportFormat.Items.Add("Excel");
                        comboBoxExportFormat.Items.Add("Text");
                        comboBoxExportFormat.Items.Add("XML");
                        comboBoxExportFormat.Items.Add("ISIS Format");
                    }

                    // Sales orders also get Shipping Request, placed before ISIS Format, for six
                    // entries in all.
                    if (selectedDataTypes == "Sales Order")
                    {
                        comboBoxExportFormat.Items.Clear();
                        comboBoxExportFormat.Items.Add("Excel 2007");
                        comboBoxExportFormat.Items.Add("Excel");
                        comboBoxExportFormat.Items.Add("Text");
                        comboBoxExportFormat.Items.Add("XML");
                        comboBoxExportFormat.Items.Add("Shipping Request");
                        comboBoxExportFormat.Items.Add("ISIS Format");
                    }

                }

                // This overrides whatever was built above. For this package the list is just ISIS
                // Format, or EDI Outbox and ISIS Format for sales orders and invoices.
                if (strConnectedSoftware.Equals("MYOB"))
                {
                    comboBoxExportFormat.Items.Clear();
                    comboBoxExportFormat.Items.Add("ISIS Format");
                    if (selectedDataTypes == "Sales Order" || selectedDataTypes == "Invoices")
                    {
                        comboBoxExportFormat.Items.Clear();
                        comboBoxExportFormat.Items.Add("EDI Outbox");
                        comboBoxExportFormat.Items.Add("ISIS Format");
                    }
                }
                if (strConnectedSoftware.Equals("QuickBooks"))
                {
                   
                    // Transaction types count the reference-number and paid-status boxes as
                    // filters. All other types count the report-type box instead; see the else-if
                    // below.
                    if (comboBoxDatatype.SelectedItem.ToString() == "Sales Order" || comboBoxDatatype.SelectedItem.ToString() == "Purchase Order"
                         || comboBoxDatatype.SelectedItem.ToString() == "Invoices" || comboBoxDatatype.SelectedItem.ToString() == "Sales Receipts"
                         || comboBoxDatatype.SelectedItem.ToString() == "Credit Memo" || comboBoxDatatype.SelectedItem.ToString() == "Receive Payments"
                         || comboBoxDatatype.SelectedItem.ToString() == "Bills" || comboBoxDatatype.SelectedItem.ToString() == "Check"
                         || comboBoxDatatype.SelectedItem.ToString() == "Credit Card Charges" || comboBoxDatatype.SelectedItem.ToString() == "Bill Payment-Cheque"
                         || comboBoxDatatype.SelectedItem.ToString() == "Bill Payment-CreditCard" || comboBoxDatatype.SelectedItem.ToString() == "Price Level"
                         || comboBoxDatatype.SelectedItem.ToString() == "Journal Entries" || comboBoxDatatype.SelectedItem.ToString() == "TransferInventory")
                    {
                        
                        // With no filter ticked, the user must confirm a possibly large fetch. OK
                        // sets ExportStatus to true, and Cancel leaves it false and stops.
                        if ((checkBoxDaterange.Checked) == false && checkBoxLastExport.Checked == false &&
                                (checkBoxRefnumber.Checked) == false && checkBoxPaidStatus.Checked == false && checkBoxEntityFilter.Checked == false)
                        {
                            DialogResult dlgResult = MessageBox.Show("You have not specified any filters,this may return a very large result.Are you sure you want to continue?", "Weltevia Axis", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                            //Allow export Set flag
                            if (dlgResult == DialogResult.OK)
                            {
                                BriveVel.CommonUtilities.GetInstance().ExportStatus = true;
                            }
                            else
                            {
                                BriveVel.CommonUtilities.GetInstance().ExportStatus = false;
                                return;
                            }
                        }
                        else
                        {
                            // At least one filter is set, so no confirmation is recorded.
                            BriveVel.CommonUtilities.GetInstance().ExportStatus = false;
                        }
                    }
                    else if ((checkBoxDaterange.Checked) == false && checkBoxLastExport.Checked == false
                              && checkBoxEntityFilter.Checked == false && checkBoxReportType.Checked == false)
                    {
                        // Same confirmation for non-transaction types. When a filter is ticked,
                        // ExportStatus keeps the false set at the start of the method.
                        DialogResult dlgResult = MessageBox.Show("You have not specified any filters,this may return a very large result.Are you sure you want to continue?", "Weltevia Axis", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                        //Allow export Set flag
                        if (dlgResult == DialogResult.OK)
                        {
                            BriveVel.CommonUtilities.GetInstance().ExportStatus = true;
                        }
                        else
                        {
                            BriveVel.CommonUtilities.GetInstance().ExportStatus = false;
                            return;
                        }

                    }
                    
                    if (checkBoxDaterange.Checked)
                    {
                        // List and report types need dates on or after 1 January 1970, and all
                        // other types on or after 1 January 1901. Day and month are both 01, so
                        // parsing these strings gives the same date under either day-first or
                        // month-first culture settings.
                        if (comboBoxDatatype.SelectedItem.ToString() == "Customer" || comboBoxDatatype.SelectedItem.ToString() == "Item"
                            || comboBoxDatatype.SelectedItem.ToString() == "NonInventoryItemList" || comboBoxDatatype.SelectedItem.ToString() == "ItemService" || comboBoxDatatype.SelectedItem.ToString() == "Price Level"
                            || comboBoxDatatype.SelectedItem.ToString() == "GeneralDetailReport" || comboBoxDatatype.SelectedItem.ToString() == "GeneralSummaryReport")
                        {

                            if (dateTimePickerFrom.Value < Convert.ToDateTime("01/01/1970") ||
                             dateTimePickerTo.Value < Convert.ToDateTime("01/01/1970"))
                            {
                                MessageBox.Show("Both FromDate and ToDate must be greater than 01/01/1970.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                        else
                        {
                            if (dateTimePickerFrom.Value < Convert.ToDateTime("01/01/1901") ||
                                dateTimePickerTo.Value < Convert.ToDateTime("01/01/1901"))
                            {
                                MessageBox.Show("Both FromDate and ToDate must be greater than 01/01/1901.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                        // Equal dates are allowed; only a From date later than the To date is
                        // rejected.
                        if (dateTimePickerFrom.Value > dateTimePickerTo.Value)
                        {
                            MessageBox.Show("To-Date must be greater than From-Date, Please select proper date.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                    if (checkBoxRefnumber.Checked)
                    {
                        // A ticked reference-number filter needs both ends of the range.
                        if (textBoxFromRefnumber.Text.Equals(string.Empty) || textBoxToRefNumber.Text.Equals(string.Empty))
                        {
                            MessageBox.Show("Please Enter From RefNumber and To RefNumber.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }

                    try
                    {
                        // The && short-circuits, so the text is converted only when the filter is
                        // ticked. From "120" and To "95" gives 120 > 95, which is rejected. Text
                        // such as "12a", or a number too large for a long, makes Convert.ToInt64
                        // throw, and the catch handles it.
                        if (checkBoxRefnumber.Checked && Convert.ToInt64(textBoxFromRefnumber.Text) >
                            Convert.ToInt64(textBoxToRefNumber.Text))
                        {
                            MessageBox.Show("From RefNumber value is greater than To RefNumber.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                    catch
                    {
                        // Both boxes are emptied so the user starts the range again.
                        MessageBox.Show("Please Enter only Numerical values in From and To RefNumber.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        textBoxFromRefnumber.Text = string.Empty;
                        textBoxToRefNumber.Text = string.Empty;
                        return;
                    }

                    // An index of -1 means nothing is picked. ClearFilters sets this same value.
                    if (checkBoxPaidStatus.Checked && comboBoxPaidStatus.SelectedIndex == -1)
                    {
                        MessageBox.Show("Please assign a value for Paid Status.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    //Saving Filter Configuration
                    SaveExportSettings(strConnectedSoftware);
                    // Blocks the UI thread for one second after the settings are saved and before
                    // the loader starts.
                    System.Threading.Thread.Sleep(1000);

                    // RunWorkerAsync throws if the worker is already running. On a repeat click
                    // while a fetch is in progress, no second run starts, but the splash below is
                    // still shown.
                    if (!backgroundWorkerQBItemLoader.IsBusy)
                    {
                        backgroundWorkerQBItemLoader.RunWorkerAsync();
                    }

                    // The records themselves are fetched in the background worker's handler, not
                    // in this method.
                    BriveVel.CommonUtilities.ShowSplash("Fetching the records from Quick Books", true);

                }
                else if (strConnectedSoftware == "MYOB")
                {
                    //Saving Filter Configuration
                    SaveExportSettings(strConnectedSoftware);

                    checkBoxSelectAll.Visible = false;

                    // Each data type disables the filter boxes that do not apply to it, then fills
                    // the grid through its own Show method.
                    if (comboBoxDatatype.SelectedItem.ToString() == "Customer")
                    {
                        checkBoxRefnumber.Enabled = false;
                        ShowCustomerGrid();
                    }

                    else if (comboBoxDatatype.SelectedItem.ToString() == "Item")
                    {
                        checkBoxRefnumber.Enabled = false;
                        checkBoxCustomerIDMyob.Enabled = false;
                        ShowItemGrid();
                    }

                    else if (comboBoxDatatype.SelectedItem.ToString() == "Sales Order")
                    {
                        checkBoxRefnumber.Enabled = false;
                        checkBoxCustomerIDMyob.Enabled = false;
                        checkBoxMyobItemId.Enabled = false;

                        // Sales orders need a date range, the last-export filter or an invoice
                        // number. The order of the dates is checked only when the date range is
                        // ticked, and there is no lower date bound on this branch.
                        if (checkBoxDaterange.Checked == false && checkBoxLastExport.Checked == false &&
                                   checkBoxMyobInvoiceNumber.Checked == false)
                        {
                            MessageBox.Show("Please select one of option from filters criteria", "Weltevia Axis"
                            , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        else if (checkBoxDaterange.Checked == true)
                        {
                            if (dateTimePickerFrom.Value > dateTimePickerTo.Value)
                            {
                                MessageBox.Show("To-Date is greater than From-Date, Please select proper date.",
                                               "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }



                        ShowSalesOrder();

                    }
                    else if (comboBoxDatatype.SelectedItem.ToString() == "Purchase Order")
                    {

                        // Purchase orders accept the purchase-number filter instead of the invoice
                        // number. On failure the grid and the format group are hidden again before
                        // returning.
                        if (checkBoxDaterange.Checked == false && checkBoxLastExport.Checked == false &&
                        checkBoxPurchaseNumber.Checked == false)
                        {
                            MessageBox.Show("Please select one of option from filters criteria", "Weltevia Axis"
                            , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            dataGridViewResult.DataSource = null;
                            dataGridViewResult.Visible = false;
                            groupBoxExportFormat.Visible = false;
                            return;
                        }
                        else if (checkBoxDaterange.Checked == true)
                        {
                            if (dateTimePickerFrom.Value > dateTimePickerTo.Value)
                            {
                                MessageBox.Show("To-Date is greater than From-Date, Please select proper date.",
                                               "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }

                        ShowPurchaseOrder();
                    }
                    else if (comboBoxDatatype.SelectedItem.ToString() == "Invoices")
                    {
                        checkBoxRefnumber.Enabled = false;
                        checkBoxCustomerIDMyob.Enabled = false;
                        checkBoxMyobItemId.Enabled = false;

                        // Invoices use the same filter rule as sales orders.
                        if (checkBoxDaterange.Checked == false && checkBoxLastExport.Checked == false &&
                                   checkBoxMyobInvoiceNumber.Checked == false)
                        {
                            MessageBox.Show("Please select one of option from filters criteria", "Weltevia Axis"
                            , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        else if (checkBoxDaterange.Checked == true)
                        {
                            if (dateTimePickerFrom.Value > dateTimePickerTo.Value)
                            {
                                MessageBox.Show("To-Date is greater than From-Date, Please select proper date.",
                                               "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }

                        ShowInvoice();
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including a null selection or a failure
                // inside a Show method or SaveExportSettings, is logged with its stack trace, and
                // the user sees a single generic message.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show("Unable to get data.", "Weltevia Axis");
            }
        }

        /// <summary>
        /// Buttons the clear_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonClear_Click(object sender, System.EventArgs e)
        {
            // For this package the full reset runs. The panel lines that follow repeat the state
            // ClearFilters already leaves.
            if (strConnectedSoftware.Equals("QuickBooks"))
            {
                ClearFilters();
                panelCustomerID.Visible = false;
                panelRefNumber.Enabled = false;
            }
            else if (comboBoxDatatype.SelectedItem.ToString() == "Customer")
            {
                // Hides the tooltip shown on the to-customer box before the filters are reset.
                toolTipInfo.Hide(textBoxToCustomerID);
                if (strConnectedSoftware == "MYOB")
                {
                    checkBoxCustomerIDMyob.Checked = false;
                    checkBoxUpdatednewnames.Checked = false;
                    dataGridViewResult.DataSource = null;
                    dataGridViewResult.Visible = false;
                    checkBoxSelectAll.Visible = false;
                    groupBoxExportFormat.Visible = false;
                    comboBoxAccountTypeFilter.Enabled = false;
                }
            }
            else if (comboBoxDatatype.SelectedItem.ToString() == "Item")
            {
                toolTipInfo.Hide(textBoxToItemID);
                if (strConnectedSoftware == "MYOB")
                {
                    // Item only unticks its own filters and disables the item-ID panel, leaving
                    // the date and reference filters as they are.
                    panelItemID.Enabled = false;
                    checkBoxMyobItemId.Checked = false;
                    checkBoxAppendItems.Checked = false;
                    dataGridViewResult.DataSource = null;
                    dataGridViewResult.Visible = false;
                    checkBoxSelectAll.Visible = false;
                    groupBoxExportFormat.Visible = false;
                    comboBoxAccountTypeFilter.Enabled = false;
                }
            }
            else if (comboBoxDatatype.SelectedItem.ToString() == "Sales Order")
            {
                if (strConnectedSoftware == "MYOB")
                {
                    // The order types clear the shared date, last-export and reference boxes as
                    // well as their own number filter, because all of these count toward the Get
                    // checks.
                    checkBoxLastExport.Checked = false;
                    checkBoxDaterange.Checked = false;
                    checkBoxRefnumber.Checked = false;
                    checkBoxMyobInvoiceNumber.Checked = false;
                    dataGridViewResult.DataSource = null;
                    dataGridViewResult.Visible = false;
                    checkBoxSelectAll.Visible = false;
                    groupBoxExportFormat.Visible = false;
                    comboBoxAccountTypeFilter.Enabled = false;
                }
            }
            else if (comboBoxDatatype.SelectedItem.ToString() == "Purchase Order")
            {
                if (strConnectedSoftware == "MYOB")
                {
                    checkBoxLastExport.Checked = false;
                    checkBoxDaterange.Checked = false;
                    checkBoxRefnumber.Checked = false;
                    checkBoxPurchaseNumber.Checked = false;
                    dataGridViewResult.DataSource = null;
                    dataGridViewResult.Visible = false;
                    checkBoxSelectAll.Visible = false;
                    groupBoxExportFormat.Visible = false;
                    comboBoxAccountTypeFilter.Enabled = false;
                }
            }
            else
            {
                // Any data type not matched above gets the full reset.
                ClearFilters();
            }
        }

        /// <summary>
        /// Clears the filters.
        /// </summary>
        private void ClearFilters()
        {
            // Every filter is unticked, so the next Get on a filter-checked type asks for
            // confirmation again.
            checkBoxLastExport.Checked = false;
            checkBoxDaterange.Checked = false;
            checkBoxRefnumber.Checked = false;
            checkBoxUpdatednewnames.Checked = false;
            checkBoxPaidStatus.Checked = false;
            // Clears the paid-status choice to the same -1 that Get rejects when the paid-status
            // box is ticked.
            comboBoxPaidStatus.SelectedIndex = -1;
            checkBoxAppendItems.Checked = false;
            checkBoxCustomerIDMyob.Checked = false;
            checkBoxMyobItemId.Checked = false;
            checkBoxMyobInvoiceNumber.Checked = false;
            // The package-specific filter boxes are hidden as well as unticked.
            checkBoxCustomerIDMyob.Visible = false;
            checkBoxMyobInvoiceNumber.Visible = false;
            checkBoxMyobItemId.Visible = false;
            checkBoxPurchaseNumber.Visible = false;
            textBoxFromRefnumber.Text = string.Empty;
            textBoxToRefNumber.Text = string.Empty;
            textBoxFromCustomerID.Text = string.Empty;
            textBoxToCustomerID.Text = string.Empty;
            // Both dates are set to today, so From equals To and the Get date-order check passes
            // until the user changes them.
            dateTimePickerFrom.Value = System.DateTime.Today;
            dateTimePickerTo.Value = System.DateTime.Today;
            checkBoxAppendItems.Enabled = false;
            checkBoxUpdatednewnames.Enabled = false;
            dataGridViewResult.DataSource = null;
            dataGridViewResult.Visible = false;
            groupBoxExportFormat.Visible = false;
            panelCustomerID.Visible = false;
            panelItemID.Visible = false;
            panelSalesOrder.Visible = false;
            panelPurchaseOrder.Visible = false;
            // The reference panel stays visible but disabled, while the customer, item and order
            // panels are hidden.
            panelRefNumber.Visible = true;
            panelRefNumber.Enabled = false;
            checkBoxEntityFilter.Checked = false;
            checkBoxSelectAll.Visible = false;
            comboBoxAccountTypeFilter.Enabled = false;


        }
    }
}

/*
 * Runs when the background loader that reads the requested list or transaction type finishes, and
 * puts its results into the form's result grid. It first closes the splash screen and resets the
 * progress bar. Then it either reports that the run was aborted, or, when the shared status flag
 * is set, picks the single branch whose literal equals selectedDataTypes. That branch turns the
 * matching collection into a DataTable through the GenerateExportData singleton, binds it to
 * dataGridViewResult, and shows the select-all and export-format controls. status,
 * selectedDataTypes and the collections must be set before this handler runs, because here they
 * are only read; an empty collection instead shows the export summary built from CommonUtilities'
 * shared StringBuilder.
 */
using System.Windows.Forms;
using EDI.Constant;
using BriveVel;
using TransactionImporter;
using System.ServiceProcess;
using System.Data;
#region GSP-11537 - Export Report Integration
#endregion

namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
        #region Events

        /// <summary>
        /// Completion handler for backgroundWorkerQBItemLoader. All of its work is UI updates: grid
        /// binding, control visibility and message boxes. Each path ends by either showing the grid
        /// or showing a summary or message, so the user always gets feedback once loading stops.
        /// </summary>
        private void backgroundWorkerQBItemLoader_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // && binds tighter than ||, so this reads as (worker not busy AND the form's own
            // IsBusy member false) OR cancellation pending. Either half being true takes the abort
            // path. Example: worker idle and IsBusy false gives true || x, so the result grid is
            // never filled.
            if (!backgroundWorkerQBItemLoader.IsBusy && !IsBusy || backgroundWorkerQBItemLoader.CancellationPending)
            {
                // The splash must close before the modal message box opens; otherwise the splash
                // would stay over the form while the box waits for OK.
                CommonUtilities.CloseSplash();
                toolStripProgressBarIndicator.Visible = false;
                // Resetting Value to 0 as well as hiding the bar means the next run starts its
                // progress from empty rather than from where this one stopped.
                toolStripProgressBarIndicator.Value = 0;
                MessageBox.Show("The transaction has been aborted by user.", "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Returning here skips every data branch, so the grid keeps whatever it showed
                // before this run.
                return;
            }
            else
            {
                // The same cleanup as the abort path, so the splash and progress bar are cleared
                // however loading ended, even when status is false and nothing else happens.
                CommonUtilities.CloseSplash();
                toolStripProgressBarIndicator.Visible = false;
                toolStripProgressBarIndicator.Value = 0;
                // Only a true status leads to any grid or summary output. A false status leaves
                // the form with the splash closed and the bar hidden, and nothing else changes.
                if (status == true)
                {
                    // The type checks below are separate ifs rather than else-ifs. Because each
                    // compares selectedDataTypes with a different literal, at most one branch
                    // runs; a value matching none of them shows nothing after the cleanup.
                    if (selectedDataTypes == "Customer")
                    {
                        // A non-empty collection builds and shows the grid. An empty one hides
                        // select-all and shows the export summary with zero counts instead.
                        if (QBCustListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            // GetInstance returns the shared GenerateExportData object, whose
                            // CreateCustomerDataTable maps each customer in QBCustListColl to a
                            // table row. The grid columns come from that table's columns.
                            dtbl = GenerateExportData.GetInstance().CreateCustomerDataTable(QBCustListColl);
                            // AutoSizeColumnsMode is set to None before binding, so columns keep
                            // their own widths instead of sizing to content or stretching to fill
                            // the grid.
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            // Binding replaces whatever rows the grid held from an earlier run
                            // with the rows of the new table.
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            // Select-all starts checked to match the loop below, which writes true
                            // into every row's first cell.
                            checkBoxSelectAll.Checked = true;
                            // The export-format choices are shown only when there is data to
                            // export; the empty branch leaves this group as it was.
                            groupBoxExportFormat.Visible = true;
                            // The loop walks every grid row and sets cell 0 to true. Example: 3
                            // customers give rows 0, 1 and 2, each with Cells[0].Value true. This
                            // relies on the grid having at least one column at index 0 once bound.
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            // Hiding select-all when the collection is empty keeps the user from
                            // toggling a selection over an empty grid.
                            checkBoxSelectAll.Visible = false;
                            // Invoke runs the delegate on the form's thread and waits for it,
                            // running it directly when already there. DisplaySummaryExport gets
                            // zero counts and the shared StringBuilder sb, so any messages the
                            // loader appended to sb appear in the summary.
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Vendor branch: the same flow as Customer, with QBVendListColl feeding
                    // CreateVendorDataTable.
                    if (selectedDataTypes == "Vendor")
                    {
                        if (QBVendListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            // The vendor table's columns decide the grid layout; no column is
                            // reordered or resized here.
                            dtbl = GenerateExportData.GetInstance().CreateVendorDataTable(QBVendListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            // Pre-selects every vendor row so that an export right after loading
                            // includes all of them.
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            // With no vendors loaded, the summary shows zero counts plus any text
                            // already in sb.
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // TransferInventory branch: QBTranInvListColl feeds
                    // CreateTransferInventoryDataTable. The branch takes no column-specific steps.
                    if (selectedDataTypes == "TransferInventory")
                    {
                        if (QBTranInvListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateTransferInventoryDataTable(QBTranInvListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            // Marks each transfer row the same way select-all does, keeping the
                            // checkbox and the rows in agreement.
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Employee branch: QBEmpListColl goes through CreateEmployeeDataTable, then is
                    // shown with every row pre-selected.
                    if (selectedDataTypes == "Employee")
                    {
                        if (QBEmpListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateEmployeeDataTable(QBEmpListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            // An empty employee collection gives the zero-count summary instead of
                            // an empty grid.
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Other branch: QBOthListColl feeds CreateOtherDataTable, with the same
                    // visibility and selection steps as the other list types.
                    if (selectedDataTypes == "Other")
                    {
                        if (QBOthListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateOtherDataTable(QBOthListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Item branch: QBItemListColl feeds CreateItemDataTable. Default column order
                    // and widths are kept.
                    if (selectedDataTypes == "Item")
                    {
                        if (QBItemListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateItemDataTable(QBItemListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // NonInventoryItemList branch: QBNonInventoryItemListColl goes through
                    // CreateNonInventoryItemDataTable.
                    if (selectedDataTypes == "NonInventoryItemList")
                    {
                        if (QBNonInventoryItemListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateNonInventoryItemDataTable(QBNonInventoryItemListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // ItemService branch: QBItemServiceListColl goes through
                    // CreateItemServiceDataTable.
                    if (selectedDataTypes == "ItemService")
                    {
                        if (QBItemServiceListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateItemServiceDataTable(QBItemServiceListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Sales Order branch: QBSalesOrderListColl feeds CreateSalesOrderDataTable.
                    // Unlike the invoice branch below, it leaves the column order as generated.
                    if (selectedDataTypes == "Sales Order")
                    {
                        if (QBSalesOrderListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateSalesOrderDataTable(QBSalesOrderListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Invoices branch: besides binding, it moves four named columns to the front
                    // of the display.
                    if (selectedDataTypes == "Invoices")
                    {
                        // The count is read once into invCount and then tested. It is not used
                        // again in this method.
                        int invCount = QBInvoiceListColl.Count;
                        if (invCount > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateInvoiceDataTable(QBInvoiceListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            // DisplayIndex changes only the on-screen order, not the column
                            // collection or the table. TxnID, TxnNumber, CustomerRefFullName and
                            // ClassRefFullName move to display positions 1 to 4, which leaves
                            // position 0 for the grid's first column. Each name must exist in the
                            // table from CreateInvoiceDataTable; a name lookup that finds no
                            // column would throw.
                            dataGridViewResult.Columns["TxnID"].DisplayIndex = 1;
                            dataGridViewResult.Columns["TxnNumber"].DisplayIndex = 2;
                            dataGridViewResult.Columns["CustomerRefFullName"].DisplayIndex = 3;
                            dataGridViewResult.Columns["ClassRefFullName"].DisplayIndex = 4;
                            // The grid is made visible only after its columns are reordered, so
                            // the user first sees the final order.
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Sales Receipts branch: QBSalesReceiptColl feeds CreateSalesReceiptDataTable,
                    // then the invoice column ordering is applied.
                    if (selectedDataTypes == "Sales Receipts")
                    {
                        if (QBSalesReceiptColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateSalesReceiptDataTable(QBSalesReceiptColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            // The same four names and display positions as for invoices, so sales
                            // receipt tables must contain TxnID, TxnNumber, CustomerRefFullName
                            // and ClassRefFullName.
                            dataGridViewResult.Columns["TxnID"].DisplayIndex = 1;
                            dataGridViewResult.Columns["TxnNumber"].DisplayIndex = 2;
                            dataGridViewResult.Columns["CustomerRefFullName"].DisplayIndex = 3;
                            dataGridViewResult.Columns["ClassRefFullName"].DisplayIndex = 4;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Credit Memo branch: QBCreditMemoColl goes through CreateCreditMemoDataTable.
                    if (selectedDataTypes == "Credit Memo")
                    {
                        if (QBCreditMemoColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateCreditMemoDataTable(QBCreditMemoColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            // Only three columns move forward here, to display positions 1 to 3:
                            // TxnID, CustomerRefFullName and ClassRefFullName. There is no
                            // TxnNumber step, so whatever else sits there keeps its relative order
                            // after them.
                            dataGridViewResult.Columns["TxnID"].DisplayIndex = 1;
                            dataGridViewResult.Columns["CustomerRefFullName"].DisplayIndex = 2;
                            dataGridViewResult.Columns["ClassRefFullName"].DisplayIndex = 3;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Receive Payments branch: QBReceivedPaymentsColl goes through
                    // CreateReceivePaymentsDataTable, with default layout.
                    if (selectedDataTypes == "Receive Payments")
                    {
                        if (QBReceivedPaymentsColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateReceivePaymentsDataTable(QBReceivedPaymentsColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Bill Payment-Cheque branch: QBBillPaymentCheckList feeds
                    // CreateBillPaymentsCheckDataTable, then fixed widths are set by index.
                    if (selectedDataTypes == "Bill Payment-Cheque")
                    {
                        if (QBBillPaymentCheckList.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateBillPaymentsCheckDataTable(QBBillPaymentCheckList);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            // Widths are set by position, not by name. Columns 1 to 6 get 140,
                            // 100, then 145 for each of the last four, and column 0 keeps its
                            // width. The bound grid must have at least seven columns, or the index
                            // lookups throw.
                            dataGridViewResult.Columns[1].Width = 140;
                            dataGridViewResult.Columns[2].Width = 100;
                            dataGridViewResult.Columns[3].Width = 145;
                            dataGridViewResult.Columns[4].Width = 145;
                            dataGridViewResult.Columns[5].Width = 145;
                            dataGridViewResult.Columns[6].Width = 145;
                            // The grid is shown only after the widths are applied.
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Bill Payment-CreditCard branch: QBBillPaymentCreditCardColl goes through the
                    // same CreateBillPaymentsCheckDataTable builder as the cheque branch, so both
                    // produce tables with the same shape.
                    if (selectedDataTypes == "Bill Payment-CreditCard")
                    {
                        if (QBBillPaymentCreditCardColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateBillPaymentsCheckDataTable(QBBillPaymentCreditCardColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            // The widths differ from the cheque branch only in columns 3 to 6: 140
                            // then 150 three times, against 145 four times. Columns 1 and 2 match
                            // at 140 and 100.
                            dataGridViewResult.Columns[1].Width = 140;
                            dataGridViewResult.Columns[2].Width = 100;
                            dataGridViewResult.Columns[3].Width = 140;
                            dataGridViewResult.Columns[4].Width = 150;
                            dataGridViewResult.Columns[5].Width = 150;
                            dataGridViewResult.Columns[6].Width = 150;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Bills branch: QBBillListColl goes through CreateBillDataTable, then three
                    // vendor-side columns are moved forward.
                    if (selectedDataTypes == "Bills")
                    {
                        if (QBBillListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateBillDataTable(QBBillListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            // TxnID, VendorFullName and APAccountFullName take display positions 1
                            // to 3. The bill table must carry these exact column names for the
                            // lookups to succeed.
                            dataGridViewResult.Columns["TxnID"].DisplayIndex = 1;
                            dataGridViewResult.Columns["VendorFullName"].DisplayIndex = 2;
                            dataGridViewResult.Columns["APAccountFullName"].DisplayIndex = 3;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Check branch: QBCheckListColl goes through CreateCheckDataTable.
                    if (selectedDataTypes == "Check")
                    {
                        if (QBCheckListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateCheckDataTable(QBCheckListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            // TxnID, AccountFullName and PayeeEntityFullName move to display
                            // positions 1 to 3. The credit card charge branch below uses the same
                            // three names.
                            dataGridViewResult.Columns["TxnID"].DisplayIndex = 1;
                            dataGridViewResult.Columns["AccountFullName"].DisplayIndex = 2;
                            dataGridViewResult.Columns["PayeeEntityFullName"].DisplayIndex = 3;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Credit Card Charges branch: QBCreditCardChargeListColl goes through
                    // CreateCreditCardChargeDataTable and gets the same column ordering as the
                    // Check branch.
                    if (selectedDataTypes == "Credit Card Charges")
                    {
                        if (QBCreditCardChargeListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateCreditCardChargeDataTable(QBCreditCardChargeListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Columns["TxnID"].DisplayIndex = 1;
                            dataGridViewResult.Columns["AccountFullName"].DisplayIndex = 2;
                            dataGridViewResult.Columns["PayeeEntityFullName"].DisplayIndex = 3;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Journal Entries branch: QBJournalEntryListColl goes through
                    // CreateJournalEntryDataTable.
                    if (selectedDataTypes == "Journal Entries")
                    {
                        if (QBJournalEntryListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateJournalEntryDataTable(QBJournalEntryListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            // Only TxnID and RefNumber are brought forward, to display positions 1
                            // and 2. The other journal columns follow in their generated order.
                            dataGridViewResult.Columns["TxnID"].DisplayIndex = 1;
                            dataGridViewResult.Columns["RefNumber"].DisplayIndex = 2;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Time Entries branch: QBTimeEntryListColl goes through
                    // CreateTimeEntryDataTable and is shown without reordering or width changes.
                    if (selectedDataTypes == "Time Entries")
                    {
                        if (QBTimeEntryListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateTimeEntryDataTable(QBTimeEntryListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Purchase Order branch: unlike the others, it adds named columns to the grid
                    // before the data source is assigned.
                    if (selectedDataTypes == "Purchase Order")
                    {
                        if (QBPurchaseOrderColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreatePurchaseOrderDataTable(QBPurchaseOrderColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            // Columns.Add appends, so these four land at indexes 1 to 4 only if
                            // the grid already holds exactly one column at index 0. The
                            // index-based lines that follow assume that layout.
                            dataGridViewResult.Columns.Add("RefNumber", "Ref Number");
                            dataGridViewResult.Columns.Add("TxnID", "Txn ID");
                            dataGridViewResult.Columns.Add("VendorListID", "Vendor ListID");
                            dataGridViewResult.Columns.Add("ExpectedDate", "Expected Date");
                            // Fixed widths for the four added columns: 100 for the ref number, 165
                            // each for the two identifiers, and 160 for the expected date.
                            dataGridViewResult.Columns[1].Width = 100;
                            dataGridViewResult.Columns[2].Width = 165;
                            dataGridViewResult.Columns[3].Width = 165;
                            dataGridViewResult.Columns[4].Width = 160;
                            // DataPropertyName ties each added column to the table field of the
                            // same name, so the binding below fills these columns rather than
                            // leaving them blank.
                            dataGridViewResult.Columns[1].DataPropertyName = "RefNumber";
                            dataGridViewResult.Columns[2].DataPropertyName = "TxnID";
                            dataGridViewResult.Columns[3].DataPropertyName = "VendorListID";
                            dataGridViewResult.Columns[4].DataPropertyName = "ExpectedDate";
                            // The data source is assigned only after the columns and their
                            // DataPropertyName values are set, so the binding can match fields to
                            // them.
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // Price Level branch: QBPriceLevelListColl goes through
                    // CreatePriceLevelDataTable with default layout.
                    if (selectedDataTypes == "Price Level")
                    {
                        if (QBPriceLevelListColl.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreatePriceLevelDataTable(QBPriceLevelListColl);
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // GeneralDetailReport branch: even with a non-empty QBGeneraldetail, the built
                    // table can have no rows, so it is checked again after building.
                    if (selectedDataTypes == "GeneralDetailReport")
                    {
                        if (QBGeneraldetail.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateGeneralDetailReportDataTable(QBGeneraldetail);
                            // A zero-row table means the report yielded nothing to show. That case
                            // records an error in the shared summary instead of binding an empty
                            // grid.
                            if (dtbl.Rows.Count == 0)
                            {
                                checkBoxSelectAll.Visible = false;
                                // The message starts with a line break and a heading, then a line
                                // holding a single space, then the no-match text. It is appended
                                // to sb as one entry.
                                string strException = "\nThe Export Error is : ";
                                strException += "\n ";
                                strException += "A query request did not find a matching object in QuickBooks";
                                // Appending to the shared sb means the summary below includes this
                                // error alongside anything the loader already recorded.
                                CommonUtilities.GetInstance().sb.AppendLine(strException.ToString());
                                this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                                // Returning skips the grid setup and also the later branch checks;
                                // the later checks would not match anyway, since selectedDataTypes
                                // equals this literal.
                                return;
                            }
                            // Fill stretches the report columns across the grid width, unlike the
                            // list branches, which use None.
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                            dataGridViewResult.Visible = true;
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            // Here the grid and controls are made visible before the data source
                            // is assigned; the rows are then marked selected after binding, as in
                            // the other branches.
                            dataGridViewResult.DataSource = dtbl;
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                    // GeneralSummaryReport branch: the same zero-row check as the detail report,
                    // followed by report-specific sizing and sorting.
                    if (selectedDataTypes == "GeneralSummaryReport")
                    {
                        if (QBGeneralSummary.Count > 0)
                        {
                            DataTable dtbl = new DataTable();
                            dtbl = GenerateExportData.GetInstance().CreateGeneralSummaryReportDataTable(QBGeneralSummary);

                            // Zero rows from CreateGeneralSummaryReportDataTable are reported
                            // through sb and the summary, and the method returns without touching
                            // the grid.
                            if (dtbl.Rows.Count == 0)
                            {
                                checkBoxSelectAll.Visible = false;
                                string strException = "\nThe Export Error is : ";
                                strException += "\n ";
                                strException += "A query request did not find a matching object in QuickBooks";
                                CommonUtilities.GetInstance().sb.AppendLine(strException.ToString());
                                this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                                return;
                            }

                            // Fill is the default for summary reports. It is switched off below
                            // for one report type only.
                            dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                            // This needs comboBoxReportType to have a selected item; a null
                            // SelectedItem would throw on ToString. Only the exact text
                            // ProfitAndLossByJob selects None sizing, which keeps column widths
                            // from being squeezed to fit the grid.
                            if (comboBoxReportType.SelectedItem.ToString() == "ProfitAndLossByJob")
                            {
                                dataGridViewResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                            }
                            dataGridViewResult.DataSource = dtbl;
                            dataGridViewResult.Visible = true;
                            // Sorting is turned off from column index 2 onward, so the column
                            // header clicks there cannot reorder report rows; columns 0 and 1 keep
                            // their sort mode. Example: a grid with 6 columns makes indexes 2, 3,
                            // 4 and 5 NotSortable.
                            for (int i = 2; i < dataGridViewResult.Columns.Count; i++)
                            {
                                dataGridViewResult.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                            }
                            checkBoxSelectAll.Visible = true;
                            checkBoxSelectAll.Checked = true;
                            groupBoxExportFormat.Visible = true;
                            // Rows are pre-selected after sorting is set. Sort modes do not change
                            // row order, so every row ends with its first cell true.
                            for (int i = 0; i < dataGridViewResult.Rows.Count; i++)
                                dataGridViewResult.Rows[i].Cells[0].Value = true;
                        }
                        else
                        {
                            // An empty QBGeneralSummary skips building and shows the zero-count
                            // summary, with whatever sb already holds.
                            checkBoxSelectAll.Visible = false;
                            this.Invoke(new MethodInvoker(delegate { CommonUtilities.GetInstance().DisplaySummaryExport(0, 0, CommonUtilities.GetInstance().sb, 0); }));
                        }
                    }
                }
            }
        }

        #endregion
    }
}

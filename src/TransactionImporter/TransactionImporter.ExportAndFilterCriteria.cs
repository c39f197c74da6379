/*
 * Handles exporting and the filter panel on the transaction importer form. buttonOK_Click copies
 * the ticked grid rows into the shared export singleton and picks a file filter. It then removes
 * both FileOk handlers from saveExportedDialog and subscribes one of them. ExportTransactions or
 * GenerateISM writes the file, and StartExportWorker runs backgroundWorkerExportData for formats
 * that also go to the outbox. The shared exportCount field is set to 1 before the dialog opens and
 * raised after a write, so a handler acts once per OK click. Changing comboBoxDatatype resets the
 * filters and calls per-connection routines that show, enable or prefill the filter controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BriveVel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace TransactionImporter
{
	public partial class TransactionImporter : System.Windows.Forms.Form
	{
        #region Export Methods
        /// <summary>
        /// This Method is used to export the data to Excel, text, XML or ISIS format.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportTransactions(object sender, System.ComponentModel.CancelEventArgs e)
        {           
            // FileOk passes e.Cancel already set when an earlier check rejected the name. Testing
            // it together with exportCount == 1 means the file is written once per OK click:
            // buttonOK_Click sets the counter to 1, and the increment below raises it to 2, so a
            // repeated FileOk before the next OK click does nothing.
            if (!e.Cancel && exportCount == 1)
            {
                // The singleton reads ExportFilePath when it writes, so the chosen name must be
                // stored before Export or ExportISISQB runs; ExportISISQB also stops when this
                // path is empty.
                BriveVel.ExportQuickBooksData.GetInstance().ExportFilePath = this.saveExportedDialog.FileName;
                    // These four formats are written by the singleton from the ExportDataTable and
                    // FileXmlData set in buttonOK_Click. string.Equals is ordinal and case
                    // sensitive, so the text must match the combo item exactly. Any other format
                    // that reaches here writes nothing, yet exportCount is still incremented.
                    if (this.selectedExportFormat.Equals("Excel 2007")||this.selectedExportFormat.Equals("Excel")||this.selectedExportFormat.Equals("Text")||this.selectedExportFormat.Equals("XML"))
                    {
                    BriveVel.ExportQuickBooksData.GetInstance().Export();
                    }
                else if (this.selectedExportFormat.Equals("ISIS Format"))
                {
                   ExportISISQB();
                }
                saveExportedDialog.Dispose();
                exportCount++;
                
            }
        }

        /// <summary>
        /// Writes the current mapping to the file chosen in saveFileDialogExportMapping through the
        /// same export singleton, then confirms with a message box. It shares exportCount with the
        /// transaction export, so it acts only when the counter is 1 at the moment that dialog is
        /// confirmed. The increment turns later FileOk events into no-ops until the counter is
        /// reset.
        /// </summary>
        private void ExportMapping(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!e.Cancel && exportCount == 1)
            {
                // ExportMappingFile takes its target from the singleton rather than from a
                // parameter, so the path must be set first.
                BriveVel.ExportQuickBooksData.GetInstance().ExportMappingFilePath = this.saveFileDialogExportMapping.FileName;
                BriveVel.ExportQuickBooksData.GetInstance().ExportMappingFile();
                saveFileDialogExportMapping.Dispose();
                exportCount++;
                System.Windows.Forms.MessageBox.Show("Selected Mapping Exported Successfully", "Zed Axis", System.Windows.Forms.MessageBoxButtons.OK);
               

            }
        }
        #endregion

        #region Generate ISM File
        /// <summary>
        /// This Method is used to Generate the ISMFiles.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GenerateISM(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every exception from the generators, the counter step or Dispose is caught here and
            // shown only as a generic error box, with no log entry. e.Cancel is not set, so the
            // dialog still closes.
            try
            {
                if (!e.Cancel && exportCount == 1)
            {
                // selectedDataTypes is set by comboBoxDatatype_SelectedIndexChanged. Only "Sales
                // Order" and "Invoices" produce a file here; for any other data type the chosen
                // path is left unwritten while the counter still advances.
                if (selectedDataTypes == "Sales Order")
                {
                    // The first argument is a stamp of month, day, 12-hour hour, minute and
                    // second. At 14:05:09 on 7 March it is "0307020509", the same text that
                    // 02:05:09 on that day gives, because hh is the 12-hour clock.
                    GenerateISMFileSalesOrder(DateTime.Now.ToString("MMddhhmmss"), saveExportedDialog.FileName);
                }
                else if (selectedDataTypes == "Invoices")
                {
                    GenerateISMFileInvoice(DateTime.Now.ToString("MMddhhmmss"), saveExportedDialog.FileName);
                }
                // The increment is reached only when the generator returns normally; an exception
                // skips it and Dispose and goes to the catch.
                exportCount++;
                saveExportedDialog.Dispose();
            }
            }
            catch
            {
                MessageBox.Show("There was an error when saving the data.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// OK of the export format group. EDI Outbox and Shipping Request need no file:
        /// backgroundWorkerExportData builds and sends them. Every other format asks for the file
        /// in saveExportedDialog, whose FileOk writes it: ExportTransactions for the ticked rows of
        /// the result grid, or GenerateISM for an ISIS file from MYOB; an ISIS file goes to the
        /// worker as well (from QuickBooks before the file is asked for).
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With nothing chosen, the combo gets focus so the user sees what is missing, and no
            // export field is changed.
            if (comboBoxExportFormat.SelectedIndex == -1)
            {
                comboBoxExportFormat.Focus();
                return;
            }
            // This text drives every branch below and in the FileOk handlers, which read
            // selectedExportFormat when the dialog closes.
            selectedExportFormat = comboBoxExportFormat.SelectedItem.ToString();
            // These two formats skip the save dialog entirely, so ExportDataTable, FileXmlData and
            // the file filter are not refreshed for them.
            if (selectedExportFormat.Equals("EDI Outbox") || selectedExportFormat.Equals("Shipping Request"))
            {
                StartExportWorker();
                return;
            }
            // Only the ticked rows (the check box column at index 0) are exported, in the order
            // the grid shows them.
            System.Data.DataTable shownData = dataGridViewResult.DataSource as System.Data.DataTable;
            // When the grid is not bound to a DataTable, for example after its DataSource was set
            // to null, ExportDataTable keeps whatever the previous export left in the singleton.
            if (shownData != null)
            {
                // Clone copies the columns and constraints but no rows, which gives an empty table
                // of the same shape for ImportRow to fill.
                System.Data.DataTable exportData = shownData.Clone();
                foreach (DataGridViewRow row in dataGridViewResult.Rows)
                {
                    // A ticked check box cell converts to true. Iterating the grid's Rows, rather
                    // than the table, keeps the order the grid currently shows.
                    if (Convert.ToBoolean(row.Cells[0].FormattedValue))
                    {
                        // ImportRow copies the row's values and state into exportData and leaves
                        // the grid's own table unchanged. With rows 1, 3 and 4 of five ticked,
                        // exportData holds those three rows in that order.
                        exportData.ImportRow(((System.Data.DataRowView)row.DataBoundItem).Row);
                    }
                }
                // The singleton keeps this table until a later OK click replaces it; Export reads
                // it when FileOk fires.
                BriveVel.ExportQuickBooksData.GetInstance().ExportDataTable = exportData;
            }
            BriveVel.ExportQuickBooksData.GetInstance().FileXmlData = xmlFileContent;
            // The filter limits the extensions the dialog offers. Every format not named in these
            // branches gets the .ism filter.
            if (selectedExportFormat.Equals("Excel"))
                saveExportedDialog.Filter = "Excel files (*.xls)|*.xls";
            else if (selectedExportFormat.Equals("Excel 2007"))
                saveExportedDialog.Filter = "Excel 2007 files (*.xlsx)|*.xlsx";
            else if (selectedExportFormat.Equals("Text"))
                saveExportedDialog.Filter = "Text files (*.txt)|*.txt";
            else if (selectedExportFormat.Equals("XML"))
                saveExportedDialog.Filter = "Xml files (*.xml)|*.xml";
            else
                saveExportedDialog.Filter = "ISIS files (*.ism)|*.ism";
            // Cleared so the name from the previous export is not offered again.
            saveExportedDialog.FileName = string.Empty;
            // Arms the FileOk handlers for one write; each handler increments the counter after
            // writing.
            exportCount = 1;
            // Removing both handlers first keeps repeated OK clicks from stacking subscriptions
            // and from leaving a handler from an earlier format attached. Removing a delegate that
            // was never added does nothing.
            saveExportedDialog.FileOk -= new CancelEventHandler(ExportTransactions);
            saveExportedDialog.FileOk -= new CancelEventHandler(GenerateISM);
            // GenerateISM builds the ISIS file itself only for a "MYOB" connection. Every other
            // case, including ISIS from "QuickBooks", goes through ExportTransactions, whose ISIS
            // branch calls ExportISISQB.
            if (selectedExportFormat.Equals("ISIS Format") && strConnectedSoftware == "MYOB")
                saveExportedDialog.FileOk += new CancelEventHandler(GenerateISM);
            else
                saveExportedDialog.FileOk += new CancelEventHandler(ExportTransactions);
            // An ISIS file saved to disk is also put in the EDI outbox by the export worker, which
            // records the last export date. From QuickBooks the worker runs first: it keeps only the
            // ticked orders in the collection that the saved file is made from.
            bool isisFromQuickBooks = selectedExportFormat.Equals("ISIS Format") && strConnectedSoftware == "QuickBooks";
            // Starting the worker before ShowDialog means it runs while the user picks a path. The
            // !isisFromQuickBooks test below skips the second start for this case, so the worker
            // is started once.
            if (isisFromQuickBooks)
                StartExportWorker();
            // ShowDialog returns OK only after FileOk completed without cancelling. For an ISIS
            // file outside "QuickBooks", the worker therefore starts after GenerateISM has written
            // the file, and a cancelled dialog starts nothing.
            if (saveExportedDialog.ShowDialog() == DialogResult.OK && selectedExportFormat.Equals("ISIS Format") && !isisFromQuickBooks)
            {
                StartExportWorker();
            }
        }

        /// <summary>
        /// Runs backgroundWorkerExportData behind the splash, unless it is already running.
        /// </summary>
        private void StartExportWorker()
        {
            // RunWorkerAsync throws InvalidOperationException on a busy worker. This test drops a
            // second request while an export is running, and the splash is not shown again.
            if (!backgroundWorkerExportData.IsBusy)
            {
                toolStripProgressBarIndicator.Visible = true;
                backgroundWorkerExportData.RunWorkerAsync();
                BriveVel.CommonUtilities.ShowSplash("Exporting the records", true);
            }
        }
        #endregion

        #region Private Methods.

        /// <summary>
        ///  This Method is used to Export the ISIS Format.
        /// </summary>
        private void ExportISISQB()
        {
            // The StaticMessages instance is used only for ISMFilePath, which each generator
            // receives as its output location.
            EDI.Constant.StaticMessages messages = new EDI.Constant.StaticMessages();
            // File.Copy below would throw on an empty destination path, so the method warns and
            // returns before any file is generated.
            if (string.IsNullOrEmpty(BriveVel.ExportQuickBooksData.GetInstance().ExportFilePath))
            {
                System.Windows.Forms.MessageBox.Show("Please select file to export data", "Zed Axis", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
        
            // The three data-type blocks are separate if statements rather than else-if, but
            // SelectedItem is one string, so at most one of them runs. Any other data type returns
            // without writing or reporting anything.
            if (comboBoxDatatype.SelectedItem.ToString() == "Sales Order")
            {
                // Each block follows the same order: record the connected company file name,
                // generate the ISIS file, copy it over the chosen path, confirm, then optionally
                // open the send window. A failure at any step skips the rest of that block.
                try
                {
                    QB_Connected_FileName = growLabelQBCompanyFile.Text;
                    // The generator returns the path of the file it created, which is copied
                    // below. The timestamp argument is built the same way as in GenerateISM.
                    strSalesOrderQBpath = QBSalesOrderListColl.GenerateISISFileFormatEDI_OUTBOX(DateTime.Now.ToString("MMddhhmmss"), messages.ISMFilePath, QB_Connected_FileName);
                    string sourceSalesOrderExportPath = this.strSalesOrderQBpath;
                    // The overwrite flag lets the user pick an existing file in the dialog;
                    // without it, File.Copy throws IOException when the target exists.
                    System.IO.File.Copy(sourceSalesOrderExportPath, BriveVel.ExportQuickBooksData.GetInstance().ExportFilePath, true);
                    DialogResult resSalesOrders = System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG073"), "Zed Axis", System.Windows.Forms.MessageBoxButtons.OK);
                    if (resSalesOrders == DialogResult.OK)
                    {
                        saveExportedDialog.Dispose();
                    }
                    string SalesOrderSubject = "Sales Order list update";
                    // FilterCriteriForQuickBook shows checkBoxSend for these three data types.
                    // When the box is ticked, the send window opens modally with the copied file
                    // and a subject naming the data type.
                    if (checkBoxSend.Checked)
                    {
                        SendMessage messageWindow = new SendMessage(BriveVel.ExportQuickBooksData.GetInstance().ExportFilePath);
                        messageWindow.textBoxSubject.Text = SalesOrderSubject.ToString();
                        messageWindow.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    // The message and the stack trace go to the error log as two entries; only the
                    // message is shown to the user.
                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(ex.Message);                   
                }
            }

            if (comboBoxDatatype.SelectedItem.ToString() == "Invoices")
            {
                try
                {
                    QB_Connected_FileName = growLabelQBCompanyFile.Text;
                    // This block repeats the sales order sequence with the invoice collection and
                    // its own confirmation code and subject.
                    strInvoiceQBpath = QBInvoiceListColl.GenerateISISFileFormatEDI_OUTBOX(DateTime.Now.ToString("MMddhhmmss"), messages.ISMFilePath, QB_Connected_FileName);
                    string sourceInvoiceExportPath = this.strInvoiceQBpath;
                    System.IO.File.Copy(sourceInvoiceExportPath, BriveVel.ExportQuickBooksData.GetInstance().ExportFilePath, true);
                    DialogResult resInvoice = System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG0127"), "Zed Axis", System.Windows.Forms.MessageBoxButtons.OK);
                    if (resInvoice == DialogResult.OK)
                    {
                        saveExportedDialog.Dispose();
                    }
                    string InvoiceSubject = "Invoice list update";
                    if (checkBoxSend.Checked)
                    {
                        SendMessage messageWindow = new SendMessage(BriveVel.ExportQuickBooksData.GetInstance().ExportFilePath);
                        messageWindow.textBoxSubject.Text = InvoiceSubject.ToString();
                        messageWindow.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(ex.Message);                   
                }            
            }

            if (comboBoxDatatype.SelectedItem.ToString() == "Sales Receipts")
            {
                try
                {
                    QB_Connected_FileName = growLabelQBCompanyFile.Text;
                    // The sales receipt collection repeats the same sequence, with its own
                    // confirmation code and subject.
                    strSalesReceiptQBpath = QBSalesReceiptColl.GenerateISISFileFormatEDI_OUTBOX(DateTime.Now.ToString("MMddhhmmss"), messages.ISMFilePath, QB_Connected_FileName);
                    string SourceSalesReceiptExportPath = this.strSalesReceiptQBpath;
                    System.IO.File.Copy(SourceSalesReceiptExportPath, BriveVel.ExportQuickBooksData.GetInstance().ExportFilePath, true);
                    DialogResult resSalesReceipt = System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG0128"), "Zed Axis", System.Windows.Forms.MessageBoxButtons.OK);
                    if (resSalesReceipt == DialogResult.OK)
                    {
                        saveExportedDialog.Dispose();
                    }
                    string SalesReceiptSubject = "Sales Receipt list update";
                    if (checkBoxSend.Checked)
                    {
                        SendMessage messageWindow = new SendMessage(BriveVel.ExportQuickBooksData.GetInstance().ExportFilePath);
                        messageWindow.textBoxSubject.Text = SalesReceiptSubject.ToString();
                        messageWindow.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                    BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                    MessageBox.Show(ex.Message);                
                }      
           }
        }
        #endregion

        #region Link label Events
        /// <summary>
        /// This method is used to open a chat page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabelChat_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Process.Start launches the named browser executable with the page address as its
                // argument. Any failure to start it, such as a missing executable, is swallowed,
                // so the click then does nothing.
                Process.Start("IExplore.exe", "http://www.vendor-site.example/support/ChatScript.ashx?config=1&id=ControlID");
            }
            catch
            {
            }
        }

        /// <summary>
        /// This handler and the next two follow the chat link's pattern, each opening its own page
        /// and ignoring any failure to start.
        /// </summary>
        private void linkLabelBuy_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("IExplore.exe", "http://www.vendor-site.example/products/axis.aspx");
            }
            catch
            {
            }
        }

        private void linkLabelSupport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("IExplore.exe", "http://www.vendor-site.example/support.aspx");
            }
            catch
            {
            }
        }

        private void linkLabelZed_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("IExplore.exe", "http://www.vendor-site.example/company.aspx");
            }
            catch
            {
            }
        }
        #endregion

        #region Filter Criteria for QB
        /// <summary>
        /// Reconfigures the filter group for the newly chosen data type. Index 0 is treated as the
        /// empty choice: with no connected software the method only warns; otherwise it clears and
        /// hides the filters. Any other index records selectedDataTypes, which GenerateISM reads
        /// later. It then calls the QuickBooks routines, or the per-type routines for other
        /// connections.
        /// </summary>
        private void comboBoxDatatype_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event can fire while the items are being cleared or loaded; with an empty list,
            // SelectedItem would be null.
            if (comboBoxDatatype.Items.Count > 0)
            {
                int message = comboBoxDatatype.SelectedIndex;

                // This check comes before ClearFilters, so the warning path leaves the current
                // filter values in place.
                if (message.Equals(0) && strConnectedSoftware == string.Empty)
                {
                    checkBoxAppendItems.Enabled = false;
                    checkBoxUpdatednewnames.Enabled = false;
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG058"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
               
                // ClearFilters runs on every change that passes the warning, including the index-0
                // path that returns just below.
                ClearFilters();

                if (comboBoxDatatype.SelectedIndex.Equals(0))
                {
                    checkBoxAppendItems.Enabled = false;
                    checkBoxUpdatednewnames.Enabled = false;
                    groupBoxFilter.Visible = false;
                    panelPaidStatus.Visible = false;
                    return;
                }

                selectedDataTypes = comboBoxDatatype.SelectedItem.ToString();
                groupBoxFilter.Visible = true;

                // The two QuickBooks routines run in this order. FilterCriteriForQuickBook unticks
                // checkBoxEntityFilter, so FilterCriteriaForEntityFilter then finds it unticked
                // and leaves the entity combo disabled and empty.
                if (strConnectedSoftware == "QuickBooks")
                {
                    comboBoxAccountTypeFilter.Enabled = false;
                    FilterCriteriForQuickBook();
                    FilterCriteriaForEntityFilter();
                }
                else
                {
                    // Other connections never show the reference number controls.
                    // FilterCriteriaofCustomer, FilterCriteriaOfItem and
                    // FilterCriteriaOfSalesOrder each act only when strConnectedSoftware is
                    // "MYOB".
                    checkBoxRefnumber.Visible = false;
                    panelRefNumber.Visible = false;
                    comboBoxAccountTypeFilter.Enabled = false;
                    if (comboBoxDatatype.SelectedItem.ToString() == "Customer")
                    {
                        FilterCriteriaofCustomer();
                    }

                    if (comboBoxDatatype.SelectedItem.ToString() == "Item")
                    {
                        FilterCriteriaOfItem();
                    }

                    if (comboBoxDatatype.SelectedItem.ToString() == "Sales Order")
                    {
                        FilterCriteriaOfSalesOrder();
                    }

                    if (comboBoxDatatype.SelectedItem.ToString() == "Purchase Order")
                    {
                        FilterCriteriaOfPurchaseOrder();
                    }

                    if (comboBoxDatatype.SelectedItem.ToString() == "Invoices")
                    {
                        FilterCriteriaOfInvoice();
                    }
                }
            }
        }

        /// <summary>
        /// Fills comboBoxEntityFilter with the names that fit the chosen data type: customers for
        /// sales-side types, vendors for purchase-side types, and employees plus other names for
        /// "Time Entries". Each list is fetched from the company file once, with "All" at index 0,
        /// and then cached on the CommonUtilities singleton. Every other data type disables and
        /// unticks the entity filter.
        /// </summary>
        private void FilterCriteriaForEntityFilter()
        {
            // Any exception, for example from a list query, is caught and ignored, so the combo
            // keeps the state set by the last step that completed.
            try
            {

                List<string> customerNameList = new List<string>();
                List<string> vendorlist = new List<string>();
                List<string> employeeNameList = new List<string>();
                comboBoxEntityFilter.Enabled = true;
                

                if (comboBoxDatatype.SelectedItem.ToString()== "Sales Order" ||
                    comboBoxDatatype.SelectedItem.ToString() == "Invoices" || 
                    comboBoxDatatype.SelectedItem.ToString() == "Sales Receipts" ||
                    comboBoxDatatype.SelectedItem.ToString() == "Credit Memo" ||
                    comboBoxDatatype.SelectedItem.ToString() == "Receive Payments")
                {
                    // While the check box is unticked nothing is fetched: the combo is disabled
                    // and emptied, and the method returns. A list is loaded only once the filter
                    // is ticked.
                    if (checkBoxEntityFilter.Checked)
                    {
                        comboBoxEntityFilter.Enabled = true;
                    }
                    else
                    {
                        comboBoxEntityFilter.Enabled = false;
                         checkBoxEntityFilter.Enabled = true;
                        comboBoxEntityFilter.DataSource = null;
                        return;
                    }
                    
                        checkBoxEntityFilter.Enabled = true;
                        // Cleared before binding so that assigning the cached list, which may be
                        // the same instance bound last time, still rebinds the combo.
                        comboBoxEntityFilter.DataSource = null;
                        // The cache is tested only for null. Once set, the list is reused without
                        // a new query, whatever company file growLabelQBCompanyFile shows later.
                        if (CommonUtilities.GetInstance().CustomerList == null)
                        {
                            Streams.QBCustomerListCollection QBCustomerListColl = new Streams.QBCustomerListCollection();
                            customerNameList = QBCustomerListColl.GetAllCustomerList(growLabelQBCompanyFile.Text);
                            // "All" is inserted before caching, so it is the first entry every
                            // later binding shows.
                            customerNameList.Insert(0, "All");
                            CommonUtilities.GetInstance().CustomerList = customerNameList;
                        }
                        comboBoxEntityFilter.DataSource = CommonUtilities.GetInstance().CustomerList;
                }
                else if (comboBoxDatatype.SelectedItem.ToString()== "Purchase Order" ||
                        comboBoxDatatype.SelectedItem.ToString() == "Bills" ||
                    comboBoxDatatype.SelectedItem.ToString() == "Check" ||
                    comboBoxDatatype.SelectedItem.ToString() == "Bill Payment-Cheque" ||
                    comboBoxDatatype.SelectedItem.ToString() == "Bill Payment-CreditCard" ||
                    comboBoxDatatype.SelectedItem.ToString() == "Credit Card Charges")
                {
                      if (checkBoxEntityFilter.Checked)
                    {
                        comboBoxEntityFilter.Enabled = true;
                    }
                    else
                    {
                        comboBoxEntityFilter.Enabled = false;
                         checkBoxEntityFilter.Enabled = true;
                        comboBoxEntityFilter.DataSource = null;
                        return;
                    }
                    
                        checkBoxEntityFilter.Enabled = true;
                        comboBoxEntityFilter.DataSource = null;
                        // The vendor list follows the same fetch-once pattern as the customer
                        // list.
                        if (CommonUtilities.GetInstance().VendorList == null)
                        {
                            Streams.QBVendorListCollection qbVendorListColl = new Streams.QBVendorListCollection();
                            vendorlist = qbVendorListColl.GetAllVendorList(growLabelQBCompanyFile.Text);
                            vendorlist.Insert(0, "All");
                            CommonUtilities.GetInstance().VendorList = vendorlist;
                        }
                        comboBoxEntityFilter.DataSource = CommonUtilities.GetInstance().VendorList;
                }
                else if (comboBoxDatatype.SelectedItem.ToString() == "Time Entries")
                {
                     if (checkBoxEntityFilter.Checked)
                    {
                        comboBoxEntityFilter.Enabled = true;
                    }
                    else
                    {
                        comboBoxEntityFilter.Enabled = false;
                         checkBoxEntityFilter.Enabled = true;
                        comboBoxEntityFilter.DataSource = null;
                        return;
                    }
                    
                        checkBoxEntityFilter.Enabled = true;
                        comboBoxEntityFilter.DataSource = null;
                        if (CommonUtilities.GetInstance().EmployeeOtherNameList == null)
                        {
                            Streams.QBEmployeeListCollection qbEmployeeListColl = new Streams.QBEmployeeListCollection();
                            employeeNameList = qbEmployeeListColl.GetAllEmployeeList(growLabelQBCompanyFile.Text);
                            // "All" is added before the other names are merged, so it stays first.
                            // Each other name is appended only when it is not already present:
                            // employees [All, X] and other names [X, Y] give [All, X, Y].
                            employeeNameList.Insert(0, "All");
                            Streams.QBOtherListCollection qbOtherListColl = new Streams.QBOtherListCollection();
                            List<string> otherNameList = new List<string>();
                            otherNameList = qbOtherListColl.GetAllOtherNameList(growLabelQBCompanyFile.Text);
                            foreach (string otherList in otherNameList)
                            {
                                // Contains is a linear, case-sensitive search, so names that
                                // differ only in case are both kept.
                                if (!employeeNameList.Contains(otherList))
                                {
                                    employeeNameList.Add(otherList);
                                }
                            }
                            CommonUtilities.GetInstance().EmployeeOtherNameList = employeeNameList;
                        }
                        comboBoxEntityFilter.DataSource = CommonUtilities.GetInstance().EmployeeOtherNameList;
                }
                else
                {
                  
                    // For types without an entity filter, the check box is also unticked and
                    // disabled, so it cannot be turned on.
                    comboBoxEntityFilter.DataSource = null;
                    comboBoxEntityFilter.Enabled = false;
                    checkBoxEntityFilter.Enabled = false;
                    checkBoxEntityFilter.Checked = false;
                   
                }
            }
            catch { }
        }
        #endregion

        #region Filter Criteria For PriceLevel
        /// <summary>
        /// Sets the filter group for price levels. Only the last-export and date-range check boxes
        /// stay usable; the date-range and reference panels start disabled, and the ID and number
        /// controls are hidden. It also unbinds and hides the result grid and hides the export
        /// format group, so no earlier result stays on screen. FilterCriteriForQuickBook calls it
        /// after its own settings, so its values win where both set the same control.
        /// </summary>
        private void FilterCriteriaOfPriceLevel()
        {
            checkBoxLastExport.Enabled = true;
            checkBoxDaterange.Enabled = true;
            checkBoxRefnumber.Enabled = false;
            checkBoxUpdatednewnames.Enabled = false;
            checkBoxAppendItems.Enabled = false;
            checkBoxMyobItemId.Visible = false;
            checkBoxCustomerIDMyob.Visible = false;
            this.panelDateRange.Enabled = false;
            this.panelCustomerID.Visible = false;
            this.panelItemID.Visible = false;
            this.panelRefNumber.Enabled = false;
            this.checkBoxRefnumber.Enabled = false;
            this.checkBoxMyobInvoiceNumber.Visible = false;
            this.checkBoxPurchaseNumber.Checked = false;
            this.checkBoxPurchaseNumber.Visible = false;
            groupBoxFilter.Visible = true;
            dataGridViewResult.DataSource = null;
            dataGridViewResult.Visible = false;
            groupBoxExportFormat.Visible = false;
        }
        #endregion

        #region Filter Criteria for QuickBooks
        /// <summary>
        /// Sets the filter controls for a QuickBooks data type in two stages. First comes a shared
        /// baseline: the reference number and date range panels are shown but disabled, the MYOB ID
        /// panels are hidden, and the entity and report type boxes are unticked. Then comes a chain
        /// of per-type checks. The chain returns early for Customer, Vendor, Employee, Other and
        /// the two general report types, so later checks never run for them.
        /// </summary>
        private void FilterCriteriForQuickBook()
        {
            checkBoxLastExport.Enabled = true;
            checkBoxDaterange.Enabled = true;
            checkBoxRefnumber.Enabled = true;
            checkBoxRefnumber.Visible = true;
            panelRefNumber.Visible = true;
              panelDateRange.Visible = true;
             panelRefNumber.Enabled = false;
            panelDateRange.Enabled = false;
            checkBoxMyobItemId.Visible = false;
            checkBoxCustomerIDMyob.Visible = false;
            checkBoxMyobInvoiceNumber.Visible = false;
            checkBoxEntityFilter.Checked = false;
            panelCustomerID.Visible = false;
            panelItemID.Visible = false;
            panelSalesOrder.Visible = false;
            panelPurchaseOrder.Visible = false;
            panelPaidStatus.Visible = true;
            checkBoxReportType.Checked = false;
            checkBoxReportType.Enabled = false;
            comboBoxAccountTypeFilter.Enabled = false;

            // Only these three types get the send option, matching the three blocks in
            // ExportISISQB. It is unticked on each change so an earlier choice is not reused.
            if ((this.comboBoxDatatype.SelectedItem.ToString() == "Invoices") || 
                this.comboBoxDatatype.SelectedItem.ToString() == "Sales Order" ||
                this.comboBoxDatatype.SelectedItem.ToString() == "Sales Receipts")
            {
                checkBoxSend.Visible = true;
                checkBoxSend.Checked = false;
            }
            else
                checkBoxSend.Visible = false;

            // Each early return skips the paid status check further down, so for Customer
            // checkBoxPaidStatus keeps the Enabled state left by the previously selected type.
            if (this.comboBoxDatatype.SelectedItem.ToString() == "Customer")
            {
                this.checkBoxUpdatednewnames.Enabled = true;
                this.checkBoxRefnumber.Enabled = false;
                return;
            }
            else
            {
                // Reaching any of these else branches means the type is not one of the name lists
                // that allow updating names, so the box is disabled again.
                this.checkBoxUpdatednewnames.Enabled = false;
            }

            if (this.comboBoxDatatype.SelectedItem.ToString() == "Vendor")
            {
                this.checkBoxUpdatednewnames.Enabled = true;
                this.checkBoxRefnumber.Enabled = false;
                this.checkBoxPaidStatus.Enabled = false;
                return;
            }
            else
            {
                this.checkBoxUpdatednewnames.Enabled = false;
            }

            if (this.comboBoxDatatype.SelectedItem.ToString() == "Employee")
            {
                this.checkBoxUpdatednewnames.Enabled = true;
                this.checkBoxRefnumber.Enabled = false;
                this.checkBoxPaidStatus.Enabled = false;
                return;
            }
            else
            {
                this.checkBoxUpdatednewnames.Enabled = false;
            }

            // For this type only the reference check box is disabled; the flow continues to the
            // later checks.
            if (this.comboBoxDatatype.SelectedItem.ToString() == "NonInventoryItemList")
            {
                this.checkBoxRefnumber.Enabled = false;
            }

            if (this.comboBoxDatatype.SelectedItem.ToString() == "ItemService")
            {
                this.checkBoxRefnumber.Enabled = false;
            }

            if (this.comboBoxDatatype.SelectedItem.ToString() == "Other")
            {
                this.checkBoxUpdatednewnames.Enabled = true;
                this.checkBoxRefnumber.Enabled = false;
                return;
            }
            else
            {
                this.checkBoxUpdatednewnames.Enabled = false;
            }

            // Only "Item" enables appending items; the box is disabled for every other type that
            // gets this far.
            if (this.comboBoxDatatype.SelectedItem.ToString() == "Item")
            {
                this.checkBoxAppendItems.Enabled = true;
                this.checkBoxRefnumber.Enabled = false;
            }
            else
            {
                this.checkBoxAppendItems.Enabled = false;
            }

            if (this.comboBoxDatatype.SelectedItem.ToString() == "Time Entries")
            {
                this.checkBoxRefnumber.Enabled = false;
            }

            // Among the types that reach this point, only "Invoices" and "Bills" get the paid
            // status filter.
            if (this.comboBoxDatatype.SelectedItem.ToString() == "Invoices"||this.comboBoxDatatype.SelectedItem.ToString() == "Bills")
            {
                this.checkBoxPaidStatus.Enabled = true;
            }
            else
            {
                this.checkBoxPaidStatus.Enabled = false;
            }

            // FilterCriteriaOfPriceLevel overrides part of the baseline and hides the grid and the
            // export format group. The report checks below still run and leave the report type box
            // unticked.
            if (this.comboBoxDatatype.SelectedItem.ToString() == "Price Level")
            {
                FilterCriteriaOfPriceLevel();
            }

            // Both report types disable the transaction filters, including last export, and enable
            // checkBoxReportType. The report list itself is not filled here.
            if (this.comboBoxDatatype.SelectedItem.ToString() == "GeneralDetailReport")
            {
                this.checkBoxUpdatednewnames.Enabled = false;
                this.checkBoxRefnumber.Enabled = false;
                this.checkBoxPaidStatus.Enabled = false;
                this.checkBoxLastExport.Enabled = false;
                checkBoxReportType.Enabled = true;
                return;
            }
            else
            {
                // For every non-report type, the report type box ends unticked and disabled, as
                // the baseline already set.
                checkBoxReportType.Enabled = false;
                checkBoxReportType.Checked = false;
            }

            if (this.comboBoxDatatype.SelectedItem.ToString() == "GeneralSummaryReport")
            {
                this.checkBoxUpdatednewnames.Enabled = false;
                this.checkBoxRefnumber.Enabled = false;
                this.checkBoxPaidStatus.Enabled = false;
                this.checkBoxLastExport.Enabled = false;
                checkBoxReportType.Enabled = true;
                return;
            }
            else
            {
                checkBoxReportType.Enabled = false;
                checkBoxReportType.Checked = false;
            }
        }

        /// <summary>
        /// Loads the account names for the company file shown in growLabelQBCompanyFile and binds
        /// them to comboBoxAccountTypeFilter. Unlike the entity lists, the names are queried on
        /// each call, are not cached, and get no "All" entry.
        /// </summary>
        private void FilterCriteriaForMissingChecks()
        {
            List<string> accountNameList = new List<string>();
            Streams.GeneralDetailReportCollection qbGeneralDetailReport = new Streams.GeneralDetailReportCollection();
            accountNameList = qbGeneralDetailReport.GetAllAccountList(growLabelQBCompanyFile.Text);  
            comboBoxAccountTypeFilter.DataSource = accountNameList;
        }

        /// <summary>
        /// Adds the detail report names to comboBoxReportType and selects the first one. Items.Add
        /// appends, so the combo must be empty beforehand for each name to appear once. The
        /// selected name must match an added string exactly, or no item is selected.
        /// </summary>
        private void FilterCriteriaOfDetailReport()
        {
            comboBoxReportType.Items.Add("1099Detail");
            comboBoxReportType.Items.Add("AuditTrail");
            comboBoxReportType.Items.Add("BalanceSheetDetail");
            comboBoxReportType.Items.Add("CheckDetail");
            comboBoxReportType.Items.Add("CustomerBalanceDetail");
            comboBoxReportType.Items.Add("DepositDetail");
            comboBoxReportType.Items.Add("EstimatesByJob");
            comboBoxReportType.Items.Add("ExpenseByVendorDetail");
            comboBoxReportType.Items.Add("GeneralLedger");
            comboBoxReportType.Items.Add("IncomeByCustomerDetail");
            comboBoxReportType.Items.Add("IncomeTaxDetail");
            comboBoxReportType.Items.Add("InventoryValuationDetail");
            comboBoxReportType.Items.Add("JobProgressInvoicesVsEstimates");
            comboBoxReportType.Items.Add("Journal");
            comboBoxReportType.Items.Add("MissingChecks");
            comboBoxReportType.Items.Add("OpenInvoices");
            comboBoxReportType.Items.Add("OpenPOs");
            comboBoxReportType.Items.Add("OpenPOsByJob");
            comboBoxReportType.Items.Add("OpenSalesOrderByCustomer");
            comboBoxReportType.Items.Add("OpenSalesOrderByItem");
            comboBoxReportType.Items.Add("PendingSales");
            comboBoxReportType.Items.Add("ProfitAndLossDetail");
            comboBoxReportType.Items.Add("PurchaseByItemDetail");
            comboBoxReportType.Items.Add("PurchaseByVendorDetail");
            comboBoxReportType.Items.Add("SalesByCustomerDetail");
            comboBoxReportType.Items.Add("SalesByItemDetail");
            comboBoxReportType.Items.Add("SalesByRepDetail");
            comboBoxReportType.Items.Add("TxnDetailByAccount");
            comboBoxReportType.Items.Add("TxnListByCustomer");
            comboBoxReportType.Items.Add("TxnListByDate");
            comboBoxReportType.Items.Add("TxnListByVendor");
            comboBoxReportType.Items.Add("UnpaidBillsDetail");
            comboBoxReportType.Items.Add("UnbilledCostsByJob");
            comboBoxReportType.Items.Add("VendorBalanceDetail");            
            comboBoxReportType.SelectedItem = "1099Detail";
        }

        /// <summary>
        /// Same pattern as FilterCriteriaOfDetailReport with the summary report names, selecting
        /// the first of them.
        /// </summary>
        private void FilterCriteriaOfSummaryReport()
        {
            comboBoxReportType.Items.Add("BalanceSheetPrevYearComp");
            comboBoxReportType.Items.Add("BalanceSheetStandard");
            comboBoxReportType.Items.Add("BalanceSheetSummary");
            comboBoxReportType.Items.Add("CustomerBalanceSummary");
            comboBoxReportType.Items.Add("ExpenseByVendorSummary");
            comboBoxReportType.Items.Add("IncomeByCustomerSummary");
            comboBoxReportType.Items.Add("InventoryStockStatusByItem");
            comboBoxReportType.Items.Add("InventoryStockStatusByVendor");
            comboBoxReportType.Items.Add("IncomeTaxSummary");
            comboBoxReportType.Items.Add("InventoryValuationSummary");
            comboBoxReportType.Items.Add("PhysicalInventoryWorksheet");
            comboBoxReportType.Items.Add("ProfitAndLossByClass");
            comboBoxReportType.Items.Add("ProfitAndLossByJob");
            comboBoxReportType.Items.Add("ProfitAndLossPrevYearComp");
            comboBoxReportType.Items.Add("ProfitAndLossStandard");
            comboBoxReportType.Items.Add("ProfitAndLossYTDComp");
            comboBoxReportType.Items.Add("PurchaseByItemSummary");
            comboBoxReportType.Items.Add("PurchaseByVendorSummary");
            comboBoxReportType.Items.Add("SalesByCustomerSummary");
            comboBoxReportType.Items.Add("SalesByItemSummary");
            comboBoxReportType.Items.Add("SalesByRepSummary");
            comboBoxReportType.Items.Add("SalesTaxLiability");
            comboBoxReportType.Items.Add("SalesTaxRevenueSummary");
            comboBoxReportType.Items.Add("TrialBalance");
            comboBoxReportType.Items.Add("VendorBalanceSummary");            
            comboBoxReportType.SelectedItem = "BalanceSheetPrevYearComp";
        }
        #endregion

        #region Filter Criteria For MYOB

        /// <summary>
        /// To show the Filter Criteria for the Customers.
        /// </summary>
        private void FilterCriteriaofCustomer()
        {

            // Only a "MYOB" connection is handled; for any other value the controls are left as
            // they are.
            if (this.strConnectedSoftware == "MYOB")
            {
                checkBoxSend.Visible = false;
                checkBoxLastExport.Enabled = false;
                checkBoxDaterange.Enabled = false;
                checkBoxRefnumber.Enabled = false;
                checkBoxRefnumber.Visible = false;
                checkBoxUpdatednewnames.Enabled = true;
                checkBoxAppendItems.Enabled = false;
                checkBoxCustomerIDMyob.Visible = true;
                checkBoxCustomerIDMyob.Enabled = true;
                checkBoxMyobItemId.Visible = false;
                checkBoxMyobInvoiceNumber.Visible = false;
                checkBoxPurchaseNumber.Checked = false;
                checkBoxPurchaseNumber.Visible = false;
                groupBoxFilter.Visible = true;
                dataGridViewResult.DataSource = null;
                dataGridViewResult.Visible = false;
                groupBoxExportFormat.Visible = false;
                panelItemID.Visible = false;
                panelRefNumber.Visible = false;
                this.panelDateRange.Enabled = false;
                comboBoxAccountTypeFilter.Enabled = false;
                // Two single-value queries prefill the customer ID range. A null result leaves the
                // text box with its previous text, and Convert.ToString turns a DBNull result into
                // an empty string.
                object makeCompanyFile;
                makeCompanyFile = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(SQLQueries.Queries.SQ017);
                if (makeCompanyFile != null)
                {
                    textBoxFromCustomerID.Text = Convert.ToString(makeCompanyFile);
                }
                
                object makeVendorFile;
                makeVendorFile = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(SQLQueries.Queries.SQ018);
                if (makeVendorFile != null)
                {
                    textBoxToCustomerID.Text = Convert.ToString(makeVendorFile);
                }
                // The panel is shown with its prefilled range but disabled, so the values are
                // visible but cannot be edited until the panel is enabled.
                panelCustomerID.Enabled = false;
                panelCustomerID.Visible = true;
            }
        }

        /// <summary>
        /// To show the Filter Criteria For items.
        /// </summary>
        private void FilterCriteriaOfItem()
        {

            // Same structure as FilterCriteriaofCustomer: it resets the check boxes for items,
            // allows appending items and the item ID filter, hides the other range panels, then
            // prefills the item ID range.
            if (this.strConnectedSoftware == "MYOB")
            {
                checkBoxSend.Visible = false;
                checkBoxLastExport.Enabled = false;
                checkBoxDaterange.Enabled = false;
                checkBoxRefnumber.Enabled = false;
                checkBoxUpdatednewnames.Enabled = false;
                checkBoxAppendItems.Enabled = true;
                checkBoxMyobItemId.Enabled = true;
                checkBoxMyobItemId.Visible = true;
                checkBoxPurchaseNumber.Checked = false;
                checkBoxPurchaseNumber.Visible = false;
                checkBoxCustomerIDMyob.Visible = false;
                checkBoxMyobInvoiceNumber.Checked = false;
                checkBoxMyobInvoiceNumber.Visible = false;
                this.panelDateRange.Enabled = false;
                panelRefNumber.Visible = false;
                panelCustomerID.Visible = false;
                // The From and To item IDs come from two single-value queries, with the same null
                // handling as the customer range.
                object makeItemIDFrom;
                makeItemIDFrom = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(SQLQueries.Queries.SQ019);
                if (makeItemIDFrom != null)
                {
                    textBoxFromItemId.Text = Convert.ToString(makeItemIDFrom);
                }
                object makeItemIDTo;
                makeItemIDTo = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(SQLQueries.Queries.SQ020);
                if (makeItemIDTo != null)
                {
                    textBoxToItemID.Text = Convert.ToString(makeItemIDTo);
                }
                // Like the customer ID panel, this panel is visible but disabled.
                panelItemID.Enabled = false;
                panelItemID.Visible = true;
            }
        }

        /// <summary>
        /// To show Filter Criteria for the SalesOrders
        /// </summary>
        private void FilterCriteriaOfSalesOrder()
        {
            // Sales orders get the send option (unticked), the last-export and date-range check
            // boxes, and the invoice number check box. The result grid and the export format group
            // are cleared and hidden, so rows from the previous type are not shown.
            if (this.strConnectedSoftware == "MYOB")
            {
                checkBoxSend.Visible = true;
                checkBoxSend.Checked = false;
                checkBoxLastExport.Enabled = true;
                checkBoxDaterange.Enabled = true;
                checkBoxRefnumber.Enabled = false;
                checkBoxUpdatednewnames.Enabled = false;
                checkBoxAppendItems.Enabled = false;
                checkBoxMyobItemId.Visible = false;
                checkBoxCustomerIDMyob.Visible = false;
                this.panelDateRange.Enabled = false;
                panelCustomerID.Visible = false;
                panelItemID.Visible = false;
                panelRefNumber.Visible = false;
                checkBoxMyobInvoiceNumber.Visible = true;
                checkBoxPurchaseNumber.Checked = false;
                checkBoxPurchaseNumber.Visible = false;
                groupBoxFilter.Visible = true;
                dataGridViewResult.DataSource = null;
                dataGridViewResult.Visible = false;
                groupBoxExportFormat.Visible = false;
                // The invoice number range is prefilled from two queries; a null result keeps the
                // previous text.
                object invoiceFrom;
                invoiceFrom = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(SQLQueries.Queries.SQ025);
                if (invoiceFrom != null)
                {
                    textBoxFromInvoiceNumber.Text = Convert.ToString(invoiceFrom);
                }
                object invoiceTo;
                invoiceTo = MYOBEntities.MYOBConnection.GetInstance().GetSingleValues(SQLQueries.Queries.SQ026);
                if (invoiceTo != null)
                {
                    textBoxToInvoiceNumber.Text = Convert.ToString(invoiceTo);
                }

                // Like the other prefilled range panels, this one is shown but disabled.
                panelSalesOrder.Enabled = false;
                panelSalesOrder.Visible = true;
            }
        }
        #endregion
    }
}

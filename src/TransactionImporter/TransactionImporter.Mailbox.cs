/*
 * Drives the mailbox view of the importer form. The folder menu handlers fetch inbox, outbox or
 * sent-item messages through EDI.Message.Outlook and bind the first table of the result to the
 * Telerik grid through bindingSourcePreviewData. They then rebuild the grid columns with
 * MailboxColumnBinding, apply that folder's column visibility and write the item count. The
 * isInboxOpen, isOutboxOpen and isSentItemsOpen flags record which folder is showing, and the
 * outbox and sent handlers also set m_type. The send/receive button checks the accounting settings
 * for the connected software, runs a POP3 round trip and the send/receive dialog, then walks
 * online-store trading partners from MySQL. For each partner it imports eBay, Zen Cart or
 * OsCommerce transactions and reloads the inbox after each import.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using EDI.Constant;
using System.Security.Principal;
using System.Xml.XPath;

using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using System.Management;
using System.ServiceProcess;
using Telerik.WinControls.UI;


namespace TransactionImporter
{
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        #region backgroundWorkerExportData Methods

        /// <summary>
        /// Forwards the worker's reported percentage to both the splash screen and the status-bar
        /// progress bar, so the reported value has to lie within the bar's range.
        /// </summary>
        private void backgroundWorkerExportData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            BriveVel.CommonUtilities.SetPercentageComplete(e.ProgressPercentage);
            this.toolStripProgressBarIndicator.Value = e.ProgressPercentage;
        }
        /// <summary>
        /// Ends the export feedback the same way whatever the outcome; the error, cancel and result
        /// values in e are not read here.
        /// </summary>
        private void backgroundWorkerExportData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BriveVel.CommonUtilities.CloseSplash();

            this.toolStripProgressBarIndicator.Visible = false;
        }
        #endregion

        #region Filter check boxes
        /// <summary>
        /// The date pickers can be used only while the date range box is checked.
        /// </summary>
        private void checkBoxDaterange_CheckedChanged(object sender, EventArgs e)
        {
            panelDateRange.Enabled = checkBoxDaterange.Checked;
        }

        /// <summary>
        /// The ref number boxes can be used only while the ref number box is checked.
        /// </summary>
        private void checkBoxRefnumber_CheckedChanged(object sender, EventArgs e)
        {
            panelRefNumber.Enabled = checkBoxRefnumber.Checked;
        }
        #endregion

        #region checkBoxPurchaseNumber_CheckedChanged Methods

        /// <summary>
        /// In both branches the item, customer, ref number and sales order panels are hidden and
        /// the purchase-order panel stays visible. Only its Enabled state follows the checkbox, so
        /// unchecking greys out the purchase-order inputs instead of hiding them.
        /// </summary>
        private void checkBoxPurchaseNumber_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxPurchaseNumber.Checked)
            {
                panelItemID.Visible = false;
                panelCustomerID.Visible = false;
                panelRefNumber.Visible = false;
                panelSalesOrder.Visible = false;

                panelPurchaseOrder.Enabled = true;
                panelPurchaseOrder.Visible = true;
            }
            else
            {
                panelItemID.Visible = false;
                panelCustomerID.Visible = false;
                panelRefNumber.Visible = false;
                panelSalesOrder.Visible = false;

                panelPurchaseOrder.Enabled = false;
                panelPurchaseOrder.Visible = true;
            }
        }
        #endregion

        #region MenuItem Set Attribute

        /// <summary>
        /// Sets the grid up for incoming mail, with the From column shown and To hidden. It looks
        /// columns up by name, so it must run after MailboxColumnBinding has created them.
        /// </summary>
        private void ShowInbox()
        {
            radGridViewEDI.AutoGenerateColumns = false;

            labelFolderType.Text = BriveVel.MailboxFolders.Inbox.ToString();
            this.radGridViewEDI.Visible = true;

            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.From.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.To.ToString()].IsVisible = false;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Subject.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Status.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Date.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.MessageID.ToString()].IsVisible = false;

            // Highlights the first child of the tree's first root node, the node whose text the
            // inbox handler rewrites as "Inbox(n)", so the tree selection matches the grid.
            radTreeViewEDI.Nodes[0].Nodes[0].Selected = true;
        }
        /// <summary>
        /// Same column layout as ShowInbox with To shown in place of From; unlike ShowInbox it does
        /// not change the tree selection.
        /// </summary>
        private void ShowOutbox()
        {
            radGridViewEDI.AutoGenerateColumns = false;

            labelFolderType.Text = BriveVel.MailboxFolders.Outbox.ToString();
            this.radGridViewEDI.Visible = true;

            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.From.ToString()].IsVisible = false;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.To.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Subject.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Status.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Date.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.MessageID.ToString()].IsVisible = false;
        }
        /// <summary>
        /// Uses the same column layout as ShowOutbox; only the folder label differs.
        /// </summary>
        private void ShowSentItems()
        {
            radGridViewEDI.AutoGenerateColumns = false;
                
            labelFolderType.Text = BriveVel.MailboxFolders.SentItems.ToString();
            this.radGridViewEDI.Visible = true;

            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.From.ToString()].IsVisible = false;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.To.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Subject.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Status.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Date.ToString()].IsVisible = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.MessageID.ToString()].IsVisible = false;
        }


        /// <summary>
        /// Chooses the noun by row count: 2 rows gives "2 Items", while 1 and 0 rows both give the
        /// singular, as in "0 Item".
        /// </summary>
        private void MailCount()
        {
            if (radGridViewEDI.RowCount > 1)
            {
                labelMailCount.Text = radGridViewEDI.RowCount + " Items";
            }
            else
            {
                labelMailCount.Text = radGridViewEDI.RowCount + " Item";
            }
        }
        #endregion
        #region MenuStrip Event Handlers

        #region inboxToolStripMenuItem Event Handler Header
        /// <summary>
        /// Loads the inbox and also refreshes the outbox and sent-item counts in the tree.
        /// Send/receive calls it after every import, so this is also how new messages appear.
        /// </summary>
        public void inboxToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            // The catch below swallows every exception, so the cursor reset at the end runs even
            // when loading fails.
            this.Cursor = Cursors.WaitCursor;
            bool flag = true;
            this.isInboxOpen = true;
            this.isOutboxOpen = false;
            this.isSentItemsOpen = false;
            LabelNodeSearch.Text = "Inbox";
            
            // Among the folder handlers shown, only the inbox handler enables the add-to context
            // menu.
            this.contextMenuStripAddTo.Enabled = true;

            try
            {
                // Detaches the old source before the folder's table is bound.
                radGridViewEDI.DataSource = null;
                EDI.Message.Outlook objOutlook = new EDI.Message.Outlook();
                // Message properties are set up before the inbox is fetched.
                SetMessageProp(sender, e);
                DataSet dsInbox = objOutlook.ShowInbox();

                int ind = 0;
                String InboxCount = String.Empty;
                // Cuts each row's second column at the first "[": "Order 12 [x]" becomes "Order 12
                // " with its trailing space kept. When "[" is missing (IndexOf gives -1) or is the
                // first character (0), the full text is kept.
                foreach (DataRow dr in dsInbox.Tables[0].Rows)
                {
                    InboxCount = dr[1].ToString();
                    ind = InboxCount.IndexOf("[");
                    dr[1] = InboxCount.Substring(0, ind > 0 ? ind : InboxCount.Length) ;
                }


                int cn1t = 0;
                if (dsInbox != null)
                {
                    bindingSourcePreviewData.DataSource = dsInbox.Tables[0];
                    radGridViewEDI.DataSource = bindingSourcePreviewData.DataSource;
                    cn1t = dsInbox.Tables[0].Rows.Count;
                    // The count is written only when the folder has rows, so an empty inbox leaves
                    // the node's earlier text in place.
                    if (cn1t > 0)
                    {
                        radTreeViewEDI.Nodes[0].Nodes[0].Text = "Inbox(" + cn1t.ToString() + ")";
                    }
                }

                // The outbox and sent-item sets are fetched only to update the tree counts.
                // Neither is bound to the grid.
                DataSet dsOutbox = objOutlook.ShowOutbox();
                if (dsOutbox != null)
                {
                    int cnt1 = 0;
                    cnt1 = dsOutbox.Tables[0].Rows.Count;
                    if (cnt1 > 0)
                    {
                        radTreeViewEDI.Nodes[0].Nodes[1].Text = "Outbox(" + cnt1.ToString() + ")";
                    }
                }
                dsOutbox.Dispose();

                DataSet dsSetIt = objOutlook.ShowSentItems();
                if (dsSetIt != null)
                {
                    int cnt1 = 0;
                    cnt1 = dsSetIt.Tables[0].Rows.Count;
                    if (cnt1 > 0)
                    {
                        radTreeViewEDI.Nodes[0].Nodes[2].Text = "Sent Items(" + cnt1.ToString() + ")";
                    }
                }
                dsSetIt.Dispose();

                // Columns are rebuilt after the data is bound. Then the inbox visibility, the item
                // count and the read-state fonts are applied, which all depend on those columns.
                MailboxColumnBinding();
                ShowInbox();
                MailCount();
                PaintMessage();
            }
            catch
            {
                // The failure is neither shown nor logged here, unlike the outbox and sent-item
                // handlers, which write to the error log.
                flag = false;
                if(BriveVel.CommonUtilities.GetInstance().IsCancelSetup == false)
                {
                }
            }
            
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Clears the grid and adds seven named columns, then sets their widths, makes them
        /// read-only and maps each to a source field. The order they are added in fixes the cell
        /// indexes used by PaintMessage and PaintMessageByID: To 0, From 1, Subject 2, Date 3,
        /// Status 4, MessageID 5, ReadFlag 6.
        /// </summary>
        private void MailboxColumnBinding()
        {
            radGridViewEDI.AutoGenerateColumns = false;
            radGridViewEDI.Columns.Clear();


            radGridViewEDI.Columns.Add(BriveVel.MailboxColumns.To.ToString(), BriveVel.MailboxColumns.To.ToString());
            radGridViewEDI.Columns.Add(BriveVel.MailboxColumns.From.ToString(), BriveVel.MailboxColumns.From.ToString());
            radGridViewEDI.Columns.Add(BriveVel.MailboxColumns.Subject.ToString(), BriveVel.MailboxColumns.Subject.ToString());
            radGridViewEDI.Columns.Add(BriveVel.MailboxColumns.Date.ToString(), BriveVel.MailboxColumns.Date.ToString());
            radGridViewEDI.Columns.Add(BriveVel.MailboxColumns.Status.ToString(), BriveVel.MailboxColumns.Status.ToString());
            radGridViewEDI.Columns.Add(BriveVel.MailboxColumns.MessageID.ToString(), BriveVel.MailboxColumns.MessageID.ToString());
            // ReadFlag gets an empty header and is hidden below; it only carries the read state
            // that decides the font style of a row.
            radGridViewEDI.Columns.Add(BriveVel.MailboxColumns.ReadFlag.ToString(), string.Empty);

            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.ReadFlag.ToString()].Width = 5;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Status.ToString()].Width = 140;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.To.ToString()].Width = 200;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.From.ToString()].Width = 200;
            this.radGridViewEDI .Columns[BriveVel.MailboxColumns.Subject.ToString()].Width = 200;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.MessageID.ToString()].Width = 15;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Date.ToString()].Width = 150;

            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.ReadFlag.ToString()].ReadOnly = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Status.ToString()].ReadOnly = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.To.ToString()].ReadOnly = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.From.ToString()].ReadOnly = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Subject.ToString()].ReadOnly = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.MessageID.ToString()].ReadOnly = true;
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Date.ToString()].ReadOnly = true;
           
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.ReadFlag.ToString()].IsVisible = false;

            // FieldName links each grid column to a field of the bound table, for example To to
            // ToAddress and Status to the status Name field. A name that the Outlook table lacks
            // leaves that column empty.
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.To.ToString()].FieldName=BriveVel.MessageColumns.ToAddress.ToString();
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.From.ToString()].FieldName=BriveVel.MessageColumns.FromAddress.ToString();
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Subject.ToString()].FieldName=BriveVel.MessageColumns.Subject.ToString();
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Status.ToString()].FieldName=BriveVel.MessageStatusColumns.Name.ToString();
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.Date.ToString()].FieldName=BriveVel.MessageColumns.MessageDate.ToString();
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.MessageID.ToString()].FieldName=BriveVel.MessageColumns.MessageID.ToString();
            this.radGridViewEDI.Columns[BriveVel.MailboxColumns.ReadFlag.ToString()].FieldName=BriveVel.MessageColumns.ReadFlag.ToString();
        }
        private void dataGridViewMailbox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
           
        }
        #endregion

        #region MenuStrip Event Handlers
        /// <summary>
        /// Shows the outbox (drafts and messages waiting to be sent) as its delete path reloads it.
        /// </summary>
        private void outboxToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            // Unlike the inbox handler, this one does not set the wait cursor and does not refresh
            // the other folders' counts.
            this.isInboxOpen = false;
            this.isOutboxOpen = true;
            this.isSentItemsOpen = false;
            LabelNodeSearch.Text = "Outbox";
            try
            {
                radGridViewEDI.DataSource = null;
                EDI.Message.Outlook objOutbox = new EDI.Message.Outlook();
                DataSet dsOutbox = objOutbox.ShowOutbox();
                if (dsOutbox != null)
                {
                    bindingSourcePreviewData.DataSource = dsOutbox.Tables[0];
                    radGridViewEDI.DataSource = this.bindingSourcePreviewData.DataSource;
                    // The count is written even for an empty folder, giving "Outbox(0)".
                    this.radTreeViewEDI.Nodes[0].Nodes[1].Text = "Outbox(" + dsOutbox.Tables[0].Rows.Count.ToString() + ")";
                }
                this.MailboxColumnBinding();
                ShowOutbox();
                MailCount();
                // Set inside the try after the grid steps, so m_type changes only when every
                // earlier step succeeded.
                this.m_type = BriveVel.MailboxFolders.Outbox;
            }
            catch (Exception objex)
            {
                // Errors are only logged, with message and stack trace; the user sees no message
                // box.
                BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
            }
        }
        /// <summary>
        /// For each selected row, a ReadFlag cell (index 6) of "0" gives bold 9.75 pt Segoe UI on
        /// cells 0 to 6, and any other value gives regular. Any exception, such as a null ReadFlag
        /// value, is swallowed and leaves the remaining selected rows unstyled.
        /// </summary>
        private void PaintMessage()
        {
            try
            {
                GridViewSelectedRowsCollection selectedRows = radGridViewEDI.SelectedRows;

                for (int i = 0; i < selectedRows.Count; i++)
                {
                    if (selectedRows[i].Cells[6].Value.ToString() == "0")
                    {
                        System.Drawing.FontFamily font = new System.Drawing.FontFamily("Segoe UI");

                        System.Drawing.Font F = new Font(font, 9.75F, FontStyle.Bold);
                        selectedRows[i].Cells[0].Style.Font = F;
                        selectedRows[i].Cells[1].Style.Font = F;
                        selectedRows[i].Cells[2].Style.Font = F;
                        selectedRows[i].Cells[3].Style.Font = F;
                        selectedRows[i].Cells[4].Style.Font = F;
                        selectedRows[i].Cells[5].Style.Font = F;
                        selectedRows[i].Cells[6].Style.Font = F;
                    }
                    else
                    {
                        System.Drawing.FontFamily font = new System.Drawing.FontFamily("Segoe UI");

                        System.Drawing.Font F = new Font(font, 9.75F, FontStyle.Regular);
                        selectedRows[i].Cells[0].Style.Font = F;
                        selectedRows[i].Cells[1].Style.Font = F;
                        selectedRows[i].Cells[2].Style.Font = F;
                        selectedRows[i].Cells[3].Style.Font = F;
                        selectedRows[i].Cells[4].Style.Font = F;
                        selectedRows[i].Cells[5].Style.Font = F;
                        selectedRows[i].Cells[6].Style.Font = F;
                    }
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Applies the same ReadFlag font rule as PaintMessage to a single row, then refreshes the
        /// grid so the change is drawn.
        /// </summary>
        private void PaintMessageByID(DataGridViewRow dr)
        {
            try
            {
                DataGridViewRow selectedRows = dr;

                if (selectedRows.Cells[6].Value.ToString() == "0")
                {
                    System.Drawing.FontFamily font = new System.Drawing.FontFamily("Segoe UI");

                    System.Drawing.Font F = new Font(font, 9.75F, FontStyle.Bold);
                    selectedRows.Cells[0].Style.Font = F;
                    selectedRows.Cells[1].Style.Font = F;
                    selectedRows.Cells[2].Style.Font = F;
                    selectedRows.Cells[3].Style.Font = F;
                    selectedRows.Cells[4].Style.Font = F;
                    selectedRows.Cells[5].Style.Font = F;
                    selectedRows.Cells[6].Style.Font = F;
                }
                else
                {
                    System.Drawing.FontFamily font = new System.Drawing.FontFamily("Segoe UI");

                    System.Drawing.Font F = new Font(font, 9.75F, FontStyle.Regular);
                    selectedRows.Cells[0].Style.Font = F;
                    selectedRows.Cells[1].Style.Font = F;
                    selectedRows.Cells[2].Style.Font = F;
                    selectedRows.Cells[3].Style.Font = F;
                    selectedRows.Cells[4].Style.Font = F;
                    selectedRows.Cells[5].Style.Font = F;
                    selectedRows.Cells[6].Style.Font = F;
                }

                radGridViewEDI.Refresh();
            }
            catch
            {
            }
        }
        #endregion

        #region MenuStrip Event Handlers
        /// <summary>
        /// Shows the sent items as their delete path reloads them.
        /// </summary>
        private void sentItemsToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            // Follows the same order as the outbox handler and records SentItems as the current
            // folder.
            this.isInboxOpen = false;
            this.isOutboxOpen = false;
            this.isSentItemsOpen = true;
            LabelNodeSearch.Text = "Sent Items";
            try
            {
                radGridViewEDI.DataSource = null;
                EDI.Message.Outlook objSentItems = new EDI.Message.Outlook();
                DataSet objResult = objSentItems.ShowSentItems();
                if (objResult != null)
                {
                    this.bindingSourcePreviewData.DataSource = objResult.Tables[0];
                    radGridViewEDI.DataSource = this.bindingSourcePreviewData.DataSource;
                    // As with the outbox, the count is written even when it is zero, as in "Sent
                    // Items(0)".
                    this.radTreeViewEDI.Nodes[0].Nodes[2].Text = "Sent Items(" + objResult.Tables[0].Rows.Count.ToString() + ")";
                }
                this.MailboxColumnBinding();
                ShowSentItems();
                MailCount();
                this.m_type = BriveVel.MailboxFolders.SentItems;
            }
            catch (Exception objex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(objex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(objex.StackTrace);
            }
        }
        #endregion
        #region Send Receive Button Handler
        /// <summary>
        /// Runs two phases in order. The mail phase validates the accounting settings, does a POP3
        /// connect and disconnect, sends to ISIS and shows the modal send/receive dialog. The store
        /// phase then imports transactions for each eBay, Zen Cart or OsCommerce trading partner.
        /// Errors in the mail phase are reported but do not stop the store phase.
        /// </summary>
        private void toolStripButtonSendReceive_Click(System.Object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // QuickBooks needs default account settings; when none are returned, a message is
            // shown and the handler stops before any mail work.
            if (strConnectedSoftware == "QuickBooks")
            {
                Mappings.GetInstance().ConnectedSoft = strConnectedSoftware;
                m_DefaultSetting = new BriveVel.DefaultAccountSettings();
                m_DefaultSetting = m_DefaultSetting.GetDefaultAccountSettings();
                if (m_DefaultSetting == null)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Cursor = Cursors.Default;
                    return;
                }
            }
            else if (strConnectedSoftware == "MYOB")
            {
                Mappings.GetInstance().ConnectedSoft = strConnectedSoftware;
                m_MYOBSettings = new MYOBEntities.MYOBAccounts();
                m_MYOBSettings = m_MYOBSettings.GetMYOBAccountsSettings();
                // MYOB needs an income account in its settings; without one the handler stops with
                // a message.
                if (m_MYOBSettings.IncomeAccount == null)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG099"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Cursor = Cursors.Default;
                    return;
                }
            }

            // An empty connection stops here, after the two branches above. A non-empty value
            // other than QuickBooks or MYOB skips settings validation and goes on.
            if (strConnectedSoftware == string.Empty)
            {
                MessageBox.Show("Application is not connected to QuickBook/MYOB.");
                Cursor = Cursors.Default;
                return;
            }

            EDI.Message.Outlook objOutlook12 = new EDI.Message.Outlook(strConnectedSoftware);
            try
            {
                // Connect, Disconnect and SendToISIS each have their own catch-all, so their
                // failures never reach the handlers below. The ArgumentNullException branch is
                // entered only from calls outside those inner catches, such as
                // POP3ConnectionDetails.
                objOutlook12.POP3ConnectionDetails();
                EDI.Message.Pop3MailClient client = null;
                try
                {
                    client = objOutlook12.Connect();
                }
                catch
                {
                }
                DataTable msgSettingByAccount = new DataTable();
                BriveVel.MailSettings.MessageRules messageRule = new BriveVel.MailSettings.MessageRules();
                try
                {
                    objOutlook12.Disconnect(client);
                }
                catch
                {
                }

                try
                {
                    SendToISIS();
                }
                catch 
                {
                }
                // The dialog is modal; the inbox reload after it closes picks up the messages it
                // brought in and refreshes the folder counts.
                EDI.Message.SendRecieveProgress sendRecieveProgress = new EDI.Message.SendRecieveProgress(objOutlook12, strConnectedSoftware, m_MYOBSettings, m_DefaultSetting, this.growLabelQBCompanyFile.Text.ToString());
                    sendRecieveProgress.ShowDialog();
                    inboxToolStripMenuItem_Click(sender, e);
            }
            catch (ArgumentNullException)
            {
                // Asks for the mailbox password and retries with it. This time Connect and
                // Disconnect failures are not swallowed, so they go to the message box and the
                // error log below.
                Password objPass = new Password();
                objPass.ShowDialog();
                // When the prompt leaves PasswordText null, nothing is retried and the handler
                // goes straight on to the store phase.
                if (objPass.PasswordText != null)
                {
                    try
                    {
                        objOutlook12.Password = objPass.PasswordText;
                        EDI.Message.Pop3MailClient client = objOutlook12.Connect();
                        objOutlook12.Disconnect(client);

                        try
                        {
                            SendToISIS();
                        }
                        catch { }

                            EDI.Message.SendRecieveProgress sendRecieveProgress = new EDI.Message.SendRecieveProgress(objOutlook12, strConnectedSoftware, m_MYOBSettings, m_DefaultSetting, this.growLabelQBCompanyFile.Text.ToString());
                            sendRecieveProgress.ShowDialog();
                            inboxToolStripMenuItem_Click(sender, e);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                        BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                    }
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                BriveVel.CommonUtilities.WriteErrorLog(e1.Message);
                BriveVel.CommonUtilities.WriteErrorLog(e1.StackTrace);
            }
            // Runs after the mail phase however that ended.
            try
            {
                // Each row is a trading partner. Column 0 is the key passed to
                // TPGetLastUpdatedDate and column 2 is the type code that picks the importer.
                DataSet ds = DBConnection.MySqlDataAcess.ExecuteDataset(SQLQueries.Queries.TPWithEBayOSCommerce);
                if (ds!=null)
                {
                    if (ds.Tables[0].Rows.Count>0)
                    {
                        string ErrorMsg = string.Empty;
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            object Lastupdatedate = DBConnection.MySqlDataAcess.ExecuteScaler(string.Format(SQLQueries.Queries.TPGetLastUpdatedDate, ds.Tables[0].Rows[i][0].ToString()));
                            // A stored last-updated date means import from that date, and a null
                            // result means import from today. A non-null value whose text is empty
                            // skips the partner altogether.
                            if (Lastupdatedate != null)
                            {
                                if (Lastupdatedate.ToString() != string.Empty)
                                {
                                    // Type "8" goes to Zen Cart, "4" to eBay and any other code to
                                    // OsCommerce; each import is followed by an inbox reload.
                                    if (ds.Tables[0].Rows[i][2].ToString() == "8")
                                    {
                                        // A password containing ";" is wrapped in single quotes
                                        // before it is passed on, so "ab;c" becomes "'ab;c'".
                                        string decryptPassword = ds.Tables[0].Rows[i]["Password"].ToString();
                                        if (decryptPassword.Contains(";"))
                                        {
                                            decryptPassword = "'" + decryptPassword + "'";
                                        }
                                        EDI.Message.SendRecieveProgress sendReceiveProgress = new EDI.Message.SendRecieveProgress("Zen Cart", ds.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), Convert.ToDateTime(Lastupdatedate), ds.Tables[0].Rows[i]["UserName"].ToString(), decryptPassword, ds.Tables[0].Rows[i]["OSCDatabase"].ToString(), ds.Tables[0].Rows[i]["TPName"].ToString());
                                        sendReceiveProgress.ShowDialog();
                                        inboxToolStripMenuItem_Click(sender, e);
                                    }
                                    else if (ds.Tables[0].Rows[i][2].ToString() == "4")
                                    {
                                        EDI.Message.SendRecieveProgress sendReceiveProgress = new EDI.Message.SendRecieveProgress("eBay", Convert.ToDateTime(Lastupdatedate), ds.Tables[0].Rows[i]["eBayAuthToken"].ToString(), ds.Tables[0].Rows[i]["TPName"].ToString(), ds.Tables[0].Rows[i]["CompanyName"].ToString());
                                        sendReceiveProgress.ShowDialog();
                                        inboxToolStripMenuItem_Click(sender, e);
                                    }
                                    else
                                    {
                                        string decryptPassword = ds.Tables[0].Rows[i]["Password"].ToString();
                                        if (decryptPassword.Contains(";"))
                                        {
                                            decryptPassword = "'" + decryptPassword + "'";
                                        }
                                        EDI.Message.SendRecieveProgress sendReceiveProgress = new EDI.Message.SendRecieveProgress("OsCommerce", Convert.ToDateTime(Lastupdatedate), ds.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), ds.Tables[0].Rows[i]["UserName"].ToString(), decryptPassword, ds.Tables[0].Rows[i]["OSCDatabase"].ToString(), ds.Tables[0].Rows[i]["TPName"].ToString());
                                        sendReceiveProgress.ShowDialog();
                                        inboxToolStripMenuItem_Click(sender, e);
                                    }
                                }
                            }
                            else
                            {
                                // Today's date is formatted as yyyy-MM-dd and parsed back by
                                // Convert.ToDateTime, which gives midnight of the current day as
                                // the import start.
                                Lastupdatedate = DateTime.Now.ToString("yyyy-MM-dd");

                                // Type code "4" goes to the eBay importer, "8" to Zen Cart as
                                // above, and every other code to OsCommerce.
                                if (ds.Tables[0].Rows[i][2].ToString() == "4")
                                {
                                    EDI.Message.SendRecieveProgress sendReceiveProgress = new EDI.Message.SendRecieveProgress("eBay", Convert.ToDateTime(Lastupdatedate), ds.Tables[0].Rows[i]["eBayAuthToken"].ToString(), ds.Tables[0].Rows[i]["TPName"].ToString(), ds.Tables[0].Rows[i]["CompanyName"].ToString());
                                    sendReceiveProgress.ShowDialog();
                                    inboxToolStripMenuItem_Click(sender, e);
                                }
                                else
                                {
                                    string decryptPassword = ds.Tables[0].Rows[i]["Password"].ToString();
                                    if (decryptPassword.Contains(";"))
                                    {
                                        decryptPassword = "'" + decryptPassword + "'";
                                    }
                                    // Both Zen Cart and OsCommerce use the date-first constructor
                                    // overload here, whereas the stored-date Zen Cart path above
                                    // uses the overload that takes the store URL before the date.
                                    EDI.Message.SendRecieveProgress sendReceiveProgress = new EDI.Message.SendRecieveProgress(ds.Tables[0].Rows[i][2].ToString() == "8" ? "Zen Cart" : "OsCommerce", Convert.ToDateTime(Lastupdatedate), ds.Tables[0].Rows[i]["OSCWebStoreUrl"].ToString(), ds.Tables[0].Rows[i]["UserName"].ToString(), decryptPassword, ds.Tables[0].Rows[i]["OSCDatabase"].ToString(),ds.Tables[0].Rows[i]["TPName"].ToString());
                                    sendReceiveProgress.ShowDialog();
                                    inboxToolStripMenuItem_Click(sender, e);
                                }
                            }
                        }
                        if (ErrorMsg != string.Empty)
                        {
                            MessageBox.Show("Unable to fetch eBay and OSCommerce Transactions.Please check internet connection.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Cursor = Cursors.Default;
                            return;
                        }
                    }
                    else
                    {
                        // No partner rows leads to a message and an early return, with the cursor
                        // reset first because the final reset is skipped.
                        MessageBox.Show("There are no eBay and OSCommerce Trading Partners in database.Application is not able to fetch eBay Data.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        Cursor = Cursors.Default;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the loop, so partners after the failing one are not imported
                // during this run.
                MessageBox.Show("Ebay OR OSCommerce ServerError :" +ex.Message.ToString(), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }

            // Reached after the store phase completes or fails, but not after the early returns,
            // which reset the cursor themselves.
            Cursor = Cursors.Default;
        }
        #endregion
        #endregion
    }
}

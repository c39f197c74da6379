/*
 * Handles the message grid, reading pane, compose pane and log tools of the main form, plus two
 * static helpers that store a log file as an outgoing message row. Grid selection fills the
 * reading pane and stores the message id in labelAttachInbox.Tag, which the attachment click later
 * reads back, so a selection must come before that click. The compose buttons copy the pane's
 * fields, m_RefMessageId and m_MessageDate into a SendMessage, which the EDI Outlook class then
 * drafts or sends. The log button finds the newest dated log, shows it, and can mail two fixed
 * files through Outlook interop. GenerateISMFileSalesOrder builds stream files from accounting
 * data and copies the last one to a chosen path.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using BriveVel;
using System.Configuration;
using System.Data.Odbc;
using Streams;
using System.IO;
using MySql.Data.MySqlClient;
using SQLQueries;
using EDI.Constant;
using EDI.Message;
using System.Diagnostics;
using System.Data.OleDb;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Management;
using System.IO.Compression;
using Telerik.WinControls.UI;

namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
        #region Private Methods

        /// <summary>
        /// Builds contextMenuStripAddTo on a right-click over a selected row, and only while the
        /// inbox or outbox view is open; it does not display the menu itself. The settings for the
        /// connected package are checked first. A missing setting aborts with a message and resets
        /// the cursor to default before any menu item changes.
        /// </summary>
        private void radGridViewEDI_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && radGridViewEDI.DataSource != null)
            {
                GridViewSelectedRowsCollection rowSelected = this.radGridViewEDI.SelectedRows;
                if (rowSelected.Count > 0 && rowSelected[0] != null)
                {
                    if (isInboxOpen || isOutboxOpen)
                    {
                        #region To check Transaction settings
                        if (strConnectedSoftware == "QuickBooks")
                        {
                            // For this package the whole default account settings object must
                            // load, and a null result stops here.
                            m_DefaultSetting = new DefaultAccountSettings();
                            m_DefaultSetting = m_DefaultSetting.GetDefaultAccountSettings();
                            if (m_DefaultSetting == null)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"),
                                                "Zed Axis",
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Exclamation);
                                Cursor = Cursors.Default;
                                return;
                            }
                        }
                        if (strConnectedSoftware == "MYOB")
                        {
                            m_MYOBSettings = new MYOBEntities.MYOBAccounts();
                            m_MYOBSettings = m_MYOBSettings.GetMYOBAccountsSettings();
                            // For this package only IncomeAccount is tested, so a settings object
                            // whose income account is null counts as unconfigured.
                            if (m_MYOBSettings.IncomeAccount == null)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG099"),
                                                "Zed Axis",
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Exclamation);
                                Cursor = Cursors.Default;
                                return;
                            }
                        }
                        #endregion

                        #region To show corresponding context menu
                        // Column 2 of the row holds the message type text. Column 5 holds the id
                        // that GetMailProtocolID maps to a mail protocol id. The protocol's name
                        // is then stored in m_MailProtocol, which stays set after the menu is
                        // built.
                        string messageType = rowSelected[0].Cells[2].Value.ToString();
                        int nProtocolId = Convert.ToInt32(rowSelected[0].Cells[5].Value.ToString());
                        int mailProtocolID = DBConnection.MySqlDataAcess.GetMailProtocolID(nProtocolId);
                        m_MailProtocol = DBConnection.MySqlDataAcess.GetMailProtocol(mailProtocolID);
                        if (strConnectedSoftware == "QuickBooks" || strConnectedSoftware == "MYOB")
                        {
                            // Each menu starts from scratch with a single item named after the
                            // connected package, for example "Add To " followed by the
                            // strConnectedSoftware value.
                            contextMenuStripAddTo.Items.Clear();
                            contextMenuStripAddTo.Items.Add("Add To " + strConnectedSoftware);

                            // For the four storefront protocol names, the first package's menu is
                            // replaced by three transaction choices, while the second package
                            // keeps its single add item. Only the first two storefront names also
                            // get a shipping request choice.
                            if (m_MailProtocol == "eBay" || m_MailProtocol == "OSCommerce" || m_MailProtocol == "X-Cart" || m_MailProtocol == "Zen Cart")
                            {
                                if (strConnectedSoftware == "QuickBooks")
                                {
                                    contextMenuStripAddTo.Items.Clear();
                                    contextMenuStripAddTo.Items.Add("Sales Order");
                                    contextMenuStripAddTo.Items.Add("Sales Receipt");
                                    contextMenuStripAddTo.Items.Add("Invoice");
                                }
                                if (m_MailProtocol == "eBay" || m_MailProtocol == "OSCommerce")
                                {
                                    contextMenuStripAddTo.Items.Add("Shipping Request");
                                }
                            }
                            // List update messages also offer a shipping request. They are matched
                            // by exact, case-sensitive text against the type read from column 2.
                            if (messageType.Equals("Invoice list update") || messageType.Equals("Sales Receipt list update") || messageType.Equals("Sales Order list update"))
                            {
                                contextMenuStripAddTo.Items.Add("Shipping Request");
                            }
                        }
                        else if (strConnectedSoftware == string.Empty)
                        {
                            // An empty strConnectedSoftware means no package is connected, so a
                            // "Not Connected" item takes the place of the add choices.
                            contextMenuStripAddTo.Items.Clear();
                            contextMenuStripAddTo.Items.Add("Not Connected");
                        }

                        // Every path that reaches this point ends the menu with the delete choice.
                        contextMenuStripAddTo.Items.Add("Delete Message");
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Shows the inbox message of the selected row in the reading pane, with its attachment
        /// as the link labelAttachInbox_Click opens, and marks it read.
        /// </summary>
        private void radGridViewEDI_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // In any other view, or with nothing selected, the pane keeps whatever it showed
                // before.
                if (!isInboxOpen || radGridViewEDI.SelectedRows.Count == 0)
                    return;
                int messageId = Convert.ToInt32(radGridViewEDI.SelectedRows[0].Cells[5].Value);
                EDI.Message.MessageController objMessageController = new EDI.Message.MessageController();
                // The trailing numbers are the same positional set that the inbox attachment link
                // passes to GetAttachmentFile. A null or empty result leaves the pane unchanged.
                DataSet dsMessage = objMessageController.GetMessage(messageId, 3, 5, 7, 10);
                if (dsMessage == null || dsMessage.Tables[0].Rows.Count == 0)
                    return;
                DataRow drMessage = dsMessage.Tables[0].Rows[0];
                this.radLabelFrom1.Text = drMessage["FromAddress"].ToString();
                this.radLabelCc1.Text = drMessage["Cc"].ToString();
                this.radLabelSubjectOut.Text = drMessage["Subject"].ToString();
                this.radTextBoxMailData.Text = drMessage["Body"].ToString();
                DataSet dsNames = objMessageController.GetAttachmentNames(messageId, 3, 5, 7, 10);
                // Tag carries the message id and Text carries the file name, which are the two
                // values labelAttachInbox_Click reads back. Only the first attachment name is
                // shown, and the text is blank when the message has none.
                this.labelAttachInbox.Tag = messageId;
                this.labelAttachInbox.Text = dsNames != null && dsNames.Tables[0].Rows.Count > 0 ? dsNames.Tables[0].Rows[0][0].ToString() : string.Empty;
                // The read flag is set only after the pane has been filled, so an exception above
                // leaves the message unread.
                objMessageController.UpdateReadFlag(messageId);
            }
            catch
            {
                // While the columns are rebuilt the row has no message id cell yet.
            }
        }

        private void labelAttachInbox_Click(object sender, EventArgs e)
        {
            try
            {
                // sender is cast to LinkLabel, so this handler must stay wired to link labels
                // whose Tag holds a value Convert.ToInt32 accepts.
                LinkLabel objLinkLabel = (LinkLabel)sender;
                RadFormAttachmentViewer objfrmAttachmentViewer = new RadFormAttachmentViewer();
                EDI.Message.MessageController objMessageController = new EDI.Message.MessageController();
                // The numbers passed after the message id and file name are positional arguments
                // to GetAttachmentFile, and each attachment link uses its own set. Keep them
                // matched to the folder the label belongs to. The returned bytes are decoded as
                // UTF-8.
                object objAttachment = objMessageController.GetAttachmentFile(Convert.ToInt32(objLinkLabel.Tag),
                                                                              objLinkLabel.Text,
                                                                              3,
                                                                              5,
                                                                              7,
                                                                              10);
                // If the returned object is not a byte array, the cast throws and the catch only
                // logs it, so no viewer opens and the user sees nothing.
                objfrmAttachmentViewer.AttachmentContent = Encoding.UTF8.GetString((byte[])objAttachment);
                objfrmAttachmentViewer.ShowDialog();
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens an attachment from the outbox pane with the same viewer flow as the inbox handler,
        /// but passes its own positional arguments 1, 0, 0, 0. Errors are written to the log, not
        /// shown.
        /// </summary>
        private void labelAttachOut_Click(object sender, EventArgs e)
        {
            try
            {
                LinkLabel objLinkLabel = (LinkLabel)sender;
                RadFormAttachmentViewer objfrmAttachmentViewer = new RadFormAttachmentViewer();
                EDI.Message.MessageController objMessageController = new EDI.Message.MessageController();
                object objAttachment = objMessageController.GetAttachmentFile(Convert.ToInt32(objLinkLabel.Tag),
                                                                              objLinkLabel.Text,
                                                                              1,
                                                                              0,
                                                                              0,
                                                                              0);
                objfrmAttachmentViewer.AttachmentContent = Encoding.UTF8.GetString((byte[])objAttachment);
                objfrmAttachmentViewer.ShowDialog();
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Same viewer flow for the sent pane, with the positional arguments 4, 8, 0, 0. Tag must
        /// hold the message id and Text the attachment file name.
        /// </summary>
        private void labelAttachSent_Click(object sender, EventArgs e)
        {
            try
            {
                LinkLabel objLinkLabel = (LinkLabel)sender;
                RadFormAttachmentViewer objfrmAttachmentViewer = new RadFormAttachmentViewer();
                EDI.Message.MessageController objMessageController = new EDI.Message.MessageController();
                object objAttachment = objMessageController.GetAttachmentFile(Convert.ToInt32(objLinkLabel.Tag),
                                                                              objLinkLabel.Text,
                                                                              4,
                                                                              8,
                                                                              0,
                                                                              0);
                objfrmAttachmentViewer.AttachmentContent = Encoding.UTF8.GetString((byte[])objAttachment);
                objfrmAttachmentViewer.ShowDialog();
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Merges the addresses picked through GetAddresses into the To box. An empty box takes the
        /// result as it is. A filled box gets the result appended after "; ", but only when the
        /// result is non-empty. For example, a box holding a and a pick of b becomes "a; b", while
        /// a null pick leaves the box unchanged.
        /// </summary>
        private void buttonTo_Click(object sender, EventArgs e)
        {
            string selectedAddresses = GetAddresses();
            if (this.radTextBoxTo.Text == string.Empty && selectedAddresses != null)
            {
                this.radTextBoxTo.Text = selectedAddresses;
            }
            else
            {
                if (selectedAddresses != null && selectedAddresses != string.Empty)
                {
                    this.radTextBoxTo.Text = this.radTextBoxTo.Text + "; " + selectedAddresses;
                }
            }
        }

        /// <summary>
        /// Cc counterpart of buttonTo_Click. Here the append after "; " is guarded only against a
        /// null result.
        /// </summary>
        private void buttonCc_Click(object sender, EventArgs e)
        {
            string selectedAddresses = GetAddresses();
            if (this.radTextBoxCc.Text == string.Empty && selectedAddresses != null)
            {
                this.radTextBoxCc.Text = selectedAddresses;
            }
            else
            {
                if (selectedAddresses != null)
                {
                    this.radTextBoxCc.Text = this.radTextBoxCc.Text + "; " + selectedAddresses;
                }
            }
        }

        /// <summary>
        /// Saves the compose pane as a draft through EDI.Message.Outlook.SaveDraft and reports the
        /// boolean it returns. labelMessageID must hold an integer; otherwise Convert.ToInt32
        /// throws, and the catch logs the error and shows the failure message.
        /// </summary>
        private void buttonSaveDraft_Click(object sender, EventArgs e)
        {
            try
            {
                EDI.Message.Outlook objOutlook = new EDI.Message.Outlook();
                SendMessage objSendMessage = new SendMessage(Convert.ToInt32(this.labelMessageID.Text));
                // The reference id and date are copied from form fields, so the draft carries
                // whatever values the form holds at the time of the click.
                objSendMessage.RefMessageId = this.m_RefMessageId;
                objSendMessage.MessageDate = this.m_MessageDate;
                objSendMessage.textBoxTo.Text = this.radTextBoxTo.Text;
                objSendMessage.textBoxCc.Text = this.radTextBoxCc.Text;
                objSendMessage.textBoxSubject.Text = this.radTextBoxSubject.Text;
                objSendMessage.richTextBoxBody.Text = this.radTextBoxMailData.Text;
                if (objOutlook.SaveDraft(objSendMessage))
                    MessageBox.Show("Message saved to drafts",
                                    "Zed Axis",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                else
                    MessageBox.Show("Could not save to drafts",
                                    "Zed Axis",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
                BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show("Cannot save draft. Please refer log for details.", "Zed Axis", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Sends the compose pane only after ValidateMessage passes. The SendMessage is built
        /// exactly as in buttonSaveDraft_Click, and credentials come from the mail setup table. The
        /// message is stored through SaveToOutbox before the send is attempted, and a successful
        /// send hands over to the inbox menu handler.
        /// </summary>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            if (ValidateMessage())
            {
                try
                {
                    EDI.Message.Outlook objOutlook = new EDI.Message.Outlook();
                    SendMessage objSendMessage = new SendMessage(Convert.ToInt32(this.labelMessageID.Text));
                    objSendMessage.RefMessageId = this.m_RefMessageId;
                    objSendMessage.MessageDate = this.m_MessageDate;
                    objSendMessage.textBoxTo.Text = this.radTextBoxTo.Text;
                    objSendMessage.textBoxCc.Text = this.radTextBoxCc.Text;
                    objSendMessage.textBoxSubject.Text = this.radTextBoxSubject.Text;
                    objSendMessage.richTextBoxBody.Text = this.radTextBoxMailData.Text;
                    using (DataSet dsMailSetup = MailSettings.MailSetup.GetMailSetupDetails())
                    {
                        // Exactly one setup row with an empty column 9 means no password is
                        // stored, so the user is prompted and the typed text is used. Column 7
                        // supplies the user name in both branches.
                        if (dsMailSetup != null && dsMailSetup.Tables[0].Rows.Count == 1 &&
                            dsMailSetup.Tables[0].Rows[0].ItemArray[9].ToString() == string.Empty)
                        {
                            Password objpassword = new Password();
                            // ShowDialog blocks until the password form closes. PasswordText is
                            // read without checking how the form was closed.
                            objpassword.ShowDialog();

                            objOutlook.Username = dsMailSetup.Tables[0].Rows[0].ItemArray[7].ToString();
                            objOutlook.Password = objpassword.PasswordText;
                        }
                        else
                        {
                            objOutlook.Username = dsMailSetup.Tables[0].Rows[0].ItemArray[7].ToString();
                            objOutlook.Password = dsMailSetup.Tables[0].Rows[0].ItemArray[9].ToString();
                        }
                    }

                    // A new message (id 0) is stored first, so the sent mail is kept in Sent Items.
                    objSendMessage.SaveToOutbox();
                    // Send returns false for a failure it reports itself. Thrown errors go to the
                    // catches below, which are ordered from most to least specific.
                    if (objOutlook.Send(objSendMessage))
                    {
                        MessageBox.Show("Message sent.",
                                        "Zed Axis",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Asterisk);

                        // This click's sender and arguments are passed on to the inbox menu
                        // handler, and only after a successful send.
                        inboxToolStripMenuItem_Click(sender, e);
                    }
                    else
                        MessageBox.Show("Sending failed.",
                                            "Zed Axis",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                }
                catch (ArgumentNullException)
                {
                    // An ArgumentNullException from anywhere in the try block is reported as
                    // missing outgoing server settings.
                    MessageBox.Show("Outgoing server settings not available. Please create settings.",
                                    "Zed Axis",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                catch (System.Net.Mail.SmtpException smtpException)
                {
                    // SMTP errors are logged with their stack trace, and their own text is shown
                    // to the user. Any other exception falls to the next catch, which reports
                    // wrong outgoing settings.
                    BriveVel.CommonUtilities.WriteErrorLog(smtpException.Message);
                    BriveVel.CommonUtilities.WriteErrorLog(smtpException.StackTrace);
                    MessageBox.Show(smtpException.Message, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception unknownException)
                {
                    BriveVel.CommonUtilities.WriteErrorLog(unknownException.Message);
                    BriveVel.CommonUtilities.WriteErrorLog(unknownException.StackTrace);
                    MessageBox.Show("Incorrect outgoing settings. Please check and try again",
                                    "Zed Axis",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
        }



        private void toolStripLabelRefresh_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Finds the newest TI_ or ErrorMsg log in the configured folder and shows it in OpenLogs.
        /// On a Yes answer it mails two fixed text files through Outlook interop.
        /// </summary>
        private void buttonOpenlogs_Click(object sender, EventArgs e)
        {
            string logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
            // A setting that begins with the directory separator is treated as relative to the install folder.
            // The Program Files part is then moved to the shared documents folder for the detected
            // OS. Any failure while reading the OS name leaves the unmodified path in place.
            if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                logDirectory = Application.StartupPath + logDirectory;
                try
                {
                    if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                        logDirectory = logDirectory.Replace(@"Program Files", @"Documents and Settings\All Users\Documents");
                    else
                        logDirectory = logDirectory.Replace(@"Program Files", @"Users\Public\Documents");
                }
                catch
                { }
            }
            // The folder test runs after the path rewrite, so a rewritten folder that does not
            // exist shows the missing-folder message rather than throwing later.
            if (!Directory.Exists(logDirectory))
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis ER020"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                // Every file in the folder is listed. Only .log files that start with one of the
                // two prefixes take part in the date comparison below, and all other files are
                // ignored.
                string[] filePaths = Directory.GetFiles(logDirectory);
                string fileName = string.Empty;
                // yearr, month and day hold the newest date found so far. They start at zero, so
                // the first matching file always wins. prefixName records which name family that
                // date came from.
                int yearr = 0;
                int month = 0;
                int day = 0;
                string prefixName = string.Empty;
                if (filePaths.Length == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis ER021"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    foreach (string file in filePaths)
                    {
                        FileInfo objFileInfo = new FileInfo(file);
                        if (objFileInfo.Extension.Equals(".log"))
                        {
                            // TI_ names carry four year digits at offset 3, then two month digits
                            // at offset 7 and two day digits at offset 9. A non-numeric part makes
                            // Convert.ToInt32 throw, which ends in the outer catch.
                            if (objFileInfo.Name.StartsWith("TI_"))
                            {
                                // Dates are compared field by field. A later year replaces all
                                // three parts, a later month in the same year replaces month and
                                // day, and a later day in the same month replaces only the day.
                                if (Convert.ToInt32(objFileInfo.Name.Substring(3, 4)) > yearr)
                                {
                                    yearr = Convert.ToInt32(objFileInfo.Name.Substring(3, 4));
                                    month = Convert.ToInt32(objFileInfo.Name.Substring(7, 2));
                                    day = Convert.ToInt32(objFileInfo.Name.Substring(9, 2));
                                    prefixName = "TI_";
                                }
                                else if (Convert.ToInt32(objFileInfo.Name.Substring(3, 4)) == yearr)
                                {
                                    if (Convert.ToInt32(objFileInfo.Name.Substring(7, 2)) > month)
                                    {
                                        month = Convert.ToInt32(objFileInfo.Name.Substring(7, 2));
                                        day = Convert.ToInt32(objFileInfo.Name.Substring(9, 2));
                                        prefixName = "TI_";
                                    }
                                    else if (Convert.ToInt32(objFileInfo.Name.Substring(7, 2)) == month)
                                    {
                                        month = Convert.ToInt32(objFileInfo.Name.Substring(7, 2));
                                        if (Convert.ToInt32(objFileInfo.Name.Substring(9, 2)) > day)
                                        {
                                            day = Convert.ToInt32(objFileInfo.Name.Substring(9, 2));
                                            prefixName = "TI_";
                                        }
                                        else if (Convert.ToInt32(objFileInfo.Name.Substring(9, 2)) == day)
                                        {
                                            // On an exact date tie the TI_ prefix is taken. A TI_
                                            // file therefore wins over an ErrorMsg file of the
                                            // same date, whatever order the files are listed in.
                                            day = Convert.ToInt32(objFileInfo.Name.Substring(9, 2));
                                            prefixName = "TI_";
                                        }
                                    }
                                }
                            }
                            else if (objFileInfo.Name.StartsWith("ErrorMsg"))
                            {
                                // ErrorMsg names put the same digits after an eight-character
                                // prefix, at offsets 8, 12 and 14. Unlike the TI_ branch, an equal
                                // date here keeps the prefix already chosen.
                                if (Convert.ToInt32(objFileInfo.Name.Substring(8, 4)) > yearr)
                                {
                                    yearr = Convert.ToInt32(objFileInfo.Name.Substring(8, 4));
                                    month = Convert.ToInt32(objFileInfo.Name.Substring(12, 2));
                                    day = Convert.ToInt32(objFileInfo.Name.Substring(14, 2));
                                    prefixName = "ErrorMsg";
                                }
                                else if (Convert.ToInt32(objFileInfo.Name.Substring(8, 4)) == yearr)
                                {
                                    if (Convert.ToInt32(objFileInfo.Name.Substring(12, 2)) > month)
                                    {
                                        month = Convert.ToInt32(objFileInfo.Name.Substring(12, 2));
                                        day = Convert.ToInt32(objFileInfo.Name.Substring(14, 2));
                                        prefixName = "ErrorMsg";
                                    }
                                    else if (Convert.ToInt32(objFileInfo.Name.Substring(12, 2)) == month)
                                    {
                                        month = Convert.ToInt32(objFileInfo.Name.Substring(12, 2));
                                        if (Convert.ToInt32(objFileInfo.Name.Substring(14, 2)) > day)
                                        {
                                            day = Convert.ToInt32(objFileInfo.Name.Substring(14, 2));
                                            prefixName = "ErrorMsg";
                                        }
                                    }

                                }
                            }
                        }
                    }
                    // The file name is rebuilt from the integers, so months and days under 10 need
                    // their leading zero put back. For example, month 4 and day 7 give "0" + 4 +
                    // "0" + 7, which is 0407. The year is appended without padding.
                    if (day < 10 && month < 10)
                    {
                        fileName = logDirectory + Path.DirectorySeparatorChar + prefixName + yearr + "0" + month + "0" + day + ".log";
                    }
                    else if (month < 10)
                    {
                        fileName = logDirectory + Path.DirectorySeparatorChar + prefixName + yearr + "0" + month + day + ".log";
                    }
                    else if (day < 10)
                    {
                        fileName = logDirectory + Path.DirectorySeparatorChar + prefixName + yearr + month + "0" + day + ".log";
                    }
                    else if (day >= 10 && month >= 10)
                    {
                        fileName = logDirectory + Path.DirectorySeparatorChar + prefixName + yearr + month + day + ".log";
                    }
                    OpenLogs openlogs;
                    openlogs = new OpenLogs();
                    // If no file matched, prefixName is still empty and the name is built from
                    // zeros. ReadAllText then fails, and the outer catch shows the no-logs
                    // message.
                    openlogs.OpenLogsContent = File.ReadAllText(fileName);
                    DialogResult result1 = openlogs.ShowDialog();
                    // Only a Yes result from OpenLogs starts the mail; any other result just
                    // closes the dialog.
                    if (result1 == DialogResult.Yes)
                    {
                        // The mail item is created from a new Outlook application object. The
                        // default Outbox folder is taken from its MAPI namespace and is assigned
                        // to SaveSentMessageFolder below.
                        Outlook.Application _outlook = new Outlook.Application();
                        Outlook.MailItem mailItem = (Outlook.MailItem)_outlook.CreateItem(Outlook.OlItemType.olMailItem);
                        Outlook._NameSpace _oNS = _outlook.GetNamespace("MAPI");
                        Outlook.MAPIFolder oSentfolder = _oNS.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderOutbox);

                        try
                        {
                            string fileOne = string.Empty;
                            string fileTwo = string.Empty;
                            // The two attached files sit in the machine-wide application data
                            // folder, whose root depends on whether the OS name contains XP.
                            if (CommonUtilities.GetInstance().OSName.Contains("XP"))
                            {
                                fileOne = @"C:\Documents and Settings\All Users\Application Data\Intuit\QuickBooks\qbsdklog.txt";
                                fileTwo = @"C:\Documents and Settings\All Users\Application Data\Intuit\QuickBooks\qbsdkold.txt";
                            }
                            else
                            {
                                fileOne = @"C:\ProgramData\Intuit\QuickBooks\qbsdklog.txt";
                                fileTwo = @"C:\ProgramData\Intuit\QuickBooks\qbsdkold.txt";
                            }
                            string sub = "Log Files";
                            string to = "support@vendor-support.example";

                            try
                            {
                                // A failure to add the recipient shows an abort message, but the
                                // steps after this try block still run.
                                mailItem.Recipients.Add(to);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Mail sending aborted", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            mailItem.Subject = sub;
                            // Each file is attached by value. A missing file throws, which lands
                            // in the catch that saves the item instead of sending it.
                            mailItem.Attachments.Add(fileOne, Outlook.OlAttachmentType.olByValue, 1, "");
                            mailItem.Attachments.Add(fileTwo, Outlook.OlAttachmentType.olByValue, 1, "");
                            mailItem.SaveSentMessageFolder = mailItem.SaveSentMessageFolder = oSentfolder;
                            mailItem.Send();
                            MessageBox.Show("Mail sent successfully", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        catch (Exception emailEx)
                        {
                            // Any failure while attaching or sending saves the unsent item, and
                            // the message box tells the user it went to drafts.
                            mailItem.Save();
                            MessageBox.Show("Mail moved to Draft", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    else
                    {
                        openlogs.Close();
                    }
                }
            }
            catch (Exception errLogEx)
            {
                // Any failure while listing, parsing or reading the logs is shown as the no-logs
                // message and is not written to the log.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis ER021"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Stores a log file as an outgoing message row with the file as its attachment, then
        /// deletes the local copy. Returns false when the file is absent or any database step
        /// throws, and true once both inserts have run. Removing the file is attempted, but a
        /// failure there does not change the result.
        /// </summary>
        public static bool ExportLogFiletoOutBox(string Filepath, string RefMessageID, string subjectLine, string zedSupportID)
        {
            try
            {

                if (!File.Exists(Filepath))
                {
                    return false;
                }

                FileInfo fileInfo;
                FileStream fileStream;
                BinaryReader fileBinaryReader;
                string filename, today;

                /* Add email details to the database */
                fileInfo = new FileInfo(Filepath);
                // The whole file is read into one byte array, so its length must fit in an int.
                // Closing the reader right after also closes the stream, which releases the file
                // before the later delete.
                fileStream = new FileStream(Filepath, FileMode.Open, FileAccess.Read);
                fileBinaryReader = new BinaryReader(fileStream);

                filename = fileInfo.Name;
                // Both date arguments of SQ001 get the same minute-precision timestamp, formatted
                // as yyyy-MM-dd HH:mm.
                today = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                OdbcParameter parameter = new OdbcParameter("parameterName", fileBinaryReader.ReadBytes((int)fileStream.Length));
                fileBinaryReader.Close();

                // Text values pass through EscapeSqlValue before they are formatted into SQ001.
                // The trailing 1 and 0 are positional arguments of that query.
                string insertQuery = string.Format(Queries.SQ001,
                    today,
                    today,
                    string.Empty,
                    EscapeSqlValue(zedSupportID),
                    EscapeSqlValue(RefMessageID),
                    EscapeSqlValue(subjectLine),
                    string.Empty,
                    1, 0);
                // The attachment takes this insert's own Id, not that of a message stored meanwhile.
                Object messageID = DBConnection.MySqlDataAcess.ExecuteInsert(insertQuery);

                /* Add email attachment details to the database */
                string insertQueryAttachment = string.Empty;
                if (messageID != null)
                {
                    // SQ028 receives "?" for its content argument, so the file bytes travel as the
                    // ODBC parameter built above rather than as formatted text.
                    insertQueryAttachment = string.Format(Queries.SQ028, messageID.ToString(), EscapeSqlValue(filename), "?", 1);
                }
                // With a null message id, insertQueryAttachment is still empty at this point and
                // is passed to InsertISMFile as it is.
                DBConnection.MySqlDataAcess.InsertISMFile(insertQueryAttachment, parameter);

                /* Delete locally stored log file */
                try
                {
                    // Deletion is attempted only after both inserts return. A locked or missing
                    // file is ignored, and the method still returns true.
                    File.Delete(Filepath);
                }
                catch { }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Escapes text for use inside a MySQL string literal through MySqlHelper.EscapeString. A
        /// null value stays null, and string.Format then renders it as an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        private void comboBoxExportFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is chosen, and in that case selectedExportFormat
            // keeps its previous value.
            if (comboBoxExportFormat.SelectedIndex != -1)
            {
                selectedExportFormat = comboBoxExportFormat.SelectedItem.ToString();
            }

        }


        /// <summary>
        /// Method to generate an ISIS stream, when a sales order import is initiated from the mail
        /// </summary>
        /// <param name="RefMessageID">reference id of the received mail</param>
        /// <param name="ISMPath">path where ISIS stream is to be saved</param>
        private void GenerateISMFileSalesOrder(string RefMessageID, string ISMPath)
        {
            StaticMessages objStaticMessages = new StaticMessages();
            // salesOrderQueries[0] supplies the sales order query. When it returns null, no stream
            // is generated and FilePath stays empty, so File.Copy below throws an
            // ArgumentException that this method does not catch.
            using (DataSet dsSalesOrderDetails = MYOBEntities.MYOBConnection.GetInstance().GetData(salesOrderQueries[0].ToString()))
            {
                string customerList = string.Empty;
                string itemList = string.Empty;
                string FilePath = string.Empty;

                if (dsSalesOrderDetails != null)
                {
                    Streams.SalesOrderController objSalesOrderController = new Streams.SalesOrderController();
                    // The sales order and customer list stream files are created once, before the
                    // loops. Every row then appends into these same paths.
                    string SalesOrderFilePath = objSalesOrderController.ConvertToISISstreams(objStaticMessages.ISMFilePath.ToString(), RefMessageID);

                    Streams.CustomerListController objCustomerListController = new Streams.CustomerListController();
                    string CustomerListFilePath = objCustomerListController.ConvertToISISstreams(objStaticMessages.ISMFilePath, RefMessageID);

                    // First pass: each sales row triggers one customer lookup by CustomerID. The
                    // lookup keeps the address at location 1, or a customer with no address row at
                    // all. Customers found are appended to the customer stream.
                    foreach (DataRow itemRow in dsSalesOrderDetails.Tables[0].Rows)
                    {
                        using (DataSet dsCustomer =
                            MYOBEntities.MYOBConnection.GetInstance().GetData(
                                string.Format(@"SELECT CUSTOMERS.NAME, CUSTOMERS.CUSTOMERID , ADDRESS.CONTACTNAME,ADDRESS.PHONE1,ADDRESS.STREETLINE1,ADDRESS.STREETLINE2,ADDRESS.CITY,ADDRESS.STATE,ADDRESS.POSTCODE,ADDRESS.COUNTRY,ADDRESS.EMAIL FROM CUSTOMERS LEFT OUTER JOIN ADDRESS ON CUSTOMERS.CARDRECORDID = ADDRESS.CARDRECORDID  WHERE CUSTOMERS.CUSTOMERID = {0} AND (ADDRESS.LOCATION = 1 OR ADDRESS.LOCATION IS NULL)", itemRow["CustomerID"].ToString())))
                        {
                            if (dsCustomer != null)
                            {
                                if (dsCustomer.Tables[0].Rows.Count != 0)
                                    MYOBEntities.MYOBConnection.GetInstance().GenerateISMCustomerStream(dsCustomer.Tables[0], RefMessageID, CustomerListFilePath);
                                dsCustomer.Dispose();
                            }

                        }
                    }

                    Streams.ItemListController objItemListController = new Streams.ItemListController();
                    string ItemListFilePath = objItemListController.ConvertToISISstreams(objStaticMessages.ISMFilePath, RefMessageID);
                    // Second pass: for each sales row, its item lines are fetched by invoice
                    // number, with single quotes doubled for the SQL literal. The order is then
                    // added to the sales order stream, and each line's item record is appended to
                    // the item stream.
                    foreach (DataRow itemRow in dsSalesOrderDetails.Tables[0].Rows)
                    {
                        using (DataSet dsItem =
                            MYOBEntities.MYOBConnection.GetInstance().GetData(
                                string.Format(@"SELECT SALES.InvoiceNumber,ItemSaleLines.LineNumber,Items.ItemNumber,ItemSaleLines.Quantity,Items.Itemid FROM SALES JOIN ITEMSALELINES ON SALES.SaleId = ItemSaleLines.SaleId JOIN Items ON ItemSaleLines.ItemID = Items.Itemid WHERE SALES.INVOICESTATUSID ='OR' AND SALES.INVOICENUMBER='{0}'", itemRow["InvoiceNumber"].ToString().Replace("'", "''"))))
                        {
                            // FilePath is overwritten on every row, so after the loop it holds the
                            // path returned for the last row. That is the file copied to ISMPath.
                            FilePath = MYOBEntities.MYOBConnection.GetInstance().GenerateISMSalesOrderStream(itemRow, dsItem, RefMessageID, SalesOrderFilePath);
                            if (dsItem != null)
                            {
                                foreach (DataRow Itemrow in dsItem.Tables[0].Rows)
                                {
                                    using (DataSet dsItemlist =
                                                   MYOBEntities.MYOBConnection.GetInstance().GetData(
                                                       string.Format(@"SELECT ItemID,ItemNumber,ItemName,SupplierItemNumber,BaseSellingPrice,SellUnitMeasure,CustomField1 FROM ITEMS WHERE ITEMID = {0} ", Itemrow["ItemID"].ToString())))
                                    {

                                        if (dsItemlist != null)
                                        {
                                            if (dsItemlist.Tables[0].Rows.Count != 0)
                                                MYOBEntities.MYOBConnection.GetInstance().GenerateISMItemStream(dsItemlist.Tables[0], RefMessageID, ItemListFilePath);
                                            dsItemlist.Dispose();
                                        }
                                    }
                                    // The item list controller is cleared after each item line is
                                    // processed.
                                    objItemListController.Clear();
                                }
                                dsItem.Dispose();
                            }
                            if (dsItem != null)
                            {
                                dsItem.Dispose();
                            }
                        }
                    }
                    dsSalesOrderDetails.Dispose();

                }

                try
                {
                    // The copy overwrites any existing file at ISMPath. Only
                    // UnauthorizedAccessException is caught and logged; other errors leave this
                    // method.
                    File.Copy(FilePath, ISMPath, true);

                    DialogResult dlgResult = MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG073"),
                         "Zed Axis", MessageBoxButtons.OK);

                    // With only an OK button, closing the box normally returns OK, and
                    // saveExportedDialog is then disposed.
                    if (dlgResult == DialogResult.OK)
                    {
                        this.saveExportedDialog.Dispose();
                    }

                    string messageType = "Sales Order list update";
                    // With checkBoxSend ticked, a SendMessage form opens on the copied file. Its
                    // subject is set to the list update type that the grid's context menu matches
                    // for a shipping request.
                    if (this.checkBoxSend.Checked)
                    {
                        SendMessage objSendMesg = new SendMessage(ISMPath);
                        objSendMesg.textBoxSubject.Text = messageType.ToString();
                        objSendMesg.ShowDialog();
                    }
                }

                catch (UnauthorizedAccessException err)
                {
                    CommonUtilities.WriteErrorLog(err.Message);
                }
            }
        }


        #region MenuLink Event Handlers

        private void radMenuItemMailSettings_Click(object sender, EventArgs e)
        {
            // Opens the form returned by GetInstance modally, so the main form waits until the
            // settings form closes.
            MailConfigurations.MailConfigurationSettings.GetInstance().ShowDialog();
        }


        private void radMenuItemTradingPartner_Click(object sender, EventArgs e)
        {
            // Opens the address book form returned by GetInstance modally, in the same way as the
            // mail settings item.
            TradingPartnerDetails.TradingPartnerAddressBook.GetInstance().ShowDialog();
        }

        #endregion
        #endregion
    }
}

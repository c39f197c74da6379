using System;
using System.Data;
using System.Windows.Forms;
using System.IO;

using Interop.QBXMLRP2;
using BriveVel;

namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
        #region MYOB Accounting

        //MYOB connection through an ODBC DSN.
        private void buttonMYOBConnectDSN_Click_1(object sender, EventArgs e)
        {
            // The outer try turns any exception not caught further in into a plain message box
            // that has no caption or icon.
            try
            {
                // The caption is the connection state, because the handler sets it to "Disconnect"
                // after a successful connect and back to "Connect" after teardown, so one click
                // handler serves both actions.
                if (((Button)sender).Text == "Disconnect")//if the user select disconnect from dsn button
                {
                    try
                    {
                        // The entity filter is emptied and locked first, so it cannot keep showing
                        // data from the connection being closed.
                        comboBoxEntityFilter.DataSource = null;
                        comboBoxEntityFilter.Enabled = false;

                        checkBoxEntityFilter.Checked = false;
                        checkBoxEntityFilter.Enabled = false;

                        // Closing happens inside this try, so if it throws, the rest of the reset
                        // below is skipped and the catch runs.
                        MYOBEntities.MYOBConnection.GetInstance().CloseConnection();
                        // Each running process is checked, and only those whose lower-cased name
                        // equals "myobp" exactly are killed; "MYOBP" qualifies, "myobp2" does not.
                        System.Diagnostics.Process[] localProcesses = System.Diagnostics.Process.GetProcesses();
                        foreach (System.Diagnostics.Process p in localProcesses)
                        {
                            string name = p.ProcessName;
                            name = name.ToLower();
                            if (name.CompareTo("myobp") == 0)
                            {
                                p.Kill();
                            }
                        }
                        // The singleton's Con is set to null only after CloseConnection and the
                        // process sweep have both returned without an exception.
                        MYOBEntities.MYOBConnection.GetInstance().Con = null;
                        ((Button)sender).Text = "Connect";

                        buttonQuickBooksConnect.Enabled = true;
                        // This control is set to false here and back to true a few lines below, so
                        // after a disconnect the DSN combo ends up enabled.
                        comboBoxMYOBOdbc.Enabled = false;

                        // Both connection-mode radio buttons are enabled and unchecked, so the
                        // user has to pick a mode again before reconnecting.
                        radioButtonConnectionWithDsn.Enabled = true;
                        radioButtonConnectionWithDsn.Checked = false;
                        radioButtonConnectioWithoutDSN.Enabled = true;
                        radioButtonConnectioWithoutDSN.Checked = false;

                        buttonBrowseFile.Enabled = false;
                        textBoxFileName.Text = String.Empty;

                        dataGridViewDataPreview.DataSource = null;
                        DeleteMappings.getInstance().Enabled = false;

                        toolStripStatusLabelProduct.Text = String.Empty;
                        toolStripStatusLabelMajorVersion.Text = String.Empty;
                        toolStripStatusLabelMinorVersion.Text = String.Empty;
                        toolStripStatusLabelCountry.Text = String.Empty;
                        toolStripStatusLabelConnectionStatus.Text = String.Empty;

                        buttonQuickBooksConnect.Enabled = true;
                        // Clearing strConnectedSoftware and, below, Mappings.ConnectedSoft leaves
                        // no software marked as connected for code that reads these fields.
                        strConnectedSoftware = String.Empty;
                        comboBoxMYOBOdbc.Enabled = true;
                        // The data-type list is emptied here and filled again only on the next
                        // successful connect.
                        comboBoxDatatype.Items.Clear();

                        checkBoxAppendItems.Enabled = true;
                        checkBoxAppendItems.Checked = false;

                        checkBoxUpdatednewnames.Enabled = true;
                        checkBoxUpdatednewnames.Checked = false;

                        // The filter, paid-status, result grid and export-format areas are hidden,
                        // and the statement and coding-template controls are disabled.
                        groupBoxFilter.Visible = false;
                        panelPaidStatus.Visible = false;
                        dataGridViewResult.Visible = false;
                        groupBoxExportFormat.Visible = false;

                        labelImportStatement.Enabled = false;
                        labelCodingTemplate.Enabled = false;
                        comboBoxCodingTemplate.Enabled = false;
                        comboBoxImportStatement.Enabled = false;
                        buttonPreviewImportStatement.Enabled = false;

                        Mappings.GetInstance().ConnectedSoft = String.Empty;
                        // The text comes from MessageCodes by key, and the modal dialog must be
                        // closed before the handler returns.
                        BriveVel.QBandMYOBMessage objQBandMYOBMessage = new BriveVel.QBandMYOBMessage(MessageCodes.GetValue("Zed Axis MSG067"));
                        objQBandMYOBMessage.ShowDialog();
                        return;
                    }
                    catch (Exception exc)
                    {
                        // Any failure during teardown shows its message and returns: the caption
                        // stays "Disconnect" and the controls may be left half reset.
                        MessageBox.Show(exc.Message.ToString(), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                // An index of -1 means no DSN is chosen; returning here also keeps SelectedItem
                // from being null when ToString is called below.
                if (comboBoxMYOBOdbc.SelectedIndex == -1)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG047"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    comboBoxMYOBOdbc.Focus();
                    return;
                }
                try
                {
                    // Any MYOB connection still open is closed first, and a failure is ignored
                    // because there may be nothing to close.
                    MYOBEntities.MYOBConnection.GetInstance().CloseConnection();
                }
                catch
                {
                }
                try
                {
                    // Any QuickBooks session is ended with the stored ticket and its connection
                    // closed, and exceptions are swallowed, so a missing session does not block
                    // the MYOB connect.
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                    CommonUtilities.GetInstance().QBRequestProcessor.CloseConnection();
                }
                catch
                {
                }
                toolStripStatusLabelProduct.Text = String.Empty;
                // The selected DSN's display text is the data source name, and the result is a
                // status string rather than a bool.
                string connected = MYOBEntities.MYOBConnection.GetInstance().OpenConnectionMYOBwithDSN(comboBoxMYOBOdbc.SelectedItem.ToString());
                // Convert.ToString(true) is "True", so success requires the returned string to be
                // exactly "True".
                if (connected == Convert.ToString(true))
                {
                    comboBoxEntityFilter.DataSource = null;
                    comboBoxEntityFilter.Enabled = false;

                    checkBoxEntityFilter.Checked = false;
                    checkBoxEntityFilter.Enabled = false;

                    // The version and country labels are cleared because they have no MYOB values
                    // to show.
                    toolStripStatusLabelMajorVersion.Text = String.Empty;
                    toolStripStatusLabelMinorVersion.Text = String.Empty;
                    toolStripStatusLabelCountry.Text = String.Empty;
                    // The success dialog is modal and appears before the import controls below are
                    // enabled.
                    BriveVel.QBandMYOBMessage objQBandMYOBMessage = new BriveVel.QBandMYOBMessage(MessageCodes.GetValue("Zed Axis MSG048"));
                    objQBandMYOBMessage.ShowDialog();

                    // The file import and mapping areas open up, but the import file box starts
                    // empty until saved settings may refill it.
                    buttonBrowseFile.Enabled = true;
                    textBoxFileName.Text = String.Empty;
                    groupBoxFileImport.Enabled = true;
                    groupBoxDataMapping.Enabled = true;
                    buttonImport.Enabled = true;
                    buttonHelp.Enabled = true;
                    labelDataMapingInfo.Text = "Match the columns from the import file to the corresponding fields in MYOB";
                    Mappings.GetInstance().ConnectedSoft = "MYOB";
                    toolStripStatusLabelConnectionStatus.Text = MessageCodes.GetValue("Zed Axis MSG049");
                    // The company file recorded here is whatever textBoxMYOBFile holds, even
                    // though this path connected through a DSN.
                    BriveVel.CommonUtilities.GetInstance().MyobCompanyFile = textBoxMYOBFile.Text;
                    this.strConnectedSoftware = "MYOB";

                    comboBoxDatatype.Items.Add("-Select-");
                    // strConnectedSoftware was set to "MYOB" just above, so the five MYOB data
                    // types are added and the selection lands on "-Select-" at index 0.
                    if (this.strConnectedSoftware.Equals("MYOB"))
                    { 
                        comboBoxDatatype.Items.Add("Customer");
                        comboBoxDatatype.Items.Add("Item");
                        comboBoxDatatype.Items.Add("Sales Order");
                        comboBoxDatatype.Items.Add("Purchase Order");
                        comboBoxDatatype.Items.Add("Invoices");
                        comboBoxDatatype.SelectedIndex = 0;
                    }

                    // The settings object is created for "MYOB" and loaded from the registry, so
                    // each software keeps its own saved import choices.
                    importSettings = new BriveVel.ImportSettings(this.strConnectedSoftware);
                    importSettings.GetImportSettingsFromRegistry();

                    if (importSettings != null)
                    {
                        //headerRow
                        if (importSettings.HeaderRow == "true")
                        {
                            checkBoxHasHeaders.Checked = true;
                        }
                        //sourceFileLocation
                        if (!String.IsNullOrEmpty(importSettings.Location))
                        {
                            // The saved source file is restored, and the browse dialog's filter is
                            // switched back to spreadsheet and text files, since the same dialog
                            // also browses for .myo and .exe files.
                            this.textBoxFileName.Text = importSettings.Location;
                            this.openFileDialogBrowseFile.Filter = "Excel or text files(*.xls,*.xlsx,*.csv,*.txt)|*.xls;*.xlsx;*.csv;*.txt";
                            // The form instance's counter is reset and its file path set before
                            // FillSheetNames runs.
                            TransactionImporter current = GetInstance();
                            current.NewCount = 0;
                            current.FilePathTI = textBoxFileName.Text;
                            this.FillSheetNames();
                            // The selected mapping is cleared, so no mapping from an earlier
                            // session stays attached to the restored file.
                            BriveVel.CommonUtilities.GetInstance().SelectedMapping = null;
                            if (importSettings.HeaderRow == "true")
                            {
                                // Called directly because CheckedChanged is raised only when the
                                // value changes, so a box that was already checked would otherwise
                                // not run this handling.
                                this.checkBoxHasHeaders_CheckedChanged(sender, e);
                            }
                        }
                        //textFileOption
                        if (!String.IsNullOrEmpty(importSettings.TextFileOption))
                        {
                            // The saved text option is compared with four literal strings; a value
                            // matching none of them leaves every delimiter radio button as it was.
                            if (importSettings.TextFileOption == "TabDelimited")
                            {
                                radioButtonTab.Checked = true;
                            }
                            if (importSettings.TextFileOption == "CSVDelimited")
                            {
                                radioButtoncomma.Checked = true;
                            }
                            if (importSettings.TextFileOption == "Delimited(|)")
                            {
                                radioButtonPipe.Checked = true;
                            }
                            if (importSettings.TextFileOption == "Fixed")
                            {
                                radioButtonFixed.Checked = true;
                            }
                            // The delimiter handler runs only while the file import tab is
                            // showing; on other tabs only the radio button changes.
                            if (tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["tabPageFileImport"])
                            {
                                radioButtoncomma_CheckedChanged(sender, e);
                            }
                        }
                        //mappingname
                        if (!String.IsNullOrEmpty(importSettings.MappingName))
                        {
                            // The saved mapping is selected only when the mappings combo holds
                            // more than two items and the file import tab is selected.
                            if (comboBoxMappings.Items.Count > 2)
                            {
                                if (tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["tabPageFileImport"])
                                    comboBoxMappings.SelectedItem = importSettings.MappingName;
                            }
                        }
                    }
                    // Each stored option is read for "MYOB" and copied straight onto its control.
                    if (DBConnection.MySqlDataAcess.GetAutoNumberingStatus(strConnectedSoftware))
                        checkBoxAutoNumbering.Checked = true;
                    else
                        checkBoxAutoNumbering.Checked = false;

                    if (DBConnection.MySqlDataAcess.GetAddressDetailsStatus(strConnectedSoftware))
                        checkBoxAddressDetails.Checked = true;
                    else
                        checkBoxAddressDetails.Checked = false;

                    // Duplicate, skip and overwrite are set in that order, each from its own
                    // stored flag.
                    if (DBConnection.MySqlDataAcess.GetDuplicateStatus(strConnectedSoftware))
                        radioButtonDuplicate.Checked = true;
                    else
                        radioButtonDuplicate.Checked = false;
               

                    if (DBConnection.MySqlDataAcess.GetSkipStatus(strConnectedSoftware))
                        radioButtonSkip.Checked = true;
                    else
                        radioButtonSkip.Checked = false;
                
                    if (DBConnection.MySqlDataAcess.GetOverwriteStatus(strConnectedSoftware))
                        radioButtonOverwrite.Checked = true;
                    else
                        radioButtonOverwrite.Checked = false;

                    // When all three stored flags are false, Duplicate is checked so that one of
                    // the three handling choices is selected; for example false, false, false ends
                    // with Duplicate checked.
                    if (radioButtonDuplicate.Checked == false && radioButtonOverwrite.Checked == false && radioButtonSkip.Checked == false)
                        radioButtonDuplicate.Checked = true;

                    // The export settings saved for "MYOB" are restored after the import options.
                    this.RetainExportSettings(this.strConnectedSoftware);

                    // The QuickBooks connect button and both mode radio buttons are locked until
                    // disconnect, so only one software can be connected at a time through this
                    // form.
                    buttonQuickBooksConnect.Enabled = false;
                    radioButtonConnectionWithDsn.Enabled = false;
                    radioButtonConnectioWithoutDSN.Enabled = false;
                    comboBoxMYOBOdbc.Enabled = false;
                    ((Button)sender).Text = "Disconnect";
                }
                else
                {
                    // An empty result gets a generic retry message instead of showing the empty
                    // text.
                    if (connected == string.Empty)
                    {
                        MessageBox.Show("Unable to Connect MYOB.Please try again.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // Split('-') keeps only the text between the first and second hyphen; for
                    // example "E1-Cannot open DSN-x" shows "Cannot open DSN".
                    if (connected.Contains("-"))
                    {
                        string[] words = connected.Split('-');
                        try
                        {
                            string error = words[1];
                            MessageBox.Show(error, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        catch
                        {
                            MessageBox.Show(connected, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        // A result with no hyphen is shown as it is, and the controls stay
                        // unlocked for another try.
                        MessageBox.Show(connected, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                // Unlike the other messages, this one is shown with no caption or icon.
                MessageBox.Show(exc.Message.ToString());
            }
        }

        //MYOB browse file
        private void buttonMYOBbrowse_Click_1(object sender, EventArgs e)
        {
            openFileDialogBrowseFile.Dispose();
            // The shared dialog's filter is replaced each time, because other handlers set it for
            // different file types.
            openFileDialogBrowseFile.Filter = "MYOB Company Files(*.myo)|*.myo";
            DialogResult filepath = openFileDialogBrowseFile.ShowDialog();
            if (filepath == System.Windows.Forms.DialogResult.OK)
            {
                this.textBoxMYOBFile.Text = openFileDialogBrowseFile.FileName;

                String strHeader = ".myo";
                // The check looks for ".myo" anywhere in the lower-cased path, not only at the
                // end; for example "C:\Data\Shop.MYO" becomes "c:\data\shop.myo" and passes.
                if (!this.textBoxMYOBFile.Text.ToLower().Contains(strHeader.ToLower()))
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG051"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // A path that fails the check is cleared, so the connect handler's empty-file
                    // check will stop the next attempt.
                    this.textBoxMYOBFile.Text = String.Empty;
                }
            }
        }
        
        //MYOB browse application
        private void buttonAppBrowse_Click_1(object sender, EventArgs e)
        {
            openFileDialogBrowseFile.Dispose();
            // The chosen path is stored without further checks; the connect handler only requires
            // it to be non-blank.
            openFileDialogBrowseFile.Filter = "Exe Files|*.exe";
            DialogResult filepath = openFileDialogBrowseFile.ShowDialog();
            if (filepath == System.Windows.Forms.DialogResult.OK)
            {
                this.textBoxMYOBApp.Text = openFileDialogBrowseFile.FileName;
            }
        }

        /// <summary>
        /// Connects to MYOB with a company file, user name, password and application path instead
        /// of a DSN, using the same caption toggle, teardown and success setup as the DSN handler,
        /// and in addition it stores the entered details and locks their inputs.
        /// </summary>
        private void buttonConnectMYOB_Click(object sender, EventArgs e)//MYOB Connect
        {
            try
            {
                // In this handler the close and the process sweep are wrapped in a try with an
                // empty catch, so the form reset below runs even if either one fails.
                if (((Button)sender).Text == "Disconnect")//if the user select disconnect
                {
                    try
                    {
                        MYOBEntities.MYOBConnection.GetInstance().CloseConnection();
                        System.Diagnostics.Process[] localProcesses = System.Diagnostics.Process.GetProcesses();
                        foreach (System.Diagnostics.Process p in localProcesses)
                        {
                            string name = p.ProcessName;
                            name = name.ToLower();
                            if (name.CompareTo("myobp") == 0)
                            {
                                p.Kill();
                            }
                        }
                    }
                    catch
                    {
                    }
                    // The reset continues after the swallowed close, so Con is set to null and the
                    // controls are reset whether or not closing succeeded.
                    comboBoxEntityFilter.DataSource = null;
                    comboBoxEntityFilter.Enabled = false;
                    
                    checkBoxEntityFilter.Checked = false;
                    checkBoxEntityFilter.Enabled = false;

                    MYOBEntities.MYOBConnection.GetInstance().Con = null;
                    strConnectedSoftware = String.Empty;
                    buttonBrowseFile.Enabled = false;
                    textBoxFileName.Text = String.Empty;

                    dataGridViewDataPreview.DataSource = null;
                    DeleteMappings.getInstance().Enabled = false;
                    buttonQuickBooksConnect.Enabled = true;

                    radioButtonConnectionWithDsn.Enabled = true;
                    radioButtonConnectionWithDsn.Checked = false;
                    radioButtonConnectioWithoutDSN.Enabled = true;
                    radioButtonConnectioWithoutDSN.Checked = false;

                    ((Button)sender).Text = "Connect";

                    // The credential inputs are enabled and emptied, so the user must enter all of
                    // them again to reconnect.
                    textBoxUserName.Enabled = true;
                    textBoxPassword.Enabled = true;
                    textBoxMYOBFile.Enabled = true;
                    textBoxMYOBApp.Enabled = true;

                    textBoxUserName.Text = String.Empty;
                    textBoxPassword.Text = String.Empty;
                    textBoxMYOBFile.Text = String.Empty;
                    textBoxMYOBApp.Text = String.Empty;

                    // Both browse buttons are enabled again, matching the text boxes they fill.
                    buttonAppBrowse.Enabled = true;
                    buttonMYOBbrowse.Enabled = true;

                    toolStripStatusLabelProduct.Text = String.Empty;
                    toolStripStatusLabelMajorVersion.Text = String.Empty;
                    toolStripStatusLabelMinorVersion.Text = String.Empty;
                    toolStripStatusLabelCountry.Text = String.Empty;
                    toolStripStatusLabelConnectionStatus.Text = String.Empty;

                    comboBoxDatatype.Items.Clear();

                    checkBoxAppendItems.Enabled = true;
                    checkBoxAppendItems.Checked = false;

                    checkBoxUpdatednewnames.Enabled = true;
                    checkBoxUpdatednewnames.Checked = false;

                    groupBoxFilter.Visible = false;
                    panelPaidStatus.Visible = false;
                    dataGridViewResult.Visible = false;
                    groupBoxExportFormat.Visible = false;

                    labelImportStatement.Enabled = false;
                    labelCodingTemplate.Enabled = false;
                    comboBoxCodingTemplate.Enabled = false;
                    comboBoxImportStatement.Enabled = false;
                    buttonPreviewImportStatement.Enabled = false;

                    Mappings.GetInstance().ConnectedSoft = String.Empty;
                    BriveVel.QBandMYOBMessage objQBandMYOBMessage = new BriveVel.QBandMYOBMessage(MessageCodes.GetValue("Zed Axis MSG067"));
                    objQBandMYOBMessage.ShowDialog();
                    return;
                }
                // These resets happen before validation, so even a connect attempt that fails
                // validation leaves the mapping deletion disabled and the entity filter cleared.
                DeleteMappings.getInstance().Enabled = false;

                comboBoxEntityFilter.DataSource = null;
                comboBoxEntityFilter.Enabled = false;

                checkBoxEntityFilter.Checked = false;
                checkBoxEntityFilter.Enabled = false;

                // The checks run in a fixed order, company file, then user name, then application,
                // and each blank field stops the attempt with its own message; the password may be
                // blank.
                if (textBoxMYOBFile.Text.Trim() == String.Empty)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG051"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                if (textBoxUserName.Text.Trim() == String.Empty)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG052"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    textBoxUserName.Focus();
                    return;
                }
                if (textBoxMYOBApp.Text.Trim() == String.Empty)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG050"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // As in the DSN handler, any MYOB connection and QuickBooks session are dropped
                // first, and failures are ignored.
                try
                {
                    MYOBEntities.MYOBConnection.GetInstance().CloseConnection();
                }
                catch
                {
                }
                try
                {
                    CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                    CommonUtilities.GetInstance().QBRequestProcessor.CloseConnection();
                }
                catch
                {
                }
                toolStripStatusLabelProduct.Text = String.Empty;

                try
                {
                    string connected = string.Empty;
                    // The typed user name, password, company file path and application path are
                    // passed as entered, and the return uses the same status-string rules as the
                    // DSN connect.
                    connected = MYOBEntities.MYOBConnection.GetInstance().OpenConnectionMYOB(this.textBoxUserName.Text, this.textBoxPassword.Text, this.textBoxMYOBFile.Text, this.textBoxMYOBApp.Text, "YOUR_MYOB_DEVELOPER_KEY");
                    // Only the file name goes in the status bar; for example "C:\Data\Shop.myo"
                    // becomes "Shop.myo".
                    string Filename = Path.GetFileName(this.textBoxMYOBFile.Text);
                    if (connected == Convert.ToString(true))
                    {
                        // On success the user name, company file and application path are stored
                        // under fixed keys; the password is not among the stored values.
                        DBConnection.MySqlDataAcess.StoreExportRegistry("MYOBUserName", textBoxUserName.Text);
                        DBConnection.MySqlDataAcess.StoreExportRegistry("MYOBCompanyFileName", textBoxMYOBFile.Text);
                        DBConnection.MySqlDataAcess.StoreExportRegistry("MYOBApplication", textBoxMYOBApp.Text);

                        buttonBrowseFile.Enabled = true;
                        textBoxFileName.Text = String.Empty;
                        // This path checks Has Headers every time it connects, while the DSN path
                        // checks it only when saved settings say so.
                        checkBoxHasHeaders.Checked = true;
                        groupBoxFileImport.Enabled = true;
                        groupBoxDataMapping.Enabled = true;
                        buttonImport.Enabled = true;
                        buttonHelp.Enabled = true;
                        labelDataMapingInfo.Text = "Match the columns from the import file to the corresponding fields in MYOB";
                        Mappings.GetInstance().ConnectedSoft = "MYOB";
                        BriveVel.CommonUtilities.GetInstance().MyobCompanyFile = this.textBoxMYOBFile.Text;
                        toolStripStatusLabelMajorVersion.Text = String.Empty;
                        toolStripStatusLabelMinorVersion.Text = String.Empty;
                        toolStripStatusLabelCountry.Text = String.Empty;
                        // The status text names the connected company file, while the DSN path
                        // takes its status text from a message code.
                        toolStripStatusLabelConnectionStatus.Text = String.Format("Application connected to {0} (MYOB Company file).", Filename);
                        this.strConnectedSoftware = "MYOB";
                        comboBoxDatatype.Items.Add("-Select-");
                        if (this.strConnectedSoftware.Equals("MYOB"))
                        {
                            comboBoxDatatype.Items.Add("Customer");
                            comboBoxDatatype.Items.Add("Item");
                            comboBoxDatatype.Items.Add("Sales Order");
                            comboBoxDatatype.Items.Add("Purchase Order");
                            comboBoxDatatype.Items.Add("Invoices");
                            comboBoxDatatype.SelectedIndex = 0;
                        }

                        importSettings = new BriveVel.ImportSettings(this.strConnectedSoftware);
                        importSettings.GetImportSettingsFromRegistry();

                        // This restore matches the DSN handler's, except that the header and
                        // mapping steps also require the file import tab to be selected.
                        if (importSettings != null)
                        {
                            //headerRow
                            if (importSettings.HeaderRow == "true")
                            {
                                checkBoxHasHeaders.Checked = true;
                            }
                            //sourceFileLocation
                            if (!String.IsNullOrEmpty(importSettings.Location))
                            {
                                this.textBoxFileName.Text = importSettings.Location;
                                this.openFileDialogBrowseFile.Filter = "Excel or text files(*.xls,*.xlsx,*.csv,*.txt)|*.xls;*.xlsx;*.csv;*.txt";
                                TransactionImporter current = GetInstance();
                                current.NewCount = 0;
                                current.FilePathTI = textBoxFileName.Text;
                                this.FillSheetNames();
                                BriveVel.CommonUtilities.GetInstance().SelectedMapping = null;
                                // The header handler runs here only when the file import tab is
                                // showing, a condition the DSN handler does not check at this
                                // step.
                                if (importSettings.HeaderRow == "true" && tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["tabPageFileImport"])
                                {
                                    this.checkBoxHasHeaders_CheckedChanged(sender, e);
                                }
                            }
                            //textFileOption
                            if (!String.IsNullOrEmpty(importSettings.TextFileOption))
                            {
                                if (importSettings.TextFileOption == "TabDelimited")
                                {
                                    radioButtonTab.Checked = true;
                                }
                                if (importSettings.TextFileOption == "CSVDelimited")
                                {
                                    radioButtoncomma.Checked = true;
                                }
                                if (importSettings.TextFileOption == "Delimited(|)")
                                {
                                    radioButtonPipe.Checked = true;
                                }
                                if (importSettings.TextFileOption == "Fixed")
                                {
                                    radioButtonFixed.Checked = true;
                                }
                                if (tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["tabPageFileImport"])
                                {
                                    radioButtoncomma_CheckedChanged(sender, e);
                                }
                            }
                            //mappingname
                            if (!String.IsNullOrEmpty(importSettings.MappingName) && tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["tabPageFileImport"])
                            {
                                if (comboBoxMappings.Items.Count > 2)
                                {
                                    comboBoxMappings.SelectedItem = importSettings.MappingName;
                                }
                            }
                        }
                        if (DBConnection.MySqlDataAcess.GetAutoNumberingStatus(strConnectedSoftware))
                            checkBoxAutoNumbering.Checked = true;
                        else
                            checkBoxAutoNumbering.Checked = false;

                        if (DBConnection.MySqlDataAcess.GetAddressDetailsStatus(strConnectedSoftware))
                            checkBoxAddressDetails.Checked = true;
                        else
                            checkBoxAddressDetails.Checked = false;

                        if (DBConnection.MySqlDataAcess.GetDuplicateStatus(strConnectedSoftware))
                            radioButtonDuplicate.Checked = true;
                        else
                            radioButtonDuplicate.Checked = false;

                        if (DBConnection.MySqlDataAcess.GetSkipStatus(strConnectedSoftware))
                            radioButtonSkip.Checked = true;
                        else
                            radioButtonSkip.Checked = false;

                        if (DBConnection.MySqlDataAcess.GetOverwriteStatus(strConnectedSoftware))
                            radioButtonOverwrite.Checked = true;
                        else
                            radioButtonOverwrite.Checked = false;

                        // The same fallback as the DSN path applies: if no handling option is
                        // stored as true, Duplicate is checked.
                        if (radioButtonDuplicate.Checked == false && radioButtonOverwrite.Checked == false && radioButtonSkip.Checked == false)
                            radioButtonDuplicate.Checked = true;

                        this.RetainExportSettings(this.strConnectedSoftware);

                        // Unlike the DSN handler, the DSN combo is not locked here; instead the
                        // credential boxes and browse buttons are locked below.
                        buttonQuickBooksConnect.Enabled = false;
                        radioButtonConnectionWithDsn.Enabled = false;
                        radioButtonConnectioWithoutDSN.Enabled = false;
                        ((Button)sender).Text = "Disconnect";

                        textBoxUserName.Enabled = false;
                        textBoxPassword.Enabled = false;
                        textBoxMYOBFile.Enabled = false;
                        textBoxMYOBApp.Enabled = false;
                        buttonAppBrowse.Enabled = false;
                        buttonMYOBbrowse.Enabled = false;

                        // The success dialog comes last, after every control has been set for the
                        // connected state.
                        BriveVel.QBandMYOBMessage objQBandMYOBMessage = new BriveVel.QBandMYOBMessage(MessageCodes.GetValue("Zed Axis MSG048"));
                        objQBandMYOBMessage.ShowDialog();
                    }
                    else
                    {
                        // An empty result returns before the password is cleared, so the typed
                        // password remains.
                        if (connected == string.Empty)
                        {
                            MessageBox.Show("Unable to Connect MYOB.Please try again.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        // For any other failure the password is cleared and focused, so the user
                        // can type it again straight away.
                        textBoxPassword.Text = String.Empty;
                        textBoxPassword.Focus();
                        if (connected.Contains("-"))
                        {
                            string[] words = connected.Split('-');
                            try
                            {
                                string error = words[1];
                                // When the hyphen-separated piece contains "Login details are
                                // incorrect", a message from MessageCodes is shown instead; for
                                // example "X-Login details are incorrect-Y" shows that message.
                                if (error.Contains("Login details are incorrect"))
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG075"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                                else
                                {
                                    MessageBox.Show(error, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                                return;
                            }
                            catch
                            {
                                MessageBox.Show(connected, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show(connected, "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Exceptions from the connect attempt and the success setup are caught here,
                    // and the outer catch handles failures that happen earlier.
                    MessageBox.Show(exc.Message.ToString());
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message.ToString());
            }
        }
        #endregion
    }
}

/*
 * Connects the import form to QuickBooks and lists MYOB ODBC data sources for a DSN-based
 * connection. The QuickBooks button acts as a toggle keyed on its caption. "Disconnect" closes the
 * QuickBooks request processor and resets the form. Any other caption closes existing QuickBooks
 * and MYOB connections, starts the startup background worker and shows a splash. It then continues
 * only if IsQBConnected is true, loading lists of items, accounts and tax codes, the data types,
 * the saved import settings and the duplicate-handling options. The DSN radio button scans the
 * ODBC data sources in the current-user and local-machine registry hives, and the non-DSN radio
 * button fills the MYOB fields from stored values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;
using Streams;
using DBConnection;
using MySql.Data.MySqlClient;
using System.Data.OleDb;
using System.Threading;
using System.Text;
using BriveVel;
using Microsoft.Win32;
using System.Management;

namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
        /// <summary>
        /// Handles the Click event of the buttonQuickBooksConnect control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonQuickBooksConnect_Click_1(object sender, EventArgs e)
        {
            // The caption is the only connection state this handler reads. It is set to
            // "Disconnect" after a successful connect and back to "Connect" after a disconnect, so
            // both branches must keep it in step with the real connection.
            if (((Button)sender).Text == "Disconnect")
            {
                // Disconnect path: close the QuickBooks session, then return every control that
                // the connect path enables or fills to its disconnected state.
                try
                {
                    ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).CloseConnection();
                    // Clearing strConnectedSoftware matters because the connect path below uses it
                    // to choose the data types, the file filter, the import settings and the
                    // stored option flags.
                    this.strConnectedSoftware = string.Empty;
                    ((Button)sender).Text = "Connect";
                    // The connection radio buttons are disabled while connected to QuickBooks (see
                    // the connect path), so they are re-enabled here.
                    radioButtonConnectionWithDsn.Enabled = true;
                    radioButtonConnectioWithoutDSN.Enabled = true;
                    toolStripStatusLabelProduct.Text = string.Empty;
                    toolStripStatusLabelMajorVersion.Text = string.Empty;
                    toolStripStatusLabelMinorVersion.Text = string.Empty;
                    toolStripStatusLabelCountry.Text = string.Empty;
                    toolStripStatusLabelConnectionStatus.Text = string.Empty;
                    buttonBrowseFile.Enabled = false;
                    textBoxFileName.Text = string.Empty;

                    // Dropping the grid's data source removes the preview of the previously loaded
                    // file, whose columns belonged to the closed company.
                    dataGridViewDataPreview.DataSource = null;
                    
                    DeleteMappings.getInstance().Enabled = false;

                    // The placeholder text replaces the company file name on the label and is also
                    // persisted under "QBCompanyFileName", so the stored value no longer names the
                    // closed company file.
                    QB_Connected_FileName = "Not connected to QuickBooks";
                    growLabelQBCompanyFile.Text = QB_Connected_FileName;
                    MySqlDataAcess.StoreExportRegistry("QBCompanyFileName", QB_Connected_FileName);

                    // The data type list is emptied; the connect path rebuilds it from "-Select-"
                    // onward.
                    comboBoxDatatype.Items.Clear();
                    checkBoxAppendItems.Enabled = true;
                    checkBoxAppendItems.Checked = false;
                    checkBoxUpdatednewnames.Enabled = true;
                    checkBoxUpdatednewnames.Checked = false;
                    groupBoxFilter.Visible = false;
                    panelPaidStatus.Visible = false;
                    dataGridViewResult.Visible = false;
                    groupBoxExportFormat.Visible = false;
                    // Pairs with the connect path, which sets ConnectedSoft to "QuickBooks"; an
                    // empty value marks that no accounting software is attached to the mappings.
                    Mappings.GetInstance().ConnectedSoft = string.Empty;

                    // Statement-import and coding-template controls are switched off together with
                    // their preview button.
                    labelImportStatement.Enabled = false;
                    labelCodingTemplate.Enabled = false;
                    comboBoxCodingTemplate.Enabled = false;
                    comboBoxImportStatement.Enabled = false;


                    buttonPreviewImportStatement.Enabled = false;
                    // The confirmation text is looked up by message code and shown modally, so the
                    // handler finishes only after the user closes it.
                    QBandMYOBMessage iMessage = new QBandMYOBMessage(MessageCodes.GetValue("Zed Axis MSG066"));
                    iMessage.ShowDialog();

                }
                catch (Exception exc)
                {
                    // If CloseConnection or any later step throws, its message is shown and the
                    // handler returns. The steps after the one that failed never run, so the
                    // button text and some controls can stay as they were while connected.
                    MessageBox.Show(exc.Message.ToString(), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // Returning here keeps the disconnect path out of the shared connect code that
                // follows the if/else.
                return;
            }
            else
            {
                // Connect path. Any leftover status text is cleared before the new attempt.
                toolStripStatusLabelConnectionStatus.Text = string.Empty;
                // Any existing QuickBooks session is closed first. A failure, for example when no
                // session is open, is ignored on purpose so the connect attempt still proceeds.
                try
                {
                    ((Interop.QBXMLRP2.IRequestProcessor4)CommonUtilities.GetInstance().QBRequestProcessor).CloseConnection();
                }
                catch
                {
                }

                // An open MYOB connection is closed the same way, so only one accounting package
                // is attached after this handler; errors are ignored.
                try
                {
                    MYOBEntities.MYOBConnection.GetInstance().CloseConnection();
                }
                catch
                {
                }
                // Blocks the UI thread for one second before the background worker is started.
                Thread.Sleep(1000);
                // RunWorkerAsync throws InvalidOperationException when the worker is already
                // running, so the worker is only started if it is idle; otherwise the running work
                // is left alone.
                if (!this.backgroundWorkerStartupProcessLoader.IsBusy)
                {
                    this.backgroundWorkerStartupProcessLoader.RunWorkerAsync();
                }
                // The splash is shown with the "Connecting to QuickBooks" caption. After it,
                // IsQBConnected decides whether the rest of the handler runs.
                CommonUtilities.ShowSplash("Connecting to QuickBooks", true);
                // When the connection did not succeed, the handler returns with the caption still
                // unchanged, so the next click tries to connect again.
                if (!this.IsQBConnected)
                {
                    return;
                }
            }

            // Status bar labels show the version and country values that CommonUtilities holds for
            // the current connection.
            toolStripStatusLabelMajorVersion.Text = CommonUtilities.GetInstance().MajorVersion.ToString();
            toolStripStatusLabelMinorVersion.Text = CommonUtilities.GetInstance().MinorVersion.ToString();
            toolStripStatusLabelCountry.Text = CommonUtilities.GetInstance().CountryVersion.ToString();
            buttonBrowseFile.Enabled = true;
            textBoxFileName.Enabled = true;
            groupBoxFileImport.Enabled = true;
            groupBoxDataMapping.Enabled = true;
            buttonImport.Enabled = true;
            buttonHelp.Enabled = true;

            // The mapping hint and ConnectedSoft switch the mapping screen over to QuickBooks
            // fields.
            labelDataMapingInfo.Text = "Match the columns from the import file to the corresponding fields in QuickBooks";
            Mappings.GetInstance().ConnectedSoft = "QuickBooks";

            // QB_Connected_FileName is shown on the label, copied into CommonUtilities.CompanyFile
            // and persisted, mirroring the placeholder written on disconnect.
            growLabelQBCompanyFile.Text = QB_Connected_FileName;
            CommonUtilities.GetInstance().CompanyFile = QB_Connected_FileName;
            MySqlDataAcess.StoreExportRegistry("QBCompanyFileName", QB_Connected_FileName);
            ((Button)sender).Text = "Disconnect";

            QBandMYOBMessage connectedMessage = new QBandMYOBMessage(MessageCodes.GetValue("Zed Axis MSG068"));
            connectedMessage.ShowDialog();

            // Both MYOB connection modes are unchecked and disabled while QuickBooks is connected;
            // the disconnect path re-enables them.
            radioButtonConnectionWithDsn.Checked = false;
            radioButtonConnectionWithDsn.Enabled = false;
            radioButtonConnectioWithoutDSN.Checked = false;
            radioButtonConnectioWithoutDSN.Enabled = false;

            // The item list for mapping is built from QuickBooks items, with account names merged
            // in. The label text, which now holds the company file name, is passed to each query.
            QBItemListCollection instance = new QBItemListCollection();
            List<string> items = instance.GetAllItemsList(growLabelQBCompanyFile.Text);
            QBAccountQueryListCollection accountInstance = new QBAccountQueryListCollection();

            List<string> accounts = accountInstance.GetAllAccountList(growLabelQBCompanyFile.Text);

            // Account name/type pairs are only published when the query returned rows. An empty
            // result leaves any previously stored ComboboxAccountType table in place.
            DataTable dtAccInfo = accountInstance.GetAllAccountNameType(growLabelQBCompanyFile.Text);
            if (dtAccInfo.Rows.Count > 0)
            {
                CommonUtilities.GetInstance().ComboboxAccountType = dtAccInfo;
            }
           
            // Accounts are appended only when not already present. List.Contains compares strings
            // by exact case-sensitive equality. Example: items ["A","B"] and accounts ["B","C"]
            // give ["A","B","C"].
            foreach (string account in accounts)
            {
                if (!items.Contains(account))
                {
                    items.Add(account);
                }
            }

            // "<None>" is inserted after the merge, so it always sits at index 0 and is never
            // affected by the duplicate check. The example becomes ["<None>","A","B","C"].
            items.Insert(0, "<None>");

            CommonUtilities.GetInstance().ItemList = items;

            // Tax codes for the same company file are loaded through their own collection type.
            QBTaxCodeListCollection instanceTaxCode = new QBTaxCodeListCollection();
            instanceTaxCode.PopulateTaxCodeList(growLabelQBCompanyFile.Text);
            
            // The list is rebuilt from scratch with "-Select-" first, so index 0 is the no-choice
            // entry.
            comboBoxDatatype.Items.Clear();
            comboBoxDatatype.Items.Add("-Select-");

            // The QuickBooks data types and the selection of index 0 depend on the value
            // strConnectedSoftware holds at this point. Otherwise the list holds only "-Select-"
            // and nothing is selected.
            if (strConnectedSoftware.Equals("QuickBooks"))
            {
                comboBoxDatatype.Items.Add("Customer");
                comboBoxDatatype.Items.Add("Vendor");
                comboBoxDatatype.Items.Add("Employee");
                comboBoxDatatype.Items.Add("Other");
                comboBoxDatatype.Items.Add("TransferInventory");
                comboBoxDatatype.Items.Add("NonInventoryItemList");
                comboBoxDatatype.Items.Add("Item");
                comboBoxDatatype.Items.Add("ItemService");
                comboBoxDatatype.Items.Add("Sales Order");
                comboBoxDatatype.Items.Add("Purchase Order");
                comboBoxDatatype.Items.Add("Invoices");
                comboBoxDatatype.Items.Add("Sales Receipts");
                comboBoxDatatype.Items.Add("Credit Memo");
                comboBoxDatatype.Items.Add("Receive Payments");
                comboBoxDatatype.Items.Add("Bills");
                comboBoxDatatype.Items.Add("Bill Payment-Cheque");
                comboBoxDatatype.Items.Add("Bill Payment-CreditCard");

                comboBoxDatatype.Items.Add("Check");
                comboBoxDatatype.Items.Add("Credit Card Charges");
                comboBoxDatatype.Items.Add("Journal Entries");
                comboBoxDatatype.Items.Add("Time Entries");
                comboBoxDatatype.Items.Add("Price Level");
                /* Reports DataType*/
                comboBoxDatatype.Items.Add("GeneralDetailReport");
                comboBoxDatatype.Items.Add("GeneralSummaryReport");
                comboBoxDatatype.SelectedIndex = 0;
            }

            {
                // Import settings are recreated for the connected software name on every connect
                // and loaded from stored values. The restore below runs only when a file location
                // was saved.
                importSettings = new ImportSettings(this.strConnectedSoftware);
                importSettings.GetImportSettingsFromRegistry();

                if (importSettings != null && !string.IsNullOrEmpty(importSettings.Location))
                {
                    textBoxFileName.Text = importSettings.Location;

                    // The QuickBooks filter admits .xml files; the other filter omits them. The
                    // filter stays on the shared dialog until another handler replaces it.
                    if (this.strConnectedSoftware == "QuickBooks")
                    {
                        openFileDialogBrowseFile.Filter = "Excel or Text or Xml or IIF files(*.xls,*.xlsx,*.csv,*.txt,*.xml,*.iif,*.qif,*.qfx,*.ofx,*.qbo)|*.xls;*.xlsx;*.csv;*.txt;*.xml;*.iif;*.qif;*.qfx;*.ofx;*.qbo";
                    }
                    else
                    {
                        openFileDialogBrowseFile.Filter = "Excel or Text(*.xls,*.xlsx,*.csv,*.txt,*.qif,*.qfx,*.ofx,*.qbo,*.iif)|*.xls;*.xlsx;*.csv;*.txt;*.qif;*.qfx;*.ofx;*.qbo;*.iif";
                    }

                    // The shared form instance gets its new-record count reset and the restored
                    // path, so later import steps use this file.
                    TransactionImporter transaction = TransactionImporter.GetInstance();

                    transaction.NewCount = 0;
                    transaction.FilePathTI = textBoxFileName.Text;
                    // Sheet names are only read when the saved file still exists on disk.
                    if(System.IO.File.Exists(textBoxFileName.Text))
                        FillSheetNames();
                    // Any previously selected mapping is cleared because it may not fit the
                    // restored file.
                    CommonUtilities.GetInstance().SelectedMapping = null;

                    // A missing file takes the else branch and empties the file name box, so a
                    // stale path is not offered.
                    if (System.IO.File.Exists(textBoxFileName.Text))
                    {
                        // The extension is normalised before comparison. Example: "Sales.XLSX"
                        // gives ".XLSX", then "XLSX" after the trim and "xlsx" after lower-casing.
                        string ext = System.IO.Path.GetExtension(importSettings.Location).TrimStart('.').ToLower();
                        if (ext == "xml")
                        {
                            // XML files skip the header and delimiter options and get their own
                            // control setup.
                            EnableControlsForXml();
                        }
                        else
                        {
                            // HeaderRow is stored as text and only the exact string "true" turns
                            // headers on. The handler is also called directly because setting
                            // Checked raises CheckedChanged only when the value actually changes.
                            if (importSettings.HeaderRow == "true")
                            {
                                checkBoxHasHeaders.Checked = true;
                                checkBoxHasHeaders_CheckedChanged(sender, e);
                            }
                            // Each stored option string selects at most one delimiter radio
                            // button. An unrecognised value checks none of them, but the comma
                            // handler still runs once.
                            if (!string.IsNullOrEmpty(importSettings.TextFileOption))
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

                                // Called directly for the same reason as the header handler: the
                                // chosen radio button may already have been checked, in which case
                                // no event fires.
                                radioButtoncomma_CheckedChanged(sender, e);
                            }
                            // The saved mapping is reselected only while the file import tab is
                            // showing and the mapping combo holds more than two entries.
                            if (!string.IsNullOrEmpty(importSettings.MappingName) && tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["tabPageFileImport"])
                            {
                                if (comboBoxMappings.Items.Count > 2)
                                    comboBoxMappings.SelectedItem = importSettings.MappingName;
                            }
                        }
                    }
                    else
                    {
                        textBoxFileName.Text = string.Empty;
                    }

                }



            }

            // Auto numbering and address details checkboxes are set from stored per-software
            // flags. Both branches assign, so each box always ends in a known state.
            if (MySqlDataAcess.GetAutoNumberingStatus(this.strConnectedSoftware))
            {
                checkBoxAutoNumbering.Checked = true;
            }
            else
            {
                checkBoxAutoNumbering.Checked = false;
            }

            if (MySqlDataAcess.GetAddressDetailsStatus(this.strConnectedSoftware))
            {
                checkBoxAddressDetails.Checked = true;
            }
            else
            {
                checkBoxAddressDetails.Checked = false;
            }

            // The three duplicate-handling radio buttons are set one after another from their
            // stored flags, in the order duplicate, skip, overwrite.
            if (MySqlDataAcess.GetDuplicateStatus(this.strConnectedSoftware))
            {
                radioButtonDuplicate.Checked = true;
            }
            else
            {
                radioButtonDuplicate.Checked = false;
            }

            if (MySqlDataAcess.GetSkipStatus(this.strConnectedSoftware))
            {
                radioButtonSkip.Checked = true;
            }
            else
            {
                radioButtonSkip.Checked = false;
            }

            if (MySqlDataAcess.GetOverwriteStatus(this.strConnectedSoftware))
            {
                radioButtonOverwrite.Checked = true;
            }
            else
            {
                radioButtonOverwrite.Checked = false;
            }

            // When no stored flag selected any of the three, "duplicate" is the default, so one
            // option is always checked after connecting.
            if (!radioButtonDuplicate.Checked && !radioButtonOverwrite.Checked && !radioButtonSkip.Checked)
            {
                radioButtonDuplicate.Checked = true;
            }

            // Export settings for the same software name are restored last, after the import
            // options.
            RetainExportSettings(this.strConnectedSoftware);
        }

        /// <summary>
        /// Handles the Click event of the buttonQuickBooksFile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonQuickBooksFile_Click_1(object sender, EventArgs e)
        {
            // Sets the shared open-file dialog to QuickBooks company files (*.qbw) and shows it.
            // The filter stays until another handler such as the connect path replaces it.
            openFileDialogBrowseFile.Filter = "QuickBooks Company File|*.qbw";
            DialogResult result = openFileDialogBrowseFile.ShowDialog();
        }


        /// <summary>
        /// Handles the CheckedChanged event of the radioButtonConnectionWithDsn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void radioButtonConnectionWithDsn_CheckedChanged_1(object sender, EventArgs e)
        {
            try
            {
                // On selection, the MYOB DSN combo is filled from registry DSNs whose driver
                // matches the version and country of their company file. On deselection, the combo
                // is emptied.
                if (radioButtonConnectionWithDsn.Checked)
                {
                    // The password is never restored from storage and is cleared whenever the mode
                    // changes.
                    textBoxPassword.Text = string.Empty;
                    RegistryKey hkcu;
                    hkcu = Registry.CurrentUser;
                    // Under this key, each value name is a user DSN name and its data is the name
                    // of the driver that DSN uses.
                    string keyPath = @"Software\ODBC\ODBC.INI\ODBC Data Sources";
                    RegistryKey regSubKey = hkcu.OpenSubKey(keyPath);
                    if (regSubKey != null)
                    {
                        string act_version = string.Empty;
                        string strCompanyCountry = string.Empty;
                        string MYOB_Version = string.Empty;

                        StringBuilder sb = new StringBuilder(string.Empty);
                        StringBuilder sbCountry = new StringBuilder(string.Empty);
                        string actSchema = string.Empty;
                        // The version, country and chosen driver variables are declared outside
                        // this loop and are not reset for each DSN.
                        foreach (string values in regSubKey.GetValueNames())
                        {
                            if (regSubKey.GetValue(values) != null)
                            {
                                // Only DSNs whose driver name contains "MYO" get the version and
                                // country lookup.
                                if (regSubKey.GetValue(values).ToString().Contains("MYO"))
                                {
                                    // Each DSN has its own key under ODBC.INI; the first value
                                    // named "DataFile" gives the company file path passed to the
                                    // lookups.
                                    RegistryKey regOdbcINIsub = hkcu.OpenSubKey(@"Software\ODBC\ODBC.INI\" + values);
                                    if (regOdbcINIsub != null)
                                    {
                                        foreach (string subValuesHKCU in regOdbcINIsub.GetValueNames())
                                        {
                                            if (subValuesHKCU == "DataFile")
                                            {
                                                actSchema = regOdbcINIsub.GetValue(subValuesHKCU).ToString();
                                                break;
                                            }
                                        }
                                        // The helper writes into the StringBuilder. Its text is
                                        // read only when the return value is above zero; otherwise
                                        // act_version is not updated here.
                                        if (GetCompanyFileVersion(actSchema, sb) > 0)
                                        {
                                            act_version = sb.ToString();
                                        }

                                        if (GetCountry(actSchema, sbCountry) > 0)
                                        {
                                            strCompanyCountry = sbCountry.ToString();
                                        }
                                        // Spaces are removed and the country is lower-cased before
                                        // matching. Example: "New Zealand" becomes "newzealand".
                                        strCompanyCountry = strCompanyCountry.Replace(" ", string.Empty).ToLower();
                                        // Each country branch maps the file version to the driver
                                        // name such a file needs. Example: country "newzealand"
                                        // with version "12" selects "MYONZ0801". An unlisted
                                        // version falls to the country's default.
                                        if (strCompanyCountry == "australia")
                                        {
                                            switch (act_version)
                                            {
                                                case "12.5":
                                                    MYOB_Version = "MYOAU0901";
                                                    break;
                                                case "12.4":
                                                    MYOB_Version = "MYOAU0801";
                                                    break;
                                                case "11.1":
                                                    MYOB_Version = "MYOB_ODBC_AU7";
                                                    break;
                                                default:
                                                    MYOB_Version = "MYOAU1001";
                                                    break;
                                            }


                                        }
                                        if (strCompanyCountry == "newzealand")
                                        {
                                            switch (act_version)
                                            {
                                                case "12":
                                                    MYOB_Version = "MYONZ0801";
                                                    break;
                                                case "11.1":
                                                    MYOB_Version = "MYOB_ODBC_NZ7";
                                                    break;
                                                default:
                                                    MYOB_Version = "MYONZ1001";
                                                    break;
                                            }

                                        }
                                        // The Malaysia and Singapore branches have no default, so
                                        // any version other than "11" leaves MYOB_Version
                                        // unchanged.
                                        if (strCompanyCountry == "malaysia")
                                        {
                                            switch (act_version)
                                            {
                                                case "11":
                                                    MYOB_Version = "MYOB_ODBC_MY7";
                                                    break;
                                            }
                                        }
                                        if (strCompanyCountry == "singapore")
                                        {
                                            switch (act_version)
                                            {
                                                case "11":
                                                    MYOB_Version = "MYOB_ODBC_MY7";
                                                    break;
                                            }
                                        }
                                        if (strCompanyCountry == "hongkong")
                                        {
                                            switch (act_version)
                                            {
                                                case "11.9":
                                                    MYOB_Version = "MYOHK0801";
                                                    break;
                                                default:
                                                    MYOB_Version = "MYOHK1001";
                                                    break;
                                            }
                                        }
                                        if (strCompanyCountry == "unitedkingdom")
                                        {
                                            switch (act_version)
                                            {
                                                case "12":
                                                    MYOB_Version = "MYOUK0801";
                                                    break;
                                                case "11":
                                                    MYOB_Version = "MYOB_ODBC";
                                                    break;
                                                default:
                                                    MYOB_Version = "MYOUK1001";
                                                    break;
                                            }
                                        }
                                        if (strCompanyCountry == "unitedstates")
                                        {
                                            switch (act_version)
                                            {
                                                case "13":
                                                    MYOB_Version = "MYOUS0901";
                                                    break;
                                                case "12":
                                                    MYOB_Version = "MYOB_US08";
                                                    break;
                                                case "11":
                                                    MYOB_Version = "MYOB_ODBC";
                                                    break;
                                                default:
                                                    MYOB_Version = "MYOUS1001";
                                                    break;
                                            }
                                        }
                                    }
                                }


                                // This comparison runs for every DSN with non-null data. A DSN is
                                // added when its driver name equals the current MYOB_Version, the
                                // value the mapping above selects for MYOB DSNs.
                                if (regSubKey.GetValue(values).ToString() == MYOB_Version)
                                {
                                    // Items are appended without a duplicate check, and the combo
                                    // is only cleared when this mode is deselected.
                                    comboBoxMYOBOdbc.Items.Add(values);
                                }
                            }
                        }
                    }

                    // The same scan is repeated for machine-wide DSNs with a separate set of
                    // variables. Matches are appended after the user DSNs.
                    RegistryKey hlm = Registry.LocalMachine;
                    RegistryKey regSubKey2 = hlm.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources");
                    if (regSubKey2 != null)
                    {
                        string act_version1 = string.Empty;
                        string strCompanyCountry1 = string.Empty;
                        string MYOB_Version1 = string.Empty;

                        StringBuilder sb1 = new StringBuilder(string.Empty);
                        StringBuilder sbCountry1 = new StringBuilder(string.Empty);
                        string actSchema1 = string.Empty;


                        foreach (string values in regSubKey2.GetValueNames())
                        {
                            if (regSubKey2.GetValue(values) != null)
                            {
                                if (regSubKey2.GetValue(values).ToString().Contains("MYO"))
                                {
                                    // The per-DSN key is opened under the local-machine hive;
                                    // registry key names are not case-sensitive, so "Software"
                                    // matches "SOFTWARE".
                                    RegistryKey regOdbcINIsub = hlm.OpenSubKey(@"Software\ODBC\ODBC.INI\" + values);
                                    if (regOdbcINIsub != null)
                                    {
                                        foreach (string subValuesHKLM in regOdbcINIsub.GetValueNames())
                                        {
                                            if (subValuesHKLM == "DataFile")
                                            {
                                                actSchema1 = regOdbcINIsub.GetValue(subValuesHKLM).ToString();
                                                break;
                                            }
                                        }
                                        // As in the first scan, the version and country are taken
                                        // only when the helper returns a value above zero.
                                        if (GetCompanyFileVersion(actSchema1, sb1) > 0)
                                        {
                                            act_version1 = sb1.ToString();
                                        }
                                        if (GetCountry(actSchema1, sbCountry1) > 0)
                                        {
                                            strCompanyCountry1 = sbCountry1.ToString();
                                        }

                                        // Same normalisation and country/version mapping as in the
                                        // first scan, applied to the machine-wide DSN.
                                        strCompanyCountry1 = strCompanyCountry1.Replace(" ", string.Empty).ToLower();
                                        if (strCompanyCountry1 == "australia")
                                        {
                                            switch (act_version1)
                                            {
                                                case "12.5":
                                                    MYOB_Version1 = "MYOAU0901";
                                                    break;
                                                case "12.4":
                                                    MYOB_Version1 = "MYOAU0801";
                                                    break;
                                                case "11.1":
                                                    MYOB_Version1 = "MYOB_ODBC_AU7";
                                                    break;
                                                default:
                                                    MYOB_Version1 = "MYOAU1001";
                                                    break;
                                            }

                                        }
                                        if (strCompanyCountry1 == "newzealand")
                                        {
                                            switch (act_version1)
                                            {
                                                case "12":
                                                    MYOB_Version1 = "MYONZ0801";
                                                    break;
                                                case "11.1":
                                                    MYOB_Version1 = "MYOB_ODBC_NZ7";
                                                    break;
                                                default:
                                                    MYOB_Version1 = "MYONZ1001";
                                                    break;
                                            }


                                        }
                                        if (strCompanyCountry1 == "malaysia")
                                        {
                                            switch (act_version1)
                                            {
                                                case "11":
                                                    MYOB_Version1 = "MYOB_ODBC_MY7";
                                                    break;
                                            }
                                        }
                                        if (strCompanyCountry1 == "singapore")
                                        {
                                            switch (act_version1)
                                            {
                                                case "11":
                                                    MYOB_Version1 = "MYOB_ODBC_MY7";
                                                    break;
                                            }
                                        }
                                        if (strCompanyCountry1 == "hongkong")
                                        {
                                            switch (act_version1)
                                            {
                                                case "11.9":
                                                    MYOB_Version1 = "MYOHK0801";
                                                    break;
                                                default:
                                                    MYOB_Version1 = "MYOHK1001";
                                                    break;
                                            }
                                        }
                                        if (strCompanyCountry1 == "unitedkingdom")
                                        {
                                            switch (act_version1)
                                            {
                                                case "12":
                                                    MYOB_Version1 = "MYOUK0801";
                                                    break;
                                                case "11":
                                                    MYOB_Version1 = "MYOB_ODBC";
                                                    break;
                                                default:
                                                    MYOB_Version1 = "MYOUK1001";
                                                    break;
                                            }
                                        }
                                        if (strCompanyCountry1 == "unitedstates")
                                        {
                                            switch (act_version1)
                                            {
                                                case "13":
                                                    MYOB_Version1 = "MYOUS0901";
                                                    break;
                                                case "12":
                                                    MYOB_Version1 = "MYOB_US08";
                                                    break;
                                                case "11":
                                                    MYOB_Version1 = "MYOB_ODBC";
                                                    break;
                                                default:
                                                    MYOB_Version1 = "MYOUS1001";
                                                    break;
                                            }
                                        }
                                    }
                                }


                                // A machine-wide DSN is listed when its driver name equals
                                // MYOB_Version1.
                                if (regSubKey2.GetValue(values).ToString() == MYOB_Version1)
                                {
                                    comboBoxMYOBOdbc.Items.Add(values);
                                }
                            }
                        }
                    }
                    // The first listed DSN is preselected when any were found. If none were found,
                    // nothing is selected.
                    if (comboBoxMYOBOdbc.Items != null && comboBoxMYOBOdbc.Items.Count > 0)
                    {
                        comboBoxMYOBOdbc.SelectedIndex = 0;
                    }
                    // The connect button caption is reset, and the DSN group replaces the non-DSN
                    // group.
                    buttonConnectMYOB.Text = "Connect";
                    groupBoxMYOBWithoutDSN.Visible = false;
                    groupBoxConnectMYOBWithDsn.Visible = true;
                }
                else
                {
                    // Emptying the combo here lets the next selection rebuild the list without
                    // carrying over old entries.
                    if (comboBoxMYOBOdbc.Items != null)
                    {
                        comboBoxMYOBOdbc.Items.Clear();
                    }
                    groupBoxConnectMYOBWithDsn.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // Any registry or lookup failure is logged with its message, stack trace and
                // source, and the user sees only a generic message.
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                CommonUtilities.WriteErrorLog(ex.Source.ToString());
                MessageBox.Show("Unable to perform this operations.", "Zed Axis");
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the radioButtonConnectioWithoutDSN control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void radioButtonConnectioWithoutDSN_CheckedChanged_1(object sender, EventArgs e)
        {
            if (radioButtonConnectioWithoutDSN.Checked)
            {
                // User name, company file and application are restored from stored connection
                // values. The password is always left empty so it must be typed again.
                textBoxUserName.Text = GetConnectionValueFromReg("MYOBUserName");
                textBoxPassword.Text = string.Empty;
                textBoxMYOBFile.Text = GetConnectionValueFromReg("MYOBCompanyFileName");
                textBoxMYOBApp.Text = GetConnectionValueFromReg("MYOBApplication");
                buttonConnectMYOB.Text = "Connect";
                groupBoxConnectMYOBWithDsn.Visible = false;
                groupBoxMYOBWithoutDSN.Visible = true;
            }
            else
            {
                // On deselection, the password is cleared and the non-DSN group is hidden; the
                // other fields keep their text.
                textBoxPassword.Text = string.Empty;
                groupBoxMYOBWithoutDSN.Visible = false;
            }
        }
    }
}

/*
 * Loads unread mail messages with their stored attachments, runs each through message rules, and
 * then either sends it to automatic inbound processing or counts it as received, as the shared
 * IsInboundFlag decides. Import and export choices made on the form are written through the
 * importSettings and exportSettings objects and later read back into the controls. The export
 * filters split into two groups by the connected software name. An XML import file is checked for
 * a qbxml request layout, and that check also records the transaction type in the shared
 * CommonUtilities instance. getDataSet then cuts a loaded DataSet down to the columns named by the
 * mapping keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Net.Mail;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using System.Management;
using System.ServiceProcess;
using Microsoft.Win32;
using BriveVel;
using EDI.Constant;
using Interop.QBXMLRP2;
using System.Net.NetworkInformation;
using System.Xml.Schema;
using System.Security.Cryptography;
using System.Data.OleDb;
using System.Data.Common;
using Microsoft.VisualBasic;
using MySql.Data.MySqlClient;

namespace TransactionImporter
{
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        /// <summary>
        /// Looks up one named value under a connection subkey of the current user's registry hive
        /// and returns it as text. The result is an empty string when the subkey is absent, when no
        /// value has that name, or when reading fails. Failures are written to the error log with
        /// their stack trace and not thrown, so a caller cannot tell a missing value from an error.
        /// </summary>
        public static string GetConnectionValueFromReg(string exportType)
        {
            string strKeyValue = string.Empty;
            try
            {
                RegistryKey key;
                key = Registry.CurrentUser;
                // OpenSubKey with one argument opens the key read-only and returns null if it does
                // not exist, and the check below turns that into an empty result.
                RegistryKey conn = key.OpenSubKey(@"SOFTWARE\PririLor\Connection");
                if (conn != null)
                {
                    string[] str = conn.GetValueNames();
                    foreach (string str1 in str)
                    {
                        // The == test is an ordinal, case-sensitive match, so a stored name that
                        // differs from exportType only in letter case is not returned. Because the
                        // names are scanned first, GetValue is only called for a name known to
                        // exist.
                        if (str1 == exportType)
                        {
                            strKeyValue = conn.GetValue(exportType).ToString();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                CommonUtilities.WriteErrorLog(Ex.Message.ToString());
                CommonUtilities.WriteErrorLog(Ex.StackTrace.ToString());
            }
            return strKeyValue;
        }

        /// <summary>
        /// Rebuilds each unread mail row as a Message with its attachments and passes it first to
        /// IsMessageRule, then to inbound processing or the received counter. Its signature matches
        /// an event handler, and sender and e are handed on unchanged to
        /// IsAutomaticInboundProcessing.
        /// </summary>
        public void SetMessageProp(object sender, EventArgs e)
        {
            EDI.Message.MailAttachment attach;
            attach = new EDI.Message.MailAttachment();
            using (DataSet ds = MailSettings.MailSetup.GetUnReadMail())
            {
                try
                {
                    // An empty result set skips all work. A DataSet with no tables throws here,
                    // and the outer catch logs it.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dataRow in ds.Tables[0].Rows)
                        {
                            try
                            {
                                EDI.Message.Message m;
                                m = new EDI.Message.Message();
                                m.MessageID = Convert.ToInt32(dataRow["MessageID"]);
                                m.MessageDate = Convert.ToDateTime(dataRow["MessageDate"].ToString());
                                // A null ArchiveDate column becomes an empty string through
                                // ToString, so the date is parsed only when one is stored and is
                                // otherwise left at the Message default.
                                if (dataRow["ArchiveDate"].ToString() != string.Empty)
                                {
                                    m.ArchiveDate = Convert.ToDateTime(dataRow["ArchiveDate"].ToString());
                                }
                                m.FromAddress = dataRow["FromAddress"].ToString();
                                m.ToAddress = dataRow["ToAddress"].ToString();
                                m.RefMessageId = dataRow["RefMessageID"].ToString();
                                m.Subject = dataRow["Subject"].ToString();
                                m.Body = dataRow["Body"].ToString();
                                m.Status = dataRow["Status"].ToString();
                                m.Cc = dataRow["Cc"].ToString();
                                // ReadFlag goes through a string before conversion, so an empty or
                                // non-numeric value throws FormatException. The per-message catch
                                // logs it and the loop moves on to the next row.
                                m.ReadFlag = Convert.ToInt32(dataRow["ReadFlag"].ToString());
                                using (DataSet dsAttach = (DataSet)MailSettings.MailSetup.GetAttchmentById(m.MessageID))
                                {
                                    if (dsAttach != null)
                                    {
                                        foreach (DataRow drow in dsAttach.Tables[0].Rows)
                                        {
                                            // A new attachment object is made for each row, so
                                            // every entry added to MailAttachment is a separate
                                            // instance.
                                            attach = new EDI.Message.MailAttachment();
                                            attach.AttachID = Convert.ToInt32(drow["AttachID"]);
                                            attach.AttachName = drow["AttachName"].ToString();
                                            // The stored attachment bytes are turned into text as
                                            // UTF-8, as the File import tab reads the same file.
                                            attach.AttachFile = Encoding.UTF8.GetString((byte[])drow["AttachFile"]);
                                            attach.MessageID = Convert.ToInt32(drow["MessageId"]);
                                            attach.Status = drow["Status"].ToString();
                                            m.MailAttachment.Add(attach);
                                        }
                                    }
                                }

                                // Rules are applied before the inbound choice, so every message passes
                                // through them whichever branch follows, once for each attachment.
                                foreach (EDI.Message.MailAttachment mailAttach in m.MailAttachment)
                                    IsMessageRule(m, mailAttach);
                                // A message with no attachments still gets one rule pass, with a
                                // newly created empty attachment object, so IsMessageRule always
                                // receives a non-null attachment.
                                if (m.MailAttachment.Count == 0)
                                    IsMessageRule(m, new EDI.Message.MailAttachment());

                                // The flag is read from the shared CommonUtilities instance for
                                // each message, not once for the whole batch.
                                if (CommonUtilities.GetInstance().IsInboundFlag)
                                    IsAutomaticInboundProcessing(m.MessageID, sender, e);
                                else
                                    CommonUtilities.GetInstance().RecievedCount = CommonUtilities.GetInstance().RecievedCount + 1;
                            }
                            catch (Exception Ex)
                            {
                                // An error in one message is logged and the next message is still read.
                                CommonUtilities.WriteErrorLog(Ex.Message.ToString());
                                CommonUtilities.WriteErrorLog(Ex.StackTrace.ToString());
                            }
                        }
                    }
                }
                catch (Exception Ex)
                {
                    CommonUtilities.WriteErrorLog(Ex.Message.ToString());
                    CommonUtilities.WriteErrorLog(Ex.StackTrace.ToString());
                }

            }
        }

        /// <summary>
        /// The paid-status choice is enabled only while its check box is ticked. SaveExportSettings
        /// writes the combo's value only when that same box is checked.
        /// </summary>
        private void checkBoxPaidStatus_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxPaidStatus.Checked)
                comboBoxPaidStatus.Enabled = true;
            else
                comboBoxPaidStatus.Enabled = false;
        }

        private void comboBoxPaidStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is chosen, and SelectedItem would then be null, so
            // the guard keeps paidStatus at its previous value instead of throwing.
            if (comboBoxPaidStatus.SelectedIndex != -1) paidStatus = comboBoxPaidStatus.SelectedItem.ToString();
        }

        /// <summary>
        /// Shows license details in a message box with three outcomes: not activated, activated but
        /// not online (reported as activated by phone), or online activated. In the last case the
        /// product and each licensed module are listed.
        /// </summary>
        private void buttonLicenseInfo_Click_1(object sender, EventArgs e)
        {
            if (clsProtectCS.LPIsActivated() == 1)
            {
                if (clsProtectCS.IsOnlineActivatedLP() == 1)
                {
                    String temp = String.Empty;

                    StringBuilder szProductName = new StringBuilder(255);
                    StringBuilder szProductVersion = new StringBuilder(255);
                    StringBuilder szModuleInfo = new StringBuilder(255);
                    // Each count starts at -1, and a value of -1 after the call is treated as that
                    // limit not being in use. The tests below print the "not used" text in that
                    // case.
                    Int32 iLifeTimeLeft = -1;
                    Int32 iAllowedAppRuns = -1;
                    Int32 iApplicationRun = -1;
                    Int32 iAllowedAppHours = -1;
                    Int32 iApplicationUsedTime = -1;
                    clsProtectCS.GetLicenseProductInfoLP(szProductName, szProductVersion, szModuleInfo, ref iLifeTimeLeft, ref iAllowedAppRuns, ref iApplicationRun, ref iAllowedAppHours, ref iApplicationUsedTime);
                    // A remaining lifetime of zero or less is reported as expired. For example, 5
                    // gives "... You have 5 days." and 0 gives the expired text.
                    if (iLifeTimeLeft > 0)
                        temp = temp + szProductName + ". You have " + iLifeTimeLeft + " days.\n";
                    else
                        temp = temp + szProductName + ". Saas license time Expired.\n";

                    if (iAllowedAppRuns != -1)
                        temp = temp + " Allowed application runs is: " + iAllowedAppRuns + ". You have launch application: " + iApplicationRun + " times.\n";
                    else
                        temp += " Runs count limit is not used.\n";

                    if (iAllowedAppHours != -1)
                        temp = temp + " Allowed application hours to run: " + iAllowedAppHours + ". Application used : " + iApplicationUsedTime + " minutes.\n";
                    else
                        temp += " Time limit is not used.\n";


                    StringBuilder szModuleName = new StringBuilder(255);
                    StringBuilder szModuleVersion = new StringBuilder(255);

                    // The module call is repeated until it returns false, reusing the same buffers
                    // and counters. Each true result appends one more block, separated from the
                    // previous one by a blank line.
                    while (clsProtectCS.GetLicenseModuleInfoLP(szModuleName, szModuleVersion, szModuleInfo, ref iLifeTimeLeft, ref iAllowedAppRuns, ref iApplicationRun, ref iAllowedAppHours, ref iApplicationUsedTime))
                    {
                        temp += "\n";
                        if (iLifeTimeLeft > 0)
                            temp = temp + szModuleName + ". You have " + iLifeTimeLeft + " days.\n";
                        else
                            temp = temp + szModuleName + ". Saas license time Expired.\n";

                        if (iAllowedAppRuns != -1)
                            temp = temp + " Allowed application runs is: " + iAllowedAppRuns + ". You have launch application: " + iApplicationRun + " times\n";
                        else
                            temp += " Runs count limit is not used.\n";

                        if (iAllowedAppHours != -1)
                            temp = temp + " Allowed module hours to run: " + iAllowedAppHours + ". Application used : " + iApplicationUsedTime + " minutes.\n";
                        else
                            temp += " Time limit is not used.\n";
                    }

                    if (temp == "")
                        temp = "The package does not contains SAAS information.";
                    MessageBox.Show(temp, "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    MessageBox.Show("Application activated by phone.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                MessageBox.Show("Application not activated.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Opens a help page in Internet Explorer. Any failure to start the process, such as the
        /// browser being absent, is silently ignored.
        /// </summary>
        private void linkLabelQB_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("IExplore.exe", "http://www.vendor-support.example/support/KB/a46/error-unable-to-connect-to-quickbooks-a-quickbooks.aspx");
            }
            catch { }
        }

        /// <summary>
        /// Opens the second help page the same way, and errors are likewise ignored.
        /// </summary>
        private void linkLabelMYOB_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("IExplore.exe", "http://www.vendor-support.example/support/KB/a66/connecting-to-myob-using-a-dsn.aspx");
            }
            catch { }
        }

        /// <summary>
        /// Writes the import choices in a fixed order: the file location first, then the header
        /// flag, then either the cleared XML fields or the delimiter and mapping choices.
        /// </summary>
        private void SaveImportSettings(string connectedSoftware)
        {
            string fileExtn = string.Empty;
            importSettings.SaveImportSettingsInRegistry(Import.Location.ToString(), textBoxFileName.Text.Trim());
            // TrimStart drops the dot, and ToLower makes the test case-blind, so "Orders.CSV"
            // gives "csv" and a file with no extension gives "".
            fileExtn =  Path.GetExtension(textBoxFileName.Text.Trim()).TrimStart('.').ToLower();
            // The header flag is saved as "true" only when the box is both checked and enabled, so
            // a disabled box always stores "false".
            if (checkBoxHasHeaders.Checked && checkBoxHasHeaders.Enabled)
                importSettings.SaveImportSettingsInRegistry(Import.HeaderRow.ToString(), "true");
            else
                importSettings.SaveImportSettingsInRegistry(Import.HeaderRow.ToString(), "false");
            // For an XML file the delimiter and mapping are stored empty. The header flag is
            // written a second time as "false", replacing whatever the earlier write stored.
            if (fileExtn == "xml")
            {
                importSettings.SaveImportSettingsInRegistry(Import.TextFileOption.ToString(), string.Empty);
                importSettings.SaveImportSettingsInRegistry(Import.MappingName.ToString(), string.Empty);
                importSettings.SaveImportSettingsInRegistry(Import.HeaderRow.ToString(), "false");
            }
            else
            {
                // Each option is written only when its radio button is checked and enabled. If
                // none qualifies, no TextFileOption is written here and the earlier stored value
                // stays. Buttons disabled by EnableControlsForXml therefore never reach the
                // settings.
                if (radioButtonTab.Checked && radioButtonTab.Enabled) importSettings.SaveImportSettingsInRegistry(Import.TextFileOption.ToString(), "TabDelimited");
                if (radioButtoncomma.Checked && radioButtoncomma.Enabled) importSettings.SaveImportSettingsInRegistry(Import.TextFileOption.ToString(), "CSVDelimited");
                if (radioButtonPipe.Checked && radioButtonPipe.Enabled) importSettings.SaveImportSettingsInRegistry(Import.TextFileOption.ToString(), "Delimited(|)");
                if (radioButtonFixed.Checked && radioButtonFixed.Enabled) importSettings.SaveImportSettingsInRegistry(Import.TextFileOption.ToString(), "Fixed");
                // The mapping name is stored only when the combo is enabled and has a selection.
                // Otherwise the stored mapping is left unchanged.
                if (comboBoxMappings.Enabled && comboBoxMappings.SelectedIndex != -1) importSettings.SaveImportSettingsInRegistry(Import.MappingName.ToString(), comboBoxMappings.SelectedItem.ToString());
            }
        }
        /// <summary>
        /// Writes the export filters through exportSettings, shared fields first. The
        /// connectedSoftware test then picks one group: either the reference-number and paid-status
        /// filters, or the customer, item, invoice and purchase-order ranges.
        /// </summary>
        private void SaveExportSettings(string connectedSoftware)
        {
            // The time of day is built without zero padding, so 9:05:07 gives "9:5:7". This same
            // time is attached to both the from and the to date.
            string strFromTime = DateTime.Now.TimeOfDay.Hours.ToString() + ":" + DateTime.Now.TimeOfDay.Minutes.ToString() + ":" + DateTime.Now.TimeOfDay.Seconds.ToString();
            DateTime fromDate = dateTimePickerFrom.Value;
            DateTime toDate = dateTimePickerTo.Value;
            string strFromDate = fromDate.ToShortDateString() + " " + strFromTime;
            string strtoDate = toDate.ToShortDateString() + " " + strFromTime;
            // Both strings are parsed back with Convert.ToDateTime and reformatted by ToString,
            // each in the current culture. Example: a from date of 3 March at 14:05:09 becomes the
            // short date plus "14:5:9", then a full culture date-time string, the form
            // RetainExportSettings later parses.
            string frmDate = Convert.ToDateTime(strFromDate).ToString();
            string toDte = Convert.ToDateTime(strtoDate).ToString();
            exportSettings.SaveExportSettingsInRegistry(Export.DataType.ToString(), comboBoxDatatype.SelectedItem.ToString());
            if (checkBoxLastExport.Checked)
                exportSettings.SaveExportSettingsInRegistry(Export.LastExportDate.ToString(), "true");
            else
                exportSettings.SaveExportSettingsInRegistry(Export.LastExportDate.ToString(), "false");
            if (checkBoxDaterange.Checked)
            {
                exportSettings.SaveExportSettingsInRegistry(Export.DateRange.ToString(), "true");
                exportSettings.SaveExportSettingsInRegistry(Export.FromDate.ToString(), frmDate);
                exportSettings.SaveExportSettingsInRegistry(Export.ToDate.ToString(), toDte);
            }
            else
            {
                exportSettings.SaveExportSettingsInRegistry(Export.DateRange.ToString(), "false");
                exportSettings.SaveExportSettingsInRegistry(Export.FromDate.ToString(), string.Empty);
                exportSettings.SaveExportSettingsInRegistry(Export.ToDate.ToString(), string.Empty);
            }
            if (checkBoxAppendItems.Checked)
                exportSettings.SaveExportSettingsInRegistry(Export.NewItems.ToString(), "true");
            else
                exportSettings.SaveExportSettingsInRegistry(Export.NewItems.ToString(), "false");
            if (checkBoxUpdatednewnames.Checked)
                exportSettings.SaveExportSettingsInRegistry(Export.NewNames.ToString(), "true");
            else
                exportSettings.SaveExportSettingsInRegistry(Export.NewNames.ToString(), "false");
            if (connectedSoftware == "QuickBooks")
            {
                if (checkBoxRefnumber.Checked)
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.RefNumber.ToString(), "true");
                    // Blank range ends are not written, so a blank box keeps whatever end value
                    // was stored before. Only unchecking the filter clears both ends.
                    if (textBoxFromRefnumber.Text != string.Empty)
                        exportSettings.SaveExportSettingsInRegistry(Export.FromRefnum.ToString(), textBoxFromRefnumber.Text.Trim());
                    if (textBoxToRefNumber.Text != string.Empty)
                        exportSettings.SaveExportSettingsInRegistry(Export.ToRefum.ToString(), textBoxToRefNumber.Text.Trim());
                }
                else
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.RefNumber.ToString(), "false");
                    exportSettings.SaveExportSettingsInRegistry(Export.FromRefnum.ToString(), string.Empty);
                    exportSettings.SaveExportSettingsInRegistry(Export.ToRefum.ToString(), string.Empty);
                }
                if (checkBoxPaidStatus.Checked)
                {

                    exportSettings.SaveExportSettingsInRegistry(Export.PaidStatus.ToString(), "true");
                    // Convert.ToString turns a null selection into an empty string, so ticking the
                    // box with nothing chosen stores an empty value instead of throwing.
                    exportSettings.SaveExportSettingsInRegistry(Export.PaidStatusValue.ToString(), Convert.ToString(comboBoxPaidStatus.SelectedItem));
                }
                else
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.PaidStatus.ToString(), "false");
                    exportSettings.SaveExportSettingsInRegistry(Export.PaidStatusValue.ToString(), string.Empty);
                }
            }
            else
            {
                // Each of the four filters below follows the same rule. When ticked, its flag is
                // "true" and only non-blank range ends are saved; when not ticked, the flag is
                // "false" and both ends are cleared.
                if (checkBoxCustomerIDMyob.Checked)
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.CustomerID.ToString(), "true");
                    if (textBoxFromCustomerID.Text != string.Empty)
                        exportSettings.SaveExportSettingsInRegistry(Export.FromCustomerID.ToString(), textBoxFromCustomerID.Text.Trim());
                    if (textBoxToCustomerID.Text != string.Empty)
                        exportSettings.SaveExportSettingsInRegistry(Export.ToCustomerID.ToString(), textBoxToCustomerID.Text.Trim());
                }
                else
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.CustomerID.ToString(), "false");
                    exportSettings.SaveExportSettingsInRegistry(Export.FromCustomerID.ToString(), string.Empty);
                    exportSettings.SaveExportSettingsInRegistry(Export.ToCustomerID.ToString(), string.Empty);
                }
                if (checkBoxMyobItemId.Checked)
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.ItemID.ToString(), "true");
                    if (textBoxFromItemId.Text != string.Empty)
                        exportSettings.SaveExportSettingsInRegistry(Export.FromItemID.ToString(), textBoxFromItemId.Text.Trim());
                    if (textBoxToItemID.Text != string.Empty)
                        exportSettings.SaveExportSettingsInRegistry(Export.ToItemID.ToString(), textBoxToItemID.Text.Trim());
                }
                else
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.ItemID.ToString(), "false");
                    exportSettings.SaveExportSettingsInRegistry(Export.FromItemID.ToString(), string.Empty);
                    exportSettings.SaveExportSettingsInRegistry(Export.ToItemID.ToString(), string.Empty);
                }
                if (checkBoxMyobInvoiceNumber.Checked)
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.InvoiceNo.ToString(), "true");
                    if (textBoxFromInvoiceNumber.Text != string.Empty)
                        exportSettings.SaveExportSettingsInRegistry(Export.FromInvoice.ToString(), textBoxFromInvoiceNumber.Text.Trim());
                    if (textBoxToInvoiceNumber.Text != string.Empty)
                        exportSettings.SaveExportSettingsInRegistry(Export.ToInvoice.ToString(), textBoxToInvoiceNumber.Text.Trim());
                }
                else
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.InvoiceNo.ToString(), "false");
                    exportSettings.SaveExportSettingsInRegistry(Export.FromInvoice.ToString(), string.Empty);
                    exportSettings.SaveExportSettingsInRegistry(Export.ToInvoice.ToString(), string.Empty);
                }
                if (checkBoxPurchaseNumber.Checked)
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.PurchaseOrder.ToString(), "true");
                    if (textBoxFromPurchaseNumber.Text != string.Empty)
                        exportSettings.SaveExportSettingsInRegistry(Export.FromPurchase.ToString(), textBoxFromPurchaseNumber.Text.Trim());
                    if (textBoxToPurchaseNumber.Text != string.Empty)
                        exportSettings.SaveExportSettingsInRegistry(Export.ToPurchase.ToString(), textBoxToPurchaseNumber.Text.Trim());
                }
                else
                {
                    exportSettings.SaveExportSettingsInRegistry(Export.PurchaseOrder.ToString(), "false");
                    exportSettings.SaveExportSettingsInRegistry(Export.FromPurchase.ToString(), string.Empty);
                    exportSettings.SaveExportSettingsInRegistry(Export.ToPurchase.ToString(), string.Empty);
                }
            }

        }
        /// <summary>
        /// Reloads the saved export settings and ticks and fills the matching controls. Settings
        /// are loaded for the form's strConnectedSoftware field, while the connectedSoftware
        /// argument chooses which group of controls is filled. Controls are only ever set, never
        /// cleared, so a "false" flag leaves a check box as it already is.
        /// </summary>
        private void RetainExportSettings(string connectedSoftware)
        {
            exportSettings = new ExportSettings(strConnectedSoftware);
            exportSettings.GetExportSettingsFromRegistry();
            if (exportSettings != null)
            {
                // Any stored data type selects the first entry of the list, not an entry matching
                // the stored text.
                if (!string.IsNullOrEmpty(exportSettings.ExportDataType)) comboBoxDatatype.SelectedIndex = 0;
                if (exportSettings.LastExport == "true") checkBoxLastExport.Checked = true;
                if (exportSettings.DateRange == "true")
                {
                    checkBoxDaterange.Checked = true;
                    // The stored date is parsed in the current culture, matching the format
                    // SaveExportSettings writes. An empty value leaves the picker's date
                    // unchanged.
                    if (!string.IsNullOrEmpty(exportSettings.FromDate)) dateTimePickerFrom.Value = Convert.ToDateTime(exportSettings.FromDate);
                    if (!string.IsNullOrEmpty(exportSettings.ToDate)) dateTimePickerTo.Value = Convert.ToDateTime(exportSettings.ToDate);
                }
                if (exportSettings.NewItems == "true") checkBoxAppendItems.Checked = true;
                if (exportSettings.NewNames == "true") checkBoxUpdatednewnames.Checked = true;
                if (connectedSoftware == "QuickBooks")
                {
                    if (exportSettings.RefNumber == "true")
                    {
                        checkBoxRefnumber.Checked = true;
                        if (!string.IsNullOrEmpty(exportSettings.FromRefnum)) textBoxFromRefnumber.Text = exportSettings.FromRefnum;
                        if (!string.IsNullOrEmpty(exportSettings.ToRefnum)) textBoxToRefNumber.Text = exportSettings.ToRefnum;
                    }
                    if (exportSettings.PaidStatus == "true")
                    {
                        // The box is ticked before the value is chosen, and SelectedItem is then
                        // set to the stored string.
                        checkBoxPaidStatus.Checked = true;
                        comboBoxPaidStatus.SelectedItem = exportSettings.PaidStatusValue;
                    }
                }
                else
                {
                    if (exportSettings.Customer == "true")
                    {
                        checkBoxCustomerIDMyob.Checked = true;
                        if (!string.IsNullOrEmpty(exportSettings.FromCustomer)) textBoxFromCustomerID.Text = exportSettings.FromCustomer;
                        if (!string.IsNullOrEmpty(exportSettings.ToCustomer)) textBoxToCustomerID.Text = exportSettings.ToCustomer;
                    }
                    if (exportSettings.ItemID == "true")
                    {
                        checkBoxMyobItemId.Checked = true;
                        if (!string.IsNullOrEmpty(exportSettings.FromItem)) textBoxFromItemId.Text = exportSettings.FromItem;
                        if (!string.IsNullOrEmpty(exportSettings.ToItem)) textBoxToItemID.Text = exportSettings.ToItem;
                    }
                    if (exportSettings.InvoiceID == "true")
                    {
                        checkBoxMyobInvoiceNumber.Checked = true;
                        if (!string.IsNullOrEmpty(exportSettings.FromInvoice)) textBoxFromInvoiceNumber.Text = exportSettings.FromInvoice;
                        if (!string.IsNullOrEmpty(exportSettings.ToInvoice)) textBoxToInvoiceNumber.Text = exportSettings.ToInvoice;
                    }
                    if (exportSettings.PurchaseOrder == "true")
                    {
                        checkBoxPurchaseNumber.Checked = true;
                        if (!string.IsNullOrEmpty(exportSettings.FromPurchase)) textBoxFromPurchaseNumber.Text = exportSettings.FromPurchase;
                        if (!string.IsNullOrEmpty(exportSettings.ToPurchase)) textBoxToPurchaseNumber.Text = exportSettings.ToPurchase;
                    }
                }

            }
        }

        /// <summary>
        /// Prepares the form for an XML import. The header box, worksheet list and all delimiter
        /// buttons are disabled, and all of those buttons except the comma one are unchecked.
        /// Mapping and duplicate-handling choices are enabled, while the statement and
        /// coding-template controls are turned off. Because SaveImportSettings saves only enabled
        /// options, the disabled controls add nothing to the saved settings.
        /// </summary>
        private void EnableControlsForXml()
        {
            checkBoxHasHeaders.Enabled = false;
            comboBoxWorkSheet.Enabled = false;
            radioButtoncomma.Enabled = false;
            radioButtonFixed.Enabled = false;
            radioButtonPipe.Enabled = false;
            radioButtonTab.Enabled = false;
            radioButtonFixed.Checked = false;
            radioButtonPipe.Checked = false;
            radioButtonTab.Checked = false;
            comboBoxMappings.Enabled = true;
            buttonMapping.Enabled = true;
            radioButtonSkip.Enabled = true;
            radioButtonOverwrite.Enabled = true;
            radioButtonDuplicate.Enabled = true;
            labelImportStatement.Enabled = false;
            labelCodingTemplate.Enabled = false;
            comboBoxCodingTemplate.Enabled = false;
            comboBoxImportStatement.Enabled = false;
            buttonPreviewImportStatement.Enabled = false;
        }
        /// <summary>
        /// Turns off the header box, the whole delimiter group, and the mapping and
        /// duplicate-handling choices. Unlike EnableControlsForXml, it leaves the statement and
        /// coding-template controls and every checked state as they are.
        /// </summary>
        private void DisableControlsForXml()
        {
            checkBoxHasHeaders.Enabled = false;
            groupBoxFileDelimiter.Enabled = false;
            comboBoxMappings.Enabled = false;
            buttonMapping.Enabled = false;
            radioButtonSkip.Enabled = false;
            radioButtonOverwrite.Enabled = false;
            radioButtonDuplicate.Enabled = false;
        }
        /// <summary>
        /// Returns true only if the file parses as XML, its third top-level node is named qbxml,
        /// and that node's first child is named qbxmlmsgsrq. The transaction type is stored before
        /// the name checks run, so a file those checks reject still leaves its type in
        /// TypeOfXMLFile.
        /// </summary>
        public bool XmlValidate(string filename)
        {
            XmlDocument doc = new XmlDocument();
            // With XmlResolver set to null, Load does not fetch external DTDs or entities named in
            // the file.
            doc.XmlResolver = null;

            try
            {
                doc.Load(filename);
                // Walks down through first children starting at the third top-level node.
                // XmlNodeList returns null for a missing index, so a shallower document raises
                // NullReferenceException, which the general catch turns into a false result with
                // no message.
                string type = doc.ChildNodes[2].ChildNodes[0].ChildNodes[0].ChildNodes[0].Name;
                // The last three characters are dropped from the element name, so "CustomerAdd"
                // gives "Customer". A name shorter than three characters throws, and the general
                // catch likewise returns false with no message.
                CommonUtilities.GetInstance().TypeOfXMLFile = Convert.ToString(type.Substring(0, type.Length - 3));
            }
            catch (XmlException)
            {
                // Only a parse error gets its own message, and it also clears the mapping
                // selection.
                MessageBox.Show("Error while loading the file.Please check the xml.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                comboBoxMappings.SelectedIndex = -1;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                // Names are compared after ToLower, so any letter case passes. Each failure clears
                // the mapping selection and returns false.
                if (doc.ChildNodes[2].Name.ToLower() != "qbxml")
                {
                    MessageBox.Show("Invalid file.Please select a valid file.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    comboBoxMappings.SelectedIndex = -1;
                    return false;
                }
                if (doc.ChildNodes[2].ChildNodes[0].Name.ToLower() != "qbxmlmsgsrq")
                {
                    MessageBox.Show("Invalid file.Please select a valid file.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    comboBoxMappings.SelectedIndex = -1;
                    return false;
                }

            }
            catch (NullReferenceException)
            {
                MessageBox.Show("Invalid file.Please select a valid file.", "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                comboBoxMappings.SelectedIndex = -1;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a new DataSet that keeps, for each source table, only the columns named by the
        /// keys of xmlMappedNodes, with every value copied as a string. The table named after the
        /// selected import type plus "Add" is the header table. Every other table is a line table,
        /// whose keys must also carry the table's name. Tables already present by name and tables
        /// with no matching column are left out.
        /// </summary>
        private DataSet getDataSet(Hashtable xmlMappedNodes, DataSet ds)
        {
            DataSet dsQBObject = new DataSet();
            DataTable dtTable = new DataTable();
            List<int> ins = new List<int>();
            DataRow dr = null;
            DataColumn dc = null;
            // Example: a SelectedImportType of Invoice makes "InvoiceAdd" the header table name.
            string xmlType = CommonUtilities.GetInstance().SelectedImportType.ToString();
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                dtTable = new DataTable();
                DataTable sourceTable = ds.Tables[i];
                if (sourceTable.TableName.Equals(xmlType + "Add"))
                {
                    #region for headers
                    dtTable.TableName = sourceTable.TableName;
                    if (!dsQBObject.Tables.Contains(sourceTable.TableName))
                    {
                        int rowCount = sourceTable.Rows.Count;
                        for (int rows = 0; rows < rowCount; rows++)
                        {
                            // Columns are collected inside the row loop, so a source table with no
                            // rows gains no columns and is dropped. For later rows the Contains
                            // check stops a column being added twice.
                            int colCount = sourceTable.Columns.Count;
                            for (int col = 0; col < colCount; col++)
                            {
                                string colName = sourceTable.Columns[col].ColumnName;
                                foreach (DictionaryEntry nodes in xmlMappedNodes)
                                {
                                    // The match is by substring: a column named "Name" is kept if
                                    // any key contains "Name" anywhere, whatever prefix the key
                                    // has.
                                    if (nodes.Key.ToString().Contains(colName) && !dtTable.Columns.Contains(colName))
                                    {
                                        // ins records source column positions in the order the
                                        // columns were added, so output column pos takes its value
                                        // from source column ins[pos].
                                        ins.Add(col);
                                        dc = sourceTable.Columns[col];
                                        dtTable.Columns.Add(dc.ColumnName);
                                    }
                                }
                            }
                        }
                        for (int row1 = 0; row1 < rowCount; row1++)
                        {
                            dr = dtTable.NewRow();
                            for (int pos = 0; pos < ins.Count; pos++)
                            {
                                // Every value goes through ToString, so DBNull becomes an empty
                                // string. The added columns have the default string type, which
                                // matches.
                                dr[pos] = sourceTable.Rows[row1].ItemArray[ins[pos]].ToString();
                            }
                            dtTable.Rows.Add(dr);
                        }
                        // A table with no mapped columns is discarded instead of being added
                        // empty.
                        if (ins.Count != 0) dsQBObject.Tables.Add(dtTable.Copy());
                        else
                        {
                            dtTable.Dispose();
                            dtTable = null;
                        }
                    }
                    #endregion
                }
                else
                {
                    #region for lines
                    // ins is emptied for each line table so positions from an earlier table are
                    // not reused.
                    ins.Clear();
                    if (!dsQBObject.Tables.Contains(sourceTable.TableName))
                    {
                        int rowCount = sourceTable.Rows.Count;
                        for (int rows = 0; rows < rowCount; rows++)
                        {
                            int colCount = sourceTable.Columns.Count;
                            for (int col = 0; col < colCount; col++)
                            {
                                string colName = sourceTable.Columns[col].ColumnName;
                                foreach (DictionaryEntry nodes in xmlMappedNodes)
                                {
                                    dtTable.TableName = sourceTable.TableName;
                                    string key = nodes.Key.ToString();
                                    // The first form matches a key only when it is exactly the
                                    // table name followed by the column name. Example: for table
                                    // "InvoiceLineAdd" and column "Amount", the key
                                    // "InvoiceLineAddAmount" leaves the prefix "InvoiceLineAdd"
                                    // after the column name's length is cut, and that prefix
                                    // equals the table name.
                                    if (key.Contains(colName) && key.StartsWith(sourceTable.TableName))
                                    {
                                        string prefix = key.Substring(0, key.Length - colName.Length);
                                        if (prefix.Equals(sourceTable.TableName) && !dtTable.Columns.Contains(colName))
                                        {
                                            ins.Add(col);
                                            dc = sourceTable.Columns[col];
                                            dtTable.Columns.Add(dc.ColumnName);
                                        }
                                    }
                                    else if (key.Contains(colName) && key.StartsWith(ds.Tables[i - 1].TableName) && key.Contains(sourceTable.TableName))
                                    {
                                        // This is reached when a key instead begins with the
                                        // preceding table's name and contains both this table's
                                        // name and the column name, such as "InvoiceAdd" followed
                                        // by "InvoiceLineAddAmount". The column is still added
                                        // only once.
                                        if (!dtTable.Columns.Contains(colName))
                                        {
                                            ins.Add(col);
                                            dc = sourceTable.Columns[col];
                                            dtTable.Columns.Add(dc.ColumnName);
                                        }
                                    }
                                }
                            }
                        }
                        for (int row1 = 0; row1 < rowCount; row1++)
                        {
                            dr = dtTable.NewRow();
                            for (int pos = 0; pos < ins.Count; pos++)
                            {
                                dr[pos] = sourceTable.Rows[row1].ItemArray[ins[pos]].ToString();
                            }
                            dtTable.Rows.Add(dr);
                        }
                        if (ins.Count != 0)
                        {
                            dsQBObject.Tables.Add(dtTable.Copy());
                        }
                        else
                        {
                            dtTable.Dispose();
                            dtTable = null;
                        }
                    }
                    #endregion
                }
            }
            // Returns the filtered set. The rows are copied into new tables, and the source
            // DataSet's tables are not changed.
            return dsQBObject;
        }

    }
}

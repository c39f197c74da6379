/*
 * Holds the transaction importer form's handlers for the header checkbox, leaving the file box,
 * closing the form and the mapping button, plus a helper that sets the duplicate/overwrite radio
 * buttons. The handlers pass the file path, sheet name and connected software into shared
 * singletons (ExcellUtility, Mappings, CommonUtilities) before the Mappings dialog or the preview
 * reads them. The mapping button either opens a saved mapping in Select mode or, after
 * confirmation, starts a new one in New mode. In both cases it refreshes the mapping list on OK
 * and clears the selection otherwise. Closing releases whichever accounting connection is open,
 * unless a restart after automatic settings is pending.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using BriveVel;
using System.Diagnostics;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Xml;
using System.Web;
using System.Web.Services;
using System.Windows.Forms.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {
        /// <summary>
        /// Rebuilds the preview whenever the header option changes, so the path, header flag and
        /// sheet name are pushed into the singletons first, before PopulateDataToPreview reads
        /// them.
        /// </summary>
        private void checkBoxHasHeaders_CheckedChanged(object sender, EventArgs e)
        {
            ExcellUtility.GetInstance().HDR = checkBoxHasHeaders.Checked;
            ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
            Mappings.GetInstance().TestSheetName = comboBoxWorkSheet.Text;
            // Clears the chosen mapping and resets NewCount; with the index just set to -1, the
            // following check sets TestCount to 1.
            comboBoxMappings.SelectedIndex = -1;
            TransactionImporter.GetInstance().NewCount = 0;
            if (comboBoxMappings.SelectedIndex == -1)
            {
                TransactionImporter.GetInstance().TestCount = 1;

            }
            else {
                TransactionImporter.GetInstance().TestCount = 0;

            }
            this.PopulateDataToPreview();
        }

        /// <summary>
        /// Reloads the worksheet list once the user leaves the path box. A TIException shows its
        /// own message. Any other error is logged with its stack trace and shown as the generic
        /// ER001 warning.
        /// </summary>
        private void textBoxFileName_Leave(object sender, EventArgs e)
        {
            try
            {
                this.FillSheetNames();
            }
            catch (TIException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                MessageBox.Show(MessageCodes.GetValue("Zed Axis ER001"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Lets the form close at once when IsCloseAppl is set. Otherwise it releases open
        /// connections, unless a restart after automatic settings is pending, in which case
        /// e.Cancel is left as it came and nothing is closed.
        /// </summary>
        private void TransactionImporter_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (TransactionImporter.IsCloseAppl)
            {
                e.Cancel = false;
                return;
            }
            if (!CommonUtilities.GetInstance().IsRestartAfterAutomaticSettings)
            {
                e.Cancel = false;
                try
                {
                    // When an MYOB connection object exists, only it is closed and the method
                    // returns, so the QuickBooks session below is not touched in that case.
                    if (MYOBEntities.MYOBConnection.GetInstance().Con != null)
                    {
                        MYOBEntities.MYOBConnection.GetInstance().CloseConnection();
                        return;
                    }
                }
                catch
                {
                    // It means connection has not been opened yet.
                }

                try
                {
                    // Ends the QuickBooks session with the stored ticket before closing the
                    // processor connection, in that order.
                    if (CommonUtilities.GetInstance().QBRequestProcessor != null)
                    {
                        CommonUtilities.GetInstance().QBRequestProcessor.EndSession(CommonUtilities.GetInstance().QBSessionTicket);
                        CommonUtilities.GetInstance().QBRequestProcessor.CloseConnection();

                    }
                }
                catch
                {
                    // It means connection has not been opened yet.
                }
            }
        }

        /// <summary>
        /// Opens the Mappings dialog for the current file. It first requires the file to exist and
        /// its extension to appear in the open dialog's filter. It then either edits a selected
        /// saved mapping or, after confirmation, creates a new one. TIException errors are shown
        /// except ER003, which is ignored. Other exceptions are not caught here.
        /// </summary>
        private void buttonMapping_Click(object sender, EventArgs e)
        {
            try
            {

                // Deletes any earlier final preview file so a later preview cannot show stale
                // data.
                string path = CommonUtilities.GetInstance().FinalPreviewFileName;
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                TransactionImporter.GetInstance().NewCount = 0;
                // ConnectedSoft is only assigned for "QuickBooks" or "MYOB"; any other value
                // leaves its previous setting.
                if (strConnectedSoftware == "QuickBooks")
                {
                    Mappings.GetInstance().ConnectedSoft = "QuickBooks";
                }
                else if (strConnectedSoftware == "MYOB")
                {
                    Mappings.GetInstance().ConnectedSoft = "MYOB";
                }

                ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                CommonUtilities.GetInstance().BrowseFileName = textBoxFileName.Text;
                // The extension test is a case-insensitive substring search of the whole filter
                // text, so ".csv" passes if "csv" appears anywhere in the filter.
                if (File.Exists(textBoxFileName.Text) && openFileDialogBrowseFile.Filter.ToLowerInvariant().Contains(Path.GetExtension(textBoxFileName.Text).ToLowerInvariant()))
                {
                    ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;
                    // Copies every combo entry into MappingsList by position, so MappingsList must
                    // have at least as many slots as the combo has items.
                    for (int index = 0; index < comboBoxMappings.Items.Count; index++)
                    {
                        Mappings.GetInstance().MappingsList[index] = comboBoxMappings.Items[index].ToString();
                    }
                    // With more than two entries a saved mapping must be chosen. Otherwise the
                    // user is offered creation of a new mapping.
                    if (comboBoxMappings.Items.Count > 2)
                    {
                        if (comboBoxMappings.SelectedIndex == -1)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG036"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            comboBoxMappings.Focus();
                            return;
                        }
                        Mappings.GetInstance().SheetName = comboBoxWorkSheet.Text;
                        Mappings.GetInstance().TestSheetName = comboBoxWorkSheet.Text;

                        // Loads the saved mapping by its displayed name; its ImType string decides
                        // which import enum is set below.
                        CommonUtilities.GetInstance().SelectedMapping = new UserMappingsCollection().GetUserMapping(comboBoxMappings.SelectedItem.ToString());
                        string moduleType = CommonUtilities.GetInstance().SelectedMapping.ImType;
                        Mappings.GetInstance().importTypeValue = moduleType;
                        try
                        {
                            if (strConnectedSoftware == "QuickBooks")
                            {
                                // Enum.Parse runs case-insensitively, so "invoice" and "Invoice"
                                // both parse. An ImType that is not a member of the enum throws,
                                // and that is handled by the catch below.
                                CommonUtilities.GetInstance().SelectedImportType = (ImportType)System.Enum.Parse(typeof(ImportType), moduleType, true);

                            }
                            else if (strConnectedSoftware == "MYOB")
                            {
                                CommonUtilities.GetInstance().SelectedMYOBImportType = (MYOBImportType)System.Enum.Parse(typeof(MYOBImportType), moduleType, true);
                            }
                        }
                        catch
                        {
                            // An unknown import type shows MSG028 and clears both the stored
                            // mapping and the combo selection, so no half-set mapping stays
                            // active.
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            CommonUtilities.GetInstance().SelectedMapping = null;
                            comboBoxMappings.SelectedIndex = -1;
                            return;
                        }

                        // Select mode with MappingFlag set opens the dialog on the existing
                        // mapping; its grid widths are set for "Edit" before it is shown.
                        Mappings.GetInstance().MappingFlag = true;
                        Mappings.GetInstance().Mode = MappingMode.Select;

                        Mappings.GetInstance().SetGridViewWidth("Edit");
                        DialogResult result = Mappings.GetInstance().ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            this.FillMappings(); 
                        }
                        else
                        {
                            CommonUtilities.GetInstance().SelectedMapping = null;
                            comboBoxMappings.SelectedIndex = -1;
                        }
                        // Disposes the shared Mappings instance after the dialog closes, whatever
                        // the result.
                        Mappings.GetInstance().Dispose();
                    }
                    else
                    {
                        DialogResult dr = MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG023"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.YesNo);
                        if (dr == DialogResult.Yes)
                        {
                            Mappings mappings = Mappings.GetInstance();
                            mappings.TestSheetName = comboBoxWorkSheet.Text;
                            mappings.SheetName = comboBoxWorkSheet.Text;
                            if (Path.GetExtension(this.textBoxFileName.Text).ToLower() == ".xml")
                            {
                                var doc = new XmlDocument();
                                // With a null resolver, external DTDs or entities referenced by
                                // the file are not fetched while loading.
                                doc.XmlResolver = null;
                                try
                                {
                                    // Loads from the path in the text box, the same path that was
                                    // checked above.
                                    doc.Load(this.textBoxFileName.Text);
                                }
                                catch (XmlException ex)
                                {
                                    MessageBox.Show("Error while loading the file.Please check the xml.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                                try
                                {
                                    // Expects the root element at child index 2, after two leading
                                    // nodes such as the XML declaration and a processing
                                    // instruction. The name is lowercased first, so "QBXML"
                                    // matches "qbxml".
                                    if (doc.ChildNodes[2].Name.ToLower() != "qbxml")//If the validation is failed it displays error message by assumeing that xml file is invallid.
                                    {
                                        MessageBox.Show("Invalid file.Please select a valid file.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                    // The root's first child must be the request set element
                                    // (QBXMLMsgsRq in any case). Otherwise the file is rejected.
                                    if (doc.ChildNodes[2].ChildNodes[0].Name.ToLower() != "qbxmlmsgsrq")//If the validation is failed it displays error message by assumeing that xml file is invallid.
                                    {
                                        MessageBox.Show("Invalid file.Please select a valid file.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                }
                                catch (NullReferenceException ex)
                                {
                                    MessageBox.Show("Invalid file.Please select a valid file.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                            // New mode starts an empty mapping for the sheet set above. OK
                            // refreshes the list, and cancel clears the selection, as in the edit
                            // path.
                            mappings.Mode = MappingMode.New;
                            DialogResult dr1 = mappings.ShowDialog();
                            if (dr1 == DialogResult.OK)
                            {
                                this.FillMappings(); 
                            }
                            else
                            {
                                CommonUtilities.GetInstance().SelectedMapping = null;
                                comboBoxMappings.SelectedIndex = -1;
                            }
                            mappings.Dispose();
                        }
                    }
                }
                else
                {
                    // Reached when the file is missing or its extension is not in the filter. The
                    // sheet name is still stored and TIMSG004 is shown.
                    Mappings mappings = Mappings.GetInstance();
                    mappings.TestSheetName = comboBoxWorkSheet.Text;
                    DialogResult dr = MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG004"), MessageCodes.GetValue("ProductName"));
                }
            }
            catch (TIException Ex)
            {
                // ER003 is skipped without a message. Every other TIException shows its text.
                if (Ex.ErrorCode != "Zed Axis ER003")
                {
                    MessageBox.Show(Ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Decides whether imports may create duplicates, based on the QuickBooks import type. For
        /// the 17 list and item types named below, duplicates are disabled and Overwrite is forced.
        /// Every other type enables and selects Duplicate.
        /// </summary>
        public void ModifyDuplicateRadiobuttonControl()
        {
            try
            {
                // Compares the lowercased enum name, so only SelectedImportType is checked, never
                // SelectedMYOBImportType; for example ImportType "Customer" becomes "customer" and
                // matches.
                if (CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itemdiscount") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itemfixedasset") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("iteminventory") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itemgroup") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("iteminventoryassembly") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itemnoninventory") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itemothercharge") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itempayment") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itemreceipt") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itemsalestax") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itemsalestaxgroup") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itemservice") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("itemsubtotal") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("customer") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("vendor") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("employee") || CommonUtilities.GetInstance().SelectedImportType.ToString().ToLower().Equals("customfieldlist"))
                {
                    radioButtonDuplicate.Enabled = false;
                    radioButtonOverwrite.Checked = true;
                }
                else
                {
                    radioButtonDuplicate.Enabled = true;
                    radioButtonDuplicate.Checked = true;
                }
            }
            catch
            {
            }
        }
    }
}

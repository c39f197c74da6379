/*
 * Drives the import form's Import button and its mapping maintenance. The button first checks the
 * account settings for the connected software. It then builds a DataTable from either the shared
 * statement table or the selected mapping's ModifiedData, or, for XML files, validates the file.
 * The work is handed to backgroundWorkerProcessLoader, a splash is shown, and a summary appears if
 * the worker has already stopped. State is shared through the CommonUtilities and Mappings
 * singletons and the form fields m_sb, m_Failure, m_Success, m_skip and showCounter. The XML
 * helpers read or strip a RefNumber node and gather a customer's name and address into a 23-slot
 * array, which is sent as a customer update.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BriveVel;
using System.IO;
using System.Collections.Generic;
using EDI.Constant;
using System.Diagnostics;
using Streams;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Data;
using System.Text;
using System.Xml;
using DBConnection;
using QuickBookEntities;
using MYOBEntities;

namespace TransactionImporter
{
    public partial class TransactionImporter : Form
    {

        /// <summary>
        /// Shows the given mapping form modally in Edit mode, refreshes the mapping list on OK, and
        /// clears the combo selection otherwise. The passed form is disposed before returning, so
        /// callers must not reuse it after this call.
        /// </summary>
        public void EditMapping(Mappings mapping)
        {
            // The dialog opens on the passed form in Edit mode, so the chosen mapping can be
            // picked and rewritten.
            Mappings frm = mapping;
            frm.Mode = MappingMode.Edit;

            // ShowDialog blocks until the user closes the form, so everything below runs only
            // after editing is finished.
            DialogResult res = frm.ShowDialog();

            if (res == DialogResult.OK)
            {
                // Only an OK result reloads the mappings, so any renamed or changed entries appear
                // in the combo box.
                FillMappings();
            }
            else
            {
                // Any result other than OK (Cancel, closing the window) leaves the combo box with
                // no selected item.
                comboBoxMappings.SelectedIndex = -1;
            }

            // frm and mapping refer to the same object, so this disposes the dialog that was just
            // shown, whatever its result.
            mapping.Dispose();
        }


        /// <summary>
        /// Deletes the mapping whose name is selected in comboBoxMappings, using the lookup that
        /// matches the form's mode. It then removes the name from the combo box and the shared
        /// selection, and clears the mapping grid.
        /// </summary>
        public void DeleteMapping(Mappings mappings)
        {
            // Stays null if neither lookup finds the name, and then nothing is removed and no
            // message is shown.
            UserMappings mapper = null;

            if (mappings.m_Mode == MappingMode.Select)
            {
                // Select mode and the other modes use different lookup methods on a fresh
                // collection. Both read SelectedItem.ToString(), so a combo box with no selection
                // throws a NullReferenceException here.
                mapper = new UserMappingsCollection().GetUserMapping(comboBoxMappings.SelectedItem.ToString());
            }
            else
            {
                mapper = new UserMappingsCollection().GetUserMappingForDelete(comboBoxMappings.SelectedItem.ToString());
            }
            if (mapper != null)
            {
                // The stored mapping is removed first and its name second. Because of this order,
                // the combo box only loses names whose stored mapping was found.
                mapper.RemoveForDeleteDialog();
                comboBoxMappings.Items.Remove(mapper.Name);

                // Clearing the shared SelectedMapping when it names the deleted mapping means a
                // later Import click stops at the "no mapping" check instead of using a deleted
                // mapping.
                if (CommonUtilities.GetInstance().SelectedMapping != null && CommonUtilities.GetInstance().SelectedMapping.Name == mapper.Name)
                {
                    CommonUtilities.GetInstance().SelectedMapping = null;
                }

                // Passing an empty name clears the mapping grid on the dialog.
                mappings.SetMappGrid(string.Empty);
                // The message template is filled with the deleted mapping's name through
                // string.Format.
                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG008"), mapper.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
        }


        /// <summary>
        /// Runs one import. It validates the account settings and the input, starts
        /// backgroundWorkerProcessLoader with the prepared data, and shows a splash. If the worker
        /// has already stopped when the handler checks, it also shows a summary. Every failed check
        /// shows a warning and returns before the worker starts.
        /// </summary>
        private void buttonImport_Click(object sender, System.EventArgs e)
        {
            // Reset to 1 on each click. It selects the full summary below unless it has been
            // changed by the time the summary check runs.
            showCounter = 1;

            // Stays null on the XML path, where the worker is started without an argument.
            DataTable dtmodefiedData = null;
            CommonUtilities.GetInstance().IsImportProcess = true;


            // Files whose extension is not ".xml" take the table path, and so does any file when
            // XmlCheckExportFlag is true. For example, "data.XML" lowers to ".xml" and takes the
            // XML path unless the flag is set. An empty file name has extension "", so it also
            // takes the table path.
            if (Path.GetExtension(textBoxFileName.Text).ToLower() != ".xml" || CommonUtilities.GetInstance().XmlCheckExportFlag.Equals(true))
            {

                try
                {
                    #region validation

                    // Each supported connection loads its stored account settings first and aborts
                    // the import if they are missing. Only these two branches set
                    // Mappings.ConnectedSoft, which the splash and summary code checks after the
                    // worker starts.
                    if (strConnectedSoftware == "QuickBooks")
                    {
                        Mappings.GetInstance().ConnectedSoft = strConnectedSoftware;
                        m_DefaultSetting = new DefaultAccountSettings();
                        m_DefaultSetting = m_DefaultSetting.GetDefaultAccountSettings();

                        if (m_DefaultSetting == null)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    else if (strConnectedSoftware == "MYOB")
                    {
                        Mappings.GetInstance().ConnectedSoft = strConnectedSoftware;
                        m_MYOBSettings = new MYOBAccounts();
                        m_MYOBSettings = m_MYOBSettings.GetMYOBAccountsSettings();

                        // For this connection, the settings object must exist and must have an
                        // IncomeAccount. A null IncomeAccount stops the import with a warning.
                        if (m_MYOBSettings.IncomeAccount == null)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG099"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }





                    // With the statement feature on, the data comes from the shared
                    // StatementDataTable instead of a mapping and worksheet. In that case the
                    // mapping, file name and settings-saving steps in the else branch are skipped.
                    if (CommonUtilities.GetInstance().IsStatementFeature() == true)
                    {
                        CodingTemplatePreview ctp = CodingTemplatePreview.GetInstance();
                        DataGridView database_bigdatagrid = new DataGridView();

                        if (CommonUtilities.GetInstance().StatementDataTable == null)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG0139"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        // The shared statement table goes through GetDataTable and then
                        // CreateFormatedRefNumberDataTable. The result is the table handed to the
                        // worker.
                        dtmodefiedData = CreateFormatedRefNumberDataTable(CommonUtilities.GetInstance().GetDataTable(CommonUtilities.GetInstance().StatementDataTable));
                        // The shared statement table is cleared right after conversion. A second
                        // click without new statement data then stops at the null check above.
                        CommonUtilities.GetInstance().StatementDataTable = null;

                        // A null result and an empty result get different warnings. Either one
                        // stops the import before the worker starts.
                        if (dtmodefiedData == null)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG096"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        if (dtmodefiedData.Rows.Count == 0)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG027"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                    }

                    else
                    { 
                        #region validations for mapping selected

                        // Two conditions must both hold: a shared SelectedMapping must exist, and
                        // the combo box must have a selected index (not -1). Either failing shows
                        // the same warning.
                        if (CommonUtilities.GetInstance().SelectedMapping == null)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG025"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        if (comboBoxMappings.SelectedIndex < 0)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG025"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                   
                        #endregion

                        if (comboBoxMappings.SelectedIndex >= 0)
                        {
                            // The data counter and TestCount start at zero for each new table
                            // import.
                            ExcellUtility.GetInstance().DataNumber = 0;

                            GetInstance().TestCount = 0;

                        }
                        // The empty file name check comes after the mapping checks. A click with
                        // no mapping reports the mapping warning first.
                        if (textBoxFileName.Text == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG004"), MessageCodes.GetValue("ProductName"));
                            return;
                        }
                        // The progress bar is made visible before any data is read. The checks
                        // that follow can return after this point without hiding it.
                        toolStripProgressBarIndicator.Visible = true;
                        // The import settings, the auto-numbering and address checkboxes, and the
                        // duplicate/skip/overwrite radio choices are stored for the connected
                        // software. This happens before the data is read, so they are saved even
                        // if the data checks below fail.
                        SaveImportSettings(strConnectedSoftware);
                        MySqlDataAcess.StoreStatusDetailsRegistry(strConnectedSoftware, checkBoxAutoNumbering.Checked, checkBoxAddressDetails.Checked);
                        MySqlDataAcess.StoreTransactionOptionStatus(strConnectedSoftware, radioButtonDuplicate.Checked, radioButtonSkip.Checked, radioButtonOverwrite.Checked);

                        try
                        {
                            // The worksheet chosen in comboBoxWorkSheet is stored in SheetName
                            // before ModifiedData is read.
                            SheetName = comboBoxWorkSheet.Text;
                            dtmodefiedData = ModifiedData;


                            if (dtmodefiedData == null)
                            {
                                dtmodefiedData = ModifiedData;
                            }
                        }
                        catch (Exception ex)
                        {
                            CommonUtilities.WriteErrorLog(ex.Message);
                            CommonUtilities.WriteErrorLog(ex.StackTrace);

                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG022"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }


                        // These checks mirror the statement branch. A null table and a table with
                        // zero rows each stop the import with their own warning.
                        if (dtmodefiedData == null)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG096"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        if (dtmodefiedData.Rows.Count == 0)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG027"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    #endregion

                    // The prepared table is passed as the worker's argument. If the worker is
                    // still running from an earlier click, BackgroundWorker throws
                    // InvalidOperationException, which the outer catch logs and reports.
                    backgroundWorkerProcessLoader.RunWorkerAsync(dtmodefiedData);



                    // The branch follows Mappings.ConnectedSoft, which was set above. The two
                    // branches differ only in the splash text.
                    if (Mappings.GetInstance().ConnectedSoft == "QuickBooks")
                    {
                        CommonUtilities.ShowSplash("Importing Data to QuickBooks", false);
                        // IsBusy is read right after ShowSplash returns. The summary and the list
                        // refresh happen here only when the worker is no longer running at that
                        // point.
                        if (!backgroundWorkerProcessLoader.IsBusy)
                        {
                            if (m_sb == null)
                            {
                                // When no message has been collected, a default abort message is
                                // used so the summary always has text.
                                m_sb = new System.Text.StringBuilder("Transaction has been aborted.Unable to import data.");
                            }
                            // When showCounter is 1, the summary shows the failure, success and
                            // skip counts along with the imported table. Otherwise, once the
                            // instance is not busy or showCounter is 0, a zero-count summary is
                            // shown with only the message.
                            if (showCounter == 1)
                            {
                                CommonUtilities.GetInstance().DisplaySummary(m_Failure, m_Success, m_sb, dtmodefiedData, m_skip);
                            }
                            else if (IsBusy == false || showCounter == 0)
                            {
                                CommonUtilities.GetInstance().DisplaySummary(0, 0, m_sb, null, 0);
                            }
                            // Reloads the shared customer, item, vendor and employee lists after
                            // an import.
                            FillListForCustomerItem();
                        }
                    }
                    else if (Mappings.GetInstance().ConnectedSoft == "MYOB")
                    {
                        CommonUtilities.ShowSplash("Importing Data to MYOB", false);
                        if (!backgroundWorkerProcessLoader.IsBusy)
                        {
                            if (m_sb == null)
                            {
                                m_sb = new System.Text.StringBuilder("Transaction has been aborted.Unable to import data.");
                            }
                            if (showCounter == 1)
                            {
                                CommonUtilities.GetInstance().DisplaySummary(m_Failure, m_Success, m_sb, dtmodefiedData, m_skip);
                            }
                            else if (IsBusy == false || showCounter == 0)
                            {
                                CommonUtilities.GetInstance().DisplaySummary(0, 0, m_sb, null, 0);
                            }
                            // FillListForCustomerItem does work only when strConnectedSoftware is
                            // "QuickBooks", so this call leaves the shared lists unchanged for
                            // this connection.
                            FillListForCustomerItem();

                        }
                    }
                }

                catch (Exception ex)
                {
                    CommonUtilities.WriteErrorLog(ex.Message);
                    CommonUtilities.WriteErrorLog(ex.StackTrace);

                    if (strConnectedSoftware == "QuickBooks")
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG022"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (strConnectedSoftware == "MYOB")
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG103"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

            }
            else
            {

                #region new import xml
                // On the XML path, settings and option states are saved before the account
                // settings and the file name are checked. They are stored even when the import
                // stops at those checks.
                SaveImportSettings(strConnectedSoftware);
                MySqlDataAcess.StoreStatusDetailsRegistry(strConnectedSoftware, checkBoxAutoNumbering.Checked, checkBoxAddressDetails.Checked);
                MySqlDataAcess.StoreTransactionOptionStatus(strConnectedSoftware, radioButtonDuplicate.Checked, radioButtonSkip.Checked, radioButtonOverwrite.Checked);
                System.Text.StringBuilder validationError = new System.Text.StringBuilder();


                if (strConnectedSoftware == "QuickBooks")
                {
                    Mappings.GetInstance().ConnectedSoft = strConnectedSoftware;
                    m_DefaultSetting = new DefaultAccountSettings();
                    m_DefaultSetting = m_DefaultSetting.GetDefaultAccountSettings();

                    if (m_DefaultSetting == null)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG098"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else if (strConnectedSoftware == "MYOB")
                {
                    Mappings.GetInstance().ConnectedSoft = strConnectedSoftware;
                    m_MYOBSettings = new MYOBAccounts();
                    m_MYOBSettings = m_MYOBSettings.GetMYOBAccountsSettings();

                    if (m_MYOBSettings.IncomeAccount == null)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG099"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                

                // An empty file name stops the XML import. Path.GetExtension("") is not ".xml", so
                // this case reaches here only when XmlCheckExportFlag is false, and it is handled
                // by this check.
                if (textBoxFileName.Text == string.Empty)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG004"), MessageCodes.GetValue("ProductName"));
                    return;
                }

                // A failed XmlValidate ends the handler quietly here. No message is shown by this
                // method.
                if (XmlValidate(textBoxFileName.Text) == false)
                {
                    return;
                }


                // The XML path does not require a mapping. It only records whether one is selected
                // in the shared IsSelectedMappings flag.
                if (comboBoxMappings.SelectedItem != null)
                {
                    CommonUtilities.GetInstance().IsSelectedMappings = true;
                }
                else
                {
                    CommonUtilities.GetInstance().IsSelectedMappings = false;
                }
                // No argument is passed, so the worker receives null as its argument on this path.
                backgroundWorkerProcessLoader.RunWorkerAsync();


                if (Mappings.GetInstance().ConnectedSoft == "QuickBooks")
                {
                    CommonUtilities.ShowSplash("Importing Data to QuickBooks", false);
                }
                else if (Mappings.GetInstance().ConnectedSoft == "MYOB")
                {
                    CommonUtilities.ShowSplash("Importing Data to MYOB", false);
                }

                // The XML summary passes null for the table and is shown only when showCounter is
                // 1. A different default text is used if no message has been collected.
                if (!backgroundWorkerProcessLoader.IsBusy)
                {
                    if (m_sb == null)
                    {
                        m_sb = new System.Text.StringBuilder("User has been aborted transaction process.Unable to import data.");
                    }

                    if (showCounter == 1)
                    {
                        CommonUtilities.GetInstance().DisplaySummary(m_Failure, m_Success, m_sb, null, m_skip);
                    }
                }
                #endregion
            }
        }



        /// <summary>
        /// Rebuilds the shared lookup lists from the current company file. It does this only when
        /// the connected software is "QuickBooks".
        /// </summary>
        private void FillListForCustomerItem()
        {
            if (strConnectedSoftware == "QuickBooks")
            {
                #region Customer(Quickbooks)
                QBCustomerListCollection objQBCustomerListDetails = new QBCustomerListCollection();
                List<String> Customerlist = objQBCustomerListDetails.GetAllCustomerList(CommonUtilities.GetInstance().CompanyFile);
                // "All" is added at index 0, ahead of the fetched customer names.
                Customerlist.Insert(0, "All");
                CommonUtilities.GetInstance().CustomerList = Customerlist; 
                #endregion

                #region Item(Quickbooks)

                QBItemListCollection objQBItemListDetails = new QBItemListCollection();
                List<String> itemlist = objQBItemListDetails.GetAllItemsList(CommonUtilities.GetInstance().CompanyFile);

                QBAccountQueryListCollection objQBAccountListDetails = new QBAccountQueryListCollection();
                List<String> accountlist = objQBAccountListDetails.GetAllAccountList(CommonUtilities.GetInstance().CompanyFile);

                // Account names are added to the item names, skipping any that are already
                // present. For example, items [A, B] and accounts [B, C] become [A, B, C], and
                // then ["<None>", A, B, C] after the insert below. Each Contains call scans the
                // whole list.
                foreach (string var in accountlist)
                {
                    if (!itemlist.Contains(var))
                        itemlist.Add(var);
                }
                // "<None>" is added at index 0 only after the merge, so it always sits ahead of
                // the items and accounts.
                itemlist.Insert(0, "<None>");

                CommonUtilities.GetInstance().ItemList = itemlist; 
                #endregion

                #region Vendor(Quickbooks)

                QBVendorListCollection objQBVendorListDetails = new QBVendorListCollection();
                List<String> VendorList = objQBVendorListDetails.GetAllVendorList(CommonUtilities.GetInstance().CompanyFile);
                VendorList.Insert(0, "All");
                CommonUtilities.GetInstance().VendorList = VendorList; 
                #endregion

                #region Employee
                QBEmployeeListCollection objQBEmployeeListDetails = new QBEmployeeListCollection();
                List<String> EmployeeList = new List<string>();
                // The employee query takes the company file from the label text
                // growLabelQBCompanyFile.Text, while the other queries here use
                // CommonUtilities.CompanyFile.
                EmployeeList = objQBEmployeeListDetails.GetAllEmployeeList(growLabelQBCompanyFile.Text);
                EmployeeList.Insert(0, "All");

                QBOtherListCollection objQBOtherNameDetails = new QBOtherListCollection();
                List<String> OtherNameList = new List<string>();
                OtherNameList = objQBOtherNameDetails.GetAllOtherNameList(CommonUtilities.GetInstance().CompanyFile);
                // Other names are merged into the employee list with the same skip-if-present
                // rule, after "All" has been placed at index 0.
                foreach (var item in OtherNameList)
                {
                    if (!EmployeeList.Contains(item))
                    {
                        EmployeeList.Add(item);
                    }
                }
                CommonUtilities.GetInstance().EmployeeOtherNameList = EmployeeList; 
                #endregion

            }
        }


        /// <summary>
        /// Updates the customer record from the customer name and address found in an XML-derived
        /// DataSet. Any exception is logged and swallowed, so failures do not reach the caller.
        /// </summary>
        private void xmlupdateAddress(DataSet ds)
        {
            try
            {
                string strCopmnayFileName = string.Empty;
                string strPhotoURL = string.Empty;
                string customerfullname = getCustomerFullName(ds);
                Hashtable htCustomerDetails = CommonUtilities.GetCustomerDetailsExistsInQuickBooks(customerfullname, growLabelQBCompanyFile.Text);
                // Only the last entry enumerated from the hashtable is kept in the two strings,
                // and Hashtable gives no ordering guarantee. An empty hashtable leaves both
                // strings empty.
                foreach (DictionaryEntry item in htCustomerDetails)
                {
                    strCopmnayFileName = item.Key.ToString();
                    strPhotoURL = item.Value.ToString();
                }
                // getCustomerAdrressDetails returns null on failure, and that null is passed on
                // unchanged to the update call.
                object[] getAddressDeatils = getCustomerAdrressDetails(ds);
                CommonUtilities.GetInstance().UpdateCustomerInQuickBooks(getAddressDeatils, strCopmnayFileName, strPhotoURL);

            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Removes the first RefNumber node from a fixed node path in the given XML file and saves
        /// the file in place. The file named in textBoxFileName is never changed by this method.
        /// </summary>
        private void xmlAutoNumber(string file)
        {
            try
            {
                if (!file.Equals(this.textBoxFileName.Text))
                {
                    XmlDocument xd = new XmlDocument();
                    // With XmlResolver set to null, Load does not fetch external resources such as
                    // DTDs or external entities.
                    xd.XmlResolver = null;
                    xd.Load(file);
                    XmlNode root = xd.DocumentElement;
                    // The node is reached as root, then the first child three levels down. If any
                    // level is missing, the next access throws, the catch logs the error, and the
                    // file is left unsaved.
                    XmlNode customerForAddressDetails = root.ChildNodes[0].ChildNodes[0].ChildNodes[0];


                    for (int count = 0; count < customerForAddressDetails.ChildNodes.Count; count++)
                    {
                        if (customerForAddressDetails.ChildNodes[count].Name.Equals("RefNumber"))
                        {
                            // The loop breaks right after removing the node because RemoveChild
                            // shifts the indexes of the following siblings. Only the first
                            // RefNumber is removed.
                            customerForAddressDetails.ChildNodes[count].ParentNode.RemoveChild(customerForAddressDetails.ChildNodes[count]);
                            break;
                        }
                    }
                    // The whole document is written back over the same path.
                    xd.Save(file);
                }
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the inner text of the first RefNumber node found at the same fixed path that
        /// xmlAutoNumber uses. For example, a RefNumber node with text 1001 returns "1001".
        /// </summary>
        private string getRefNumber(string file)
        {
            try
            {
                string refNumber = string.Empty;
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                xd.Load(file);
                XmlNode root = xd.DocumentElement;
                XmlNode customerForAddressDetails = root.ChildNodes[0].ChildNodes[0].ChildNodes[0];


                for (int count = 0; count < customerForAddressDetails.ChildNodes.Count; count++)
                {
                    if (customerForAddressDetails.ChildNodes[count].Name.Equals("RefNumber"))
                    {
                        refNumber = customerForAddressDetails.ChildNodes[count].InnerText;
                        break;
                    }
                }
                // This returns an empty string when no RefNumber child exists. The catch also
                // returns an empty string when the file cannot be read or the path is missing, so
                // callers cannot tell "no value" apart from failure.
                return refNumber;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                return string.Empty;
            }
        }

        /// <summary>
        /// Collects customer contact data into a 23-slot array. Slots 0–9 hold the bill-to address
        /// lines, city, state, postal code, country and note. Slots 10–12 hold phone, fax and
        /// email. Slots 13–22 repeat the bill-to layout for the ship-to address.
        /// </summary>
        private object[] getCustomerAdrressDetails(DataSet ds)
        {
            try
            {
                // Slots whose column is never found stay null. Slots whose column exists with an
                // empty value get string.Empty.
                object[] addressDetails = new object[23];
                foreach (DataTable dtBillAddress in ds.Tables)
                {
                    // Tables are matched by name with Contains, so any table whose name includes
                    // "BillAddress" is read. With several matching rows or tables, each later row
                    // overwrites the earlier values.
                    if (dtBillAddress.TableName.Contains("BillAddress"))
                    {
                        foreach (DataRow dr in dtBillAddress.Rows)
                        {
                            // A row is read only if its table has at least one of the listed
                            // columns. Each slot is then filled only if its own column exists.
                            if (dtBillAddress.Columns.Contains("Addr1") || dtBillAddress.Columns.Contains("Addr2") || dtBillAddress.Columns.Contains("Addr3") || dtBillAddress.Columns.Contains("Addr4") || dtBillAddress.Columns.Contains("Addr5") || dtBillAddress.Columns.Contains("City") || dtBillAddress.Columns.Contains("State") || dtBillAddress.Columns.Contains("BillPostalCode") || dtBillAddress.Columns.Contains("Country") || dtBillAddress.Columns.Contains("Note"))
                            {
                                if (dtBillAddress.Columns.Contains("Addr1"))
                                {
                                    if (dr["Addr1"].ToString() != string.Empty)
                                    {
                                        addressDetails[0] = dr["Addr1"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[0] = string.Empty;
                                    }
                                }
                                if (dtBillAddress.Columns.Contains("Addr2"))
                                {
                                    if (dr["Addr2"].ToString() != string.Empty)
                                    {
                                        addressDetails[1] = dr["Addr2"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[1] = string.Empty;
                                    }
                                }
                                if (dtBillAddress.Columns.Contains("Addr3"))
                                {
                                    if (dr["Addr3"].ToString() != string.Empty)
                                    {
                                        addressDetails[2] = dr["Addr3"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[2] = string.Empty;
                                    }
                                }
                                if (dtBillAddress.Columns.Contains("Addr4"))
                                {
                                    if (dr["Addr4"].ToString() != string.Empty)
                                    {
                                        addressDetails[3] = dr["Addr4"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[3] = string.Empty;
                                    }
                                }
                                if (dtBillAddress.Columns.Contains("Addr5"))
                                {
                                    if (dr["Addr5"].ToString() != string.Empty)
                                    {
                                        addressDetails[4] = dr["Addr5"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[4] = string.Empty;
                                    }
                                }
                                if (dtBillAddress.Columns.Contains("City"))
                                {
                                    if (dr["City"].ToString() != string.Empty)
                                    {
                                        addressDetails[5] = dr["City"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[5] = string.Empty;
                                    }
                                }
                                if (dtBillAddress.Columns.Contains("State"))
                                {
                                    if (dr["State"].ToString() != string.Empty)
                                    {
                                        addressDetails[6] = dr["State"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[6] = string.Empty;
                                    }
                                }
                                if (dtBillAddress.Columns.Contains("PostalCode"))
                                {
                                    if (dr["PostalCode"].ToString() != string.Empty)
                                    {
                                        addressDetails[7] = dr["PostalCode"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[7] = string.Empty;
                                    }
                                }
                                if (dtBillAddress.Columns.Contains("Country"))
                                {
                                    if (dr["Country"].ToString() != string.Empty)
                                    {
                                        addressDetails[8] = dr["Country"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[8] = string.Empty;
                                    }
                                }
                                if (dtBillAddress.Columns.Contains("Note"))
                                {
                                    if (dr["Note"].ToString() != string.Empty)
                                    {
                                        addressDetails[9] = dr["Note"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[9] = string.Empty;
                                    }
                                }
                            }
                        }
                    }
                }
                // Every table is scanned here, with no filter on the table name. The last row of
                // any table that has a Phone, Fax or Email column sets slots 10–12.
                foreach (DataTable dtPhone in ds.Tables)
                {
                    foreach (DataRow dr in dtPhone.Rows)
                    {
                        if (dtPhone.Columns.Contains("Phone") || dtPhone.Columns.Contains("Fax") || dtPhone.Columns.Contains("Email"))
                        {
                            if (dtPhone.Columns.Contains("Phone"))
                            {
                                if (dr["Phone"].ToString() != string.Empty)
                                {
                                    addressDetails[10] = dr["Phone"].ToString();
                                }
                                else
                                {
                                    addressDetails[10] = string.Empty;
                                }
                            }
                            if (dtPhone.Columns.Contains("Fax"))
                            {
                                if (dr["Fax"].ToString() != string.Empty)
                                {
                                    addressDetails[11] = dr["Fax"].ToString();
                                }
                                else
                                {
                                    addressDetails[11] = string.Empty;
                                }
                            }
                            if (dtPhone.Columns.Contains("Email"))
                            {
                                if (dr["Email"].ToString() != string.Empty)
                                {
                                    addressDetails[12] = dr["Email"].ToString();
                                }
                                else
                                {
                                    addressDetails[12] = string.Empty;
                                }
                            }
                        }
                    }
                }
                // The ship-to block uses the same rules as the bill-to block, shifted by 13 slots,
                // so Addr1 goes to slot 13 and Note goes to slot 22.
                foreach (DataTable dtShipAddress in ds.Tables)
                {
                    if (dtShipAddress.TableName.Contains("ShipAddress"))
                    {
                        foreach (DataRow dr in dtShipAddress.Rows)
                        {
                            if (dtShipAddress.Columns.Contains("Addr1") || dtShipAddress.Columns.Contains("Addr2") || dtShipAddress.Columns.Contains("Addr3") || dtShipAddress.Columns.Contains("Addr4") || dtShipAddress.Columns.Contains("Addr5") || dtShipAddress.Columns.Contains("City") || dtShipAddress.Columns.Contains("State") || dtShipAddress.Columns.Contains("BillPostalCode") || dtShipAddress.Columns.Contains("Country") || dtShipAddress.Columns.Contains("Note"))
                            {
                                if (dtShipAddress.Columns.Contains("Addr1"))
                                {
                                    if (dr["Addr1"].ToString() != string.Empty)
                                    {
                                        addressDetails[13] = dr["Addr1"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[13] = string.Empty;
                                    }
                                }
                                if (dtShipAddress.Columns.Contains("Addr2"))
                                {
                                    if (dr["Addr2"].ToString() != string.Empty)
                                    {
                                        addressDetails[14] = dr["Addr2"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[14] = string.Empty;
                                    }
                                }
                                if (dtShipAddress.Columns.Contains("Addr3"))
                                {
                                    if (dr["Addr3"].ToString() != string.Empty)
                                    {
                                        addressDetails[15] = dr["Addr3"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[15] = string.Empty;
                                    }
                                }
                                if (dtShipAddress.Columns.Contains("Addr4"))
                                {
                                    if (dr["Addr4"].ToString() != string.Empty)
                                    {
                                        addressDetails[16] = dr["Addr4"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[16] = string.Empty;
                                    }
                                }
                                if (dtShipAddress.Columns.Contains("Addr5"))
                                {
                                    if (dr["Addr5"].ToString() != string.Empty)
                                    {
                                        addressDetails[17] = dr["Addr5"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[17] = string.Empty;
                                    }
                                }
                                if (dtShipAddress.Columns.Contains("City"))
                                {
                                    if (dr["City"].ToString() != string.Empty)
                                    {
                                        addressDetails[18] = dr["City"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[18] = string.Empty;
                                    }
                                }
                                if (dtShipAddress.Columns.Contains("State"))
                                {
                                    if (dr["State"].ToString() != string.Empty)
                                    {
                                        addressDetails[19] = dr["State"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[19] = string.Empty;
                                    }
                                }
                                if (dtShipAddress.Columns.Contains("PostalCode"))
                                {
                                    if (dr["PostalCode"].ToString() != string.Empty)
                                    {
                                        addressDetails[20] = dr["PostalCode"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[20] = string.Empty;
                                    }
                                }
                                if (dtShipAddress.Columns.Contains("Country"))
                                {
                                    if (dr["Country"].ToString() != string.Empty)
                                    {
                                        addressDetails[21] = dr["Country"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[21] = string.Empty;
                                    }
                                }
                                if (dtShipAddress.Columns.Contains("Note"))
                                {
                                    if (dr["Note"].ToString() != string.Empty)
                                    {
                                        addressDetails[22] = dr["Note"].ToString();
                                    }
                                    else
                                    {
                                        addressDetails[22] = string.Empty;
                                    }
                                }
                            }
                        }
                    }
                }

                return addressDetails;
            }
            catch (Exception ex)
            {
                CommonUtilities.WriteErrorLog(ex.Message);
                CommonUtilities.WriteErrorLog(ex.StackTrace);
                // This returns null on any exception, after logging it.
                return null;
            }
        }

        /// <summary>
        /// Returns the first non-empty FullName found in each table whose name contains
        /// "CustomerRef", or an empty string if none is found.
        /// </summary>
        private string getCustomerFullName(DataSet ds)
        {
            string customerFullName = string.Empty;
            foreach (DataTable dtCustomerRef in ds.Tables)
            {
                if (dtCustomerRef.TableName.Contains("CustomerRef"))
                {
                    foreach (DataRow dr in dtCustomerRef.Rows)
                    {
                        // Reading FullName throws an ArgumentException if a matching table lacks
                        // that column. This method has no catch, so the exception goes to the
                        // caller.
                        if (dr["FullName"].ToString() != string.Empty)
                        {
                            customerFullName = dr["FullName"].ToString();
                            // This break leaves only the row loop. A later matching table with a
                            // non-empty FullName replaces the name found earlier.
                            break;
                        }
                    }
                }
            }
            return customerFullName;
        }
       
    }
}

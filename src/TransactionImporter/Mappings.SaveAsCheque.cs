/*
 * Saves the form's mapping grid as a new named user mapping. It asks for a name in a dialog, then
 * checks that every source column chosen in the grid exists in the test sheet. Each row is then
 * tidied in place and written into a new UserMappings under the field name in cell 0: cell 1 is
 * the source column, cell 2 the constant and cell 3 the function. Rows that end with a value each
 * add a "1" to a flag string. A save happens only if at least one row has a value and the name is
 * not already taken.
 */
using System.Windows.Forms;
using BriveVel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.Common;
using System.Data;
using System.Globalization;
namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Every early return leaves behind any grid cell edits already made to earlier rows,
        /// because the rows are changed in place before anything is saved.
        /// </summary>
        protected void SaveAsCheque()
        {
            string MappingValue = string.Empty;
            // With the first combo entry selected and the name box hidden, the error is shown and
            // nothing else runs, not even the name dialog.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis TIMSG006"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MessageMapping msg = new MessageMapping();
            DialogResult res = msg.ShowDialog();

            // Any result other than OK ends the method with no change.
            if (res == DialogResult.OK)
            {
                string strMapName = msg.mapName;
                // The selected mapping may be null. When it is, the column check below is skipped
                // and the new mapping keeps whatever collections its constructor gives it.
                UserMappings um = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings ums = new UserMappings();
                GetInstance();
                // Every non-empty column chosen in the grid must exist in the test sheet; an
                // empty entry counts as a match. The first missing column stops the scan and
                // cancels the save.
                Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                if (columnNames != null && um != null)
                {
                    // Starts false, so a grid with no rows also fails the check and
                    // shows the warning.
                    bool IsEqual = false;
                    // IsEqual holds only the result of the last row checked. For example, with
                    // sheet columns "Date" and "Amount" and grid entries "Date", "" and "Cost",
                    // the rows give true, true and false, so the loop stops on the third row.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                        {
                            IsEqual = columnNames.Contains(GridColumn(i));
                        }
                        else
                        {
                            IsEqual = true;
                        }
                        if (!IsEqual)
                        {
                            break;
                        }
                    }
                    if (!IsEqual)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                ums.Name = msg.mapName;
                // When a mapping is selected, the new mapping takes a copy of its collection, so
                // the Set calls below leave the selected mapping as it was.
                if (um != null)
                {
                    ums.Mappings = new System.Collections.Specialized.NameValueCollection(um.Mappings);
                    ums.MappingType = um.MappingType;
                }
                // Each row must have a value in cell 0, because ToString is called on it without a
                // null check.
                foreach (DataGridViewRow dr in this.dataGridViewMapping.Rows)
                {
                    switch (dr.Cells[0].Value.ToString())
                    {
                        case "AccountFullName":
                        case "PayeeEntityFullName":
                            // "<None>" and empty text both mean no source column, so the cell is
                            // set to null for the checks that follow.
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;
                        // A TxnDate constant is checked as a date before it is saved. An empty or
                        // missing constant only clears a "<None>" source column.
                        case "TxnDate":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                // The outer test guarantees that cell 1 is non-null here, so
                                // calling ToString on it is safe.
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                else if (dr.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime ParseDate = new DateTime();
                                    string arg;
                                    // The constant is tried first with the current culture's date
                                    // formats, then with the exact invariant pattern dd/MM/yyyy.
                                    // The user is asked only if both fail.
                                    if (DateTime.TryParse(dr.Cells[2].Value.ToString(), out ParseDate) == false)
                                    {
                                        bool flag = false;
                                        try
                                        {
                                            DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            flag = true;
                                        }
                                        catch
                                        {
                                            flag = false;
                                        }
                                        if (flag == false)
                                        {
                                            arg = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult result = BriveVel.CommonUtilities.ShowMappingMessage(arg, MessageBoxIcon.Warning);
                                            // The dialog result is compared by its enum name.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                // Cancel clears the row and leaves the method, so no
                                                // mapping is saved at all.
                                                dr.Cells[1].Value = null;
                                                dr.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                // Ignore keeps the constant and drops the source
                                                // column. Any other result leaves both cells as they
                                                // are.
                                                dr.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case "RefNumber":
                        case "Memo":
                        case "Addr1":
                        case "Addr2":
                        case "Addr3":
                        case "Addr4":
                        case "Addr5":
                        case "City":
                        case "State":
                        case "PostalCode":
                        case "Country":
                        case "Note":
                        case "IsToBePrinted":
                        case "IsTaxIncluded":
                        case "SalesTaxCodeFullName":
                        case "ExchangeRate":
                        case "ApplyCheckToTxnID":
                        case "ApplyCheckToTxnAmount":
                        case "ExpenseAccountFullName":
                        case "ExpenseAmount":
                        case "ExpenseMemo":
                        case "ExpenseCustomerFullName":
                        case "ExpenseClassFullName":
                        case "ExpenseSalesTaxCodeFullName":
                        case "ExpenseBillableStatus":
                        case "ItemFullName":
                        case "Description":
                        case "Quantity":
                        case "UnitOfMeasure":
                        case "Cost":
                        case "ItemAmount":
                        case "ItemCustomerFullName":
                        case "ItemClassFullName":
                        case "ItemSalesTaxCodeFullName":
                        case "ItemBillableStatus":
                        case "OverrideItemAccountFullName":
                        case "Phone":
                        case "Fax":
                        case "Email":
                            // These fields get the same cleanup as the account fields: "<None>" or
                            // empty becomes null.
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr.Cells[1].Value = null;
                            }
                            break;
                    }

                    // A non-empty constant takes precedence over the source column. The column is
                    // cleared so the row saves only the constant.
                    if (dr.Cells[2].Value != null)
                    {
                        if (dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }
                    }
                    // NameValueCollection.Set replaces any value copied from the selected mapping
                    // under the same key. Null cells are stored as empty strings, so every grid
                    // row ends up with a key in all three collections.
                    ums.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    ums.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // A function of "<None>" is stored as empty, the same as no function.
                    ums.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null ? string.Empty : ((dr.Cells[3].Value.ToString().Equals("<None>") == true) ? string.Empty : dr.Cells[3].Value.ToString()));

                    // A constant cell that holds an empty string is not null, so it still counts
                    // as mapped. For example, three rows with nothing, constant "" and source
                    // "Date" give "011".
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                    {
                        MappingValue = MappingValue + "0";
                    }
                    else
                    {
                        MappingValue = MappingValue + "1";
                    }
                }
                // If no row has a value, nothing is saved and only the information message
                // appears.
                if (MappingValue.Contains("1"))
                {
                    // In New mode, an empty name box stops the save. The name that gets saved
                    // still comes from the dialog.
                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG017"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    if (MappingsList != null)
                    {
                        // Names are compared in lower case with surrounding spaces trimmed, so "
                        // Cheque" matches "cheque". The scan stops at the first null slot, and
                        // entries after it are never compared.
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                            {
                                break;
                            }
                            if (MappingsList[i].ToString().ToLower().Trim() == strMapName.ToLower().Trim())
                            {
                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG026"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    // The import type currently selected is stored with the mapping before it is
                    // saved.
                    ums.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    ums.Save();
                    // This flag is the member field. The local flag used during the date check
                    // belongs only to that block.
                    flag = true;
                    // The combo box is updated directly, so the new name can be selected without
                    // reloading the list.
                    comboBoxMappingNames.Items.Add(ums.Name);
                    // The saved name is substituted into the confirmation message.
                    MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"), ums.Name), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG035"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}

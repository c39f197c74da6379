/*
 * Checks and saves a column mapping for item inventory assembly imports, built from the rows of
 * the Mappings form's grid. Each grid row holds a field name, a sheet column, a constant and a
 * function. In edit mode the mapping picked in the combo box is reused, and every mapped column
 * must still exist in the test sheet. In new mode a fresh mapping is built from the name box. Each
 * row is then normalized and written into the mapping's column, constant and function tables, and
 * the mapping is saved only if at least one row has a column or constant.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Globalization;
using BriveVel;


namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region ItemInventoryAssembly Mapping

        /// <summary>
        /// Normalizes each grid row in place before storing it, so the grid shows what was saved.
        /// Any early return leaves the form open and saves nothing, but rows already processed keep
        /// their normalized cells.
        /// </summary>
        protected void SaveItemInventoryAssemblyMapping()
        {
            // Gets one character per grid row: "0" when the row ends with neither column nor
            // constant, "1" otherwise. Only whether any "1" is present is used.
            string IsNameExist = string.Empty;
            if (m_Mode != MappingMode.New)
            {
                // In edit mode, the combo box entry at index 0 is not accepted as a mapping to
                // save, so the user is told and nothing changes.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            }
            UserMappings UserMapping;
            if (m_Mode != MappingMode.New)
            {
                // Edit mode works on the shared selected mapping object itself, so the Set calls
                // below change that instance before Save is reached.
                UserMapping = CommonUtilities.GetInstance().SelectedMapping;
                if (UserMapping == null)
                {
                    // With no selected mapping there is nothing to update, so the form closes with
                    // OK and nothing is saved.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                GetInstance();
                // The column names come from the sheet named by TestSheetName; a null list skips
                // the column check below.
                Collection<string> ExcelSheetColumnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                bool columnIsExistInExcel = false;
                if ((ExcelSheetColumnNames != null) && (UserMapping != null))
                {
                    // Every non-empty mapped column in the grid must still be a column of the
                    // sheet. The loop stops at the first missing one. Empty and "<None>" cells
                    // count as present. If the column list is null the check is skipped entirely.
                    for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                    {
                        // Convert.ToString turns a null cell into an empty string, so an unmapped
                        // row passes the check. For example, grid columns "Name" and "<None>" pass
                        // against a sheet with column "Name", but "Qty" stops the loop when the
                        // sheet lacks it.
                        string gridColumn = Convert.ToString(dataGridViewMapping.Rows[index].Cells[1].Value);
                        if (gridColumn != string.Empty && gridColumn != "<None>")
                            columnIsExistInExcel = ExcelSheetColumnNames.Contains(gridColumn);
                        else
                            columnIsExistInExcel = true;
                        if (!columnIsExistInExcel)
                            break;
                    }
                    // One missing column rejects the whole save with a warning, before any row is
                    // changed.
                    if (!columnIsExistInExcel)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;

                    }
                }
            }
            else
            {
                UserMapping = new UserMappings();
                // The new mapping's name comes from the text box with surrounding whitespace
                // removed; it is checked for being empty and for duplicates only after the rows
                // are processed.
                UserMapping.Name = this.textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                UserMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                UserMapping.MappingType = ConnectedSoft;
            }

            foreach (DataGridViewRow row in dataGridViewMapping.Rows)
            {
                // The field name in the first cell picks the rule for the row. A row whose first
                // cell is null would throw here, so every row must carry a field name.
                switch (row.Cells[0].Value.ToString())
                {
                    case "Name":

                        // A Name row with neither column nor constant triggers a prompt while
                        // m_CustomerNameIndex is 0. Ignore sets it to 1, so later saves on this
                        // form skip the prompt; Cancel keeps it 0 and stops the save.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            if (m_CustomerNameIndex == 0)
                            {
                                string msg = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                DialogResult DR = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                if (Convert.ToString(DR) == "Cancel")
                                {
                                    m_CustomerNameIndex = 0;
                                    row.Cells[1].Value = null;
                                    return;
                                }
                                else
                                {
                                    if (Convert.ToString(DR) == "Ignore")
                                    {
                                        m_CustomerNameIndex = 1;
                                        row.Cells[1].Value = null;
                                    }
                                }
                            }
                            // Whatever the answer, an unmapped Name row ends with a null column,
                            // so it is stored as an empty mapping.
                            row.Cells[1].Value = null;
                        }
                        else
                            if (row.Cells[2].Value == null)
                            {
                                // Here the column cell is non-null and there is no constant. A
                                // "<None>" or empty column counts as blank and gets the same
                                // prompt as a missing one.
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string msg = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult DR = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(DR) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else
                                        {
                                            if (Convert.ToString(DR) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                            }
                            else
                            {
                                // A non-empty constant wins over any column for Name: the column
                                // is dropped and only the constant is stored.
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                    row.Cells[1].Value = null;
                            }
                        break;
                    // This and the following plain fields share one rule: a "<None>" or empty
                    // column becomes null, so it is stored as an empty string. A null cell is left
                    // as it is.
                    case "IsActive":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;
                        break;
                    case "ParentFullName":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "UnitOfMeasureSetFullName":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "IsTaxInclude":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "SalesTaxCodeFullName":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "SalesDesc":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;


                        break;
                    case "SalesPrice":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "IncomeAccountFullName":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "PurchaseDesc":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "PurchaseCost":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "PurchaseTaxCodeFullName":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "COGSAccountFullName":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "PrefVendorFullName":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "AssetAccountFullName":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "BuildPoint":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "QuantityOnHand":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "TotalValue":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "InventoryDate":
                        // InventoryDate is the only field whose constant is checked. A row with
                        // both cells null is skipped, and a row with a constant is checked for a
                        // valid date.
                        if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value != null)
                            {
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime tempDate;
                                    // TryParse uses the current culture, so a day-first value can
                                    // fail here when the culture reads dates month first. A
                                    // day-first value whose day is over 12 fails that way, but it
                                    // then passes the exact dd/MM/yyyy pattern below.
                                    bool isValidDate = DateTime.TryParse(row.Cells[2].Value.ToString(), out tempDate);
                                    if (!isValidDate)
                                    {
                                        bool isValidExact = false;
                                        try
                                        {
                                            // Only the exception shows failure; the parsed value
                                            // is thrown away, because the check only needs to know
                                            // whether the text is a date.
                                            DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            isValidExact = true;

                                        }
                                        catch
                                        {
                                            isValidExact = false;
                                        }
                                        if (!isValidExact)
                                        {
                                            // Reached only when the constant fails both the
                                            // culture parse and the exact dd/MM/yyyy pattern.
                                            string msg = "This InventoryDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";


                                            DialogResult DR = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel clears both the column and the constant and
                                            // stops the save. Ignore clears only the column, so
                                            // the constant is still stored as typed. Any other
                                            // result changes neither cell.
                                            if (Convert.ToString(DR) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else
                                            {
                                                if (Convert.ToString(DR) == "Ignore")
                                                {
                                                    row.Cells[1].Value = null;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With no constant, the column cell must be non-null here, since
                                // the outer test needed one of the two, so calling ToString on it
                                // is safe.
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    row.Cells[1].Value = null;
                            }
                        }
                        break;
                    // The assembly line fields, the component item and its quantity, follow the
                    // same placeholder rule as the plain fields above.
                    case "ItemInventoryAssemblyLineItemInventoryFullName":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    case "ItemInventoryAssemblyLineQuantity":
                        if (row.Cells[1].Value != null)
                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                row.Cells[1].Value = null;

                        break;
                    // Field names not listed above skip the per-field rules, but the constant rule
                    // below still applies to them.
                    default:
                        break;

                }
                // For every row, a non-empty constant takes the place of any mapped column, so a
                // field never keeps both a column and a constant.
                if (row.Cells[2].Value != null)
                {
                    if (row.Cells[2].Value.ToString() != string.Empty)
                        row.Cells[1].Value = null;
                }

                // Null cells are stored as empty strings, so each field is written to all three
                // tables, even when unmapped.
                UserMapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                UserMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                // A function set to "<None>" is stored as empty, the same as having no function.
                UserMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());

                // A constant cell holding an empty string is not null, so such a row still counts
                // as set here.
                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                {
                    IsNameExist += "0";
                }
                else
                {
                    IsNameExist += "1";
                }
            }

            // For example, three rows with no column and no constant build "000", so the mapping
            // is not saved, the user is told, and the form stays open.
            if (IsNameExist.Contains("1"))
            {
                if (m_Mode == MappingMode.New)
                {
                    // The new mapping becomes the selected one before the name checks, so it stays
                    // selected even when a check below stops the save.
                    CommonUtilities.GetInstance().SelectedMapping = UserMapping;
                    if (this.textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.textBoxMappingName.Focus();
                        return;
                    }
                    // The duplicate check ignores case and surrounding spaces. The scan stops at
                    // the first null entry, so only names before that slot are compared.
                    if (MappingsList != null)
                    {
                        for (int index = 0; index < MappingsList.Length; index++)
                        {
                            if (MappingsList[index] == null)
                                break;
                            if (MappingsList[index].ToLower().Trim() == this.textBoxMappingName.Text.ToLower().Trim())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                }
                // Both edit and new mode reach Save here, after every row has been written into
                // the mapping.
                UserMapping.Save();
                this.flag = true;
                // The text box name is added to the combo box, and the success message then shows
                // the mapping's own Name.
                this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), UserMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The form closes with OK only after a save that went through; every failed check
            // above returns first and leaves the form open.
            this.DialogResult = DialogResult.OK;
            this.Close();

        }

        #endregion
    }
}

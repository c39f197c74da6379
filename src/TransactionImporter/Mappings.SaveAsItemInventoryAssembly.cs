/*
 * Saves the grid of field mappings for inventory assembly items as a new named user mapping. After
 * a guard on the mapping selection, it asks for a name through a MessageMapping dialog and checks
 * that every column picked in the grid exists in the test sheet. It then walks the grid rows,
 * clearing column picks of "<None>" or empty and letting a constant override a column. Each row's
 * column, constant and function go into a UserMappings seeded from the selected mapping, while a
 * 0/1 string records which rows carry any value. The mapping is saved only if some row is mapped
 * and its name is not already in MappingsList.
 */
namespace TransactionImporter
{
    using BriveVel;
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Globalization;
    using System.Security.Cryptography;
    using System.Windows.Forms;

    public partial class Mappings : Form
    {
        /// <summary>
        /// Any early return leaves grid cells that earlier rows already cleared as they are,
        /// because the loop writes straight into the dataGridViewMapping cells.
        /// </summary>
        protected void SaveAsItemInventoryAssemblyMapping()
        {
            // Gets one character per grid row, "0" or "1", so the check after the loop can tell
            // whether at least one row was mapped.
            string str = string.Empty;
            // Index 0 of the mapping list, with the name box hidden, stops the save with message
            // TIMSG006 before any dialog or grid change.
            if ((this.comboBoxMappingNames.SelectedIndex == 0) && !this.textBoxMappingName.Visible)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                // The name typed here is used both as the new mapping's Name and for the duplicate
                // check against MappingsList further down.
                MessageMapping mapping = new MessageMapping();
                // Any result other than OK ends the method with nothing changed.
                if (mapping.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Create a new mapping
                    UserMappings inventoryAssemblyMappings = CommonUtilities.GetInstance().SelectedMapping;
                    // Built fresh, so only the name, the copied Mappings and MappingType, and the
                    // grid rows give it content.
                    UserMappings mapping3 = new UserMappings();

                    // Validate mappings against available columns
                    GetInstance();
                    // The columns of TestSheetName are the only valid targets for a grid row's
                    // column pick.
                    Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);

                    // If there is no column list or no selected mapping, the column check is
                    // skipped and every pick passes.
                    if (columnNames != null && inventoryAssemblyMappings != null)
                    {
                        // Holds the result for the current row only; the loop stops at the first
                        // row whose column is not found, so after the loop false means one missing
                        // column.
                        bool flag = false;
                        for (int j = 0; j < dataGridViewMapping.Rows.Count; j++)
                        {
                            // GridColumn(j) gives the column chosen for row j; an empty result
                            // means no column was chosen, and that row counts as valid.
                            if (GridColumn(j) != string.Empty)
                            {
                                flag = columnNames.Contains(GridColumn(j));
                            }
                            else
                            {
                                flag = true;
                            }

                            if (!flag)
                            {
                                break;
                            }
                        }

                        // Aborting here, with MSG028, happens before any grid cell is touched, so
                        // nothing is saved or cleared.
                        if (!flag)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }

                    // Set mapping details
                    mapping3.Name = mapping.mapName;
                    // The new mapping takes a copy of the selected mapping's Mappings, so the Set
                    // calls in the row loop leave the selected mapping as it was. If no
                    // mapping is selected, the new mapping keeps its own.
                    if (inventoryAssemblyMappings != null)
                    {
                        mapping3.Mappings = new System.Collections.Specialized.NameValueCollection(inventoryAssemblyMappings.Mappings);
                        // MappingType is carried over together with the copied Mappings; with no
                        // selected mapping the new mapping keeps its own value.
                        mapping3.MappingType = inventoryAssemblyMappings.MappingType;
                    }

                    // Validate each row in the mapping grid
                    foreach (DataGridViewRow row in this.dataGridViewMapping.Rows)
                    {
                        // The key is the field name in column 0; cell 1 is the chosen sheet
                        // column, cell 2 a constant value and cell 3 a function.
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "Name":
                                // Name is the one field that prompts when it is left unmapped, and
                                // only while m_CustomerNameIndex is 0. Choosing Ignore sets it to
                                // 1, so later saves on this form skip the prompt.
                                if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                {
                                    if (this.m_CustomerNameIndex == 0)
                                    {
                                        string msg = "This  Name mapping can not left blank or None." +
                                            "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);
                                        // The dialog result is compared through its enum name, so
                                        // "Cancel" matches DialogResult.Cancel.
                                        if (System.Convert.ToString(result) == "Cancel")
                                        {
                                            this.m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            // Cancel abandons the whole save; rows before this one
                                            // may already have been cleared.
                                            return;
                                        }
                                        if (System.Convert.ToString(result) == "Ignore")
                                        {
                                            this.m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // Whatever the prompt gave, an unmapped Name is stored as an
                                    // empty column entry.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    // Here a column cell exists with no constant, so only a
                                    // "<None>" or empty pick counts as unmapped and leads to the
                                    // same prompt.
                                    if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        if (this.m_CustomerNameIndex == 0)
                                        {
                                            string str2 = "This  Name mapping can not left blank or None." +
                                                "If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result2 = CommonUtilities.ShowMappingMessage(str2, MessageBoxIcon.Exclamation);
                                            if (System.Convert.ToString(result2) == "Cancel")
                                            {
                                                this.m_CustomerNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            if (System.Convert.ToString(result2) == "Ignore")
                                            {
                                                this.m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "IsActive":
                                // The same rule holds for most fields: a "<None>" or empty column
                                // pick becomes null. It is then saved as an empty string and
                                // counted as "0" when no constant is set either.
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "ParentFullName":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "UnitOfMeasureSetFullName":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "IsTaxInclude":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesTaxCodeFullName":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesDesc":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "SalesPrice":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "IncomeAccountFullName":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PurchaseDesc":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PurchaseCost":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PurchaseTaxCodeFullName":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "COGSAccountFullName":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "PrefVendorFullName":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "AssetAccountFullName":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "BuildPoint":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "QuantityOnHand":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "TotalValue":
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "InventoryDate":
                                // A row with neither a column nor a constant needs no check and
                                // counts as unmapped.
                                if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                {
                                    break;
                                }
                                if (row.Cells[2].Value == null)
                                {
                                    // Without a constant only the column pick is tidied; column
                                    // values are not checked as dates here.
                                    if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime time;
                                    // The constant is accepted first if it parses under the
                                    // current culture's date rules.
                                    if (DateTime.TryParse(row.Cells[2].Value.ToString(), out time))
                                    {
                                        break;
                                    }
                                    // As a fallback, a day-first value in this exact form is
                                    // accepted under the invariant culture, even when the current
                                    // culture reads the month first.
                                    string s = "dd/MM/yyyy";
                                    bool flag2 = false;
                                    try
                                    {
                                        DateTime.ParseExact(row.Cells[2].Value.ToString(), s, CultureInfo.InvariantCulture);
                                        flag2 = true;
                                    }
                                    catch
                                    {
                                        flag2 = false;
                                    }
                                    if (flag2)
                                    {
                                        break;
                                    }
                                    string msg = "This InventoryDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                        "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    // Reached only when both parses fail; any result other than
                                    // Cancel or Ignore leaves both cells unchanged.
                                    DialogResult result3 = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Exclamation);
                                    if (System.Convert.ToString(result3) == "Cancel")
                                    {
                                        // Cancel clears both the column and the constant for this
                                        // row and ends the save, so nothing is stored.
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    if (System.Convert.ToString(result3) == "Ignore")
                                    {
                                        // Ignore clears only the column pick, so the constant that
                                        // failed to parse is still saved for this field.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ItemInventoryAssemblyLineItemInventoryFullName":
                                // Same tidy-up as the other fields: a "<None>" or empty component
                                // pick is treated as unmapped.
                                if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            case "ItemInventoryAssemblyLineQuantity":
                                // The null check comes first, so a row with no column cell passes
                                // without a ToString call.
                                if (row.Cells[1].Value != null)
                                {
                                    if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        // Runs for every row, including the Name and InventoryDate cases: a
                        // non-empty constant always replaces the column pick, so the stored
                        // Mappings entry is empty.
                        if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty))
                        {
                            row.Cells[1].Value = null;
                        }
                        // Set replaces any entry with the same key copied from the selected
                        // mapping, so grid rows win over the copied values.
                        mapping3.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                        mapping3.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                        // A function of "<None>" is stored as an empty string, the same as having
                        // no function.
                        mapping3.FunctionMappings.Set(row.Cells[0].Value.ToString(), ((row.Cells[3].Value == null) || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());
                        // Only null in both cells counts as unmapped; an empty-string constant
                        // still yields "1". For three rows with only the second mapped, str ends
                        // as "010".
                        if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                        {
                            str = str + "0";
                        }
                        else
                        {
                            str = str + "1";
                        }
                    }
                    // Any single "1" is enough to save; an all-zero string ends with message
                    // MSG035 and nothing is written.
                    if (str.Contains("1"))
                    {
                        // In mode 0 an empty name box blocks the save with MSG017, even though the
                        // dialog supplied a name.
                        if ((this.m_Mode == 0) && (this.textBoxMappingName.Text.Trim() == string.Empty))
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        if (this.MappingsList != null)
                        {
                            // The scan stops at the first null entry, so names after a gap are not
                            // compared.
                            for (int i = 0; i < this.MappingsList.Length; i++)
                            {
                                if (this.MappingsList[i] == null)
                                {
                                    break;
                                }
                                // The comparison ignores case and surrounding spaces, so " Stock "
                                // matches "stock" and shows MSG026.
                                if (this.MappingsList[i].ToString().ToLower().Trim() == mapping.mapName.ToLower().Trim())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }
                            }
                        }
                        // The mapping is tagged with the import type selected when it is saved.
                        mapping3.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                        mapping3.Save();
                        // The form field is set only after Save returns, recording that a mapping
                        // was saved in this session.
                        this.flag = true;
                        // Adding the name to the combo box lets the new mapping be picked at once
                        // without reloading the list.
                        this.comboBoxMappingNames.Items.Add(mapping3.Name);
                        // MSG007 is a format string whose placeholder takes the new mapping's
                        // name.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapping3.Name), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
        }
    }
}

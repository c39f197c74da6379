/*
 * Saves the mapping grid under a new name for the item subtotal import. After checking the current
 * selection, it asks for a name in a dialog and checks that each grid column name exists among the
 * sheet's columns. It then builds a UserMappings from the loaded mapping's Mappings and
 * MappingType and writes every grid row into its Mappings, ConstantMappings and FunctionMappings.
 * A blank Name row can prompt the user, and m_CustomerNameIndex remembers an Ignore answer so the
 * prompt is skipped later. The mapping is saved only if some row has a column or constant and the
 * name is not already in MappingsList; the new name is then added to the combo box.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BriveVel;
using System.Collections.ObjectModel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region Mapping Save: SaveAs command for Item Subtotal

        protected void SaveAsItemSubtotalMapping()
        {
            // Collects one character per grid row: "0" when the row ends with neither a column nor
            // a constant, "1" otherwise. For example, three rows where only the second is mapped
            // give "010", which contains "1", so the save goes ahead.
            string value = string.Empty;
            // With the first combo entry selected and no name text box shown, an error is shown
            // and the method ends before the name dialog opens.
            if (comboBoxMappingNames.SelectedIndex == 0 && !textBoxMappingName.Visible)
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex TIMSG006"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int i;
            MessageMapping msgMapping = new MessageMapping();
            // Any result other than OK ends the method with nothing saved.
            DialogResult dr = msgMapping.ShowDialog();

            if (dr == DialogResult.OK)
            {
                string mapName = msgMapping.mapName;
                UserMappings LoadedMapping = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings selectedMapping = new UserMappings();
                GetInstance();
                Collection<string> CsvColumns;
                CsvColumns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);           
                // The column check is skipped when either side is null, and a null LoadedMapping
                // is not copied below.
                if (CsvColumns != null && LoadedMapping != null)
                {
                    bool columnExists = false;

                    // Stops at the first row whose column name is not among CsvColumns, and a row
                    // with an empty column counts as present. With zero grid rows, columnExists
                    // stays false, so the warning below stops the save.
                    for (i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != string.Empty)
                        {
                            columnExists = CsvColumns.Contains(GridColumn(i));
                        }
                        else
                        {
                            columnExists = true;
                        }
                        if (!columnExists)
                        {
                            break;
                        }
                    }
                    if (!columnExists)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG028"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                }
                selectedMapping.Name = msgMapping.mapName;
                // Assigns a copy of the loaded mapping's Mappings, so the Set calls below leave the
                // loaded mapping as it was.
                if (LoadedMapping != null)
                {
                    selectedMapping.Mappings = new System.Collections.Specialized.NameValueCollection(LoadedMapping.Mappings);
                    selectedMapping.MappingType = LoadedMapping.MappingType;
                }

                // In each row, cell 0 holds the field name, cell 1 the chosen column, cell 2 a
                // constant and cell 3 a function.
                foreach (DataGridViewRow dr1 in dataGridViewMapping.Rows) // for to iterate grid rows including new row
                {
                    switch (dr1.Cells[0].Value.ToString())
                    {
                        case "Name":
                            // A Name row with neither a column nor a constant prompts only while
                            // m_CustomerNameIndex is 0. Cancel clears the column and returns
                            // without saving, while Ignore sets the index to 1 so later blank Name
                            // rows skip the prompt.
                            if (dr1.Cells[1].Value == null && dr1.Cells[2].Value == null)
                            {
                                if (m_CustomerNameIndex==0)
                                {
                                    string msg = "This  Name mapping can not left blank or None."
                                         + "If you click Ignore it will proceed without adding this field in mapping.";

                                    DialogResult drResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                    // The DialogResult is compared through its enum name, so
                                    // "Cancel" and "Ignore" match DialogResult.Cancel and
                                    // DialogResult.Ignore.
                                    if (Convert.ToString(drResult) == "Cancel")
                                    {

                                        m_CustomerNameIndex = 0;
                                        dr1.Cells[1].Value = null;
                                        return;
                                    }
                                    
                                    if (Convert.ToString(drResult) == "Ignore")
                                    {

                                        m_CustomerNameIndex = 1;
                                        dr1.Cells[1].Value = null;
                                    
                                    }

                                }
                                // The column is cleared whatever the answer, so the row saves an
                                // empty column.
                                dr1.Cells[1].Value = null;
                            }
                            else if (dr1.Cells[2].Value == null)
                            {
                                // A column of "<None>" or an empty string counts as blank and gets
                                // the same prompt as a missing one.
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string msg = "This  Name mapping can not left blank or None."
                                             + "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult drResult = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(drResult) == "Cancel")
                                        {

                                            m_CustomerNameIndex = 0;
                                            dr1.Cells[1].Value = null;
                                            return;

                                        }

                                        if (Convert.ToString(drResult) == "Ignore")
                                        {

                                            m_CustomerNameIndex = 1;
                                            dr1.Cells[1].Value = null;

                                        }

                                    }
                                    dr1.Cells[1].Value = null;

                                }
                            }

                            else if (dr1.Cells[2].Value.ToString() != string.Empty)
                            {
                                // The Name row has a constant, so its column is dropped.
                                dr1.Cells[1].Value = null;
                            }
                            break;
                        case "IsActive":
                            // For IsActive, "<None>" or an empty column becomes null, so it is
                            // stored as an empty string and counts as "0" when there is no
                            // constant.
                            if (dr1.Cells[1].Value != null && (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty))
                            {
                                dr1.Cells[1].Value = null;
                            }
                            break;
                        case "ItemDesc":
                            // ItemDesc gets the same "<None>" clean-up, with no prompt.
                            if (dr1.Cells[1].Value != null)
                            {
                                if (dr1.Cells[1].Value.ToString() == "<None>" || dr1.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dr1.Cells[1].Value = null;
                                }
                            }
                            break;
                    }
                    // For every row, a non-empty constant overrides any chosen column.
                    if (dr1.Cells[2].Value != null && dr1.Cells[2].Value.ToString() != string.Empty)
                    {
                        dr1.Cells[1].Value = null;
                    }
                    // NameValueCollection.Set replaces an existing value for the key. Grid rows
                    // therefore overwrite entries copied from the loaded mapping, and copied keys
                    // that are not in the grid stay as they were.
                    selectedMapping.Mappings.Set(dr1.Cells[0].Value.ToString(), dr1.Cells[1].Value == null ? string.Empty : dr1.Cells[1].Value.ToString());
                    selectedMapping.ConstantMappings.Set(dr1.Cells[0].Value.ToString(), dr1.Cells[2].Value == null ? string.Empty : dr1.Cells[2].Value.ToString());
                    // A function of "<None>" is stored as an empty string, like a missing one.
                    selectedMapping.FunctionMappings.Set(dr1.Cells[0].Value.ToString(), dr1.Cells[3].Value == null || dr1.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr1.Cells[3].Value.ToString());

                    // An empty-string constant is not null, so such a row still counts as "1".
                    if (dr1.Cells[1].Value == null && dr1.Cells[2].Value == null)
                    {
                        value = value + "0";
                    }
                    else
                    {
                        value = value + "1";
                    }
                }
                if (value.Contains("1"))
                {
                    {
                        // In New mode, a blank name text box stops the save with a warning.
                        if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim().Equals(string.Empty))
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        // MappingsList is scanned up to its first null entry, comparing trimmed,
                        // lower-cased names, so "Sub " matches "sub" and the save is refused as a
                        // duplicate.
                        if (MappingsList != null)
                            for (i = 0; i < MappingsList.Length; i++)
                            {
                                if (MappingsList[i] == null)
                                    break;
                                if (MappingsList[i].ToString().ToLower().Trim() == mapName.ToLower().Trim())
                                {
                                    MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        // Records the current import type on the mapping before it is saved.
                        selectedMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                        selectedMapping.Save();
                        // Sets flag only after Save returns, marking that a mapping was saved.
                        flag = true;
                        comboBoxMappingNames.Items.Add(selectedMapping.Name);
                        MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("ZaldaBex MSG007"),selectedMapping.Name), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // Every row ended with no column and no constant, so nothing is saved.
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG035"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        #endregion
    }
}

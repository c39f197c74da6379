/*
 * Saves the time-tracking field mapping built in the mapping grid, either updating the mapping
 * already selected or creating a new named one. Each grid row holds a field name in its first
 * cell, then a source column, a constant value and a function in the next three cells. The method
 * cleans those cells row by row and writes them into the mapping's three collections, keyed by
 * field name. It saves only when at least one row has a column or a constant. In edit mode the
 * chosen columns are first checked against the test sheet; in new mode the name must be non-empty
 * and not already listed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BriveVel;
using System.Globalization;


namespace TransactionImporter
{
    /// <summary>
    /// <para><b>Description</b> : This page allows the users to enter mapping names and data for each mapped field.</para>
    /// </summary>
    public partial class Mappings : Form
    {
        #region Protected Members

        /// <summary>
        /// Every validation failure, and a Cancel from the date prompt, returns with the form left
        /// open. Only a successful save, or an edit with no selected mapping, sets DialogResult to
        /// OK and closes the form. Grid cells are changed in place as rows are processed, so an
        /// early return can leave earlier rows already cleaned.
        /// </summary>
        protected void SaveTimeTrackingMapping()
        {
            // Gets one character per grid row: '1' when the row ends up with a column or a
            // constant, '0' otherwise. For example, three rows where only the last has a column
            // give "001", which still counts as mapped.
            var mapFields = string.Empty;
            // In edit mode, index 0 in the mapping-name list is refused with an error and nothing
            // is saved.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (m_Mode != MappingMode.New)
            {

                // The mapping to update comes from the selection held by CommonUtilities; when
                // none is held, the form simply closes with OK further down.
                UserMappings userMapping = CommonUtilities.GetInstance().SelectedMapping;
                if (userMapping != null)
                {
                    GetInstance();
                    Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                    // Every non-empty column name chosen in the grid must still exist in the
                    // test sheet. An empty entry counts as a match, so unmapped fields never block
                    // saving.
                    if (columnNames != null && userMapping != null)
                    {
                        // With zero grid rows the loop never runs, so isMatching stays false and
                        // the warning below is shown.
                        bool isMatching = false;

                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            if (GridColumn(i) != string.Empty)
                                isMatching = columnNames.Contains(GridColumn(i));
                            else
                                isMatching = true;

                            // Stops at the first row whose column is missing, so isMatching
                            // reflects that row and not later ones.
                            if (!isMatching)
                                break;
                        }

                        if (!isMatching)
                        {
                            // A missing column blocks the save and keeps the form open with the
                            // grid unchanged.
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }
                else
                {
                    // With no selected mapping there is nothing to update, so the form closes as
                    // if the save succeeded.
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }

                foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                {
                    // Cell 0 holds the field name and cells 1 to 3 hold the column, constant and
                    // function. Each case turns the placeholder "<None>" or an empty column into
                    // null so it reads as unmapped. Field names not listed here keep their cell
                    // values as they are.
                    switch (row.Cells[0].Value.ToString())
                    {
                        case "TxnDate":
                            // TxnDate with neither a column nor a constant is left alone and later
                            // counts as unmapped.
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null) break;
                            if (row.Cells[2].Value == null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            }
                            // A constant date is accepted if it parses in the current culture or
                            // exactly as dd/MM/yyyy. For example, "25/12/2020" fails TryParse
                            // under a US culture but passes ParseExact with the invariant culture.
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime result;
                                if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out result))
                                {
                                    bool isDatePerfect = false;
                                    try { DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture); isDatePerfect = true; }
                                    catch { isDatePerfect = false; }
                                    if (!isDatePerfect)
                                    {
                                        string msg = "This " + row.Cells[0].Value + " constant value " + "(" + row.Cells[2].Value + ")" + " is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        // The user's choice is compared by its enum name. Cancel
                                        // clears both cells and abandons the whole save; Ignore
                                        // clears only the column and keeps the constant, which is
                                        // then stored. Any other result leaves the row as it is.
                                        DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(dr) == "Cancel")
                                        {
                                            row.Cells[1].Value = null;
                                            row.Cells[2].Value = null;
                                            // Returning here skips Save, but rows earlier in the
                                            // loop have already been written into userMapping and
                                            // cleaned in the grid.
                                            return;
                                        }
                                        else if (Convert.ToString(dr) == "Ignore")
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                            }
                            break;
                        case "EntityFullName":

                            if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                            break;
                        case "CustomerFullName":

                            if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                            break;
                        case "ItemServiceFullName":

                            if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                            break;
                        case "Duration":

                            if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                            break;
                        case "ClassFullName":

                            if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                            break;
                        case "PayrollItemWageFullName":

                            if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                            break;
                        case "Notes":

                            if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                            break;
                        case "BillableStatus":

                            if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                            break;
                        case "IsBillable":
                            // IsBillable differs only in leaving a null column untouched, which
                            // ends in the same null value.
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                            }
                            break;

                    }
                    // A non-empty constant always wins over a column: the column is cleared so
                    // only the constant is stored for that field.
                    if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) { row.Cells[1].Value = null; }

                    // Every row is written to all three collections by field name, with a null
                    // cell stored as an empty string.
                    userMapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                    userMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                    userMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());

                    // A row counts as mapped when either cell is non-null. An empty-string
                    // constant is non-null, so it also yields '1'.
                    if (row.Cells[1].Value == null)
                    {
                        if (row.Cells[2].Value == null)
                            mapFields += "0";
                        else
                            mapFields += "1";
                    }
                    else
                        mapFields += "1";
                }

                // Saving needs at least one mapped row. When every row is unmapped, the user is
                // told and the three index fields are reset to 0 while the form stays open.
                if (mapFields.Contains("1"))
                {
                    userMapping.Save();
                    flag = true;
                    // The name added to the list is taken from the text box, not from
                    // userMapping.Name.
                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimEnd().TrimStart());
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    m_CustomerNameIndex = 0;
                    m_RefNumIndex = 0;
                    m_ItemNameIndex = 0;
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            else
            {
                // New mode builds the mapping from scratch, named from the trimmed text box and
                // tagged with the current import type.
                UserMappings userMapping = new UserMappings();

                if (userMapping != null)
                {
                    userMapping.Name = textBoxMappingName.Text.Trim().TrimEnd().TrimStart();
                    userMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    userMapping.MappingType = ConnectedSoft;

                    // The per-row cleaning, constant override and mapped flag work exactly as in
                    // the edit branch above.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "TxnDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null) break;
                                if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime result;
                                    // As above, a date constant must parse in the current culture
                                    // or as dd/MM/yyyy before the prompt is skipped.
                                    if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out result))
                                    {
                                        bool isDatePerfect = false;
                                        try { DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture); isDatePerfect = true; }
                                        catch { isDatePerfect = false; }
                                        if (!isDatePerfect)
                                        {
                                            string msg = "This " + row.Cells[0].Value + " constant value " + "(" + row.Cells[2].Value + ")" + " is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                            DialogResult dr = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel returns before the name checks and Save, so
                                            // the new mapping is neither stored nor selected.
                                            if (Convert.ToString(dr) == "Cancel")
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(dr) == "Ignore")
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                break;
                            case "EntityFullName":

                                if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                                break;
                            case "CustomerFullName":

                                if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                                break;
                            case "ItemServiceFullName":

                                if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                                break;
                            case "Duration":

                                if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                                break;
                            case "ClassFullName":

                                if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                                break;
                            case "PayrollItemWageFullName":

                                if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                                break;
                            case "Notes":

                                if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                                break;
                            case "BillableStatus":

                                if (row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                                break;
                            case "IsBillable":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty) row.Cells[1].Value = null;
                                }
                                break;
                        }
                        // The constant overrides the column here too, before the three collections
                        // are filled.
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) { row.Cells[1].Value = null; }
                        userMapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        userMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        userMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());
                        if (row.Cells[1].Value == null)
                        {
                            if (row.Cells[2].Value == null)
                                mapFields += "0";
                            else
                                mapFields += "1";
                        }
                        else
                            mapFields += "1";
                    }

                    if (mapFields.Contains("1"))
                    {
                        // The new mapping becomes the selected one before the name checks, so it
                        // stays selected even when a check below returns.
                        CommonUtilities.GetInstance().SelectedMapping = userMapping;
                        // Name checks run only after the grid loop, so an empty or duplicate name
                        // returns after the grid cells have already been cleaned.
                        if (textBoxMappingName.Text.Trim().Trim().TrimEnd().TrimStart() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }

                        if (MappingsList != null)
                        {

                            // Names are compared case-insensitively after trimming, so "Payroll "
                            // matches an existing "payroll". The scan stops at the first null
                            // entry, so names after a null slot are not compared.
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                if (MappingsList[i] == null)
                                    break;
                                if (MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }

                        // Save runs only after a mapped row, a non-empty name and no duplicate
                        // have all been confirmed. The flag and the new list entry follow it.
                        userMapping.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), userMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // With nothing mapped, the unsaved mapping stays selected and the form
                        // stays open for more edits.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_CustomerNameIndex = 0;
                        m_RefNumIndex = 0;
                        m_ItemNameIndex = 0;
                        return;
                    }
                }
                // Reached only after a successful save in new mode, closing the form with OK.
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        #endregion
    }
}

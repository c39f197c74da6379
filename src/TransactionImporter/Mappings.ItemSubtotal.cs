/*
 * Saves the grid's item subtotal field mapping, either into the mapping already selected in
 * CommonUtilities (any mode but New) or into a newly built UserMappings (New mode). Both paths
 * walk every grid row and clear source-column values that are blank, "<None>" or overridden by a
 * constant. They then write each row's column, constant and function cells into three name-keyed
 * maps. Saving happens only if at least one row still has a column or constant. The edit path
 * first checks the grid's columns against the test sheet, and the New path first requires a
 * unique, non-blank name. m_CustomerNameIndex persists across calls so that an Ignore answer to
 * the Name prompt stops it from being asked again.
 */
using System;
using System.Collections.Generic;
namespace TransactionImporter
{
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using BriveVel;

    public partial class Mappings : Form
    {
        protected void SaveItemSubtotalMapping()
        {
            // Despite its name, this collects one character per grid row, "1" when the row keeps a
            // column or constant and "0" otherwise. The save decision later tests it for any "1".
            string empty = string.Empty;
            // Outside New mode, combo index 0 counts as no real mapping chosen, so the form shows
            // TIMSG006 and stays open without saving.
            if ((m_Mode != MappingMode.New) && (this.comboBoxMappingNames.SelectedIndex == 0))
            {
                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG006"),
                    "Zed Axis",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
            else
            {
                if (m_Mode != MappingMode.New)
                {
                    Collection<string> columnNames;
                    // If no mapping is selected, the whole block is skipped and the dialog still
                    // closes with OK below, without saving anything.
                    UserMappings selectedMapping = CommonUtilities.GetInstance().SelectedMapping;
                    if (selectedMapping != null)
                    {
                        GetInstance();
                        // The column names come from the test sheet and are used only to confirm
                        // that every source column in the grid still exists there.
                        columnNames = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                        if (((columnNames != null) && (selectedMapping != null)))
                        {
                            // This starts false, so a grid with zero rows ends the loop with
                            // false and is rejected as if a column were missing.
                            bool flag = false;
                            for (int j = 0; j < dataGridViewMapping.Rows.Count; j++)
                            {
                                // A row with an empty grid column passes. Any other row passes
                                // only if the sheet lists its column, and the loop stops at the
                                // first row that fails, so flag ends false exactly when some
                                // column is missing.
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

                            // A missing column aborts the whole save with MSG028 before any grid
                            // cell or mapping entry has been changed.
                            if (!flag)
                            {
                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG028"),
                                    "Zed Axis",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                                return;
                            }
                        }

                        // Cells[0] holds the field name, Cells[1] the source column, Cells[2] a
                        // constant and Cells[3] a function. Only the Name, IsActive and ItemDesc
                        // rows get field-specific clean-up.
                        foreach (DataGridViewRow row in (IEnumerable)this.dataGridViewMapping.Rows)
                        {
                            switch (row.Cells[0].Value.ToString())
                            {
                                case "Name":

                                    // Name is the one field that prompts when it has neither
                                    // column nor constant. The prompt appears only while
                                    // m_CustomerNameIndex is 0.
                                    if (((row.Cells[1].Value == null) && (row.Cells[2].Value == null)))
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string messageText = "This  Name mapping can not left blank or None." +
                                                                "If you click Ignore it will proceed without adding this field in mapping.";
                                            var result = CommonUtilities.ShowMappingMessage(messageText,
                                                        MessageBoxIcon.Exclamation);

                                            // Cancel aborts the save from inside the loop. Rows
                                            // already visited have been cleaned in the grid, but
                                            // nothing is written to storage and the dialog stays
                                            // open.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            // Ignore sets m_CustomerNameIndex to 1, so later saves
                                            // skip this prompt. Any result other than Cancel or
                                            // Ignore just falls through and continues.
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                    else
                                    {
                                        // Here at least one of Cells[1] and Cells[2] is non-null.
                                        // When the constant is null, the column must be non-null,
                                        // so calling ToString on it cannot fail.
                                        if (row.Cells[2].Value == null)
                                        {
                                            // A "<None>" or empty column choice is treated the
                                            // same as no column and gets the same prompt as the
                                            // fully blank case.
                                            if (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                            {
                                                if (m_CustomerNameIndex == 0)
                                                {
                                                    string messageText = "This  Name mapping can not left blank or None." +
                                                                "If you click Ignore it will proceed without adding this field in mapping.";
                                                    var result =
                                                        CommonUtilities.ShowMappingMessage(messageText,
                                                                 MessageBoxIcon.Exclamation);
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        m_CustomerNameIndex = 0;
                                                        row.Cells[1].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        m_CustomerNameIndex = 1;
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        else
                                        {
                                            // A non-empty constant wins over any column choice for
                                            // Name, so the column is dropped.
                                            if ((row.Cells[2].Value.ToString() != string.Empty))
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                    break;
                                case "IsActive":
                                    // For IsActive, a "<None>" or empty selection is turned into
                                    // null so it is stored as an empty mapping. No prompt is shown
                                    // because this field may be left unmapped.
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ItemDesc":
                                    // ItemDesc follows the same rule as IsActive: a placeholder or
                                    // empty column becomes null, with no prompt.
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // This applies to every row, including those the switch did not
                            // handle. A non-empty constant always clears the column, so a row
                            // never ends up holding both.
                            if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                            // Null cells are stored as empty strings, so every grid row gets an
                            // entry in all three maps under its field name, even if that entry is
                            // blank.
                            selectedMapping.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                            selectedMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                            selectedMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null) ? string.Empty : row.Cells[3].Value.ToString());
                            // A row counts as used if a column survived clean-up or the constant
                            // cell is non-null. A constant cell holding an empty string is
                            // non-null and so also counts. For example, Name mapped, IsActive
                            // blank and ItemDesc constant give "101".
                            if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                            {
                                empty = empty + "0";
                            }
                            else
                            {
                                empty = empty + "1";
                            }
                        }

                        // With no "1" at all, every row is unmapped, so the form shows MSG035 and
                        // returns without saving or closing.
                        if (empty.Contains("1"))
                        {
                            selectedMapping.Save();
                            this.flag = true;
                            // Passing an empty char array to TrimStart or TrimEnd trims white
                            // space, so this chain amounts to a single Trim of the text box value
                            // before it is added to the combo.
                            this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.TrimStart(new char[0]).TrimEnd(new char[0]).Trim());
                            // MSG007 is used as a format string, with the saved mapping's name
                            // filling its placeholder.
                            MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), selectedMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                    // This is reached after a successful save and also when no mapping was
                    // selected. In both cases the caller sees DialogResult.OK.
                    base.DialogResult = DialogResult.OK;
                    base.Close();
                }
                else
                {
                    // In New mode a fresh mapping is built from the text box, the current import
                    // type and ConnectedSoft. It is stored only if the row checks and name checks
                    // below pass.
                    UserMappings mappings = new UserMappings();
                    if (mappings != null)
                    {
                        // The name is trimmed of surrounding white space. The extra TrimStart and
                        // TrimEnd calls with empty arrays repeat that same trim.
                        mappings.Name = this.textBoxMappingName.Text.Trim().TrimStart(new char[0]).TrimEnd(new char[0]);
                        mappings.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                        mappings.MappingType = this.ConnectedSoft;
                        // Unlike the edit path, New mode does not check the grid columns against
                        // the test sheet before processing rows.
                        foreach (DataGridViewRow row2 in (IEnumerable)this.dataGridViewMapping.Rows)
                        {
                            // Row handling here mirrors the edit path: the same Name prompt, the
                            // same placeholder clearing for IsActive and ItemDesc, and the same
                            // rule that a constant overrides a column.
                            switch (row2.Cells[0].Value.ToString())
                            {
                                case "Name":
                                    // Both cells null means Name has no source at all. The prompt
                                    // shows only while m_CustomerNameIndex is still 0.
                                    if (row2.Cells[1].Value == null && row2.Cells[2].Value == null)
                                    {
                                        if (this.m_CustomerNameIndex == 0)
                                        {
                                            var messageText = "This  Name mapping can not left blank or None." +
                                                            "If you click Ignore it will proceed without adding this field in mapping.";
                                            var result =
                                                CommonUtilities.ShowMappingMessage(messageText,
                                                              MessageBoxIcon.Exclamation);
                                            // Cancel leaves the loop early. The new mapping is
                                            // discarded and SelectedMapping is not replaced,
                                            // because that assignment happens later.
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                this.m_CustomerNameIndex = 0;
                                                row2.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                row2.Cells[1].Value = null;
                                            }
                                        }
                                        row2.Cells[1].Value = null;
                                    }
                                    else
                                    {
                                        if (row2.Cells[2].Value == null)
                                        {
                                            // Cells[2] is null here, so Cells[1] must be non-null,
                                            // and a "<None>" or empty value is handled like a
                                            // missing column.
                                            if (((row2.Cells[1].Value.ToString() == "<None>") ||
                                               (row2.Cells[1].Value.ToString() == string.Empty)))
                                            {
                                                if (this.m_CustomerNameIndex == 0)
                                                {
                                                    string messageText = "This  Name mapping can not left blank or None." +
                                                                    "If you click Ignore it will proceed " +
                                                                    "without adding this field in mapping.";
                                                    var result =
                                                        CommonUtilities.ShowMappingMessage(messageText,
                                                                        MessageBoxIcon.Exclamation);

                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        m_CustomerNameIndex = 0;
                                                        row2.Cells[1].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        m_CustomerNameIndex = 1;
                                                        row2.Cells[1].Value = null;
                                                    }
                                                }
                                                row2.Cells[1].Value = null;
                                            }
                                        }
                                        else
                                        {
                                            // A non-empty constant for Name clears the column
                                            // choice, just as the general rule after the switch
                                            // does for every row.
                                            if ((row2.Cells[2].Value.ToString() != string.Empty))
                                            {
                                                row2.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                    break;
                                case "IsActive":
                                    if (row2.Cells[1].Value != null)
                                    {

                                        if (((row2.Cells[1].Value.ToString() == "<None>") || (row2.Cells[1].Value.ToString() == string.Empty)))
                                        {
                                            row2.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ItemDesc":
                                    if (row2.Cells[1].Value != null)
                                    {
                                        if (((row2.Cells[1].Value.ToString() == "<None>") || (row2.Cells[1].Value.ToString() == string.Empty)))
                                        {
                                            row2.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // This clears the column for any row whose constant is non-empty,
                            // before the values are copied into the new mapping.
                            if (row2.Cells[2].Value != null && row2.Cells[2].Value.ToString() != string.Empty)
                            {
                                row2.Cells[1].Value = null;
                            }
                            // The three maps are keyed by the field name in Cells[0]. Absent
                            // values are stored as empty strings so that every row is recorded.
                            mappings.Mappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[1].Value == null) ? string.Empty : row2.Cells[1].Value.ToString());
                            mappings.ConstantMappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[2].Value == null) ? string.Empty : row2.Cells[2].Value.ToString());
                            mappings.FunctionMappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[3].Value == null) ? string.Empty : row2.Cells[3].Value.ToString());
                            // A row is marked "1" when its column or constant survived clean-up. A
                            // single "1" in the whole grid is enough to allow saving.
                            if ((row2.Cells[1].Value == null) && (row2.Cells[2].Value == null))
                            {
                                empty = empty + "0";
                            }
                            else
                            {
                                empty = empty + "1";
                            }
                        }
                        if (empty.Contains("1"))
                        {
                            // SelectedMapping is replaced before the name checks below. If one of
                            // them returns early, the shared selection already points at this
                            // unsaved mapping.
                            CommonUtilities.GetInstance().SelectedMapping = mappings;
                            // A name that is blank after trimming is rejected with MSG017, and
                            // focus moves back to the text box so the user can type one.
                            if (this.textBoxMappingName.Text.Trim().TrimEnd(new char[0]).TrimStart(new char[0]) == string.Empty)
                            {
                                MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"),
                                    "Zed Axis", 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Exclamation);

                                this.textBoxMappingName.Focus();
                                return;
                            }
                            else
                            {
                                if (this.MappingsList != null)
                                {
                                    // Scanning stops at the first null entry, so only the names
                                    // before the first gap in MappingsList are compared.
                                    for (int i = 0; i < this.MappingsList.Length; i++)
                                    {

                                        if (MappingsList[i] == null)
                                        {
                                            break;
                                        }
                                        // The duplicate test ignores letter case and surrounding
                                        // white space on both sides. For example, " Subtotals "
                                        // matches an existing "subtotals", and the form shows
                                        // MSG026.
                                        if (MappingsList[i].ToString().ToLower().
                                                TrimStart(new char[0]).
                                                TrimEnd(new char[0]).
                                                Trim()
                                                == this.textBoxMappingName.Text.ToLower().
                                                                      Trim().
                                                                      TrimEnd(new char[0]).
                                                                      TrimStart(new char[0]))
                                        {
                                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"),
                                                "Zed Axis", 
                                                MessageBoxButtons.OK, 
                                                MessageBoxIcon.Exclamation);
                                            return;
                                        }
                                    }
                                }
                            }
                            // The mapping is saved only after it has at least one used row, a
                            // non-blank name, and no clash with any name in MappingsList.
                            mappings.Save();
                            // This sets the form-level flag, not the local one used in the edit
                            // path's column check.
                            this.flag = true;
                            // The trimmed name is added to the combo so the new mapping can be
                            // picked from the list straight away.
                            this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.TrimStart(new char[0]).TrimEnd(new char[0]).Trim());
                            MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), mappings.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            // When no row has a column or constant, nothing is saved and the
                            // dialog stays open.
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                    // This is reached only after a successful save in New mode, since every failed
                    // check returns before it.
                    base.DialogResult = DialogResult.OK;
                    base.Close();
                }
            }
        }
    }
}

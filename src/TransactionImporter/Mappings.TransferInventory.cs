/*
 * Validates the field-to-source mapping grid for an inventory transfer import, then creates or
 * updates a UserMappings record and saves it. Each grid row is normalised first: placeholder
 * column choices are cleared, and a non-empty constant takes the place of a column choice. Then
 * the row's column, constant and function cells are copied into the mapping's three tables. The
 * site-name warning fields live on the form, so an "Ignore" answer carries over to later saves.
 * The dialog closes with OK only after a successful save, or when edit mode finds no selected
 * mapping.
 */
#region Using directives

using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;
using BriveVel;

#endregion

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Runs in two modes. New mode builds a fresh UserMappings from the grid and requires a
        /// non-empty name that is not already in MappingsList. Any other mode edits
        /// CommonUtilities' SelectedMapping in place, after checking the grid's columns against
        /// TestSheetName. Every early return leaves the dialog open. Grid cells cleared during
        /// validation stay cleared even if a later row causes a return.
        /// </summary>
        protected void SaveTransferInventoryMapping()
        {
            // Gets one character per grid row: "0" when both the column and the constant cell are
            // null after normalisation, otherwise "1". The save goes ahead only if at least one
            // "1" is present.
            string sMappingName = string.Empty;
            if (m_Mode != MappingMode.New)
            {
                // Index 0 of the mapping-name combo box is treated as "nothing chosen", so an edit
                // is refused until a real mapping is selected.
                if (comboBoxMappingNames.SelectedIndex.Equals(0))
                {

                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // New mode: the mapping is built entirely from the grid and the name text box.
            if (m_Mode == MappingMode.New)
            {
                // create new mapping
                UserMappings mapping = new UserMappings();
                if (mapping != null)
                {
                    // Trim already removes both leading and trailing whitespace, so the name
                    // stored here matches the text added to the combo box after saving.
                    mapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // The import type is stored as the enum's name string, taken from the shared
                    // CommonUtilities instance.
                    mapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    mapping.MappingType = ConnectedSoft;
                    // Each row holds the target field name in cell 0, the chosen source column in
                    // cell 1, a constant value in cell 2 and a function in cell 3.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // Cell 0 must never be null; ToString on a null value would throw. Field
                        // names not listed below skip straight to the shared constant and copy
                        // steps after the switch.
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "TxnDate":
                                // TxnDate is only checked when a column or a constant is set. A
                                // row with neither falls through unchanged and counts as "0".
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    // validate constant value for date
                                    if (row.Cells[2].Value != null)
                                    {
                                        // An empty constant string is not validated and does not
                                        // override the column choice later on.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            // TryParse uses the current culture first, so any date
                                            // text that culture accepts passes without a warning.
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool m_DateConversion = false;
                                                try
                                                {
                                                    // Fallback for day-first text. A value whose day is
                                                    // above 12 fails a month-first culture's TryParse
                                                    // but passes this exact "dd/MM/yyyy" parse with the
                                                    // invariant culture. Any other layout throws and is
                                                    // caught below.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    m_DateConversion = true;
                                                }
                                                catch (Exception exc)
                                                {
                                                    m_DateConversion = false;
                                                }
                                                // Reached only when both parses reject the constant.
                                                // The user then decides between abandoning the save
                                                // and keeping the value.
                                                if (!m_DateConversion)
                                                {
                                                    string m_msg = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                    DialogResult m_ResultTxnDate = CommonUtilities.ShowMappingMessage(m_msg, MessageBoxIcon.Warning);
                                                    // Convert.ToString on a DialogResult gives the enum
                                                    // member's name, so these checks compare against
                                                    // "Cancel" and "Ignore". Any other answer leaves
                                                    // both cells as they are.
                                                    if (Convert.ToString(m_ResultTxnDate) == "Cancel")
                                                    {
                                                        // Cancel clears both the column and the constant for
                                                        // this row, then leaves the method. Nothing is saved
                                                        // and the dialog stays open.
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(m_ResultTxnDate) == "Ignore")
                                                    {
                                                        // Ignore keeps the unparsed constant and drops only
                                                        // the column choice, so the constant alone feeds
                                                        // this field.
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // Here the constant is null, so the outer check guarantees
                                        // the column cell is non-null. The "<None>" placeholder or
                                        // an empty choice becomes null, so the row counts as
                                        // unmapped.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Optional field: the "<None>" placeholder or an empty choice is
                            // turned into null, so an empty string is stored and the row counts as
                            // "0" unless a constant is set.
                            case "RefNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The source site needs either a column or a constant. When it has
                            // neither, the user is warned unless an earlier Ignore answer set the
                            // form-level flag to 1.
                            case "FromInventorySiteRefFullName":
                                if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                {
                                    // This form field acts as an "already answered" flag shared
                                    // across calls: 0 means warn, 1 means the user chose Ignore
                                    // and is not asked again.
                                    if (m_FromInventorySiteRefNameIndex == 0)
                                    {
                                        string m_msg = "This FromInventorySiteRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult m_ResultSiteRefName = CommonUtilities.ShowMappingMessage(m_msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(m_ResultSiteRefName) == "Cancel")
                                        {
                                            // Cancel resets the flag to 0, so the next save
                                            // attempt warns again, and returns without saving.
                                            m_FromInventorySiteRefNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(m_ResultSiteRefName) == "Ignore")
                                        {
                                            // Ignore sets the flag to 1 and lets the save continue
                                            // with this field unmapped.
                                            m_FromInventorySiteRefNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // Leaves the column cell null whatever the answer, so the row
                                    // always ends as "0" on this path.
                                    row.Cells[1].Value = null;
                                }
                                else
                                {
                                    // Because both cells were not null, a null constant here means
                                    // the column cell is non-null, so ToString below cannot throw.
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            // The same warning as for the empty row, now shown
                                            // because the column choice is only the placeholder or
                                            // empty.
                                            if (m_FromInventorySiteRefNameIndex == 0)
                                            {
                                                string m_msg = "This FromInventorySiteRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult m_ResultSiteRefName = CommonUtilities.ShowMappingMessage(m_msg, MessageBoxIcon.Warning);
                                                if (Convert.ToString(m_ResultSiteRefName) == "Cancel")
                                                {
                                                    m_FromInventorySiteRefNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                if (Convert.ToString(m_ResultSiteRefName) == "Ignore")
                                                {
                                                    m_FromInventorySiteRefNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            // Whatever the answer, the placeholder is not kept as
                                            // a column name.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A non-empty constant wins over any column choice. An
                                        // empty-string constant leaves the column choice as it is.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Same rules as the source site, but with its own flag, so ignoring
                            // one site does not silence the warning for the other.
                            case "ToInventorySiteRefFullName":
                                if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                {
                                    // Checked only while this form-level flag is still 0.
                                    if (m_ToInventorySiteRefNameIndex == 0)
                                    {
                                        string m_msg = "This ToInventorySiteRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult m_ResultSiteRefName = CommonUtilities.ShowMappingMessage(m_msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(m_ResultSiteRefName) == "Cancel")
                                        {
                                            // Cancel keeps the flag at 0 and abandons the save.
                                            m_ToInventorySiteRefNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(m_ResultSiteRefName) == "Ignore")
                                        {
                                            // Ignore sets the flag to 1 so this warning is skipped
                                            // on later saves.
                                            m_ToInventorySiteRefNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else
                                {
                                    // A null constant here again implies a non-null column cell.
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_ToInventorySiteRefNameIndex == 0)
                                            {
                                                string m_msg = "This ToInventorySiteRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult m_ResultSiteRefName = CommonUtilities.ShowMappingMessage(m_msg, MessageBoxIcon.Warning);
                                                if (Convert.ToString(m_ResultSiteRefName) == "Cancel")
                                                {
                                                    m_ToInventorySiteRefNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                if (Convert.ToString(m_ResultSiteRefName) == "Ignore")
                                                {
                                                    m_ToInventorySiteRefNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            // The placeholder or empty choice is cleared after any
                                            // prompt.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A non-empty constant replaces the column choice for the
                                        // destination site.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Optional field: the placeholder or an empty choice becomes null.
                            case "Memo":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Same placeholder clearing as the other optional fields.
                            case "ExternalGUID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Item name column: placeholder or empty is cleared, with no warning
                            // when it is missing.
                            case "ItemRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Quantity column: placeholder or empty is cleared. Its value is not
                            // checked here.
                            case "QuantityToTransfer":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // Applies to every row, including fields not named in the switch: a
                        // non-empty constant always clears the column choice, so at most one of
                        // the two is stored.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                        }
                        // Null cells are stored as empty strings. For example, a row with constant
                        // "A" and column "Col" ends with Mappings = "", ConstantMappings = "A",
                        // and FunctionMappings set from cell 3.
                        mapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        mapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        mapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());
                        // A constant cell holding an empty string is still non-null, so such a row
                        // counts as "1" even with no column.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            sMappingName += "0";
                        }
                        else
                        {
                            sMappingName += "1";
                        }
                    }
                    // For example, three rows that end as column, nothing, constant give "101", so
                    // the save proceeds. "000" shows the nothing-mapped message instead.
                    if (sMappingName.Contains("1"))
                    {
                        // The shared selection points to this new mapping before the name checks,
                        // so it stays set even when a check below returns without saving.
                        CommonUtilities.GetInstance().SelectedMapping = mapping;
                        // An empty name stops the save and puts focus back on the name box so it
                        // can be filled in.
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }
                        else
                        {
                            // Duplicate names are refused. The comparison is case-insensitive and
                            // ignores surrounding spaces on both sides.
                            if (MappingsList != null)
                            {
                                for (int itemIndex = 0; itemIndex < MappingsList.Length; itemIndex++)
                                {
                                    // A null entry ends the scan, so only the entries before the
                                    // first null are checked.
                                    if (MappingsList[itemIndex] == null)
                                    {
                                        break;
                                    }
                                    // For example, an existing "Transfers " matches a typed "
                                    // transfers", so the save is refused.
                                    if (MappingsList[itemIndex].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                        }
                        // Saving happens only after both name checks pass.
                        mapping.Save();
                        // Set only after a save, on both the new and the edit path.
                        flag = true;
                        // Adds the trimmed name so the combo box shows the new mapping without a
                        // reload.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
                        // The message template is filled with the mapping's stored name.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // When every row is "0", nothing is saved and the dialog stays open.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }
            else
            {
                // Edit mode works on the shared selected mapping object directly, so each Set call
                // below changes that object even if a later row causes a return.
                UserMappings mapping = CommonUtilities.GetInstance().SelectedMapping;
                // With no selected mapping, all validation and saving is skipped and control goes
                // straight to closing the dialog with OK.
                if (mapping != null)
                {
                    GetInstance();
                    // Before editing, every column chosen in the grid must still exist in
                    // TestSheetName. When the column list is null this check is skipped.
                    Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                    if ((columnNames != null) && (mapping != null))
                    {
                        bool isExists = false;
                        for (int index = 0; index < dataGridViewMapping.Rows.Count; index++)
                        {
                            // Empty entries mean "not mapped" and always pass. The loop stops at
                            // the first column that is not found, so isExists ends false only for
                            // a real miss. With an empty grid it stays false and the edit is
                            // refused.
                            if (GridColumn(index) != string.Empty)
                            {
                                isExists = columnNames.Contains(GridColumn(index));
                            }
                            else
                            {
                                isExists = true;
                            }
                            if (!isExists)
                            {
                                break;
                            }
                        }

                        // A missing sheet column stops the edit before any grid cell is changed.
                        if (!isExists)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    // Uses the same per-row normalisation as the new-mapping branch, so the two
                    // branches save mappings the same way.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        switch (row.Cells[0].Value.ToString())
                        {
                            // TxnDate constant check, the same as in new mode: current culture
                            // first, then exact day-first parsing.
                            case "TxnDate":
                                if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                {
                                    // validate constant value for date
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dt = new DateTime();
                                            // A constant the current culture accepts is kept
                                            // without a warning.
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out dt))
                                            {
                                                bool m_DateConversion = false;
                                                try
                                                {
                                                    // The invariant "dd/MM/yyyy" parse is the second
                                                    // chance. A failure is caught and leads to the
                                                    // warning.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    m_DateConversion = true;
                                                }
                                                catch (Exception exc)
                                                {
                                                    m_DateConversion = false;
                                                }
                                                if (!m_DateConversion)
                                                {
                                                    string m_msg = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                    DialogResult m_ResultTxnDate = CommonUtilities.ShowMappingMessage(m_msg, MessageBoxIcon.Warning);
                                                    // "Cancel" clears both cells and leaves the method
                                                    // without saving the edited mapping.
                                                    if (Convert.ToString(m_ResultTxnDate) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(m_ResultTxnDate) == "Ignore")
                                                    {
                                                        // "Ignore" keeps the constant and drops only the
                                                        // column choice.
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // The constant is null here, so the column cell is known
                                        // to be non-null.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                            // Optional reference column: placeholder or empty is cleared.
                            case "RefNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Source site rules match new mode and share the same form-level flag,
                            // so an earlier Ignore also silences the warning here.
                            case "FromInventorySiteRefFullName":
                                if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                {
                                    if (m_FromInventorySiteRefNameIndex == 0)
                                    {
                                        string m_msg = "This FromInventorySiteRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult m_ResultSiteRefName = CommonUtilities.ShowMappingMessage(m_msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(m_ResultSiteRefName) == "Cancel")
                                        {
                                            // Cancel resets the flag and abandons the edit.
                                            m_FromInventorySiteRefNameIndex = 0;
                                            row.Cells[1].Value = null;

                                            return;
                                        }
                                        if (Convert.ToString(m_ResultSiteRefName) == "Ignore")
                                        {
                                            // Ignore sets the flag so later saves skip this
                                            // warning.
                                            m_FromInventorySiteRefNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // The row always ends with a null column on this path.
                                    row.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        // The column cell is non-null here, since the constant is
                                        // null and not both cells were null.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_FromInventorySiteRefNameIndex == 0)
                                            {
                                                string m_msg = "This FromInventorySiteRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult m_ResultSiteRefName = CommonUtilities.ShowMappingMessage(m_msg, MessageBoxIcon.Warning);
                                                if (Convert.ToString(m_ResultSiteRefName) == "Cancel")
                                                {
                                                    m_FromInventorySiteRefNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                if (Convert.ToString(m_ResultSiteRefName) == "Ignore")
                                                {
                                                    m_FromInventorySiteRefNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A non-empty constant replaces the source-site column
                                        // choice.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Destination site, using its own flag exactly as in new mode.
                            case "ToInventorySiteRefFullName":
                                if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                {
                                    if (m_ToInventorySiteRefNameIndex == 0)
                                    {
                                        string m_msg = "This ToInventorySiteRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult m_ResultSiteRefName = CommonUtilities.ShowMappingMessage(m_msg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(m_ResultSiteRefName) == "Cancel")
                                        {
                                            // Cancel keeps the warning active for the next attempt
                                            // and returns.
                                            m_ToInventorySiteRefNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(m_ResultSiteRefName) == "Ignore")
                                        {
                                            // Ignore sets the flag to 1 so the warning is not
                                            // shown again.
                                            m_ToInventorySiteRefNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        // Reached only when the constant is null, which makes the
                                        // column cell non-null.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_ToInventorySiteRefNameIndex == 0)
                                            {
                                                string m_msg = "This ToInventorySiteRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult m_ResultSiteRefName = CommonUtilities.ShowMappingMessage(m_msg, MessageBoxIcon.Warning);
                                                if (Convert.ToString(m_ResultSiteRefName) == "Cancel")
                                                {
                                                    m_ToInventorySiteRefNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                if (Convert.ToString(m_ResultSiteRefName) == "Ignore")
                                                {
                                                    m_ToInventorySiteRefNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            // Whatever the answer, the placeholder is not kept as
                                            // a column name.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A non-empty constant wins over the column for the
                                        // destination site.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Optional memo column: placeholder or empty is cleared.
                            case "Memo":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Same clearing as the other optional fields.
                            case "ExternalGUID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Item name column: placeholder or empty is cleared.
                            case "ItemRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Quantity column: placeholder or empty is cleared.
                            case "QuantityToTransfer":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // A non-empty constant clears the column for every row, so at most one of
                        // the two is stored.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                        }
                        // Overwrites the existing entries for this field, storing empty strings
                        // for null cells.
                        mapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        mapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        mapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());

                        // Adds this row's digit to the same "0"/"1" string used in new mode.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            sMappingName += "0";
                        }
                        else
                        {
                            sMappingName += "1";
                        }
                    }

                    // At least one row must have a column or a constant for the edited mapping to
                    // be saved.
                    if (sMappingName.Contains("1"))
                    {
                        // No name or duplicate check is made in edit mode; the selected object is
                        // saved as it is.
                        mapping.Save();
                        flag = true;
                        // The name box's trimmed text is added to the combo box after the edit is
                        // saved.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // All rows unmapped: the edited mapping is not saved and the dialog stays
                        // open.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }
            // Reached after a successful save in either mode, or in edit mode when no mapping was
            // selected. Setting DialogResult to OK lets the caller tell a completed save from a
            // closed dialog.
            DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

/*
 * Saves the item-group import mapping shown in the form's grid, either by updating the currently
 * selected mapping or by building a new one, depending on m_Mode. Each grid row holds a field name
 * in cell 0, a source column in cell 1, a constant in cell 2 and a function in cell 3. The method
 * turns "<None>" or empty column choices into null, lets a non-empty constant override the column,
 * and writes the three values into the mapping's Mappings, ConstantMappings and FunctionMappings,
 * keyed by the field name. A mapping is saved only if at least one row keeps a column or a
 * constant. Existing mappings are first checked against the sheet headers, and new ones must have
 * a non-blank name that is not already listed. On success the name is added to the combo box, flag
 * is set, and the form closes with DialogResult.OK; each validation failure returns early and
 * leaves the form open.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using BriveVel;

using System.Data;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region "save mapping"

        /// <summary>
        /// Rows are handled in grid order, and Save is only reached after the whole loop, so an
        /// early return persists nothing through Save. In edit mode, though, earlier rows may
        /// already have been written into the selected mapping's collections before the return.
        /// </summary>
        protected void SaveItemGroupMapping()
        {
            // Collects one character per row: "0" when both the column and constant cells end up
            // null, otherwise "1". For example, three rows where only the second keeps a value
            // give "010", which contains "1" and so allows saving.
            String check = string.Empty;
            if (m_Mode != MappingMode.New)
            {
                // In edit mode, index 0 of the names combo is treated as no mapping chosen, so the
                // save stops with an error message.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            if (m_Mode != MappingMode.New)
            {
                // In edit mode, values are written straight into the mapping returned by the
                // CommonUtilities singleton rather than into a new object.
                UserMappings selectedMapping = CommonUtilities.GetInstance().SelectedMapping;

                if (selectedMapping != null)
                {
                    GetInstance();
                    // Column names come from TestSheetName, so the check below compares the grid's
                    // columns against the headers of that sheet.
                    Collection<string> colNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    // When no column list comes back, the header check is skipped entirely and
                    // saving goes ahead.
                    if (colNames != null && selectedMapping != null)
                    {
                        bool columnFound = false;
                        // Each non-empty grid column must appear among the sheet's headers; an
                        // empty entry counts as present. The loop stops on the first miss, so columnFound is
                        // false only if some mapped column is absent. If the grid has no
                        // rows, columnFound stays false and the warning is shown.
                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            if (GridColumn(i) != string.Empty)
                                columnFound = colNames.Contains(GridColumn(i));
                            else
                                columnFound = true;
                            if (!columnFound)
                                break;
                        }
                        if (!columnFound)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // Cell 0 supplies the key for all three collections, so each field name gets
                    // one entry in Mappings, ConstantMappings and FunctionMappings.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // The cases only normalise cell 1. A field name not listed here keeps its
                        // cell 1 unchanged, including a literal "<None>", apart from the constant
                        // override applied after the switch.
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "Name":
                                // Name is the only field that prompts the user. When neither
                                // column nor constant is set and m_CustomerNameIndex is 0, a
                                // warning is shown. Cancel aborts the whole save. Ignore sets
                                // m_CustomerNameIndex to 1, so the prompt is skipped while it
                                // stays 1. Any other answer continues without changing it.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string message = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dialog1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        // The DialogResult is compared by its enum name, so
                                        // "Cancel" matches DialogResult.Cancel and "Ignore"
                                        // matches DialogResult.Ignore.
                                        if (Convert.ToString(dialog1) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else
                                            if (Convert.ToString(dialog1) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }

                                        // Cell 1 is cleared whatever the answer, so a skipped Name
                                        // row is stored with an empty column mapping.
                                        row.Cells[1].Value = null;

                                    }
                                }
                                else
                                {
                                    // This branch is reached when the column or the constant is
                                    // non-null. When the constant is null, cell 1 must be non-null
                                    // here, because the both-null case was handled above, so
                                    // calling ToString on it is reached only with a value.
                                    if (row.Cells[2].Value == null)
                                    {
                                        // A column of "<None>" or empty counts the same as a blank
                                        // one, so it gets the same prompt and the same Cancel and
                                        // Ignore handling.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string message = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult dialog1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(dialog1) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else
                                                    if (Convert.ToString(dialog1) == "Ignore")
                                                    {
                                                        m_CustomerNameIndex = 1;
                                                        row.Cells[1].Value = null;
                                                    }
                                            }
                                            // As in the branch above, cell 1 ends up null after
                                            // the prompt unless Cancel returned first.
                                            row.Cells[1].Value = null;

                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                        row.Cells[1].Value = null;
                                }
                                break;
                            // For these fields a "<None>" or empty column choice simply becomes
                            // null, meaning unmapped, with no prompt.
                            case "IsActive":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;

                            case "ItemDesc":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;

                            case "UnitOfMeasureSetFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;

                            case "IsPrintItemsInGroup":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ItemGroupLineItemFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ItemGroupLineQuantity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ItemGroupLineUnitOfMeasure":
                                // This applies the same rule as the other fields, written as a
                                // nested check.
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        row.Cells[1].Value = null;
                                }
                                break;
                        }
                        // A non-empty constant wins over the column, so a row never stores both.
                        // For example, column "Qty" with constant "5" stores an empty column and
                        // the constant "5".
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                            row.Cells[1].Value = null;
                        // A null column is stored as an empty string, so every grid row leaves an
                        // entry in Mappings.
                        selectedMapping.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                        selectedMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());

                        // A null function, or the "<None>" choice, is stored as an empty string.
                        selectedMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());
                        // This test uses null rather than emptiness, so a constant cell holding an
                        // empty string still counts as "1".
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            check += "0";
                        else
                            check += "1";

                    }
                    // When every row produced "0", an information message is shown and the method
                    // returns without saving, leaving the form open.
                    if (check.Contains("1"))
                    {
                        selectedMapping.Save();
                        flag = true;

                        // The name added to the combo is the trimmed text box content, not
                        // selectedMapping.Name.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());

                        // The message template is filled in with the mapping's name through
                        // string.Format.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), selectedMapping.Name),
                             MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"),
                            MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }
            else
            {
                // In new mode, a fresh mapping is built and filled from the grid, then saved only
                // after the name checks below pass.
                UserMappings obj = new UserMappings();


                if (obj != null)
                {
                    // Trim already removes whitespace from both ends, so the extra TrimStart and
                    // TrimEnd leave the name unchanged.
                    obj.Name = (textBoxMappingName.Text.Trim()).TrimStart().TrimEnd();
                    // The import type is stored as the string form of the currently selected
                    // import type, and MappingType comes from ConnectedSoft.
                    obj.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    obj.MappingType = ConnectedSoft;
                    // This applies the same per-row normalisation as the edit branch, so both
                    // copies have to be changed together to keep new and edited mappings
                    // consistent.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "Name":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string message = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dialog1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(dialog1) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else
                                            if (Convert.ToString(dialog1) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }

                                        row.Cells[1].Value = null;

                                    }
                                }
                                else
                                {
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string message = "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult dialog1 = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(dialog1) == "Cancel")
                                                {
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else
                                                    if (Convert.ToString(dialog1) == "Ignore")
                                                    {
                                                        m_CustomerNameIndex = 1;
                                                        row.Cells[1].Value = null;
                                                    }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                        row.Cells[1].Value = null;
                                }
                                break;
                            case "IsActive":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;

                            case "ItemDesc":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;

                            case "UnitOfMeasureSetFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;

                            case "IsPrintItemsInGroup":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ItemGroupLineItemFullName":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ItemGroupLineQuantity":
                                if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
                                    row.Cells[1].Value = null;
                                break;
                            case "ItemGroupLineUnitOfMeasure":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        row.Cells[1].Value = null;
                                }
                                break;
                        }
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                            row.Cells[1].Value = null;
                        obj.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                        obj.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());

                        obj.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            check += "0";
                        else
                            check += "1";

                    }
                    if (check.Contains("1"))
                    {
                        // The singleton's SelectedMapping is replaced before the name checks, so
                        // even when a blank or duplicate name causes a return, it already holds
                        // this unsaved mapping.
                        CommonUtilities.GetInstance().SelectedMapping = obj;
                        // The name check runs after the row loop, so the Name prompt can appear
                        // before the blank-name warning.
                        if ((textBoxMappingName.Text.Trim()).TrimEnd() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }

                        // The duplicate check ignores case and surrounding spaces, and the array
                        // is treated as filled up to its first null. For example, with {"Sales",
                        // null, "Items"}, typing " items " compares only against "Sales", finds no
                        // match, and goes on to save.
                        if (MappingsList != null)
                        {
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                if (MappingsList[i] == null)
                                    break;
                                else if ((MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim()) == (textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart()))
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }

                        // flag is set to true only on the paths that have just called Save.
                        obj.Save();
                        flag = true;

                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());

                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), obj.Name),
                             MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"),
                            MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }


            }
            // Reached after either branch saves, and also in edit mode when SelectedMapping is
            // null. In both cases the form closes with DialogResult.OK.
            this.DialogResult = DialogResult.OK;
            Close();
        }
        #endregion
    }
}

/*
 * Saves the mapping grid of the Mappings form in two variants that differ only in which field rows
 * get their column choice cleaned up, writing into either the existing selected mapping or a new
 * named one. Each method walks every grid row and turns a "<None>" or empty column choice into
 * null. A non-empty constant then overrides any column choice, and the column, constant and
 * function cells are written under the row's field name into the mapping's Mappings,
 * ConstantMappings and FunctionMappings. An unmapped Name row triggers a prompt, and the form
 * field m_CustomerNameIndex, shared by both methods, remembers an Ignore answer so later saves
 * skip the prompt. A save happens only when at least one row keeps a column or constant; the edit
 * path first checks the combo selection and the test sheet's columns, and the new path checks the
 * name for emptiness and reuse.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region ItemSalesTax

        /// <summary>
        /// Reads only the grid, m_Mode, the combo box, the name text box and the form's shared
        /// fields. It either saves and closes the form with DialogResult.OK, or shows a message and
        /// returns with the form still open. Cells 1, 2 and 3 of each row feed Mappings,
        /// ConstantMappings and FunctionMappings in that order, keyed by the field name in cell 0.
        /// </summary>
        protected void SaveItemSalesTaxMapping()
        {
            // Collects one character per grid row, "1" when the row keeps a column or constant and
            // "0" otherwise. For example, three rows with only the second mapped give "010", which
            // is enough to save.
            String ss = string.Empty;
            // When editing, combo index 0 cannot be saved over; only a later entry is accepted.
            if (m_Mode != MappingMode.New)
            {
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), @"Zed Axis",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Stop);
                    return;
                }
            }
            // Edit path: the rows are written into the mapping object already held as
            // SelectedMapping, not into a new one.
            if (m_Mode != MappingMode.New)
            {
                // If no mapping is selected, every check and write below is skipped and control
                // goes straight to closing the dialog with OK.
                UserMappings op = CommonUtilities.GetInstance().SelectedMapping;
                if (op != null)
                {
                    ExcellUtility _excell;
                    _excell = ExcellUtility.GetInstance();
                    Collection<string> Columns = new Collection<string>();
                    // Every column chosen in the grid must still exist in the test sheet.
                    // If the sheet gives no column list, this check is skipped entirely.
                    Columns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    if (Columns != null)
                    {
                        bool chek;
                        if (op != null)
                        {
                            chek = false;
                            // chek ends false as soon as one grid column is missing from the
                            // sheet. Blank entries mean the field is unmapped and always pass.
                            // With no grid rows at all, chek stays false and the save is
                            // refused.
                            for (int m = 0; m < dataGridViewMapping.Rows.Count; m++)
                            {
                                if (GridColumn(m) != string.Empty)
                                    chek = Columns.Contains(GridColumn(m));
                                else
                                {
                                    chek = true;
                                }
                                if (chek == false)
                                {
                                    break;
                                }
                            }
                            if (!chek)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), @"Zed Axis", MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    // A single result variable is shared by every Name-row prompt in the loop
                    // below.
                    DialogResult drcvt;
                    // Rows are handled in grid order. A Cancel on the Name prompt returns part way
                    // through, after the Set calls for earlier rows have already run.
                    foreach (DataGridViewRow dgvr in dataGridViewMapping.Rows)
                    {
                        // Every row's first cell must hold its field name; it is read with
                        // ToString() without a null check, here and in the Set calls below. Field
                        // names not listed in this switch skip the clean-up and meet only the
                        // constant rule after it.
                        switch (dgvr.Cells[0].Value.ToString())
                        {
                            // The Name row is the only one that can stop the save or ask the user
                            // anything.
                            case "Name":
                                // Neither a column nor a constant was chosen for Name.
                                if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                                {
                                    // The prompt appears only while m_CustomerNameIndex is 0; once
                                    // it is 1, an unmapped Name passes silently on this and every
                                    // later save.
                                    if (this.m_CustomerNameIndex == 0)
                                    {
                                        const String strTemp =
                                            "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        drcvt = CommonUtilities.ShowMappingMessage(strTemp,
                                                                                   MessageBoxIcon.Warning);
                                        // Convert.ToString on a DialogResult gives the enum member
                                        // name, so these checks match the Cancel and Ignore
                                        // results.
                                        if (Convert.ToString(drcvt) == "Cancel")
                                        {
                                            // Cancel leaves the index at 0 so the prompt returns
                                            // next time, and leaves without saving or closing the
                                            // form.
                                            this.m_CustomerNameIndex = 0;
                                            dgvr.Cells[1].Value = null;
                                            return;
                                        }
                                        // Any result other than Cancel or Ignore leaves the index
                                        // at 0 and the row is simply saved as unmapped.
                                        if (Convert.ToString(drcvt) == "Ignore")
                                        {
                                            // Ignore sets the index to 1, which suppresses this
                                            // prompt from now on.
                                            this.m_CustomerNameIndex = 1;
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                    // Whatever the answer, the column cell ends null, so this row
                                    // adds "0" to ss.
                                    dgvr.Cells[1].Value = null;

                                    break;
                                }
                                // Reaching here with no constant means the column cell cannot be
                                // null, because the both-null case already left the switch, so
                                // ToString() is safe.
                                if (dgvr.Cells[2].Value == null)
                                {
                                    // "<None>" and the empty string both count as no column, and
                                    // they get the same prompt as a null column.
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        if (this.m_CustomerNameIndex == 0)
                                        {
                                            const String strTemp =
                                                "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            drcvt = CommonUtilities.ShowMappingMessage(strTemp,
                                                                                       MessageBoxIcon.Warning);
                                            if (Convert.ToString(drcvt) == "Cancel")
                                            {
                                                this.m_CustomerNameIndex = 0;
                                                dgvr.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(drcvt) == "Ignore")
                                            {
                                                this.m_CustomerNameIndex = 1;
                                                dgvr.Cells[1].Value = null;
                                            }
                                        }
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // A constant was given. A non-empty constant clears the column
                                    // here; an empty-string constant keeps the column cell
                                    // unchanged, even "<None>", and no prompt is shown.
                                    if ((dgvr.Cells[2].Value != null))
                                    {
                                        if (dgvr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // This and each case below apply the same step: a "<None>" or empty
                            // column becomes null, so it is stored as an empty string and counted
                            // as unmapped. A null cell is left alone.
                            case "IsActive":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ItemDesc":

                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Same step for the TaxRate row; no prompt is shown for any field
                            // except Name.
                            case "TaxRate":

                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "TaxVendorFullName":

                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Last listed field in this variant. Any other field name in the grid
                            // keeps its column text as is, "<None>" included, and that text is
                            // what gets stored and counted.
                            case "SalesTaxReturnLineFullName":

                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // Applies to every row, listed or not: a non-empty constant wins over a
                        // column. A row with column "B" and constant "5" stores "" in Mappings and
                        // "5" in ConstantMappings.
                        if (dgvr.Cells[2].Value != null)
                        {
                            if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                dgvr.Cells[1].Value = null;
                            }
                        }
                        // Null is written as an empty string, so an unmapped field is still
                        // present under its name.
                        op.Mappings.Set(dgvr.Cells[0].Value.ToString(),
                                        dgvr.Cells[1].Value == null ? string.Empty : dgvr.Cells[1].Value.ToString());
                        op.ConstantMappings.Set(dgvr.Cells[0].Value.ToString(),
                                                dgvr.Cells[2].Value == null
                                                    ? string.Empty
                                                    : dgvr.Cells[2].Value.ToString());
                        // The function cell is copied as is. It is never cleared by the steps
                        // above and does not count toward ss.
                        op.FunctionMappings.Set(dgvr.Cells[0].Value.ToString(),
                                                dgvr.Cells[3].Value == null
                                                    ? string.Empty
                                                    : dgvr.Cells[3].Value.ToString());
                        // A row counts as mapped when its column or constant cell is non-null
                        // after clean-up. An empty-string constant still counts as mapped.
                        if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                        {
                            ss += "0";
                        }
                        else
                        {
                            ss += "1";
                        }
                    }
                    // Saves only if at least one row was marked mapped. An all-"0" string, or an
                    // empty one from a grid with no rows, goes to the MSG035 branch instead.
                    if (ss.Contains("1"))
                    {
                        // Persists the mapping; flag is then set to true to record that a save
                        // happened on this form.
                        op.Save();
                        flag = true;
                        // On the edit path the text box name is appended to the combo box as well,
                        // without the empty-name and existing-name checks that the new path makes.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), op.Name)
                                        , MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK
                                        , MessageBoxIcon.Information);
                    }
                    else
                    {
                        // With nothing mapped, the message is shown and the form stays open for
                        // the user to continue.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName")
                                        , MessageBoxButtons.OK, MessageBoxIcon.Information);

                        return;
                    }
                }
                // Reached after a save, and also when SelectedMapping was null, in which case
                // nothing was checked or saved.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // New path: a fresh mapping object is filled from the grid and saved only if its
                // name passes the checks further down.
                UserMappings op = new UserMappings();
                if (op != null)
                {
                    // The name is stored trimmed, so a leading or trailing space does not become
                    // part of it.
                    op.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // ImType holds the string form of the import type currently selected in
                    // CommonUtilities.
                    op.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    op.MappingType = ConnectedSoft;
                    // Runs the same row rules as the edit path, but against the new object; there
                    // is no test-sheet column check on this path.
                    foreach (DataGridViewRow dgvr in dataGridViewMapping.Rows)
                    {
                        switch (dgvr.Cells[0].Value.ToString())
                        {
                            case "Name":
                                // Same unmapped-Name handling as on the edit path, sharing the
                                // same m_CustomerNameIndex field.
                                if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                                {
                                    if (this.m_CustomerNameIndex == 0)
                                    {
                                        const String strTemp =
                                            "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult drcvt = CommonUtilities.ShowMappingMessage(strTemp,
                                                                                                MessageBoxIcon.Warning);
                                        if (Convert.ToString(drcvt) == "Cancel")
                                        {
                                            this.m_CustomerNameIndex = 0;
                                            dgvr.Cells[1].Value = null;
                                            // Cancel returns before any name check, so an empty or
                                            // reused name is reported only after the Name prompt
                                            // has been passed.
                                            return;
                                        }
                                        if (Convert.ToString(drcvt) == "Ignore")
                                        {
                                            this.m_CustomerNameIndex = 1;
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                    dgvr.Cells[1].Value = null;
                                    break;
                                }
                                // As on the edit path, a null constant here guarantees a non-null
                                // column cell.
                                if (dgvr.Cells[2].Value == null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        if (this.m_CustomerNameIndex == 0)
                                        {
                                            const String strTemp =
                                                "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult drcvt = CommonUtilities.ShowMappingMessage(strTemp,
                                                                                                    MessageBoxIcon.
                                                                                                        Warning);
                                            if (Convert.ToString(drcvt) == "Cancel")
                                            {
                                                this.m_CustomerNameIndex = 0;
                                                dgvr.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(drcvt) == "Ignore")
                                            {
                                                this.m_CustomerNameIndex = 1;
                                                dgvr.Cells[1].Value = null;
                                            }
                                        }
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // Only a non-empty constant clears the column in the Name row.
                                    if ((dgvr.Cells[2].Value != null))
                                    {
                                        if (dgvr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // The listed non-Name fields turn "<None>" or empty into null without
                            // any prompt.
                            case "IsActive":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ItemDesc":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "TaxRate":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "TaxVendorFullName":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "SalesTaxReturnLineFullName":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // The constant-over-column rule again applies to every row.
                        if (dgvr.Cells[2].Value != null)
                        {
                            if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                dgvr.Cells[1].Value = null;
                            }
                        }
                        // All three cells are written for each row; the rule that cell 1 wins as
                        // the column choice holds only after the clearing above.
                        op.Mappings.Set(dgvr.Cells[0].Value.ToString(),
                                        dgvr.Cells[1].Value == null ? string.Empty : dgvr.Cells[1].Value.ToString());
                        op.ConstantMappings.Set(dgvr.Cells[0].Value.ToString(),
                                                dgvr.Cells[2].Value == null
                                                    ? string.Empty
                                                    : dgvr.Cells[2].Value.ToString());
                        op.FunctionMappings.Set(dgvr.Cells[0].Value.ToString(),
                                                dgvr.Cells[3].Value == null
                                                    ? string.Empty
                                                    : dgvr.Cells[3].Value.ToString());
                        // Builds the same one-character-per-row record as the edit path.
                        if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                        {
                            ss += "0";
                        }
                        else
                        {
                            ss += "1";
                        }
                    }
                    // At least one row with a column or constant is needed before the name is
                    // checked at all.
                    if (ss.Contains("1"))
                    {
                        // SelectedMapping is replaced before the name checks, so it points to this
                        // unsaved object even when one of the returns below is taken.
                        CommonUtilities.GetInstance().SelectedMapping = op;

                        // Empty name: warn, put the cursor in the name box and stay open.
                        if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), @"Zed Axis", MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();

                            return;
                        }

                        // With no existing list, no reuse check is made.
                        if (MappingsList != null)
                        {
                            // Compares the new name with each entry of MappingsList in order.
                            for (int c = 0; c < MappingsList.Length; c++)
                            {
                                // A null entry ends the scan, so entries after the first null are
                                // never compared.
                                if (MappingsList[c] == null)
                                {
                                    break;
                                }
                                // Both sides are lower-cased and trimmed, so "Tax Map " matches an
                                // existing "tax map" and is refused.
                                if (
                                    (MappingsList[c].ToString().ToLower().TrimStart().TrimEnd().Trim() ==
                                     textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart()))
                                {
                                    // A matching name shows MSG026 and returns without saving; the
                                    // form stays open.
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), @"Zed Axis", MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        // Reached only with a non-empty name not found in the scanned part of
                        // MappingsList.
                        op.Save();
                        flag = true;
                        // The trimmed name is added to the combo box after the save.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), op.Name)
                                        , MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK
                                        , MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName")
                                        , MessageBoxButtons.OK, MessageBoxIcon.Information);

                        return;
                    }
                }
                // Closes with OK after a save; every failed check above returned before this
                // point.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #endregion

        #region ItemSalesTaxGroup

        /// <summary>
        /// Same flow as SaveItemSalesTaxMapping, but the per-field clean-up applies to Name,
        /// IsActive, ItemDesc and ItemSalesTaxFullName. Rows for any other field name keep their
        /// column text unchanged except for the constant rule.
        /// </summary>
        protected void SaveItemSalesTaxGroupMapping()
        {
            // One "0" or "1" per grid row, built in grid order.
            String ss = string.Empty;
            if (m_Mode != MappingMode.New)
            {
                // Combo index 0 is refused when editing, exactly as in the other variant.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), @"Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
            }
            if (m_Mode != MappingMode.New)
            {
                // Edit path. If there is no selected mapping, nothing is checked or written and
                // the form still closes with OK.
                UserMappings op = CommonUtilities.GetInstance().SelectedMapping;
                if (op != null)
                {
                    ExcellUtility _excell;
                    _excell = ExcellUtility.GetInstance();
                    Collection<string> Columns = new Collection<string>();
                    // The grid's columns must all still exist in the test sheet. This is skipped
                    // when the sheet gives no column list.
                    Columns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    if (Columns != null)
                    {
                        bool chek;
                        if (op != null)
                        {
                            chek = false;
                            // The loop stops at the first grid column missing from the sheet.
                            // Blank entries always pass. An empty grid leaves chek false, so
                            // the save is refused.
                            for (int m = 0; m < dataGridViewMapping.Rows.Count; m++)
                            {
                                if (GridColumn(m) != string.Empty)
                                    chek = Columns.Contains(GridColumn(m));
                                else
                                {
                                    chek = true;
                                }
                                if (chek == false)
                                {
                                    break;
                                }
                            }
                            if (!chek)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), @"Zed Axis", MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    // Holds the Name-prompt result for every Name row in the loop.
                    DialogResult drcvt;
                    // Cells 1, 2 and 3 feed Mappings, ConstantMappings and FunctionMappings; cell
                    // 0 must be the non-null field name.
                    foreach (DataGridViewRow dgvr in dataGridViewMapping.Rows)
                    {
                        switch (dgvr.Cells[0].Value.ToString())
                        {
                            // The Name row alone can prompt and can stop the save.
                            case "Name":
                                // No column and no constant for Name.
                                if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                                {
                                    // A prompt appears only while the shared index is still 0.
                                    if (this.m_CustomerNameIndex == 0)
                                    {
                                        const String strTemp =
                                            "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        drcvt = CommonUtilities.ShowMappingMessage(strTemp,
                                                                                   MessageBoxIcon.Warning);
                                        // Cancel returns with the form open and the index kept at
                                        // 0.
                                        if (Convert.ToString(drcvt) == "Cancel")
                                        {
                                            this.m_CustomerNameIndex = 0;
                                            dgvr.Cells[1].Value = null;
                                            return;
                                        }
                                        // Ignore sets the index to 1, so later saves, in either
                                        // variant, do not ask again.
                                        if (Convert.ToString(drcvt) == "Ignore")
                                        {
                                            this.m_CustomerNameIndex = 1;
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                    // The column is null after any answer, so the row counts as
                                    // "0".
                                    dgvr.Cells[1].Value = null;
                                    break;
                                }
                                // Without a constant the column cell is non-null here, so
                                // ToString() cannot fail.
                                if (dgvr.Cells[2].Value == null)
                                {
                                    // "<None>" or empty is treated as if no column had been
                                    // chosen.
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        if (this.m_CustomerNameIndex == 0)
                                        {
                                            const String strTemp =
                                                "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            drcvt = CommonUtilities.ShowMappingMessage(strTemp,
                                                                                       MessageBoxIcon.Warning);
                                            if (Convert.ToString(drcvt) == "Cancel")
                                            {
                                                this.m_CustomerNameIndex = 0;
                                                dgvr.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(drcvt) == "Ignore")
                                            {
                                                this.m_CustomerNameIndex = 1;
                                                dgvr.Cells[1].Value = null;
                                            }
                                        }
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // A non-empty constant clears the column; an empty-string
                                    // constant keeps it as it is.
                                    if ((dgvr.Cells[2].Value != null))
                                    {
                                        if (dgvr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // "<None>" or empty becomes null; null stays null.
                            case "IsActive":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ItemDesc":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // This field takes the place of the TaxRate, TaxVendorFullName and
                            // SalesTaxReturnLineFullName rows in the other variant.
                            case "ItemSalesTaxFullName":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // A non-empty constant overrides any column for every row, listed or not.
                        if (dgvr.Cells[2].Value != null)
                        {
                            if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                dgvr.Cells[1].Value = null;
                            }
                        }
                        // A null column is written as an empty string.
                        op.Mappings.Set(dgvr.Cells[0].Value.ToString(),
                                        dgvr.Cells[1].Value == null ? string.Empty : dgvr.Cells[1].Value.ToString());
                        op.ConstantMappings.Set(dgvr.Cells[0].Value.ToString(),
                                                dgvr.Cells[2].Value == null
                                                    ? string.Empty
                                                    : dgvr.Cells[2].Value.ToString());
                        // The function cell is written as is and plays no part in the mapped
                        // count.
                        op.FunctionMappings.Set(dgvr.Cells[0].Value.ToString(),
                                                dgvr.Cells[3].Value == null
                                                    ? string.Empty
                                                    : dgvr.Cells[3].Value.ToString());
                        // Mapped means the column or constant cell is non-null; an empty-string
                        // constant still counts.
                        if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                        {
                            ss += "0";
                        }
                        else
                        {
                            ss += "1";
                        }
                    }
                    // For example, "0001" saves and "0000" does not.
                    if (ss.Contains("1"))
                    {
                        // Persists the edited mapping and sets flag to true.
                        op.Save();
                        flag = true;
                        // The text box name is added to the combo box on the edit path with no
                        // name checks.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), op.Name)
                                        , MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK
                                        , MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Nothing mapped: the form stays open.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName")
                                        , MessageBoxButtons.OK, MessageBoxIcon.Information);

                        return;
                    }
                }
                // Closes with OK after a save, or when no mapping was selected.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // New path, using the same rules as the new path of SaveItemSalesTaxMapping.
                UserMappings op = new UserMappings();
                if (op != null)
                {
                    // The name is trimmed before it is stored on the object.
                    op.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // ImType is the string form of the selected import type.
                    op.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    op.MappingType = ConnectedSoft;
                    // No check against the test sheet's columns on this path.
                    foreach (DataGridViewRow dgvr in dataGridViewMapping.Rows)
                    {
                        switch (dgvr.Cells[0].Value.ToString())
                        {
                            case "Name":
                                // Both the column and the constant are null for Name.
                                if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                                {
                                    // The prompt is skipped once an earlier Ignore has set the
                                    // index to 1.
                                    if (this.m_CustomerNameIndex == 0)
                                    {
                                        const String strTemp =
                                            "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult drcvt = CommonUtilities.ShowMappingMessage(strTemp,
                                                                                                MessageBoxIcon.Warning);
                                        // DialogResult names are compared as strings.
                                        if (Convert.ToString(drcvt) == "Cancel")
                                        {
                                            this.m_CustomerNameIndex = 0;
                                            dgvr.Cells[1].Value = null;
                                            // Cancel ends the save before the name checks and
                                            // keeps the form open.
                                            return;
                                        }
                                        // Ignore stops the prompt for the rest of the form's life
                                        // unless the index is reset elsewhere.
                                        if (Convert.ToString(drcvt) == "Ignore")
                                        {
                                            this.m_CustomerNameIndex = 1;
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                    // The row is stored unmapped whatever the answer.
                                    dgvr.Cells[1].Value = null;
                                    break;
                                }
                                // A null constant means a non-null column at this point.
                                if (dgvr.Cells[2].Value == null)
                                {
                                    // "<None>" or empty counts as no column.
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        if (this.m_CustomerNameIndex == 0)
                                        {
                                            const String strTemp =
                                                "This  Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult drcvt = CommonUtilities.ShowMappingMessage(strTemp,
                                                                                                    MessageBoxIcon.
                                                                                                        Warning);
                                            if (Convert.ToString(drcvt) == "Cancel")
                                            {
                                                this.m_CustomerNameIndex = 0;
                                                dgvr.Cells[1].Value = null;
                                                return;
                                            }
                                            if (Convert.ToString(drcvt) == "Ignore")
                                            {
                                                this.m_CustomerNameIndex = 1;
                                                dgvr.Cells[1].Value = null;
                                            }
                                        }
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // Only a non-empty constant clears the column in this branch.
                                    if ((dgvr.Cells[2].Value != null))
                                    {
                                        if (dgvr.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dgvr.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            // The same null-for-"<None>" step as the other listed fields.
                            case "IsActive":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ItemDesc":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The group variant's own field; same clean-up, no prompt.
                            case "ItemSalesTaxFullName":
                                if (dgvr.Cells[1].Value != null)
                                {
                                    if ((dgvr.Cells[1].Value.ToString() == "<None>") ||
                                        (dgvr.Cells[1].Value.ToString() == string.Empty))
                                    {
                                        dgvr.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // The constant rule for every row.
                        if (dgvr.Cells[2].Value != null)
                        {
                            if (dgvr.Cells[2].Value.ToString() != string.Empty)
                            {
                                dgvr.Cells[1].Value = null;
                            }
                        }
                        // Writes the three cells under the field name.
                        op.Mappings.Set(dgvr.Cells[0].Value.ToString(),
                                        dgvr.Cells[1].Value == null ? string.Empty : dgvr.Cells[1].Value.ToString());
                        op.ConstantMappings.Set(dgvr.Cells[0].Value.ToString(),
                                                dgvr.Cells[2].Value == null
                                                    ? string.Empty
                                                    : dgvr.Cells[2].Value.ToString());
                        op.FunctionMappings.Set(dgvr.Cells[0].Value.ToString(),
                                                dgvr.Cells[3].Value == null
                                                    ? string.Empty
                                                    : dgvr.Cells[3].Value.ToString());
                        // Same counting as the edit path.
                        if (dgvr.Cells[1].Value == null && dgvr.Cells[2].Value == null)
                        {
                            ss += "0";
                        }
                        else
                        {
                            ss += "1";
                        }
                    }
                    // Name checks run only when something is mapped.
                    if (ss.Contains("1"))
                    {
                        // Set before the checks, so a failed check still leaves this object as
                        // SelectedMapping.
                        CommonUtilities.GetInstance().SelectedMapping = op;

                        // Empty name: warn, focus the box, return.
                        if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), @"Zed Axis", MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();

                            return;
                        }

                        // Skipped when there is no list of existing names.
                        if (MappingsList != null)
                        {
                            for (int c = 0; c < MappingsList.Length; c++)
                            {
                                // The scan stops at the first null entry.
                                if (MappingsList[c] == null)
                                {
                                    break;
                                }
                                // Case-insensitive, trimmed comparison; "Group A" matches "group a
                                // ".
                                if (
                                    (MappingsList[c].ToString().ToLower().TrimStart().TrimEnd().Trim() ==
                                     textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart()))
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), @"Zed Axis", MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        // Only a non-empty, unused name reaches the save.
                        op.Save();
                        flag = true;
                        // Adds the saved name to the combo box.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), op.Name)
                                        , MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK
                                        , MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Nothing mapped: show MSG035 and keep the form open.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName")
                                        , MessageBoxButtons.OK, MessageBoxIcon.Information);

                        return;
                    }
                }
                // Closes with OK once the new mapping has been saved.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #endregion
    }
}

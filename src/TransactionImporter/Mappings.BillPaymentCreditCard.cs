/*
 * Validates the grid of field-to-source mappings for a bill payment credit card import and saves
 * it as a user mapping. Each grid row names a field and can hold a sheet column, a constant and a
 * function. Rows are normalized one by one, required fields can raise a warning, and the results
 * go into the mapping's three collections before it is saved and the form closes. In any mode
 * other than New, the method edits the mapping already held in CommonUtilities.SelectedMapping. In
 * New mode it builds a fresh one and checks that its name is present and unique. The form fields
 * m_VendorNameIndex, m_AccountIndex and m_TxnIdIndex carry the user's Ignore choices from one save
 * attempt to the next.
 */
#region NameSpaces

using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BriveVel;
#endregion


namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// saving Bill Payment Credit Card Mapping with validation
        /// </summary>
        protected void SaveBillPaymentCreditCardMapping()
        {
            // Collects one character per grid row: "1" when the row ends up with a column or a
            // constant, and "0" otherwise. Both branches save only when the string contains a "1".
            // For example, three rows with nothing mapped build "000", which shows MSG035 and
            // returns without saving.
            string allRowEmpty = string.Empty;
            // Outside New mode, item 0 of the mapping-name combo box counts as no mapping chosen.
            // The method shows an error and returns before it reads the grid or changes any state.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Both branches run the same per-row normalization. Only this edit branch checks that
            // the sheet columns still exist, and only the New branch checks the name.
            if (m_Mode != MappingMode.New)
            {
                // rw is the shared selected mapping object itself, so every Set call below changes
                // it in place. Rows handled before an early return have already been written into
                // it, even though Save is never reached.
                UserMappings rw = CommonUtilities.GetInstance().SelectedMapping;

                // When no mapping is selected, this whole block is skipped and the form still
                // closes with DialogResult.OK below, with nothing saved.
                if (rw != null)
                {
                    bool IsValid;
                    GetInstance();
                    ExcellUtility excelreader = ExcellUtility.GetInstance();
                    // Column names are read from the sheet named by TestSheetName. If this returns
                    // null, the column-existence check below is skipped and saving carries on.
                    System.Collections.ObjectModel.Collection<string> columns = excelreader.GetColumnNames(TestSheetName);
                    if (columns != null && rw != null)
                    {
                        // Starts false, so if the grid has no rows the check fails
                        // and the warning below is shown.
                        IsValid = false;
                        // Each non-empty grid column must still exist in the sheet. An empty
                        // entry counts as valid, and the loop stops at the first missing column.
                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            // GridColumn(i) is evaluated twice per row. An empty result means the
                            // row has no sheet column to verify.
                            if (GridColumn(i) != string.Empty)
                            {
                                IsValid = columns.Contains(GridColumn(i));
                            }
                            else
                                IsValid = true;
                            if (!IsValid)
                                break;
                        }

                        // Any grid column that is no longer in the sheet aborts the save with a
                        // warning, before any row has been written into rw.
                        if (!IsValid)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // Cell 0 holds the field name, cell 1 the chosen sheet column, cell 2 a
                    // constant and cell 3 a function. These cells end up in rw.Mappings,
                    // rw.ConstantMappings and rw.FunctionMappings at the end of the loop body.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // Field names not listed in this switch skip the normalization. They go
                        // straight to the step where a constant overrides the column, and then to
                        // the Set calls.
                        switch (row.Cells[0].Value.ToString())
                        {
                            // The payee is treated as required and follows three cases. With
                            // neither column nor constant set, the user is prompted. A non-empty
                            // constant clears the column. Otherwise a column of "<None>" or empty
                            // also prompts. A constant cell that holds an empty string takes the
                            // middle branch and changes nothing.
                            case "PayeeEntityRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    // m_VendorNameIndex works as a warning flag for the life of
                                    // the form. At 0 the prompt is shown; after Ignore it is 1, so
                                    // later save attempts on this form skip the prompt for this
                                    // field.
                                    if (m_VendorNameIndex == 0)
                                    {
                                        string dr = "This PayeeEntitytRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                        // The dialog result is compared by its enum name. Cancel
                                        // leaves the flag at 0 and returns with the form still
                                        // open and nothing saved, so the user can fix the row and
                                        // try again.
                                        if (drigrone.ToString() == "Cancel")
                                        {
                                            m_VendorNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }

                                        else if (drigrone.ToString() == "Ignore")
                                        {
                                            // Ignore proceeds with the payee unmapped and
                                            // remembers the choice, so this warning is not
                                            // repeated.
                                            m_VendorNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // Both cells are null here, so this row adds "0" to
                                    // allRowEmpty. A dialog result other than Cancel or Ignore
                                    // also lands here, with the flag left at 0.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A non-empty constant replaces the column choice for this
                                        // field. Only the constant is stored.
                                        row.Cells[1].Value = null;
                                        //constant text
                                    }
                                }
                                else
                                {
                                    // Reached only when the constant cell is null and a column
                                    // value exists. The "<None>" entry is handled exactly like an
                                    // empty selection.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_VendorNameIndex == 0)
                                        {
                                            string dr = "This PayeeEntityRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                            if (drigrone.ToString() == "Cancel")
                                            {
                                                m_VendorNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }

                                            else if (drigrone.ToString() == "Ignore")
                                            {
                                                m_VendorNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        // Clears the placeholder so it is stored as an empty
                                        // string. The row then counts as "0" because its constant
                                        // cell is also null.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Optional fields only turn a "<None>" or empty column into null, with
                            // no prompt. They are then stored as empty strings and count as
                            // unmapped.
                            case "APAccountRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // TxnDate is optional: with neither cell set nothing happens. A
                            // non-empty constant, however, must parse as a date before it is kept
                            // without a warning.
                            case "TxnDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime value;
                                        // The first attempt uses DateTime.TryParse with the
                                        // current culture, so any format that culture accepts
                                        // passes here.
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out value))
                                        {
                                        }
                                        else
                                        {
                                            bool booleanValue = false;
                                            try
                                            {
                                                // The second attempt uses the exact day/month/year
                                                // pattern with the invariant culture. For example, a
                                                // day-first value whose day is above 12 fails
                                                // TryParse under a month-first culture but passes
                                                // here.
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                booleanValue = true;
                                            }
                                            catch
                                            {
                                                // Any parse exception is caught and only sets the
                                                // flag to false. The value ParseExact returns is
                                                // discarded; only success matters.
                                                booleanValue = false;
                                            }
                                            if (booleanValue)
                                            {
                                            }
                                            else
                                            {
                                                // The rejected constant text is placed in the
                                                // warning so the user can see which value failed.
                                                string dr = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                                    "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                                // Cancel clears both the column and the constant for
                                                // TxnDate, then returns without saving. The cleared
                                                // cells stay empty in the grid.
                                                if (drigrone.ToString() == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }

                                                else if (drigrone.ToString() == "Ignore")
                                                {
                                                    // Ignore keeps the unparsed constant, which is still
                                                    // stored in ConstantMappings; only the column is
                                                    // cleared. Any other dialog result clears nothing
                                                    // here.
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With no constant cell, only the "<None>" or empty column
                                    // placeholder is cleared, the same as for the optional fields.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "RefNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Handled like the payee row but with its own flag, m_AccountIndex.
                            // Ignoring one required field does not silence the prompt for another.
                            case "CreditCardAccountRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_AccountIndex == 0)
                                    {
                                        string dr = "This CreditCardAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                        // Cancel keeps m_AccountIndex at 0, so the warning appears
                                        // again on the next save attempt.
                                        if (drigrone.ToString() == "Cancel")
                                        {
                                            m_AccountIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }

                                        else if (drigrone.ToString() == "Ignore")
                                        {
                                            // Ignore records the choice for the rest of the form's
                                            // life.
                                            m_AccountIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A non-empty constant for the account wins, and the
                                        // column is dropped.
                                        row.Cells[1].Value = null;
                                        //constant text
                                    }
                                }
                                else
                                {
                                    // Gives the same prompt as the both-null case, reached when a
                                    // column cell exists but holds the placeholder or an empty
                                    // string.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_AccountIndex == 0)
                                        {
                                            string dr = "This CreditCardAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                            if (drigrone.ToString() == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }

                                            else if (drigrone.ToString() == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Memo and ExchangeRate only clear the placeholder. A real column
                            // choice passes through unchanged and is not validated.
                            case "Memo":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ExchangeRate":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // AppliedToTxnID is the third required field and uses m_TxnIdIndex as
                            // its flag. The three flags are independent, so each required field is
                            // prompted for separately.
                            case "AppliedToTxnID":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_TxnIdIndex == 0)
                                    {
                                        string dr = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                        if (drigrone.ToString() == "Cancel")
                                        {
                                            // Cancel returns at once, so rows after this one are
                                            // not processed on this attempt.
                                            m_TxnIdIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }

                                        else if (drigrone.ToString() == "Ignore")
                                        {
                                            // After Ignore, later attempts treat a blank
                                            // transaction ID here as accepted without asking.
                                            m_TxnIdIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A constant transaction ID replaces any column choice.
                                        row.Cells[1].Value = null;
                                        //constant text
                                    }
                                }
                                else
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_TxnIdIndex == 0)
                                        {
                                            string dr = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                            if (drigrone.ToString() == "Cancel")
                                            {
                                                m_TxnIdIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }

                                            else if (drigrone.ToString() == "Ignore")
                                            {
                                                m_TxnIdIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PaymentAmount, CreditTxnID, AppliedAmount, DiscountAmount and
                            // DiscountAccountRefFullName below follow the optional pattern. Their
                            // values are not validated; only the placeholder is cleared.
                            case "PaymentAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "CreditTxnID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "AppliedAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "DiscountAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "DiscountAccountRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                        }

                        // Runs for every row, including fields without a case: any non-empty
                        // constant clears the column, so a constant beats a column. For example,
                        // Memo with column "B" and constant "Paid" stores "" in Mappings and
                        // "Paid" in ConstantMappings.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                        }

                        // The field name is the key in all three collections. A null cell is
                        // stored as an empty string, so placeholder and unmapped fields look the
                        // same once saved.
                        rw.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        rw.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        // The function cell is copied as it is and plays no part in the
                        // mapped/unmapped test below.
                        rw.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());

                        // A row counts as mapped when either its column or its constant cell is
                        // non-null. A constant cell holding an empty string is non-null and so
                        // counts; a row with only a function counts as unmapped.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            allRowEmpty += "0";
                        }
                        else
                        {
                            allRowEmpty += "1";
                        }
                    }
                    // Saving needs at least one mapped row. Save persists rw, and flag is set to
                    // true.
                    if (allRowEmpty.Contains("1"))
                    {
                        rw.Save();
                        flag = true;
                        // Adds the trimmed text box name to the combo box list after a successful
                        // save in this branch.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        // MSG007 is formatted with the mapping's name as its single argument.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), rw.Name),
                            MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // With no mapped row, nothing is saved and the form stays open for more
                        // edits.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Sets the form's result to OK and closes it. This is also reached when no mapping
                // was selected.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // New mode builds the mapping from scratch. The name is copied from the text box
                // before it is checked for being empty or a duplicate further down.
                UserMappings rw = new UserMappings();
                if (rw != null)
                {
                    rw.Name = textBoxMappingName.Text.Trim();
                    // The import type comes from the globally selected import type, and
                    // MappingType comes from the form's ConnectedSoft value.
                    rw.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    rw.MappingType = ConnectedSoft;
                    // Applies the same normalization as the edit branch. The warning flags are
                    // shared form fields, so an Ignore given during one save attempt also
                    // suppresses that prompt in either branch later on the same form.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        switch (row.Cells[0].Value.ToString())
                        {
                            case "PayeeEntityRefFullName":
                                // The required payee follows the same three cases as in the edit
                                // branch.
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_VendorNameIndex == 0)
                                    {
                                        string dr = "This PayeeEntitytRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                        // Cancel here also returns before the name checks, leaving
                                        // rw unsaved and not yet made the selected mapping.
                                        if (drigrone.ToString() == "Cancel")
                                        {
                                            m_VendorNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }

                                        else if (drigrone.ToString() == "Ignore")
                                        {
                                            m_VendorNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // Both cells are null, so the payee row contributes "0" to
                                    // allRowEmpty.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A non-empty constant clears the payee column choice.
                                        row.Cells[1].Value = null;
                                        //constant text
                                    }
                                }
                                else
                                {
                                    // Checked only when no constant cell exists: a "<None>" or
                                    // empty column triggers the same warning.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_VendorNameIndex == 0)
                                        {
                                            string dr = "This PayeeEntityRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                            if (drigrone.ToString() == "Cancel")
                                            {
                                                m_VendorNameIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }

                                            else if (drigrone.ToString() == "Ignore")
                                            {
                                                m_VendorNameIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "APAccountRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // TxnDate validation is the same as in the edit branch:
                            // current-culture parse first, then the exact day/month/year pattern.
                            case "TxnDate":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime value;
                                        // A value that TryParse accepts is kept without any
                                        // further check.
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out value))
                                        {
                                        }
                                        else
                                        {
                                            bool booleanValue = false;
                                            try
                                            {
                                                // The exact-format fallback accepts only the
                                                // slash-separated day/month/year layout under the
                                                // invariant culture.
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                booleanValue = true;
                                            }
                                            catch
                                            {
                                                booleanValue = false;
                                            }
                                            if (booleanValue)
                                            {
                                            }
                                            else
                                            {
                                                string dr = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." +
                                                    "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                                // Cancel wipes both TxnDate cells and stops the
                                                // save.
                                                if (drigrone.ToString() == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }

                                                else if (drigrone.ToString() == "Ignore")
                                                {
                                                    // Ignore keeps the constant as typed, so the saved
                                                    // mapping may hold a value that failed both parses.
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // Placeholder column text for TxnDate becomes null.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "RefNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The credit card account is required here as well, with
                            // m_AccountIndex shared with the edit branch.
                            case "CreditCardAccountRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_AccountIndex == 0)
                                    {
                                        string dr = "This CreditCardAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                        if (drigrone.ToString() == "Cancel")
                                        {
                                            m_AccountIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }

                                        else if (drigrone.ToString() == "Ignore")
                                        {
                                            m_AccountIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A constant account name replaces any column choice.
                                        row.Cells[1].Value = null;
                                        //constant text
                                    }
                                }
                                else
                                {
                                    // A column of "<None>" or empty prompts while m_AccountIndex
                                    // is still 0.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_AccountIndex == 0)
                                        {
                                            string dr = "This CreditCardAccountRefFullName mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                            if (drigrone.ToString() == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }

                                            else if (drigrone.ToString() == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "Memo":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "ExchangeRate":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The required transaction ID again uses m_TxnIdIndex.
                            case "AppliedToTxnID":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    if (m_TxnIdIndex == 0)
                                    {
                                        string dr = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                        if (drigrone.ToString() == "Cancel")
                                        {
                                            m_TxnIdIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }

                                        else if (drigrone.ToString() == "Ignore")
                                        {
                                            m_TxnIdIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                        //constant text
                                    }
                                }
                                else
                                {
                                    // A placeholder column for the transaction ID prompts unless
                                    // the user already chose Ignore on this form.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_TxnIdIndex == 0)
                                        {
                                            string dr = "This AppliedToTxnID mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult drigrone = CommonUtilities.ShowMappingMessage(dr, MessageBoxIcon.Warning);

                                            if (drigrone.ToString() == "Cancel")
                                            {
                                                m_TxnIdIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }

                                            else if (drigrone.ToString() == "Ignore")
                                            {
                                                m_TxnIdIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The remaining optional fields only clear the placeholder.
                            case "PaymentAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "CreditTxnID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "AppliedAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "DiscountAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "DiscountAccountRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;

                        }

                        // A non-empty constant always overrides the column, whatever the field.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                        }

                        // Null cells are written as empty strings, keyed by field name.
                        rw.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                        rw.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                        rw.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());

                        // The mapped test is the same as in the edit branch: either the column or
                        // the constant cell is non-null.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            allRowEmpty += "0";
                        }
                        else
                        {
                            allRowEmpty += "1";
                        }
                    }
                    // With no mapped row, the MSG035 branch below returns before any name checks.
                    if (allRowEmpty.Contains("1"))
                    {
                        // The new mapping becomes CommonUtilities' selected mapping before the
                        // name checks. It stays selected even when a check below returns without
                        // saving.
                        BriveVel.CommonUtilities.GetInstance().SelectedMapping = rw;

                        // The name is checked only after every row has been processed, so the user
                        // may answer field prompts before being told the name is missing.
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }

                        // When MappingsList is null, the duplicate check is skipped entirely.
                        if (MappingsList != null)
                        {
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                // The list is scanned only up to its first null entry. Names after
                                // a null are not compared.
                                if (MappingsList[i] == null)
                                {
                                    break;
                                }

                                // The duplicate test ignores case and surrounding spaces on both
                                // sides. An entered " Cards " matches an existing "cards", which
                                // shows MSG026 and returns unsaved.
                                if (MappingsList[i].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }

                            }
                        }

                        // Reached only with a non-empty, unique name and at least one mapped row.
                        // The new mapping is persisted and flag is set.
                        rw.Save();
                        flag = true;
                        // The new name is added to the combo box so it can be picked in later
                        // edits.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), rw.Name),
                            MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // With nothing mapped, the mapping is not saved and the form stays open.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Closes with OK after a successful save in New mode.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }
}

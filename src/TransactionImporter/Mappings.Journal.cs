/*
 * Checks and stores the journal field mapping edited in the form's grid. It writes either onto the
 * mapping already selected in the shared CommonUtilities instance or onto a new UserMappings named
 * from the text box. Each grid row carries a field name in cell 0, a source column in cell 1, a
 * constant in cell 2 and a function in cell 3. A switch on the field name first clears placeholder
 * or superseded values and prompts when the reference number, debit, credit or account row is left
 * empty; the cleaned cells are then written into the mapping's three collections. After the loop,
 * the save stops when no row is mapped, and the user is warned when IsHomeCurrencyAdjustment is
 * combined with any of the other currency fields. New mappings also need a non-empty name that is
 * not already in use before Save runs, the name is added to the list and the dialog closes with
 * OK.
 */
namespace TransactionImporter
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.Globalization;
    using BriveVel;

    /// <summary>
    /// Common mapping form used for all transaction and list mapping
    /// </summary>
    public partial class Mappings : Form
    {
        #region Protected Members
        /// <summary>
        /// Saving the Journal mapping
        /// </summary>
        protected void SaveJournalMapping()
        {

            // Gains one character per grid row, '1' when the row still has a source or a constant
            // after cleaning and '0' otherwise. Only whether it contains a '1' is ever tested, so
            // for four rows with just the second one mapped the value "0100" is enough to allow
            // the save.
            string Mapping = string.Empty;
            // This and the next three locals become 1 when the row of the same name ends up
            // mapped. They stay 0 for rows that are empty, and only the currency conflict check
            // after the loop reads them.
            int IsHomeCurrencyAdjustmentIndex = 0;
            int IsAmountsEnteredInHomeCurrencyIndex = 0;
            int CurrencyFullNameIndex = 0;
            int ExchangeRateIndex = 0;
            // Outside New mode the method edits an existing mapping, so an entry from the name
            // list must be chosen. Index 0 is rejected with an error message and the method
            // returns before any grid row is read or stored.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }
            // Edit branch. It works on the mapping object held by the shared CommonUtilities
            // instance rather than on a copy built here, and it checks the grid against the test
            // sheet before storing anything.
            if (m_Mode != MappingMode.New)
            {
                UserMappings SelectedMapping = CommonUtilities.GetInstance().SelectedMapping;
                // With no mapping selected there is nothing to write into, so the form closes
                // reporting OK without saving and without any of the row checks below.
                if (SelectedMapping == null)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                GetInstance();
                // The source columns chosen in the grid, which the loop below stores, are checked
                // against the columns of the test sheet. A grid column that is missing from the
                // sheet stops the save.
                System.Collections.ObjectModel.Collection<string> ColumnNames = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                // The column check needs a list to compare against, so a null list from the sheet
                // skips it and the method goes straight to storing the rows. The non-null test on
                // SelectedMapping repeats what the return above already ensures.
                if (ColumnNames != null && SelectedMapping != null)
                {
                    bool isExcelColumnAvailable = false;
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        // An empty grid column means the field was unmapped, so it counts as
                        // available.
                        if (GridColumn(i) != string.Empty)
                        {
                            isExcelColumnAvailable = ColumnNames.Contains(GridColumn(i));
                        }
                        else
                        {
                            isExcelColumnAvailable = true;
                        }
                        // Stops at the first grid column that is not in the sheet. The flag then
                        // holds false for the warning below.
                        if (isExcelColumnAvailable == false)
                        {
                            break;
                        }
                    }
                    // The flag starts false, so a grid with zero rows never enters the loop and
                    // also stops the save here with the same warning. Nothing has been written
                    // into the mapping object at this point, so returning leaves it untouched.
                    if (isExcelColumnAvailable == false)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // Each row is cleaned and then stored before the next row is read. A Cancel answer
                // to any prompt below returns partway through, after earlier rows have already
                // been passed to the Set calls but before Save is called.
                foreach (DataGridViewRow dataRow in this.dataGridViewMapping.Rows)
                {

                    // The field name in cell 0 picks the rules for the row. Names that are not
                    // listed reach the default case and are only touched by the constant rule that
                    // follows the switch.
                    switch (dataRow.Cells[0].Value.ToString())
                    {

                        case "TxnDate":
                            // TxnDate is optional, so a row with neither a source nor a constant
                            // is left empty and later counts as '0' in the mapping string.
                            if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                            {
                                break;
                            }
                            // With only a source chosen, the placeholder "<None>" and an empty
                            // string are both turned into null. The row is then stored with an
                            // empty source and counts as unmapped.
                            if (dataRow.Cells[2].Value == null)
                            {
                                if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                {
                                    dataRow.Cells[1].Value = null;
                                }
                                break;
                            }
                            // A non-empty constant date is checked before it is kept. An
                            // empty-string constant skips the check and is stored as an empty
                            // constant.
                            if (dataRow.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime result;
                                // TryParse reads the text using the current culture's date
                                // settings. Any value it accepts is kept as typed, and the
                                // exact-format check below is skipped.
                                if (DateTime.TryParse(dataRow.Cells[2].Value.ToString(), out result))
                                {
                                    break;
                                }
                                // When the culture-based parse fails, the value is tried once more
                                // against the exact day/month/year pattern with the invariant
                                // culture. For example, a day-first value whose first part is
                                // above 12 fails under a month-first culture but passes this
                                // second test.
                                bool isValid = false;
                                try
                                {
                                    DateTime.ParseExact(dataRow.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                    isValid = true;
                                }
                                catch
                                {
                                    isValid = false;
                                }
                                if (isValid)
                                {
                                    break;
                                }
                                // The prompt shows the rejected constant exactly as it was typed,
                                // so the user can see which value failed both parses.
                                string message = "This TxnDate constant value (" + dataRow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                // Cancel empties both the source and the constant cell of this row
                                // in the grid and ends the whole save. Rows after this one are
                                // never stored, and Save is not called.
                                if (Convert.ToString(err) == "Cancel")
                                {
                                    dataRow.Cells[1].Value = null;
                                    dataRow.Cells[2].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(err) == "Ignore")
                                {
                                    // Ignore clears only the source, so the constant that failed
                                    // both parses is still written to the constant collection
                                    // below. Any other dialog result leaves both cells as they
                                    // are.
                                    dataRow.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "RefNumber":
                            // RefNumber is treated as required. When both cells are null the user
                            // is asked whether to stop or carry on, unless an earlier Ignore
                            // already set m_RefNumIndex to 1.
                            if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                            {
                                // m_RefNumIndex is a form field, so its value outlives this call.
                                // Once Ignore sets it to 1, later saves on the same form skip this
                                // prompt; within this method, the only write of 0 happens on
                                // Cancel, where it was already 0.
                                if (m_RefNumIndex == 0)
                                {
                                    string message = "This Ref Number Mapping can not left blank or None." +
                                        "If Ignore it will proceed without adding this field in mapping.";
                                    DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(err) == "Cancel")
                                    {
                                        // Cancel ends the save before this row is stored, leaving
                                        // the empty reference number for the user to fill in.
                                        m_RefNumIndex = 0;
                                        dataRow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(err) == "Ignore")
                                    {
                                        // Ignore records that the user accepted an empty reference
                                        // number, and the row is stored with no source and no
                                        // constant.
                                        m_RefNumIndex = 1;
                                        dataRow.Cells[1].Value = null;
                                    }
                                }
                                // Whatever the answer, the source cell is null at this point.
                                // Because both cells are null, the row adds '0' to the mapping
                                // string.
                                dataRow.Cells[1].Value = null;
                                break;
                            }
                            else
                            {
                                // At least one cell is set here. A null constant means only the
                                // source was chosen, and that source may still be the placeholder.
                                if (dataRow.Cells[2].Value == null)
                                {
                                    // "<None>" or an empty source counts the same as nothing
                                    // chosen, so it triggers the same prompt as a row with both
                                    // cells null.
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_RefNumIndex == 0)
                                        {
                                            string message = "This Ref Number Mapping can not left blank or None." +
                                                "If Ignore it will proceed without adding this field in mapping.";
                                            DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(err) == "Cancel")
                                            {
                                                // Cancel ends the save before this row reaches the
                                                // Set calls. The placeholder has already been
                                                // cleared from the grid cell.
                                                m_RefNumIndex = 0;
                                                dataRow.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(err) == "Ignore")
                                            {
                                                // Ignore sets the flag so the next save on this form
                                                // does not ask again. The row is then stored with an
                                                // empty source.
                                                m_RefNumIndex = 1;
                                                dataRow.Cells[1].Value = null;
                                            }
                                        }
                                        // The placeholder never reaches the stored mapping. The
                                        // row leaves this case with a null source and a null
                                        // constant, which counts as '0'.
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A non-empty constant takes priority over any chosen column,
                                    // and the source is cleared. A constant cell holding an empty
                                    // string, rather than null, passes through with no prompt,
                                    // even when no source is chosen.
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        // IsAdjustment is optional, so no prompt is shown. A null source skips the
                        // case entirely, even when a constant is present, and the constant rule
                        // after the switch covers that row.
                        case "IsAdjustment":
                            if (dataRow.Cells[1].Value != null)
                            {
                                // Only a source is set, so the placeholder or an empty selection
                                // is cleared. A real column name is kept as chosen.
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    // Both cells hold values here. A non-empty constant replaces
                                    // the column, and an empty constant string leaves the column
                                    // in place.
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        // Same optional rule as IsAdjustment. Whether this row ends up mapped
                        // decides the IsHomeCurrencyAdjustmentIndex flag that the conflict check
                        // after the loop reads.
                        case "IsHomeCurrencyAdjustment":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    // A placeholder source here becomes null, so a row showing
                                    // "<None>" does not set the currency flag and cannot cause the
                                    // conflict warning.
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        // Optional like the rows above. This is one of the three fields that may
                        // not be combined with IsHomeCurrencyAdjustment, and its mapped state is
                        // recorded after storing.
                        case "IsAmountsEnteredInHomeCurrency":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        // Optional currency name. When it ends up with a source or constant while
                        // IsHomeCurrencyAdjustment is also mapped, the conflict prompt after the
                        // loop is shown.
                        case "CurrencyFullName":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        // Optional exchange rate, the third of the fields checked against
                        // IsHomeCurrencyAdjustment. A constant rate replaces any chosen column.
                        case "ExchangeRate":
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        case "Debit":
                            // Debit follows the same required-field pattern as RefNumber, but with
                            // its own flag, m_DebitIndex. Answering Ignore for the reference
                            // number does not silence this prompt.
                            if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                            {
                                // A zero flag means the user has not yet accepted an empty debit
                                // on this form, so the warning is shown.
                                if (m_DebitIndex == 0)
                                {
                                    string message = "This Debit amount Mapping can not left blank or None." +
                                        "If Ignore it will proceed without adding this field in mapping.";
                                    DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(err) == "Cancel")
                                    {
                                        // Cancel ends the save at this row. The grid keeps the
                                        // user's other entries, so the debit can be filled in and
                                        // the save run again.
                                        m_DebitIndex = 0;
                                        dataRow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(err) == "Ignore")
                                    {
                                        // After Ignore, m_DebitIndex stays 1, and later saves on
                                        // this form store an empty debit without asking.
                                        m_DebitIndex = 1;
                                        dataRow.Cells[1].Value = null;
                                    }
                                }
                                dataRow.Cells[1].Value = null;
                                break;
                            }
                            else
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    // A debit column left as "<None>" or blank is handled as
                                    // unmapped and gets the same prompt as an empty row.
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_DebitIndex == 0)
                                        {
                                            string message = "This Debit amount Mapping can not left blank or None." +
                                                "If Ignore it will proceed without adding this field in mapping.";
                                            DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(err) == "Cancel")
                                            {
                                                m_DebitIndex = 0;
                                                dataRow.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(err) == "Ignore")
                                            {
                                                m_DebitIndex = 1;
                                                dataRow.Cells[1].Value = null;
                                            }
                                        }
                                        // After the prompt, or when it was already accepted, the
                                        // placeholder is removed, so the debit row is stored
                                        // empty.
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A non-empty constant amount replaces the chosen column, and
                                    // no prompt is shown because a value exists.
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        case "Credit":
                            // Credit is required in the same way and has its own flag,
                            // m_CreditIndex. A journal row set up with only a debit still has to
                            // answer this prompt once.
                            if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                            {
                                // The prompt is shown only while m_CreditIndex is still 0 for this
                                // form.
                                if (m_CreditIndex == 0)
                                {
                                    string message = "This Credit amount Mapping can not left blank or None." +
                                                "If Ignore it will proceed without adding this field in mapping.";
                                    DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(err) == "Cancel")
                                    {
                                        // Cancel ends the save before the credit row is stored.
                                        // Later rows in the grid are not processed.
                                        m_CreditIndex = 0;
                                        dataRow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(err) == "Ignore")
                                    {
                                        // Ignore keeps an empty credit and sets the flag, so this
                                        // prompt is not repeated on later saves from the same
                                        // form.
                                        m_CreditIndex = 1;
                                        dataRow.Cells[1].Value = null;
                                    }
                                }
                                dataRow.Cells[1].Value = null;
                                break;
                            }
                            else
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    // The placeholder is treated as missing, so a credit column
                                    // left at "<None>" triggers the prompt.
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CreditIndex == 0)
                                        {
                                            string message = "This Credit amount Mapping can not left blank or None." +
                                                        "If Ignore it will proceed without adding this field in mapping.";
                                            DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(err) == "Cancel")
                                            {
                                                m_CreditIndex = 0;
                                                dataRow.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(err) == "Ignore")
                                            {
                                                m_CreditIndex = 1;
                                                dataRow.Cells[1].Value = null;
                                            }
                                        }
                                        // The credit row leaves this case with a null source. With
                                        // no constant it adds '0' to the mapping string.
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A non-empty constant credit wins over the column, leaving
                                    // the row with only the constant.
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        case "AccountFullName":
                            // The account name is the fourth required field, tracked by
                            // m_AccountIndex. Its prompt and answers work the same way as the
                            // debit and credit rows.
                            if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                            {
                                // Skipped when the user already chose Ignore for an empty account
                                // earlier on this form.
                                if (m_AccountIndex == 0)
                                {
                                    string message = "This Account Name Mapping can not left blank or None." +
                                        "If Ignore it will proceed without adding this field in mapping.";
                                    DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    if (Convert.ToString(err) == "Cancel")
                                    {
                                        // Cancel ends the save before the account row, or any
                                        // later row, is stored.
                                        m_AccountIndex = 0;
                                        dataRow.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(err) == "Ignore")
                                    {
                                        // Ignore lets the mapping be saved without an account
                                        // source or constant.
                                        m_AccountIndex = 1;
                                        dataRow.Cells[1].Value = null;
                                    }
                                }
                                dataRow.Cells[1].Value = null;
                                break;
                            }
                            else
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    // "<None>" or an empty account selection counts as no account
                                    // and leads to the same prompt.
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_AccountIndex == 0)
                                        {
                                            string message = "This Account Name Mapping can not left blank or None." +
                                                "If Ignore it will proceed without adding this field in mapping.";
                                            DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                            if (Convert.ToString(err) == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                dataRow.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(err) == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                dataRow.Cells[1].Value = null;
                                            }
                                        }
                                        // The cleared account row is stored with empty source and
                                        // constant values.
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A non-empty constant account name replaces the chosen
                                    // column.
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        case "EntityRefFullName":
                            // EntityRefFullName is optional: the placeholder is cleared, and a
                            // non-empty constant replaces the column, with no prompt.
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        case "Memo":
                            // Memo is optional and follows the same clearing rules. A memo row
                            // with only an empty constant string keeps its column.
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        case "ClassRefFullName":
                            // ClassRefFullName is optional. A chosen column is kept unless a
                            // non-empty constant is given.
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        case "ItemSalesTaxRefFullName":
                            // ItemSalesTaxRefFullName is optional. When a source is chosen, the
                            // placeholder is removed and a non-empty constant wins.
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        case "BillableStatus":
                            // BillableStatus is optional and cleaned the same way as the other
                            // optional rows.
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        case "IsBillable":
                            // IsBillable is optional and cleaned the same way, so "<None>" is
                            // never stored as its source.
                            if (dataRow.Cells[1].Value != null)
                            {
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                        break;
                                    }
                                }
                            }
                            break;
                        // Other field names get no placeholder cleanup. A "<None>" source on such
                        // a row is stored as it stands and counts as mapped.
                        default:
                            break;
                    }
                    // Applies to every row, including those that reach the default case: a
                    // non-empty constant always clears the source. For example, source "Amount"
                    // with constant "100" is stored with source "" and constant "100".
                    if (dataRow.Cells[2].Value != null && dataRow.Cells[2].Value.ToString() != string.Empty)
                    {
                        dataRow.Cells[1].Value = null;
                    }
                    // The source collection receives the column name, or an empty string when the
                    // cell is null, so every field name gets an entry.
                    SelectedMapping.Mappings.Set(dataRow.Cells[0].Value.ToString(), dataRow.Cells[1].Value == null ? string.Empty : dataRow.Cells[1].Value.ToString());
                    // The constant collection is filled the same way. A null constant cell is
                    // stored as an empty string.
                    SelectedMapping.ConstantMappings.Set(dataRow.Cells[0].Value.ToString(), dataRow.Cells[2].Value == null ? string.Empty : dataRow.Cells[2].Value.ToString());
                    // The function cell is stored as given, except that null and the "<None>"
                    // placeholder are both stored as an empty string.
                    SelectedMapping.FunctionMappings.Set(dataRow.Cells[0].Value.ToString(), dataRow.Cells[3].Value == null || dataRow.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dataRow.Cells[3].Value.ToString());

                    // A row counts as mapped when either cell is non-null. A constant cell holding
                    // an empty string is not null, so such a row adds '1' even though both stored
                    // values are empty.
                    if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                    {
                        Mapping += "0";
                    }
                    else
                    {
                        Mapping += "1";
                        // Only the four currency fields are tracked, because the conflict check
                        // after the loop needs to know whether they are mapped.
                        switch (dataRow.Cells[0].Value.ToString())
                        {
                            case "IsHomeCurrencyAdjustment":
                                IsHomeCurrencyAdjustmentIndex = 1;
                                break;
                            case "IsAmountsEnteredInHomeCurrency":
                                IsAmountsEnteredInHomeCurrencyIndex = 1;
                                break;
                            case "CurrencyFullName":
                                CurrencyFullNameIndex = 1;
                                break;
                            case "ExchangeRate":
                                ExchangeRateIndex = 1;
                                break;
                        }
                    }
                }


                // At least one row must be mapped for the mapping to be saved. With every row
                // empty the string is all zeros, and the branch at the end shows a message
                // instead.
                if (Mapping.Contains("1"))
                {
                    bool IsHomeExhange = true;
                    // The conflict rule is that IsHomeCurrencyAdjustment may not appear together
                    // with IsAmountsEnteredInHomeCurrency, CurrencyFullName or ExchangeRate. For
                    // example, IsHomeCurrencyAdjustment plus ExchangeRate is a conflict, while the
                    // other three together without it are allowed.
                    if (IsHomeCurrencyAdjustmentIndex == 1)
                    {
                        if (IsAmountsEnteredInHomeCurrencyIndex == 1 || CurrencyFullNameIndex == 1 || ExchangeRateIndex == 1)
                        {
                            IsHomeExhange = false;
                        }
                    }
                    if (!IsHomeExhange)
                    {
                        string message = "This Journal mapping contains invalid mapping fields." +
                            "Please either select IsHomeCurrencyAdjustment or (IsAmountsEnteredInHomeCurrency,CurrencyFullName,ExchangeRate)." +
                            "If you click Ignore it will proceed without changing mapping.";
                        DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                        // Cancel returns without Save and leaves the form open. The row values
                        // have already gone through the Set calls on the mapping object.
                        if (Convert.ToString(err) == "Cancel")
                        {
                            return;
                        }
                        else if (Convert.ToString(err) == "Ignore")
                        {
                            // Ignore saves the mapping with the conflicting fields left in place,
                            // then sets the form's flag and reports the saved name.
                            SelectedMapping.Save();
                            this.flag = true;
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), SelectedMapping.Name),
                                         MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // Without a conflict the mapping is saved straight away, the flag is set
                        // and a message naming the mapping is shown.
                        SelectedMapping.Save();
                        this.flag = true;
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), SelectedMapping.Name),
                                        MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // No row is mapped, so nothing is saved. The form stays open so the user can
                    // map at least one field.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"),
                        MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Reached after a save, and also when the conflict prompt returns something other
                // than Cancel or Ignore. In that case the form closes without calling Save.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // New branch. It builds a fresh mapping from the name box and the grid. Unlike the
                // edit branch, it does not compare the grid's columns with the test sheet.
                UserMappings SelectedMapping = new UserMappings();
                // Holds for any object created with new, so the branch is always entered.
                if (SelectedMapping != null)
                {
                    // Leading and trailing white space is removed from the name before it is
                    // stored. The same trimmed text is later compared with the existing names and
                    // added to the list.
                    SelectedMapping.Name = this.textBoxMappingName.Text.TrimStart().TrimEnd().Trim();
                    // The import type comes from the shared selection, as the text of its ToString
                    // value.
                    SelectedMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // ConnectedSoft is used as the mapping type as it stands, the same for every
                    // new journal mapping built here.
                    SelectedMapping.MappingType = ConnectedSoft;
                    // Rows are cleaned with the same per-field rules as in the edit branch and
                    // stored into the new mapping. The prompt flags are the same form fields, so
                    // an Ignore given during an earlier save also applies here.
                    foreach (DataGridViewRow dataRow in this.dataGridViewMapping.Rows)
                    {

                        // As in the edit branch, the field name picks the rules. Unlisted names
                        // are only affected by the constant rule after the switch.
                        switch (dataRow.Cells[0].Value.ToString())
                        {

                            case "TxnDate":
                                // An empty TxnDate row is left alone and stored with empty values.
                                if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                                {
                                    break;
                                }
                                // With no constant, a placeholder source is cleared and a real
                                // column is kept.
                                if (dataRow.Cells[2].Value == null)
                                {
                                    if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        dataRow.Cells[1].Value = null;
                                    }
                                    break;
                                }
                                // A non-empty constant date must parse either under the current
                                // culture or with the exact day/month/year pattern before it is
                                // accepted without a prompt.
                                if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    DateTime datetime;
                                    // The first attempt uses the current culture. Success keeps
                                    // the typed constant.
                                    if (DateTime.TryParse(dataRow.Cells[2].Value.ToString(), out datetime))
                                    {
                                        break;
                                    }
                                    // The second attempt uses the invariant day/month/year pattern
                                    // and catches the parse failure instead of letting it leave
                                    // the method.
                                    bool isValid = false;
                                    try
                                    {
                                        DateTime.ParseExact(dataRow.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        isValid = true;
                                    }
                                    catch
                                    {
                                        isValid = false;
                                    }
                                    if (isValid)
                                    {
                                        break;
                                    }
                                    string message = "This TxnDate constant value (" + dataRow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                    DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                    // Cancel empties both cells of this row and returns before the
                                    // mapping is saved or its name is checked.
                                    if (Convert.ToString(err) == "Cancel")
                                    {
                                        dataRow.Cells[1].Value = null;
                                        dataRow.Cells[2].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(err) == "Ignore")
                                    {
                                        // Ignore keeps the date constant that failed both parses
                                        // and drops only the source column.
                                        dataRow.Cells[1].Value = null;
                                    }
                                }
                                break;
                            case "RefNumber":
                                // A new mapping gets the same required-field prompt for RefNumber.
                                // It is skipped when m_RefNumIndex was already set to 1 during
                                // this form's lifetime.
                                if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                                {
                                    if (m_RefNumIndex == 0)
                                    {
                                        string message = "This Ref Number Mapping can not left blank or None." +
                                            "If Ignore it will proceed without adding this field in mapping.";
                                        DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(err) == "Cancel")
                                        {
                                            // Cancel stops the new mapping from being created.
                                            // Nothing is saved, and no name is added to the list.
                                            m_RefNumIndex = 0;
                                            dataRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(err) == "Ignore")
                                        {
                                            // Ignore accepts an empty reference number for this
                                            // and later saves on the form.
                                            m_RefNumIndex = 1;
                                            dataRow.Cells[1].Value = null;
                                        }
                                    }
                                    // Both cells are null after this, so the row adds '0' to the
                                    // mapping string.
                                    dataRow.Cells[1].Value = null;
                                    break;
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        // A placeholder or blank reference column is treated as
                                        // missing and prompts the same way.
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_RefNumIndex == 0)
                                            {
                                                string message = "This Ref Number Mapping can not left blank or None." +
                                                    "If Ignore it will proceed without adding this field in mapping.";
                                                DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(err) == "Cancel")
                                                {
                                                    m_RefNumIndex = 0;
                                                    dataRow.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(err) == "Ignore")
                                                {
                                                    m_RefNumIndex = 1;
                                                    dataRow.Cells[1].Value = null;
                                                }
                                            }
                                            // The placeholder is removed before the row is stored
                                            // in the new mapping.
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // A non-empty constant replaces the reference column.
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "IsAdjustment":
                                // Optional IsAdjustment row. A null source skips the case, and the
                                // general constant rule handles the rest.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "IsHomeCurrencyAdjustment":
                                // Optional IsHomeCurrencyAdjustment row. Its final state feeds the
                                // conflict check for the new mapping.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "IsAmountsEnteredInHomeCurrency":
                                // Optional row, checked after the loop against
                                // IsHomeCurrencyAdjustment.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "CurrencyFullName":
                                // Optional currency name. A constant replaces the column, and a
                                // placeholder becomes empty.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "ExchangeRate":
                                // Optional exchange rate, cleaned like the other optional rows.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "Debit":
                                // The debit prompt for a new mapping works as in the edit branch,
                                // with the shared m_DebitIndex flag.
                                if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                                {
                                    if (m_DebitIndex == 0)
                                    {
                                        string message = "This Debit amount Mapping can not left blank or None." +
                                            "If Ignore it will proceed without adding this field in mapping.";
                                        DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(err) == "Cancel")
                                        {
                                            // Cancel returns before the debit row is stored and
                                            // before any name check.
                                            m_DebitIndex = 0;
                                            dataRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(err) == "Ignore")
                                        {
                                            // Ignore keeps the debit empty and marks the prompt as
                                            // answered for this form.
                                            m_DebitIndex = 1;
                                            dataRow.Cells[1].Value = null;
                                        }
                                    }
                                    dataRow.Cells[1].Value = null;
                                    break;
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        // A debit column left as "<None>" or blank is treated as
                                        // unmapped.
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_DebitIndex == 0)
                                            {
                                                string message = "This Debit amount Mapping can not left blank or None." +
                                                    "If Ignore it will proceed without adding this field in mapping.";
                                                DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(err) == "Cancel")
                                                {
                                                    m_DebitIndex = 0;
                                                    dataRow.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(err) == "Ignore")
                                                {
                                                    m_DebitIndex = 1;
                                                    dataRow.Cells[1].Value = null;
                                                }
                                            }
                                            // The debit row is stored empty after the placeholder
                                            // is removed.
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // A non-empty constant debit replaces the chosen column.
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "Credit":
                                // The credit prompt uses m_CreditIndex, separate from the debit
                                // and reference flags.
                                if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                                {
                                    if (m_CreditIndex == 0)
                                    {
                                        string message = "This Credit amount Mapping can not left blank or None." +
                                                    "If Ignore it will proceed without adding this field in mapping.";
                                        DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(err) == "Cancel")
                                        {
                                            // Cancel ends the save with the new mapping unsaved.
                                            m_CreditIndex = 0;
                                            dataRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(err) == "Ignore")
                                        {
                                            // Ignore accepts an empty credit for this and later
                                            // saves on the form.
                                            m_CreditIndex = 1;
                                            dataRow.Cells[1].Value = null;
                                        }
                                    }
                                    dataRow.Cells[1].Value = null;
                                    break;
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        // A placeholder or blank credit column leads to the same
                                        // prompt.
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_CreditIndex == 0)
                                            {
                                                string message = "This Credit amount Mapping can not left blank or None." +
                                                            "If Ignore it will proceed without adding this field in mapping.";
                                                DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(err) == "Cancel")
                                                {
                                                    m_CreditIndex = 0;
                                                    dataRow.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(err) == "Ignore")
                                                {
                                                    m_CreditIndex = 1;
                                                    dataRow.Cells[1].Value = null;
                                                }
                                            }
                                            // The credit row is stored with an empty source.
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // A non-empty constant credit replaces the column.
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "AccountFullName":
                                // The account prompt uses m_AccountIndex and is skipped once the
                                // user has chosen Ignore on this form.
                                if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                                {
                                    if (m_AccountIndex == 0)
                                    {
                                        string message = "This Account Name Mapping can not left blank or None." +
                                            "If Ignore it will proceed without adding this field in mapping.";
                                        DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(err) == "Cancel")
                                        {
                                            // Cancel ends the save before the account row is
                                            // stored.
                                            m_AccountIndex = 0;
                                            dataRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(err) == "Ignore")
                                        {
                                            // Ignore keeps the account empty in the new mapping.
                                            m_AccountIndex = 1;
                                            dataRow.Cells[1].Value = null;
                                        }
                                    }
                                    dataRow.Cells[1].Value = null;
                                    break;
                                }
                                else
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        // An account column left at "<None>" or blank is treated
                                        // as missing.
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_AccountIndex == 0)
                                            {
                                                string message = "This Account Name Mapping can not left blank or None." +
                                                    "If Ignore it will proceed without adding this field in mapping.";
                                                DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                if (Convert.ToString(err) == "Cancel")
                                                {
                                                    m_AccountIndex = 0;
                                                    dataRow.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(err) == "Ignore")
                                                {
                                                    m_AccountIndex = 1;
                                                    dataRow.Cells[1].Value = null;
                                                }
                                            }
                                            // The account row leaves this case with both cells
                                            // null.
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // A non-empty constant account name replaces the column.
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "EntityRefFullName":
                                // Optional entity row: the placeholder is cleared, and a constant
                                // wins over the column.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "Memo":
                                // Optional memo row, cleaned the same way.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "ClassRefFullName":
                                // Optional class row, cleaned the same way.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "ItemSalesTaxRefFullName":
                                // Optional sales tax item row, cleaned the same way.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "BillableStatus":
                                // Optional billable status row, cleaned the same way.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "IsBillable":
                                // Optional IsBillable row, cleaned the same way.
                                if (dataRow.Cells[1].Value != null)
                                {
                                    if (dataRow.Cells[2].Value == null)
                                    {
                                        if (dataRow.Cells[1].Value.ToString() == "<None>" || dataRow.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (dataRow.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            dataRow.Cells[1].Value = null;
                                            break;
                                        }
                                    }
                                }
                                break;
                            // Unlisted field names keep a "<None>" source, which is stored as it
                            // stands.
                            default:
                                break;
                        }
                        // Every row keeps at most one of source and constant. A non-empty constant
                        // clears the source here, even for unlisted fields.
                        if (dataRow.Cells[2].Value != null && dataRow.Cells[2].Value.ToString() != string.Empty)
                        {
                            dataRow.Cells[1].Value = null;
                        }
                        // Writes the source, the constant and then the function into the new
                        // mapping. Null cells and the function placeholder are stored as empty
                        // strings.
                        SelectedMapping.Mappings.Set(dataRow.Cells[0].Value.ToString(), dataRow.Cells[1].Value == null ? string.Empty : dataRow.Cells[1].Value.ToString());
                        SelectedMapping.ConstantMappings.Set(dataRow.Cells[0].Value.ToString(), dataRow.Cells[2].Value == null ? string.Empty : dataRow.Cells[2].Value.ToString());
                        SelectedMapping.FunctionMappings.Set(dataRow.Cells[0].Value.ToString(), dataRow.Cells[3].Value == null || dataRow.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dataRow.Cells[3].Value.ToString());

                        // Builds the same mapped-row string as the edit branch. A non-null cell of
                        // either kind makes the row count as '1'.
                        if (dataRow.Cells[1].Value == null && dataRow.Cells[2].Value == null)
                        {
                            Mapping += "0";
                        }
                        else
                        {
                            Mapping += "1";
                            // Records which currency fields are mapped for the conflict check
                            // below.
                            switch (dataRow.Cells[0].Value.ToString())
                            {
                                case "IsHomeCurrencyAdjustment":
                                    IsHomeCurrencyAdjustmentIndex = 1;
                                    break;
                                case "IsAmountsEnteredInHomeCurrency":
                                    IsAmountsEnteredInHomeCurrencyIndex = 1;
                                    break;
                                case "CurrencyFullName":
                                    CurrencyFullNameIndex = 1;
                                    break;
                                case "ExchangeRate":
                                    ExchangeRateIndex = 1;
                                    break;
                            }
                        }
                    }
                    // A new mapping with no mapped row is refused by the branch at the end, before
                    // any name check.
                    if (Mapping.Contains("1"))
                    {
                        bool IsHomeExhange = true;
                        // Same conflict rule as the edit branch: IsHomeCurrencyAdjustment together
                        // with any of the other three currency fields.
                        if (IsHomeCurrencyAdjustmentIndex == 1)
                        {
                            if (IsAmountsEnteredInHomeCurrencyIndex == 1 || CurrencyFullNameIndex == 1 || ExchangeRateIndex == 1)
                            {
                                IsHomeExhange = false;
                            }
                        }
                        if (!IsHomeExhange)
                        {
                            string message = "This Journal mapping contains invalid mapping fields." +
                                "Please either select IsHomeCurrencyAdjustment or (IsAmountsEnteredInHomeCurrency,CurrencyFullName,ExchangeRate)." +
                                "If you click Ignore it will proceed without changing mapping.";
                            DialogResult err = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                            // Cancel leaves the form open and the new mapping unsaved.
                            if (Convert.ToString(err) == "Cancel")
                            {
                                return;
                            }
                            else if (Convert.ToString(err) == "Ignore")
                            {
                                // The shared selection is switched to the new object before the
                                // name checks. An empty or duplicate name therefore returns with
                                // the selection already pointing at this unsaved mapping.
                                CommonUtilities.GetInstance().SelectedMapping = SelectedMapping;
                                // The trim calls all come down to removing outer white space, so a
                                // name of only spaces counts as empty and stops the save.
                                if (this.textBoxMappingName.Text.Trim().TrimStart().TrimEnd() == string.Empty)
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                                    this.textBoxMappingName.Focus();
                                    return;
                                }
                                // A null name list skips the duplicate check, and the mapping is
                                // saved under whatever name was typed.
                                if (this.MappingsList != null)
                                {
                                    for (int i = 0; i < this.MappingsList.Length; i++)
                                    {
                                        // The scan stops at the first null entry. Names stored
                                        // after a null slot are not compared.
                                        if (this.MappingsList[i] == null)
                                        {
                                            break;
                                        }
                                        // Both sides are lower-cased and trimmed before comparing.
                                        // For example, "Journal A " matches an existing "journal
                                        // a", and the save is refused with a warning.
                                        if (this.MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim() == this.textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                        {
                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK,
                                                         MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                                }
                                // Save runs only after the name passes both checks. The trimmed
                                // name is then added to the list so it can be chosen when editing
                                // later.
                                SelectedMapping.Save();
                                this.flag = true;
                                comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                                MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), SelectedMapping.Name),
                                                MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            // Without a conflict, the same steps run in the same order: switch the
                            // shared selection, check the name, check for duplicates, then save.
                            CommonUtilities.GetInstance().SelectedMapping = SelectedMapping;
                            // An empty name shows a warning and moves the focus to the name box so
                            // the user can type one. Nothing is saved.
                            if (this.textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                                this.textBoxMappingName.Focus();
                                return;
                            }
                            if (this.MappingsList != null)
                            {
                                // Each existing name up to the first null entry is compared,
                                // ignoring case and outer spaces.
                                for (int i = 0; i < this.MappingsList.Length; i++)
                                {
                                    if (this.MappingsList[i] == null)
                                    {
                                        break;
                                    }
                                    // A match means a mapping with this name already exists, so
                                    // the method returns without saving or adding to the list.
                                    if (this.MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim() == this.textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK,
                                                     MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }
                            // Saves the new mapping, sets the form's flag and adds the trimmed
                            // name to the list.
                            SelectedMapping.Save();
                            this.flag = true;
                            comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.TrimStart().TrimEnd().Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), SelectedMapping.Name),
                                        MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // No field is mapped, so a message is shown and the form stays open
                        // without saving or changing the shared selection.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"),
                            MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached after a successful save, and also when the conflict prompt returns a
                // result other than Cancel or Ignore. In that case the form closes without calling
                // Save.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        #endregion
    }
}

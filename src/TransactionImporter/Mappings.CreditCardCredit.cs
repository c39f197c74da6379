/*
 * Saves the column-to-field mapping shown in the dataGridViewMapping grid. It either writes into
 * the mapping already selected, when m_Mode is not New, or into a newly built mapping object. Each
 * grid row holds a field name in cell 0, a sheet column in cell 1, a constant in cell 2 and a
 * function in cell 3. Rows are cleaned in place, and each field name is then written into the
 * map's Mappings, ConstantMappings and FunctionMappings tables. Edit mode first checks that the
 * chosen columns still exist in the sheet named by TestSheetName, while new mode checks the
 * mapping name for blanks and duplicates only after the rows are processed. Both paths save only
 * when at least one row keeps a column or a constant, and a Cancel on a rejected TxnDate constant
 * leaves the method at once.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Saves the mapping.
        /// </summary>
        protected void SaveCreditCardCreditMapping()
        {
            // Collects one character per processed row: "1" when the row still has a column or a
            // constant after cleaning, and "0" otherwise. The save decision only asks whether any
            // "1" is present. For example, a grid of three rows where only the second has a value
            // builds "010", and the mapping is saved.
            string str = string.Empty;

            // Outside New mode the form edits an existing mapping, so a selection in
            // comboBoxMappingNames is required. Without one, saving stops here with an error
            // before any grid cell is touched.
            if (this.m_Mode !=  BriveVel.MappingMode.New)
            {
                if (comboBoxMappingNames.SelectedIndex == 0) //if index=0 then none of the mapping is selected.
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis TIMSG006"),"Weltevia Axis",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    return;
                }
            }

            // Edit branch: the rows are written into the mapping object held in
            // CommonUtilities.SelectedMapping rather than into a new one, and that object is what
            // gets saved.
            if (this.m_Mode !=  BriveVel.MappingMode.New)
            {
                BriveVel.UserMappings map = BriveVel.CommonUtilities.GetInstance().SelectedMapping;
                // When no mapping is selected, the whole validation and save block is skipped.
                // Control then falls through to closing the form with DialogResult OK.
                if (map != null)
                {
                    GetInstance();
                    // Reads the column headers of the sheet named by TestSheetName. A null result
                    // skips the column check below and goes straight to the row loop.
                    Collection<string> columnNames = BriveVel.ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                    if (columnNames != null && map != null)
                    {
                        // Starts false, so a grid with no rows at all fails the check and
                        // shows the warning.
                        bool columnFound = false;
                        // Stops at the first grid column name that is missing from the sheet.
                        // For example, with grid columns "Date", "" and "Amt" on a sheet that
                        // has only "Date", the loop passes "Date", passes the empty entry, then
                        // stops at "Amt".
                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            // A row whose GridColumn value is empty has no sheet column chosen, so
                            // it counts as found. Only non-empty names are looked up, and
                            // Collection.Contains compares strings exactly, including case, so
                            // "amt" does not match "Amt".
                            if (GridColumn(i) != string.Empty)
                            {
                                // Each assignment replaces the previous result, so columnFound
                                // describes only the row just checked.
                                columnFound = columnNames.Contains(GridColumn(i));
                            }
                            else
                            {
                              columnFound = true;
                            }
                            // Leaving at the first miss keeps columnFound false for the test after
                            // the loop. Without the break, a later row whose column is found would
                            // set it back to true and hide the missing one.
                            if (!columnFound)
                            {
                                break;
                            }

                        }
                        // A missing column, or a grid with no rows, stops the save with a warning.
                        // No cell has been changed yet at this point, so the grid is left exactly
                        // as the user made it.
                        if (!columnFound)
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG028"),"Weltevia Axis", MessageBoxButtons.OK,MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // Each row's cell 0 must hold a field name, because ToString is called on it
                    // directly and a null there throws. Cells are changed in place on the grid, so
                    // the clean-up below stays visible even when a later step returns without
                    // saving.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                       
                        // Most cases do the same thing: a column cell holding the "<None>"
                        // placeholder or an empty string becomes null. Field names not listed in
                        // the switch skip it and keep their cells as they are.
                        switch (row.Cells[0].Value.ToString())
                        {

                            case "AccountFullName":

                                {
                                    // The null test comes first because calling ToString on a null
                                    // cell would throw.
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            // Null, not an empty string, is what the tally after
                                            // the switch treats as "no value". An empty string
                                            // left in this cell would make the row count as
                                            // mapped.
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "PayeeEntityFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            // TxnDate is the only field whose constant is checked. The constant
                            // must parse as a date, either in the current culture or in the fixed
                            // dd/MM/yyyy form, and the user decides what happens to a value that
                            // fails both.
                            case "TxnDate":
                                {
                                    // With neither a column nor a constant there is nothing to
                                    // check, and the row will be tallied as "0".
                                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                    {
                                        break;
                                    }
                                    // Without a constant only the placeholder clean-up applies.
                                    // Cell 1 cannot be null here, because the test above already
                                    // handled the case where both cells are null.
                                    if (row.Cells[2].Value == null)
                                    {

                                        // Same placeholder rule as the other fields: "<None>" or
                                        // an empty column cell becomes null.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                        break;
                                    }
                                    // A constant that is an empty string skips both the date
                                    // checks and the column clean-up, leaving cell 1 as it is.
                                    // Because it is not null, such a constant still counts as a
                                    // value in the tally below.
                                    if (row.Cells[2].Value.ToString() != String.Empty)
                                    {

                                        // d only receives the parsed result, which is not used.
                                        // The row keeps its constant text unchanged whether or not
                                        // it parses.
                                        DateTime d = new DateTime();
                                        // TryParse follows the current culture. On a month-first
                                        // culture, a day-first value whose day is above 12 fails
                                        // here and is retried by the exact parse below.
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out d))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool paserSucc = false;
                                            // ParseExact throws on a mismatch, so success is
                                            // recorded only on the line after the call returns.
                                            // The invariant culture makes the dd/MM/yyyy check
                                            // behave the same on every machine.
                                            try
                                            {
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                    CultureInfo.InvariantCulture);
                                                paserSucc = true;
                                            }
                            
                                            // An exception is thrown if date is wrong
                                            catch
                                            {
                                                 paserSucc = false;
                                            }

                                            // A constant matching dd/MM/yyyy exactly, with a
                                            // two-digit day and month and a four-digit year, is
                                            // accepted without asking the user.
                                            if (paserSucc)
                                            {
                                                break;
                                            }
                                            // Neither parse accepted the constant, so the user is
                                            // asked through ShowMappingMessage, with the rejected
                                            // value quoted in the text.
                                            string msg = "This TxnDate constant value (" + row.Cells[2].Value +") is not valid for this mapping." +
                                                                                           "If you press cancel this record will not be added to QuickBooks." +
                                                                                           "If Ignore it will proceed.";
                                                DialogResult dr = BriveVel.CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel clears both the column and the constant of
                                            // this row and leaves the whole method. No mapping is
                                            // saved and the form stays open. Rows before this one
                                            // have already been cleaned and written into the map
                                            // object in memory.
                                            if (Convert.ToString(dr) == "Cancel") // check for cancel button
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }

                                            // Ignore keeps the rejected constant and clears only
                                            // the column, so the constant is stored as typed and
                                            // the row counts as a value. Any other button result
                                            // leaves both cells alone and reaches the final break.
                                            // The constant-over-column step after the switch still
                                            // clears cell 1 in that case.
                                            if (Convert.ToString(dr) == "Ignore") // check for ignore button
                                            {
                                                row.Cells[1].Value = null;                                               
                                                break;

                                            }


                                        }

                                    }

                                    break;
                                }
                            case "RefNumber":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "Memo":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "IsTaxIncluded":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "SalesTaxCodeRefFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExchangeRate":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }

                            //--Advanced
                            case "ExpenseAccountFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseAmount":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseMemo":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseCustomerFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseClassFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null; 
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseSalesTaxCodeFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }

                            case "ExpenseBillableStatus":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "Description":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "Quantity":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "UnitOfMeasure":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "Cost":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemAmount":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemCustomerFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemClassFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemSalesTaxCodeFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemBillableStatus":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }

                            case "OverrideItemAccountFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }


                        }
                         
                        // After the switch, a non-empty constant wins over a column by clearing
                        // the column cell. For example, column "Amt" with constant "10" stores an
                        // empty string in Mappings and "10" in ConstantMappings for that field.
                        if (row.Cells[2].Value != null)
                        {
                            if ((row.Cells[2].Value.ToString() != string.Empty))
                            {
                                row.Cells[1].Value = null;
                            }
                        }

                        // Each field name gets an entry in all three tables, with null cells
                        // stored as empty strings. Even a row with no value is therefore written.
                        map.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                        map.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                        map.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null) ? string.Empty : row.Cells[3].Value.ToString());

                        // The function cell plays no part in this test, so a row that has only a
                        // function is tallied as "0". A constant holding an empty string is
                        // non-null and is tallied as "1".
                        if (row.Cells[1].Value == null && (row.Cells[2].Value == null))
                        {
                            str = str + "0";
                        }
                        else
                        {
                            str = str + "1";
                        }

                    }
                    // At least one row with a column or a constant is needed to save. On success
                    // the map is persisted, flag is set, the trimmed name from textBoxMappingName
                    // is appended to the combo list, and a message names the saved mapping.
                    if (str.Contains("1"))
                    {
                        map.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"), map.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Nothing was mapped, so the user is told, the three index fields are
                        // reset to 0, and the method returns without saving or closing the form.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_CustomerNameIndex = 0;
                        m_RefNumIndex = 0;
                        m_ItemNameIndex = 0;
                        return;

                    }
                }
                // Reached after a successful save, or directly when no mapping was selected; both
                // cases end the dialog with DialogResult OK.
                this.DialogResult = DialogResult.OK;

                this.Close();
            }
            // Save a Mapping
            else
            {
                // New mode fills a fresh mapping from the form. Its name is the trimmed text of
                // textBoxMappingName, which may still be empty here because the name is checked
                // only after the rows are processed.
                BriveVel.UserMappings map = new BriveVel.UserMappings();
                if (map != null)
                {
                    map.Name = textBoxMappingName.Text.Trim();
                    // ToString stores the import type's enum name as text.
                    map.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                    map.MappingType = ConnectedSoft;


                    // The row loop repeats the edit branch's clean-up and storing for the new map.
                    // Unlike edit mode, there is no check that the chosen columns exist in the
                    // sheet.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        //ACCOUNT
                        switch (row.Cells[0].Value.ToString())
                        {
                            // As in edit mode, "<None>" or an empty column cell becomes null, so
                            // it is stored as an empty string and does not count toward the save.
                            case "AccountFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "PayeeEntityFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            // Same date check as in edit mode: the constant passes if it parses in
                            // the current culture or as dd/MM/yyyy in the invariant culture;
                            // otherwise the user chooses Cancel or Ignore.
                            case "TxnDate":
                                {
                                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                    {
                                        break;
                                    }
                                    // Cell 1 is non-null whenever the constant is null here,
                                    // because the case with both cells null was handled just
                                    // above.
                                    if (row.Cells[2].Value == null)
                                    {

                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                        break;
                                    }
                                    // An empty-string constant skips the date checks and leaves
                                    // the column cell untouched.
                                    if (row.Cells[2].Value.ToString() != String.Empty)
                                    {
                                       
                                        DateTime d = new DateTime();
                                        // Only whether the text parses matters; the parsed value
                                        // in d is discarded and the constant stays as typed.
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out d))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                          
                                            bool paserSucc = false;
                                            try
                                            {
                                                // Success is flagged only after ParseExact returns,
                                                // since a mismatch throws before paserSucc is set.
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                    CultureInfo.InvariantCulture);
                                                paserSucc = true;
                                            }
                                            // An exception is thrown if date is wrong
                                            catch
                                            {
                                              
                                                paserSucc = false;
                                            }
                                            if (paserSucc)
                                            {
                                                break;
                                            }
                                            // Reached only when both parses failed; the warning
                                            // quotes the rejected constant.
                                            string msg = "This TxnDate constant value (" + row.Cells[2].Value +") is not valid for this mapping." +
                                                                                           "If you press cancel this record will not be added to QuickBooks." +
                                                                                           "If Ignore it will proceed.";
                                            DialogResult dr = BriveVel.CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel leaves before the name checks and before
                                            // SelectedMapping is assigned. Nothing is saved, the
                                            // current selection is unchanged, and the form stays
                                            // open.
                                            if (Convert.ToString(dr) == "Cancel") // check for cancel button
                                            {
                                                row.Cells[1].Value = null;
                                                row.Cells[2].Value = null;
                                                return;
                                            }

                                            // With Ignore the constant is stored as typed. The
                                            // column cell would be cleared by the step after the
                                            // switch anyway, because the constant is non-empty.
                                            if (Convert.ToString(dr) == "Ignore") // check for ignore button
                                            {
                                                row.Cells[1].Value = null;                                                
                                                break;

                                            }
                                            
                                            
                                        }

                                    }

                                    break;
                                }
                            case "RefNumber":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "Memo":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "IsTaxIncluded":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "SalesTaxCodeRefFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExchangeRate":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseAccountFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseAmount":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseMemo":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseCustomerFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseClassFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ExpenseSalesTaxCodeFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }

                            case "ExpenseBillableStatus":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "Description":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "Quantity":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "UnitOfMeasure":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "Cost":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemAmount":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemCustomerFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemClassFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemSalesTaxCodeFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }
                            case "ItemBillableStatus":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }

                            case "OverrideItemAccountFullName":
                                {
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }

                                    }

                                    break;
                                }




                        }
                         
                        // A non-empty constant replaces the column here as well, so each stored
                        // row has at most one non-empty value between the two.
                        if (row.Cells[2].Value != null)
                        {
                            if ((row.Cells[2].Value.ToString() != string.Empty))
                            {
                                row.Cells[1].Value = null;
                            }
                        }


                        // All three tables get an entry for every field name in the grid, with
                        // null cells stored as empty strings.
                        map.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                        map.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                        map.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null) ? string.Empty : row.Cells[3].Value.ToString());

                        // Same tally rule as in edit mode: only a row with both column and
                        // constant null adds "0".
                        if (row.Cells[1].Value == null && (row.Cells[2].Value == null))
                        {
                            str = str + "0";
                        }
                        else
                        {
                            str = str + "1";
                        }

                    }

                    // Saving needs at least one mapped row; only then are the name checks run.
                    if (str.Contains("1"))
                    {
                        // The new map becomes the selected mapping before the name checks. It
                        // stays selected even when an empty or duplicate name stops the save
                        // below.
                        BriveVel.CommonUtilities.GetInstance().SelectedMapping = map;


                        // An empty name shows a warning, moves focus to the name box and returns
                        // without saving, so the user can type a name and save again.
                        if (textBoxMappingName.Text.Trim() == String.Empty)
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG017"),"Weltevia Axis",MessageBoxButtons.OK,MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }
                       
                        // MappingsList is scanned from the start until its first null entry, so
                        // names placed after a null slot are not compared. The comparison ignores
                        // case and surrounding spaces: "Cards " and "cards" count as the same name
                        // and block the save.
                        if (MappingsList != null)
                        {
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                if (MappingsList[i] == null)
                                {
                                    break; 
                                } 
                                if (MappingsList[i].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                {
                                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG026"),"Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }

                        // The name has passed both checks, so the map is saved, flag is set, the
                        // trimmed name is appended to the combo list, and a message names the
                        // saved mapping.
                        map.Save();
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"), map.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // No row had a column or a constant, so the user is informed, the three
                        // index fields go back to 0, and the form stays open without saving.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_CustomerNameIndex = 0;
                        m_RefNumIndex = 0;
                        m_ItemNameIndex = 0;
                        return;

                    }

                }

                // Only a saved new mapping reaches this point; every other outcome of this branch
                // has already returned, and the form now closes with DialogResult OK.
                this.DialogResult = DialogResult.OK;
                this.Close();

            }
        }
    }
}

/*
 * Checks and stores the sales order field mapping in the grid, either updating the mapping already
 * selected on the shared utilities object or building and naming a new one. Each row pairs a field
 * name in cell 0 with a column in cell 1, a constant in cell 2 and a cell 3 value sent to
 * FunctionMappings. Rows are cleaned with prompts for the customer, reference number and item
 * fields and checks on date constants, then written to the mapping's three collections. A per-row
 * marker string decides whether anything is mapped before Save runs and the form closes.
 */
#pragma warning disable 1591

using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace TransactionImporter
{
    partial class Mappings
    {
        /// <summary>
        /// Saves SalesOrder mapping
        /// </summary>
        protected void SaveSalesOrderMapping()
        {
            // Both branches append one character per row that reaches the end of the loop body: 0
            // when cells 1 and 2 are both null after cleanup, 1 otherwise. Afterwards only whether
            // it contains a 1 is tested. For a four-row grid where only the third row keeps a
            // column it ends as 0010 and saving goes ahead; with every row blank it is 0000. It
            // starts empty, so a grid with no rows also counts as nothing mapped.
            string checkColumnMappingIsEmptyorNot = String.Empty;
            // Every mode other than New is treated as editing an existing mapping. This first test
            // only guards the combo box check; the split into the edit and new branches happens at
            // the identical test below.
            if (m_Mode != BriveVel.MappingMode.New)
            {
                // With the combo box on its first entry the method shows a stop message looked up
                // in MessageCodes and returns before it reads the grid or the shared mapping, so
                // no cell is changed, nothing is saved and the form stays open.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
            }

            // Edit branch. It works on the mapping object held by the CommonUtilities singleton
            // and passes each row to Set on that object's collections, so whatever Set records is
            // held on the shared object, also on the paths that return later without calling Save.
            if (m_Mode != BriveVel.MappingMode.New)
            {
                // If no mapping is selected this is null, the block below is skipped and control
                // goes straight to the end of the branch, where the form closes with an OK result
                // although no row was checked or stored.
                BriveVel.UserMappings selectedMapping = BriveVel.CommonUtilities.GetInstance().SelectedMapping;
                if (selectedMapping != null)
                {
                    GetInstance();
                    // Collection<string>.Contains uses default string equality, which is
                    // case-sensitive. A sheet column differing only in letter case does not match
                    // a grid column name.
                    Collection<string> columnNames = BriveVel.ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                    // A null column list skips the sheet check entirely and the row cleanup below
                    // runs without it. Only this edit branch compares grid columns with sheet
                    // columns; the new-mapping branch has no such step.
                    if (columnNames != null && selectedMapping != null)
                    {
                        // match starts false. With zero grid rows the loop never runs, so
                        // the warning below is shown and the method returns.
                        bool match = false;
                        // Walks the rows by index because GridColumn takes the row number; it is
                        // called twice for a row whose column is not empty, once for the empty
                        // test and once for the lookup. Trace: with columns A and B on the sheet
                        // and grid columns A, empty and C, the rows give true, true and false, and
                        // the loop stops at the third.
                        for (int ctr = 0; ctr < dataGridViewMapping.Rows.Count; ctr++)
                        {
                            // An empty grid column means the field has no column, so it needs
                            // no matching sheet column.
                            if (GridColumn(ctr) != String.Empty)
                                match = (columnNames.Contains(GridColumn(ctr)));
                            else
                                match = true;
                            // Stops at the first grid column missing from the sheet, so the
                            // warning covers the whole mapping, not each field.
                            if (!match)
                                break;
                        }
                        // A mismatch shows the warning and returns before the cleanup loop, so no
                        // grid cell is altered, no Set call reaches the selected mapping and the
                        // form stays open.
                        if (!match)
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    // Cleanup pass over every row. Cell 0 must be non-null on each row because
                    // ToString is called on it without a check. The switch may set cells 1 and 2
                    // to null, and those final values, not the ones the user entered, are what
                    // reach Set and the marker string. A return from inside this loop leaves the
                    // rows handled before it already passed to Set.
                    foreach (DataGridViewRow selectedRow in this.dataGridViewMapping.Rows)
                    {
                        // The field name is matched against the case labels by exact,
                        // case-sensitive string equality, and a name matching none of them runs
                        // the default case. Most labelled cases run exactly the steps of default;
                        // only the customer, reference number, item and three date cases add rules
                        // of their own.
                        switch (selectedRow.Cells[0].Value.ToString())
                        {
                            // Customer field, handled in three exclusive ways. Both cells null, or
                            // cell 2 null with cell 1 holding <None> or an empty string, means no
                            // source and may bring up the required-field prompt. A non-empty
                            // constant in cell 2 drops the column. Every other combination, such
                            // as a real column with no constant, leaves both cells unchanged.
                            case "CustomerRefFullName":
                                // Neither a column nor a constant was chosen for the customer.
                                if (selectedRow.Cells[1].Value == null && selectedRow.Cells[2].Value == null)
                                {
                                    // m_CustomerNameIndex at 0 means the prompt is still due.
                                    // Ignore sets it to 1, which suppresses this prompt on this
                                    // call and on later calls until something sets it back to 0;
                                    // Cancel leaves it at 0, so the next save attempt asks again.
                                    if (this.m_CustomerNameIndex == 0)
                                    {
                                        string customerNameMessage = "This Customer Name mapping can not left blank or None." +
                                                          "If you click Ignore it will proceed without adding this field in mapping.";
                                        // The returned DialogResult is compared by its enum name.
                                        // A result other than Cancel or Ignore takes neither
                                        // branch, leaves the flag at 0 and lets the row go on with
                                        // its column cleared, just as after Ignore.
                                        DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(customerNameMessage, MessageBoxIcon.Warning);
                                        // Cancel ends the whole save: the method returns with the
                                        // form open and nothing saved. This row's cell 1 now shows
                                        // null in the grid, and rows handled earlier have already
                                        // been passed to Set on the shared mapping.
                                        if (Convert.ToString(Y) == "Cancel")
                                        {
                                            this.m_CustomerNameIndex = 0;
                                            selectedRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(Y) == "Ignore")
                                        {
                                            // Ignore stores the choice in the form field so later
                                            // passes skip the prompt. The customer is then saved
                                            // with neither a column nor a constant, and the save
                                            // goes ahead only if some other row is mapped.
                                            this.m_CustomerNameIndex = 1;
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    // Reached after Ignore, after any other answer but Cancel, or
                                    // with no prompt when the flag was already 1. The customer row
                                    // then ends with both cells null, so Mappings and
                                    // ConstantMappings get empty strings and the row adds 0 to the
                                    // marker string.
                                    selectedRow.Cells[1].Value = null;
                                }
                                else if (selectedRow.Cells[2].Value == null)
                                {
                                    // Cell 1 is non-null here, because the first test failed while
                                    // cell 2 is null. The <None> entry and an empty string both
                                    // count as no column, so the same prompt applies as for an
                                    // untouched row.
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string customerNameMessage = "This Customer Name mapping can not left blank or None." +
                                                                         "If you click Ignore it will proceed without adding this field in mapping.";
                                            // This second prompt point for the customer shows the
                                            // same text and reads the answer the same way as the
                                            // first; only the condition that reaches it differs.
                                            DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(customerNameMessage, MessageBoxIcon.Warning);
                                            if (Convert.ToString(Y) == "Cancel")
                                            {
                                                // Cancel handling matches the branch above; in
                                                // addition the <None> text the user had picked is
                                                // replaced by null in the grid before the method
                                                // returns.
                                                this.m_CustomerNameIndex = 0;
                                                selectedRow.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(Y) == "Ignore")
                                            {
                                                // Ignore from this path also sets the flag to 1, so
                                                // neither customer prompt appears in later calls.
                                                this.m_CustomerNameIndex = 1;
                                                selectedRow.Cells[1].Value = null;
                                            }
                                        }
                                        // Clears the <None> or empty text after any answer but
                                        // Cancel, so Mappings receives an empty string for the
                                        // customer rather than the placeholder.
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty constant takes priority and the column choice is
                                    // discarded. A cell 2 holding an empty string never reaches
                                    // this line and leaves cell 1 as it was. Trace: a column Cust
                                    // with the constant ABC ends with Mappings empty and
                                    // ConstantMappings holding ABC for this field, and the row
                                    // adds 1.
                                    selectedRow.Cells[1].Value = null;
                                }
                                break;

                            // Optional field: cell 1 holding <None> or an empty string becomes
                            // null, and a real column is kept. A null cell 1 is left alone with no
                            // prompt, so the field is simply stored unmapped. The default case and
                            // most labelled cases below apply these same steps.
                            case "ClassRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // Trace for a plain field such as this one: cell 1 at <None>, cells 2
                            // and 3 null. Cell 1 becomes null, all three collections get empty
                            // strings for the field and the row adds 0 to the marker string.
                            case "TemplateRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // Date field whose constant is checked. With both cells null nothing
                            // happens and the date is stored unmapped without a prompt, unlike the
                            // customer, reference number and item fields.
                            case "TxnDate":
                                if (selectedRow.Cells[1].Value != null || selectedRow.Cells[2].Value != null)
                                {
                                    // No constant here: cell 1 must be non-null because the outer
                                    // test passed, so calling ToString on it cannot meet null.
                                    // Only the <None> and empty cleanup applies, and a real column
                                    // is kept without any check of its data.
                                    if (selectedRow.Cells[2].Value == null)
                                    {
                                        if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                        {
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime parsedDate;
                                        // First tries the date formats of the current culture. On
                                        // success, break leaves the switch, not the row loop, so
                                        // the steps after the switch still run for this row and
                                        // the constant is stored exactly as typed; parsedDate
                                        // itself is not used.
                                        if (DateTime.TryParse(selectedRow.Cells[2].Value.ToString(), out parsedDate))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            // Fallback with a fixed day/month/year pattern under
                                            // the invariant culture. A day-first constant whose
                                            // day part is above 12 fails TryParse under a
                                            // month-first culture but passes here. Text that fails
                                            // both, such as next week, goes on to the prompt.
                                            // ParseExact throws on a mismatch, and the catch turns
                                            // any exception into false.
                                            bool isValidDate = false;
                                            try
                                            {
                                                // The invariant culture reads the slash in the
                                                // pattern as its own slash separator, so a value
                                                // written with dashes or dots fails this step even
                                                // when its numbers are valid.
                                                DateTime.ParseExact(selectedRow.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isValidDate = true;
                                            }
                                            catch
                                            {
                                                isValidDate = false;
                                            }
                                            // Only a constant that fails both attempts goes on to
                                            // the prompt; an accepted one breaks out of the switch
                                            // at once.
                                            if (isValidDate)
                                                break;
                                            else
                                            {
                                                // The message embeds the rejected constant exactly
                                                // as it stands in cell 2, so the user sees which
                                                // value failed both parses and for which of the
                                                // three date fields.
                                                string txnDateMessage = "This TxnDate constant value (" + selectedRow.Cells[2].Value + ") is not valid for this mapping." +
                                                   "If you press cancel this record will not be added to QuickBooks." +
                                                   "If Ignore it will proceed.";
                                                // The same helper shows date warnings as the
                                                // required-field prompts, and its result is read by
                                                // enum name here too; any other answer leaves both
                                                // cells as they are, so the rejected constant is
                                                // stored and the column is cleared by the step after
                                                // the switch.
                                                DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(txnDateMessage, MessageBoxIcon.Warning);
                                                // Cancel clears both the column and the constant of
                                                // this row in the grid and returns, so this row
                                                // never reaches Set and nothing is saved.
                                                if (Convert.ToString(Y) == "Cancel")
                                                {
                                                    selectedRow.Cells[1].Value = null;
                                                    selectedRow.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Y) == "Ignore")
                                                {
                                                    // Ignore clears only the column. The unparsed
                                                    // constant stays in cell 2, so it is written to
                                                    // ConstantMappings and makes the row count as mapped
                                                    // in the marker string.
                                                    selectedRow.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            // Reference number field with the customer rules under its own flag,
                            // m_RefNumIndex. The tests are arranged differently: the outer test
                            // handles rows with at least one non-null cell, and the else branch at
                            // the bottom takes the row where both are null.
                            case "SalesOrderRefNumber":
                                if (selectedRow.Cells[1].Value != null || selectedRow.Cells[2].Value != null)
                                {
                                    if (selectedRow.Cells[2].Value == null)
                                    {
                                        // Cell 1 is non-null at this point. <None> or an empty
                                        // string means no column, which brings up the reference
                                        // number prompt while m_RefNumIndex is 0.
                                        if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                        {
                                            if (m_RefNumIndex == 0)
                                            {
                                                string refMessage = "This ref number mapping can not left blank or None." +
                                                                   "If you click Ignore it will proceed without adding this field in mapping.";
                                                // While m_RefNumIndex is 0 the prompt appears on
                                                // each save attempt that reaches this row with no
                                                // source for the reference number.
                                                DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(refMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(Y) == "Cancel")
                                                {
                                                    // Cancel keeps the flag at 0 and ends the save; the
                                                    // grid shows this row's column cleared when the form
                                                    // returns to the user.
                                                    this.m_RefNumIndex = 0;
                                                    selectedRow.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Y) == "Ignore")
                                                {
                                                    // Ignore sets m_RefNumIndex to 1, so neither prompt
                                                    // in this case appears again until the flag goes
                                                    // back to 0.
                                                    this.m_RefNumIndex = 1;
                                                    selectedRow.Cells[1].Value = null;
                                                }
                                            }
                                            // Runs after any answer but Cancel and also directly
                                            // when the flag is already 1, so the placeholder text
                                            // never reaches Mappings.
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A non-empty constant replaces the column. A null column
                                        // with an empty-string constant passes this case with no
                                        // prompt, because neither inner branch applies.
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // Both cells null: the reference number has no source at all,
                                    // so the prompt follows the same flag rule as above.
                                    if (m_RefNumIndex == 0)
                                    {
                                        string refMessage = "This ref number mapping can not left blank or None." +
                                                           "If you click Ignore it will proceed without adding this field in mapping.";
                                        // This prompt for a wholly empty reference number row
                                        // reads the answer by enum name like the others; an answer
                                        // other than Cancel or Ignore still clears cell 1 and lets
                                        // the save continue.
                                        DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(refMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Y) == "Cancel")
                                        {
                                            this.m_RefNumIndex = 0;
                                            selectedRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(Y) == "Ignore")
                                        {
                                            this.m_RefNumIndex = 1;
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    // The row now has both cells null, is stored with empty
                                    // strings and adds 0 to the marker string.
                                    selectedRow.Cells[1].Value = null;
                                }
                                break;

                            // Trace: cell 1 holding a real column and cell 2 null keeps the
                            // column; Mappings gets that column text for the terms field and the
                            // row adds 1.
                            case "TermsRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // Second date field, checked exactly like TxnDate with its own message
                            // text. A constant accepted by either parse is stored as the text
                            // typed, not rewritten into a fixed format.
                            case "DueDate":
                                if (selectedRow.Cells[1].Value != null || selectedRow.Cells[2].Value != null)
                                {
                                    if (selectedRow.Cells[2].Value == null)
                                    {
                                        if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                        {
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime parsedDate;
                                        if (DateTime.TryParse(selectedRow.Cells[2].Value.ToString(), out parsedDate))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool isValidDate = false;
                                            try
                                            {
                                                // Same fixed-pattern fallback as for TxnDate. Only
                                                // whether ParseExact throws matters; the DateTime it
                                                // returns is discarded, so an accepted value is
                                                // never normalised before it is stored.
                                                DateTime.ParseExact(selectedRow.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isValidDate = true;
                                            }
                                            catch
                                            {
                                                isValidDate = false;
                                            }
                                            if (isValidDate)
                                                break;
                                            else
                                            {
                                                string dueDateMessage = "This DueDate constant value (" + selectedRow.Cells[2].Value + ") is not valid for this mapping." +
                                                   "If you press cancel this record will not be added to QuickBooks." +
                                                   "If Ignore it will proceed.";
                                                DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(dueDateMessage, MessageBoxIcon.Warning);
                                                // Cancel empties both cells of the due date row in
                                                // the grid and ends the save, leaving the form open
                                                // for another try.
                                                if (Convert.ToString(Y) == "Cancel")
                                                {
                                                    selectedRow.Cells[1].Value = null;
                                                    selectedRow.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Y) == "Ignore")
                                                {
                                                    // Ignore keeps the rejected due date constant in
                                                    // cell 2, which is then stored in ConstantMappings
                                                    // and counted as a mapping in the marker string.
                                                    selectedRow.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            // Trace: a real column in cell 1 together with a constant in cell 2.
                            // This case keeps the column, but the step after the switch clears it
                            // because the constant is non-empty, so only the constant is stored
                            // for the sales rep field.
                            case "SalesRepRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // The nested tests call ToString only on a non-null cell 1, so a row
                            // with nothing chosen passes through untouched and needs no special
                            // handling.
                            case "FOB":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // Third date field with the same two-step check. The first step
                            // depends on the culture of the running thread, so a constant that
                            // fails the fixed day/month/year pattern can pass on one machine and
                            // reach the prompt on another.
                            case "ShipDate":
                                if (selectedRow.Cells[1].Value != null || selectedRow.Cells[2].Value != null)
                                {
                                    if (selectedRow.Cells[2].Value == null)
                                    {
                                        if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                        {
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime parsedDate;
                                        if (DateTime.TryParse(selectedRow.Cells[2].Value.ToString(), out parsedDate))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool isValidDate = false;
                                            try
                                            {
                                                DateTime.ParseExact(selectedRow.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isValidDate = true;
                                            }
                                            catch
                                            {
                                                isValidDate = false;
                                            }
                                            if (isValidDate)
                                                break;
                                            else
                                            {
                                                string shipDateMessage = "This ShipDate constant value (" + selectedRow.Cells[2].Value + ") is not valid for this mapping." +
                                                   "If you press cancel this record will not be added to QuickBooks." +
                                                   "If Ignore it will proceed.";
                                                // Same warning helper as the other date checks; the
                                                // value shown is the raw text of cell 2.
                                                DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(shipDateMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(Y) == "Cancel")
                                                {
                                                    selectedRow.Cells[1].Value = null;
                                                    selectedRow.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Y) == "Ignore")
                                                {
                                                    // After Ignore the ship date row keeps only its
                                                    // unparsed constant, which still counts as mapped.
                                                    selectedRow.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            // The empty-string test matches only a cell with no text at all; a
                            // cell holding just spaces is neither empty nor <None>, so it is kept
                            // and stored as a column name.
                            case "ShipMethodRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // The placeholder test is an exact, case-sensitive comparison: a cell
                            // holding <NONE> or None is not recognised and is stored as if it were
                            // a column name.
                            case "PriceLevelRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // Other1 and Other2 get only the plain cleanup; a constant for either
                            // is stored with no check of its content, and the two fields are
                            // handled independently.
                            case "Other1":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            case "Other2":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // PONumber follows the plain pattern; any constant typed for it passes
                            // straight to ConstantMappings, and a column for it is kept unless a
                            // constant is also present.
                            case "PONumber":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;


                            // Item field, built like the reference number case with its own flag
                            // m_ItemNameIndex. The flag is a field of the form, so an Ignore given
                            // in one call also silences the item prompt in later calls on the same
                            // form.
                            case "ItemRefFullName":
                                if (selectedRow.Cells[1].Value != null || selectedRow.Cells[2].Value != null)
                                {
                                    if (selectedRow.Cells[2].Value == null)
                                    {
                                        if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                        {
                                            if (m_ItemNameIndex == 0)
                                            {
                                                string customerMessage = "This item name mapping can not left blank or None." +
                                                                   "If you click Ignore it will proceed without adding this field in mapping.";
                                                // The item prompt is shown by the same helper and
                                                // its answer is compared by name; only Cancel stops
                                                // the save and only Ignore changes the flag.
                                                DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(customerMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(Y) == "Cancel")
                                                {
                                                    this.m_ItemNameIndex = 0;
                                                    selectedRow.Cells[1].Value = null;
                                                    // Cancel returns with nothing saved and the item
                                                    // flag still 0, so the next save attempt prompts
                                                    // again.
                                                    return;
                                                }
                                                else if (Convert.ToString(Y) == "Ignore")
                                                {
                                                    // Ignore sets the item flag to 1; the item field is
                                                    // then stored without a column.
                                                    this.m_ItemNameIndex = 1;
                                                    selectedRow.Cells[1].Value = null;
                                                }
                                            }
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        // A non-empty constant for the item replaces any column
                                        // choice, and no prompt is shown because the item then has
                                        // a source.
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // Both cells null: no item source at all, so the prompt shows
                                    // while m_ItemNameIndex is 0.
                                    if (m_ItemNameIndex == 0)
                                    {
                                        string customerMessage = "This item name mapping can not left blank or None." +
                                                           "If you click Ignore it will proceed without adding this field in mapping.";
                                        // Second item prompt point, for a row with neither cell
                                        // set; the same Cancel and Ignore handling follows.
                                        DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(customerMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Y) == "Cancel")
                                        {
                                            this.m_ItemNameIndex = 0;
                                            selectedRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(Y) == "Ignore")
                                        {
                                            this.m_ItemNameIndex = 1;
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    // With both cells null the item row adds 0, and the save goes
                                    // ahead only if another row keeps a column or constant.
                                    selectedRow.Cells[1].Value = null;
                                }
                                break;

                            // Each bill and ship address field is cleaned on its own, so one
                            // address line can be mapped while the others are stored empty.
                            case "BillAddr1":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;


                            case "BillAddr2":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillAddr3":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillAddr4":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillAddr5":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillCity":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillState":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillPostalCode":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillCountry":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // BillNote and ShipNote get the same plain cleanup as the address
                            // lines; neither depends on whether any address line is mapped.
                            case "BillNote":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipAddr1":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipAddr2":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipAddr3":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipAddr4":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipAddr5":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipCity":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipState":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipPostalCode":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipCountry":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipNote":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Description":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Quantity has no numeric check here: a constant in cell 2 is stored
                            // as typed, since only the three date fields test their constants.
                            case "Quantity":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Rate and Amount, like Quantity, accept any constant text; the
                            // cleanup touches only a <None> or empty column, and the two are not
                            // checked against each other.
                            case "Rate":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // SalesOrderLineClassName is cleaned independently of
                            // ClassRefFullName, so mapping one places no requirement on the other.
                            case "SalesOrderLineClassName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Amount":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "UnitOfMeasure":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ItemSalesTaxRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "InventorySiteRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "SalesTaxCodeRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;


                            case "CustomerMsgRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // No check is made on the content of a constant for this field;
                            // whatever text stands in cell 2 is stored.
                            case "IsToBeEmailed":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // IsTaxIncluded sits among the later fields in this switch; the new
                            // branch lists it elsewhere with the same body.
                            case "IsTaxIncluded":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "IsToBePrinted":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;
                            
                            // ExchangeRate also takes its constant without any numeric parsing.
                            case "ExchangeRate":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "CustomerSalesTaxCodeRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "IsManuallyClosed":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Trace: a Memo row with cell 1 at <None>, cell 2 holding Rush and
                            // cell 3 null. The case turns cell 1 into null, the step after the
                            // switch sees the constant, Mappings gets an empty string,
                            // ConstantMappings gets Rush, FunctionMappings gets an empty string
                            // and the marker gains 1.
                            case "Memo":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Phone, Fax and Email constants are stored without any format check;
                            // only the placeholder in cell 1 is cleaned.
                            case "Phone":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Fax":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Email":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Any field name not listed above lands here and gets the plain
                            // cleanup, so an additional optional field is cleaned and stored
                            // without a case of its own.
                            default:
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // Runs for every row after the switch, including date rows that left it
                        // early through break: a non-empty constant always overrides the column.
                        // An empty-string constant does not, and leaves the column in place.
                        if (selectedRow.Cells[2].Value != null && selectedRow.Cells[2].Value.ToString() != string.Empty)
                        {
                            selectedRow.Cells[1].Value = null;
                        }
                        // Sends the column to Mappings under the field name, passing an empty
                        // string when cell 1 is null.
                        selectedMapping.Mappings.Set(selectedRow.Cells[0].Value.ToString(), selectedRow.Cells[1].Value == null ? String.Empty : selectedRow.Cells[1].Value.ToString());
                        // Sends the constant to ConstantMappings in the same way, with an empty
                        // string for a null cell 2.
                        selectedMapping.ConstantMappings.Set(selectedRow.Cells[0].Value.ToString(), selectedRow.Cells[2].Value == null ? String.Empty : selectedRow.Cells[2].Value.ToString());
                        // Cell 3 is never cleaned or checked; its text, or an empty string for
                        // null, goes to FunctionMappings as it stands.
                        selectedMapping.FunctionMappings.Set(selectedRow.Cells[0].Value.ToString(), selectedRow.Cells[3].Value == null ? String.Empty : selectedRow.Cells[3].Value.ToString());
                        // Only cells 1 and 2 decide the marker, so a row with nothing but a cell 3
                        // value adds 0. A cell 2 holding an empty string is not null, so that row
                        // adds 1.
                        if (selectedRow.Cells[1].Value == null && selectedRow.Cells[2].Value == null)
                            checkColumnMappingIsEmptyorNot += "0";
                        else
                            checkColumnMappingIsEmptyorNot += "1";
                    }
                    // At least one row must keep a column or a constant. The edit branch does not
                    // check the name text box for emptiness or duplicates as the new branch does.
                    if (checkColumnMappingIsEmptyorNot.Contains("1"))
                    {
                        // Save is called on the same shared object whose collections received the
                        // Set calls above.
                        selectedMapping.Save();
                        // flag is set only after Save returns; if Save throws, the exception
                        // leaves the method, flag keeps its value and the form does not close.
                        this.flag = true;
                        // The added entry is the trimmed text box name, not selectedMapping.Name,
                        // which this branch never assigns.
                        comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
                        // The looked-up message text is formatted with the mapping's Name, and the
                        // dialog title is looked up as well.
                        MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), selectedMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Nothing mapped: Save is not called and the form stays open, but every
                        // row has already been passed to Set on the shared mapping object.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // Reached after a successful save and also when no mapping was selected. Setting
                // DialogResult gives the caller an OK result before Close ends the form.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // New branch. A fresh local UserMappings object collects the rows; it becomes the
                // shared selection only after the row loop, once something is found to be mapped.
                BriveVel.UserMappings selectedMapping = new BriveVel.UserMappings();
                if (selectedMapping != null)
                {
                    // The trimmed name is stored now, before the empty-name test further down,
                    // which reads the text box again rather than this property.
                    selectedMapping.Name = this.textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // The import type is stored as the text form of the selected import type on
                    // the shared utilities object.
                    selectedMapping.ImType = BriveVel.CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // MappingType takes the form's ConnectedSoft value unchanged.
                    selectedMapping.MappingType = this.ConnectedSoft;
                    // Same cleanup loop as the edit branch, but no sheet column check comes before
                    // it, so column names absent from the test sheet are accepted here.
                    foreach (DataGridViewRow selectedRow in this.dataGridViewMapping.Rows)
                    {
                        // The cases match the edit branch's switch; IsTaxIncluded stands in
                        // another position, which changes nothing because each case is chosen by
                        // value.
                        switch (selectedRow.Cells[0].Value.ToString())
                        {
                            // In a new mapping the customer flag may already be 1 from an Ignore
                            // given during an earlier save attempt on this form, and then no
                            // prompt appears.
                            case "CustomerRefFullName":
                                if (selectedRow.Cells[1].Value == null && selectedRow.Cells[2].Value == null)
                                {
                                    if (this.m_CustomerNameIndex == 0)
                                    {
                                        string customerNameMessage = "This Customer Name mapping can not left blank or None." +
                                                          "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(customerNameMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Y) == "Cancel")
                                        {
                                            this.m_CustomerNameIndex = 0;
                                            selectedRow.Cells[1].Value = null;
                                            // Cancel returns before the name is checked or the
                                            // fresh object becomes the shared selection, so the
                                            // selection keeps whatever it held before and the new
                                            // object is left unsaved. The grid keeps this row's
                                            // cell 1 cleared.
                                            return;
                                        }
                                        else if (Convert.ToString(Y) == "Ignore")
                                        {
                                            this.m_CustomerNameIndex = 1;
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    // Reached with both customer cells null; the row then adds 0
                                    // and the save continues only if another row supplies a column
                                    // or constant.
                                    selectedRow.Cells[1].Value = null;
                                }
                                else if (selectedRow.Cells[2].Value == null)
                                {
                                    // Cell 1 is non-null here; <None> or empty counts as no
                                    // customer column.
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string customerNameMessage = "This Customer Name mapping can not left blank or None." +
                                                                         "If you click Ignore it will proceed without adding this field in mapping.";
                                            // Same prompt as in the edit branch; the answer is
                                            // again read through its enum name, so any result
                                            // other than Cancel or Ignore behaves like Ignore
                                            // except that the flag stays 0.
                                            DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(customerNameMessage, MessageBoxIcon.Warning);
                                            if (Convert.ToString(Y) == "Cancel")
                                            {
                                                this.m_CustomerNameIndex = 0;
                                                selectedRow.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(Y) == "Ignore")
                                            {
                                                // After Ignore the customer field of the new mapping
                                                // is stored without a column, and the flag at 1
                                                // carries over to later calls.
                                                this.m_CustomerNameIndex = 1;
                                                selectedRow.Cells[1].Value = null;
                                            }
                                        }
                                        // The placeholder is cleared after any answer but Cancel,
                                        // so it is never written to Mappings.
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty customer constant wins over the column, and the
                                    // customer row then counts as mapped.
                                    selectedRow.Cells[1].Value = null;
                                }
                                break;

                            // ClassRefFullName and the labelled cases after it that carry no
                            // prompt do exactly what the default case does.
                            case "ClassRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            case "TemplateRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // TxnDate in a new mapping: the same two-step parse as in the edit
                            // branch, run before the mapping name is validated, so a date prompt
                            // can appear even when the name box is still empty.
                            case "TxnDate":
                                if (selectedRow.Cells[1].Value != null || selectedRow.Cells[2].Value != null)
                                {
                                    if (selectedRow.Cells[2].Value == null)
                                    {
                                        if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                        {
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime parsedDate;
                                        // Culture-dependent first try; on success break exits the
                                        // switch and the row continues to the common steps below
                                        // it.
                                        if (DateTime.TryParse(selectedRow.Cells[2].Value.ToString(), out parsedDate))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool isValidDate = false;
                                            try
                                            {
                                                // Exact day/month/year pattern as a second chance,
                                                // with any exception treated as a failed parse.
                                                DateTime.ParseExact(selectedRow.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isValidDate = true;
                                            }
                                            catch
                                            {
                                                isValidDate = false;
                                            }
                                            if (isValidDate)
                                                break;
                                            else
                                            {
                                                string txnDateMessage = "This TxnDate constant value (" + selectedRow.Cells[2].Value + ") is not valid for this mapping." +
                                                   "If you press cancel this record will not be added to QuickBooks." +
                                                   "If Ignore it will proceed.";
                                                DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(txnDateMessage, MessageBoxIcon.Warning);
                                                // Cancel wipes both cells of this date row in the
                                                // grid and returns before the new mapping is stored
                                                // anywhere.
                                                if (Convert.ToString(Y) == "Cancel")
                                                {
                                                    selectedRow.Cells[1].Value = null;
                                                    selectedRow.Cells[2].Value = null;
                                                    // This return leaves the new mapping unsaved and the
                                                    // previous shared selection in place.
                                                    return;
                                                }
                                                else if (Convert.ToString(Y) == "Ignore")
                                                {
                                                    // Ignore keeps the rejected constant, which is then
                                                    // written to ConstantMappings of the new mapping.
                                                    selectedRow.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            // Reference number in a new mapping, under the same m_RefNumIndex
                            // rules as in the edit branch; the flag is shared between both
                            // branches because it is a form field.
                            case "SalesOrderRefNumber":
                                if (selectedRow.Cells[1].Value != null || selectedRow.Cells[2].Value != null)
                                {
                                    if (selectedRow.Cells[2].Value == null)
                                    {
                                        if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                        {
                                            if (m_RefNumIndex == 0)
                                            {
                                                string refMessage = "This ref number mapping can not left blank or None." +
                                                                   "If you click Ignore it will proceed without adding this field in mapping.";
                                                // The reference number prompt in the new branch; its
                                                // Cancel path returns before the mapping becomes the
                                                // shared selection.
                                                DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(refMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(Y) == "Cancel")
                                                {
                                                    this.m_RefNumIndex = 0;
                                                    selectedRow.Cells[1].Value = null;
                                                    // Cancel aborts creation of the new mapping with the
                                                    // flag still 0.
                                                    return;
                                                }
                                                else if (Convert.ToString(Y) == "Ignore")
                                                {
                                                    // Ignore here sets the reference number flag to 1
                                                    // for this and later calls on the form.
                                                    this.m_RefNumIndex = 1;
                                                    selectedRow.Cells[1].Value = null;
                                                }
                                            }
                                            // After any answer but Cancel the placeholder is
                                            // dropped, so the new mapping stores an empty column
                                            // for the reference number.
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // Both cells null: the reference number prompt shows while the
                                    // flag is 0.
                                    if (m_RefNumIndex == 0)
                                    {
                                        string refMessage = "This ref number mapping can not left blank or None." +
                                                           "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(refMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Y) == "Cancel")
                                        {
                                            this.m_RefNumIndex = 0;
                                            selectedRow.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(Y) == "Ignore")
                                        {
                                            // Ignore on the empty-row prompt has the same lasting
                                            // effect on m_RefNumIndex.
                                            this.m_RefNumIndex = 1;
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    // The wholly empty reference number row adds 0 to the marker
                                    // string.
                                    selectedRow.Cells[1].Value = null;
                                }
                                break;

                            // Trace: cell 1 null and cell 2 holding an empty string. Nothing in
                            // this case changes, the step after the switch ignores the empty
                            // constant, both Mappings and ConstantMappings get empty strings, and
                            // yet the row adds 1 because cell 2 is not null.
                            case "TermsRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // DueDate in a new mapping is checked with the same two parses as
                            // TxnDate, and its constant is stored as typed when either accepts it.
                            case "DueDate":
                                if (selectedRow.Cells[1].Value != null || selectedRow.Cells[2].Value != null)
                                {
                                    if (selectedRow.Cells[2].Value == null)
                                    {
                                        if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                        {
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime parsedDate;
                                        if (DateTime.TryParse(selectedRow.Cells[2].Value.ToString(), out parsedDate))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool isValidDate = false;
                                            try
                                            {
                                                DateTime.ParseExact(selectedRow.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isValidDate = true;
                                            }
                                            catch
                                            {
                                                isValidDate = false;
                                            }
                                            if (isValidDate)
                                                break;
                                            else
                                            {
                                                string dueDateMessage = "This DueDate constant value (" + selectedRow.Cells[2].Value + ") is not valid for this mapping." +
                                                   "If you press cancel this record will not be added to QuickBooks." +
                                                   "If Ignore it will proceed.";
                                                DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(dueDateMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(Y) == "Cancel")
                                                {
                                                    selectedRow.Cells[1].Value = null;
                                                    selectedRow.Cells[2].Value = null;
                                                    // Cancel clears the due date row and stops; nothing
                                                    // is stored or selected.
                                                    return;
                                                }
                                                else if (Convert.ToString(Y) == "Ignore")
                                                {
                                                    selectedRow.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            // Trace: cell 1 at <None>, cell 2 null and cell 3 holding X. Cell 1
                            // becomes null, Mappings and ConstantMappings get empty strings,
                            // FunctionMappings gets X, and the row adds 0 because cell 3 plays no
                            // part in the marker.
                            case "SalesRepRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            case "FOB":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // ShipDate in a new mapping, checked like the other two date fields.
                            case "ShipDate":
                                if (selectedRow.Cells[1].Value != null || selectedRow.Cells[2].Value != null)
                                {
                                    if (selectedRow.Cells[2].Value == null)
                                    {
                                        if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                        {
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime parsedDate;
                                        if (DateTime.TryParse(selectedRow.Cells[2].Value.ToString(), out parsedDate))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            bool isValidDate = false;
                                            try
                                            {
                                                DateTime.ParseExact(selectedRow.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                isValidDate = true;
                                            }
                                            catch
                                            {
                                                isValidDate = false;
                                            }
                                            if (isValidDate)
                                                break;
                                            else
                                            {
                                                string shipDateMessage = "This ShipDate constant value (" + selectedRow.Cells[2].Value + ") is not valid for this mapping." +
                                                   "If you press cancel this record will not be added to QuickBooks." +
                                                   "If Ignore it will proceed.";
                                                DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(shipDateMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(Y) == "Cancel")
                                                {
                                                    selectedRow.Cells[1].Value = null;
                                                    selectedRow.Cells[2].Value = null;
                                                    // Cancel clears the ship date row and returns before
                                                    // the mapping is saved or selected.
                                                    return;
                                                }
                                                else if (Convert.ToString(Y) == "Ignore")
                                                {
                                                    selectedRow.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;

                            case "ShipMethodRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // Placed after ShipMethodRefFullName in this switch; it still gets
                            // only the plain cleanup.
                            case "IsTaxIncluded":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "PriceLevelRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // Trace: cell 1 holding an empty string and cell 2 null. The empty
                            // text is turned into null, so the row adds 0 rather than counting an
                            // empty column name as a mapping.
                            case "Other1":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            case "Other2":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;

                                    }
                                }
                                break;

                            // Trace: cell 1 holding a column and cell 2 an empty string. The
                            // column is kept because the step after the switch only reacts to a
                            // non-empty constant, so Mappings gets the column, ConstantMappings an
                            // empty string, and the row adds 1.
                            case "PONumber":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Item field in a new mapping, using m_ItemNameIndex exactly as the
                            // edit branch does.
                            case "ItemRefFullName":
                                if (selectedRow.Cells[1].Value != null || selectedRow.Cells[2].Value != null)
                                {
                                    if (selectedRow.Cells[2].Value == null)
                                    {
                                        if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                        {
                                            if (m_ItemNameIndex == 0)
                                            {
                                                string customerMessage = "This item name mapping can not left blank or None." +
                                                                   "If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(customerMessage, MessageBoxIcon.Warning);
                                                if (Convert.ToString(Y) == "Cancel")
                                                {
                                                    this.m_ItemNameIndex = 0;
                                                    selectedRow.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(Y) == "Ignore")
                                                {
                                                    // Ignore sets m_ItemNameIndex to 1; the item row of
                                                    // the new mapping is stored with no column.
                                                    this.m_ItemNameIndex = 1;
                                                    selectedRow.Cells[1].Value = null;
                                                }
                                            }
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    else if (selectedRow.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    if (m_ItemNameIndex == 0)
                                    {
                                        string customerMessage = "This item name mapping can not left blank or None." +
                                                           "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult Y = BriveVel.CommonUtilities.ShowMappingMessage(customerMessage, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Y) == "Cancel")
                                        {
                                            this.m_ItemNameIndex = 0;
                                            selectedRow.Cells[1].Value = null;
                                            // Cancel on the item prompt ends the save with the
                                            // flag still 0.
                                            return;
                                        }
                                        else if (Convert.ToString(Y) == "Ignore")
                                        {
                                            // Ignore on a wholly empty item row likewise sets the
                                            // flag and leaves the row unmapped.
                                            this.m_ItemNameIndex = 1;
                                            selectedRow.Cells[1].Value = null;
                                        }
                                    }
                                    selectedRow.Cells[1].Value = null;
                                }
                                break;

                            // Every case from here down to default applies only the plain cleanup
                            // of cell 1.
                            case "BillAddr1":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;


                            case "BillAddr2":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillAddr3":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillAddr4":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillAddr5":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillCity":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillState":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillPostalCode":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillCountry":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "BillNote":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipAddr1":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipAddr2":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipAddr3":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipAddr4":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipAddr5":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipCity":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipState":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipPostalCode":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipCountry":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ShipNote":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Description":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Quantity, Rate and Amount constants are stored as text with no
                            // numeric check in this branch too.
                            case "Quantity":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Rate":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "SalesOrderLineClassName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Amount":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "UnitOfMeasure":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Tax reference fields are cleaned like any other optional field;
                            // nothing here links them to the customer or item rows.
                            case "ItemSalesTaxRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "InventorySiteRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "SalesTaxCodeRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;


                            case "CustomerMsgRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "IsToBeEmailed":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "IsToBePrinted":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "ExchangeRate":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "CustomerSalesTaxCodeRefFullName":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "IsManuallyClosed":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Memo":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Phone":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Fax":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            case "Email":
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Unlisted field names get the plain cleanup in the new branch as
                            // well.
                            default:
                                if (selectedRow.Cells[1].Value != null)
                                {
                                    if (selectedRow.Cells[1].Value.ToString() == "<None>" || selectedRow.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        selectedRow.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // A non-empty constant overrides the column for every row here too, after
                        // the switch has finished.
                        if (selectedRow.Cells[2].Value != null && selectedRow.Cells[2].Value.ToString() != string.Empty)
                        {
                            selectedRow.Cells[1].Value = null;
                        }
                        // Trace: a TermsRefFullName row with a real column in cell 1 and nothing
                        // else stores that column here, empty strings in the other two
                        // collections, and adds 1 to the marker.
                        selectedMapping.Mappings.Set(selectedRow.Cells[0].Value.ToString(), selectedRow.Cells[1].Value == null ? String.Empty : selectedRow.Cells[1].Value.ToString());
                        // ConstantMappings receives the constant, including any date constant kept
                        // after Ignore.
                        selectedMapping.ConstantMappings.Set(selectedRow.Cells[0].Value.ToString(), selectedRow.Cells[2].Value == null ? String.Empty : selectedRow.Cells[2].Value.ToString());
                        // FunctionMappings receives cell 3 untouched.
                        selectedMapping.FunctionMappings.Set(selectedRow.Cells[0].Value.ToString(), selectedRow.Cells[3].Value == null ? String.Empty : selectedRow.Cells[3].Value.ToString());
                        // Builds the same marker string as the edit branch from the final cells 1
                        // and 2.
                        if (selectedRow.Cells[1].Value == null && selectedRow.Cells[2].Value == null)
                            checkColumnMappingIsEmptyorNot += "0";
                        else
                            checkColumnMappingIsEmptyorNot += "1";
                    }
                    // With no 1 in the marker string the branch shows the no-mapping message
                    // without checking the name; otherwise the name checks below run first and
                    // Save comes last.
                    if (checkColumnMappingIsEmptyorNot.Contains("1"))
                    {
                        // The new object becomes the shared selection before the name checks, so a
                        // return for an empty or duplicate name still leaves it selected, unsaved.
                        BriveVel.CommonUtilities.GetInstance().SelectedMapping = selectedMapping;
                        // Trim makes a name of only spaces count as empty; the warning is followed
                        // by moving focus to the text box and returning without saving.
                        if (this.textBoxMappingName.Text.Trim() == String.Empty)
                        {
                            MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            this.textBoxMappingName.Focus();
                            return;
                        }
                        // With a null MappingsList the duplicate test is skipped and the name is
                        // accepted without comparison.
                        if (this.MappingsList != null)
                        {
                            // Compares the new name with each stored name in array order.
                            for (int ctr = 0; ctr < this.MappingsList.Length; ctr++)
                            {
                                // The first null entry ends the scan, so entries after it are
                                // never compared.
                                if (this.MappingsList[ctr] == null)
                                    break;
                                // Names are compared lower-cased and trimmed on both sides: a
                                // stored ' Orders' and a typed 'ORDERS ' both reduce to orders and
                                // count as duplicates.
                                if (this.MappingsList[ctr].ToString().ToLower().TrimStart().TrimEnd().Trim() == this.textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                {
                                    // A duplicate shows the warning and returns without saving;
                                    // the new object stays the shared selection from the step
                                    // above.
                                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        }
                        // Save is called only after the marker, empty-name and duplicate checks
                        // have all passed; an exception from it leaves flag as it was and the form
                        // open.
                        selectedMapping.Save();
                        // flag is set once Save has returned without an exception.
                        this.flag = true;
                        // The trimmed name is appended to the combo box list, matching the Name
                        // stored on the new mapping.
                        comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
                        // Confirms the save with the looked-up message formatted with the new
                        // mapping's Name, the same trimmed text.
                        MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG007"), selectedMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Nothing mapped: the new object is neither saved nor made the shared
                        // selection, and the form stays open.
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                }
                // Reached after a successful save; every rejection path above returns before this
                // point. Setting DialogResult gives the caller an OK result and Close ends the
                // form.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }
}
#pragma warning restore 1591

/*
 * Turns the rows of the mapping grid into a saved field mapping. It either updates the mapping
 * held as the shared selected mapping or builds a new one named from the text box. Each grid row
 * holds a field name, a sheet column, a constant and a function. A single pass over the rows
 * clears placeholder columns, asks the user about a blank vendor name or a date constant neither
 * parse accepts, lets a non-empty constant replace the column, and writes all three values under
 * the field name. A string of 0 and 1 characters, one per row, records whether any row maps
 * anything, and the mapping is saved only if one does; after a save the name is added to the name
 * list and the form closes with an OK result.
 */
namespace TransactionImporter
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Forms;
    using System.Globalization;
    using BriveVel;

    public partial class Mappings : Form
    {
        /// <summary>
        /// Saves the grid as a mapping and closes the form. Every early return leaves the form open
        /// and leaves DialogResult unset by this method, so the caller gets an OK result only after
        /// a save. The one other way to OK is an edit where no mapping object is selected: the form
        /// then closes without saving anything.
        /// </summary>
        protected void SaveItemReceiptMapping()
        {
            // Gets one character per processed row: 0 when the column and constant cells both end
            // up null, 1 otherwise. For example, three rows where only the last has a constant
            // give 001, which contains 1 and so allows the save. An empty grid leaves the string
            // empty, which blocks the save.
            string strNullValue = string.Empty;
            // Any mode other than New edits an existing mapping in place. New mode skips this
            // whole block and builds a fresh mapping further down.
            if (m_Mode != MappingMode.New)
            {
                // With the first entry of the name list selected, nothing is edited. An error
                // message is shown and the form stays open, before any row has been read or
                // changed.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis TIMSG006"),
                  "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The grid values are written into the object this property returns. That object
                // is also what Save is later called on.
                UserMappings objUserMappings = CommonUtilities.GetInstance().SelectedMapping;
                // When no mapping is selected, every check and write below is skipped. Execution
                // falls through to close the form with OK, so nothing is saved in that case.
                if (objUserMappings != null)
                {
                    GetInstance();
                    // Column headers of the test sheet. Each column chosen in the grid is checked
                    // against them so that a saved mapping never refers to a column the sheet does
                    // not have.
                    Collection<string> m_ExcellColumnName = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    // The header check runs only when a header list came back. A null list skips
                    // the check, and the rows are written without it.
                    if (m_ExcellColumnName != null && objUserMappings != null)
                    {
                        // Starts as false. If the grid has no rows the loop never
                        // runs, the flag stays false and the warning below is shown.
                        bool columnFound = false;
                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            // An empty or "<None>" column, or a non-empty constant, means the field
                            // is unmapped or uses a constant, so it counts as a match. Otherwise the
                            // name must appear exactly in the sheet's header list.
                            if (GridColumn(i) != string.Empty)
                            {
                                columnFound = m_ExcellColumnName.Contains(GridColumn(i));
                            }
                            else
                            {
                                columnFound = true;
                            }
                            // Stops at the first chosen column that is missing from the sheet. One
                            // missing column is enough to block the update.
                            if (!columnFound)
                            {
                                break;
                            }
                        }
                        // columnFound now holds the result for the row the loop stopped on, or for
                        // the last row when every row passed.
                        if (!columnFound)
                        {
                            // Nothing has been written to the mapping yet. Returning here leaves
                            // the grid and the selected mapping as they were, and the form stays
                            // open so the user can pick other columns.
                            MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"),
                         "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    // Each row carries the field name in cell 0, the chosen sheet column in cell
                    // 1, a constant in cell 2 and a function in cell 3. The if/else chain below
                    // adjusts cell 1 according to the field name, and for TxnDate may also clear
                    // cell 2. Only one branch runs per row. Field names are matched with ordinary
                    // case-sensitive string equality, and a field name not listed gets no
                    // clean-up, so its column text is stored as it stands.
                    foreach (DataGridViewRow rItem in dataGridViewMapping.Rows)
                    {
                        // The vendor row is the only row that prompts the user when it maps
                        // nothing, and its prompt can end the whole save.
                        if (rItem.Cells[0].Value.ToString() == "VendorFullName")
                        {
                            // Neither a column nor a constant is set on the vendor row.
                            if (rItem.Cells[1].Value == null && rItem.Cells[2].Value == null)
                            {
                                // m_CustomerNameIndex acts as a switch. While it is 0 the prompt
                                // is shown. After an Ignore answer it becomes 1, so later saves
                                // skip the prompt and go on with the field unmapped for as long as
                                // it stays 1.
                                if (m_CustomerNameIndex == 0)
                                {
                                    string strMsg = "This  Name mapping can not left blank or None." +
                                        "If you click Ignore it will proceed without adding this field in mapping.";
                                    // The answer is compared by the name of its DialogResult
                                    // value, so Cancel and Ignore are told apart by the text
                                    // Convert.ToString gives for those enum members. Any other
                                    // answer takes neither branch, and the save goes on.
                                    DialogResult dr = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                    if (Convert.ToString(dr) == "Cancel")
                                    {
                                        // Cancel keeps the switch at 0 so the prompt appears again
                                        // next time, and it stops the save. Rows handled before
                                        // this one have already been written into the mapping
                                        // object, but Save is not reached.
                                        m_CustomerNameIndex = 0;
                                        rItem.Cells[1].Value = null;
                                        return;
                                    }
                                    else if (Convert.ToString(dr) == "Ignore")
                                    {
                                        // Ignore sets the switch so the question is not asked
                                        // again, and the row goes on with no column.
                                        m_CustomerNameIndex = 1;
                                        rItem.Cells[1].Value = null;
                                    }
                                }
                                // The column cell ends up null whatever the answer. With no
                                // constant either, this row adds 0 to strNullValue.
                                rItem.Cells[1].Value = null;
                            }
                            else
                            {
                                // At least one of column and constant is set here. When the
                                // constant is null the column must be set, so reading its text
                                // cannot hit a null.
                                if (rItem.Cells[2].Value == null)
                                {
                                    // A column of <None> or empty text counts as no vendor name
                                    // and leads to the same prompt as a row with nothing set.
                                    if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_CustomerNameIndex == 0)
                                        {
                                            string strMsg = "This  Name mapping can not left blank or None." +
                                                "If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult dr = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dr) == "Cancel")
                                            {
                                                m_CustomerNameIndex = 0;
                                                rItem.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(dr) == "Ignore")
                                            {
                                                m_CustomerNameIndex = 1;
                                                rItem.Cells[1].Value = null;
                                            }
                                        }
                                        // After the prompt, the row has an empty column and no
                                        // constant, so it adds 0, the same as an untouched row.
                                        rItem.Cells[1].Value = null;
                                    }
                                }
                                else if (rItem.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // A non-empty constant replaces any column choice. A constant
                                    // holding empty text is not null, so it skips the prompt and
                                    // leaves the column as chosen, even if that is <None>.
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "APAccountFullName")
                        {
                            // For this field and most of those below, a column of <None> or empty
                            // text is set to null. It is then stored as an empty string and, with
                            // no constant, counts as unmapped. A null column is left alone, and
                            // the constant is handled after the chain.
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "TxnDate")
                        {
                            // The date row is the only row whose constant is checked for content.
                            // It is skipped entirely when both cells are null.
                            if (rItem.Cells[1].Value != null || rItem.Cells[2].Value != null)
                            {
                                // With no constant, the column is known to be set, and only its
                                // placeholder values are cleared.
                                if (rItem.Cells[2].Value == null)
                                {
                                    if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        rItem.Cells[1].Value = null;
                                    }
                                }
                                else if (rItem.Cells[2].Value.ToString() != string.Empty)
                                {
                                    // The constant is first parsed with the current culture's
                                    // rules. strDate only receives the result and is not read
                                    // afterwards.
                                    DateTime strDate = new DateTime();
                                    if (!DateTime.TryParse(rItem.Cells[2].Value.ToString(), out strDate))
                                    {
                                        bool Success = false;

                                        try
                                        {
                                            // When the culture parse fails, the text gets a second
                                            // try in exactly the dd/MM/yyyy pattern with the
                                            // invariant culture. The parsed value is thrown away.
                                            // Only whether an exception was thrown matters, and
                                            // any exception type counts as failure.
                                            DateTime.ParseExact(rItem.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            Success = true;
                                        }
                                        catch
                                        {
                                            Success = false;
                                        }

                                        // Only a constant that neither parse accepts reaches the
                                        // prompt. A plain word, for example, fails both parses and
                                        // is shown with its value inside the message.
                                        if (!Success)
                                        {
                                            string strMsg = "This TxnDate constant value (" + rItem.Cells[2].Value +
                                                 ") is not valid for this mapping." +
                                                 "If you press cancel this record will not be added to QuickBooks." +
                                                 "If Ignore it will proceed.";
                                            // The answer decides whether the save stops or goes on
                                            // with the constant as typed.
                                            DialogResult dr = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                            if (Convert.ToString(dr) == "Cancel")
                                            {
                                                // Cancel clears both cells of the date row in the
                                                // grid, so the rejected constant is gone when the
                                                // user returns to the grid, and then it stops the
                                                // save.
                                                rItem.Cells[1].Value = null;
                                                rItem.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(dr) == "Ignore")
                                            {
                                                // Ignore clears only the column. The rejected
                                                // constant stays, is saved, and keeps this row
                                                // counting as mapped.
                                                rItem.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "RefNumber")
                        {
                            // Same placeholder clean-up. The reference number keeps a real column
                            // name, and a null column stays null.
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "Memo")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "IsTaxInclude")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "SalesTaxCodeFullName")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ExchangeRate")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "LinkToTxnID")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddAccountFullName")
                        {
                            // The expense line fields below get the same clean-up as the header
                            // fields above. Each is matched by its exact name, so a grid name
                            // spelled differently falls through the chain untouched.
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddAmount")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddMemo")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddCustomerFullName")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddClassFullName")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddSalesTaxCodeFullName")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddBillableStatus")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }

                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddItemFullName")
                        {
                            // Item line fields follow the same rule, which changes only the column
                            // cell and leaves any constant to the check after the chain.
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddDesc")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddQuantity")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddUnitOfMeasure")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddCost")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }

                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddAmount")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddCustomerFullName")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddClassFullName")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddSalesTaxCodeFullName")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddBillableStatus")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddOverrideItemAccountFullName")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddLinkToTxnTxnID")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemLineAddLinkToTxnTxnLineID")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemGroupLineAddItemGroupFullName")
                        {
                            // Group line fields are the last branches. After them, every row,
                            // whatever its field, goes through the constant check below.
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemGroupLineAddQuantity")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        else if (rItem.Cells[0].Value.ToString() == "ItemGroupLineAddUnitOfMeasure")
                        {
                            if (rItem.Cells[1].Value != null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                        }
                        // A non-empty constant always wins over a column, because the column is
                        // cleared so only the constant is stored. For example, a row with column
                        // Amount and constant 10 is stored with an empty column and 10 as its
                        // constant.
                        if (rItem.Cells[2].Value != null)
                        {
                            if (rItem.Cells[2].Value.ToString() != string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                        // Each row's values are set under its field name in three parallel maps,
                        // and null cells are passed as empty strings.
                        objUserMappings.Mappings.Set(rItem.Cells[0].Value.ToString(),
                            rItem.Cells[1].Value == null ? string.Empty : rItem.Cells[1].Value.ToString());
                        // The constant is written even when it failed the date check and the user
                        // chose Ignore.
                        objUserMappings.ConstantMappings.Set(rItem.Cells[0].Value.ToString(),
                            rItem.Cells[2].Value == null ? string.Empty : rItem.Cells[2].Value.ToString());
                        // The function cell is stored too, but it plays no part in the 0 or 1 flag
                        // below. A row whose only value is a function therefore counts as
                        // unmapped.
                        objUserMappings.FunctionMappings.Set(rItem.Cells[0].Value.ToString(),
                            rItem.Cells[3].Value == null ? string.Empty : rItem.Cells[3].Value.ToString());
                        // A constant cell holding empty text is not null, so a row with such a
                        // constant adds 1 even when its column is null.
                        if (rItem.Cells[1].Value == null && rItem.Cells[2].Value == null)
                        {
                            strNullValue = strNullValue + "0";
                        }
                        else
                        {
                            strNullValue = strNullValue + "1";
                        }
                    }
                    // At least one row must map a column or hold a constant cell for the save to
                    // happen.
                    if (strNullValue.Contains("1"))
                    {
                        // By this point the header check has passed whenever a header list was
                        // available, and every prompt has been answered without Cancel.
                        objUserMappings.Save();

                        // flag is set only after a save, here and in the new-mapping path.
                        flag = true;
                        // The name added to the list is the text box text with surrounding white
                        // space removed, not objUserMappings.Name.
                        this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.TrimStart().
                            TrimEnd().Trim());
                        // The success message uses the mapping's stored name as its format
                        // argument.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Weltevia Axis MSG007"), objUserMappings.Name),
                            MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                    }
                    else
                    {
                        // With every row unmapped, nothing is saved and the form stays open. The
                        // row values have still been set on the mapping object.
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), MessageCodes.GetValue("ProductName"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                // This is reached after a save or when no mapping was selected. Setting
                // DialogResult to OK before Close passes that result to the code that showed the
                // form.
                DialogResult = DialogResult.OK;
                Close();
                // The return keeps the new-mapping code below from running after an edit.
                return;
            }
            // New mode builds a mapping from scratch. This path does not check the chosen columns
            // against the test sheet, so any column name in the grid is accepted.
            UserMappings objUserMappings1 = new UserMappings();
            if (objUserMappings1 != null)
            {
                // The name is taken from the text box before the blank-name check, so it may be
                // empty here. That check runs only after all rows are processed.
                objUserMappings1.Name = this.textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                // The import type is stored as the text of the currently selected import type.
                objUserMappings1.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                objUserMappings1.MappingType = ConnectedSoft;
                // Each row goes through the same chain and writes as in the edit path. A Cancel
                // answer to a prompt returns before Save, and the new mapping object is then
                // dropped.
                foreach (DataGridViewRow rItem in dataGridViewMapping.Rows)
                {

                    if (rItem.Cells[0].Value.ToString() == "VendorFullName")
                    {
                        if (rItem.Cells[1].Value == null && rItem.Cells[2].Value == null)
                        {
                            // The prompt switch is the same form field the edit path uses, so an
                            // Ignore answer given there also silences the prompt here.
                            if (m_CustomerNameIndex == 0)
                            {
                                string strMsg = "This  Name mapping can not left blank or None." +
                                    "If you click Ignore it will proceed without adding this field in mapping.";
                                DialogResult dr = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                if (Convert.ToString(dr) == "Cancel")
                                {
                                    m_CustomerNameIndex = 0;
                                    rItem.Cells[1].Value = null;
                                    return;
                                }
                                else if (Convert.ToString(dr) == "Ignore")
                                {
                                    m_CustomerNameIndex = 1;
                                    rItem.Cells[1].Value = null;
                                }
                            }
                            rItem.Cells[1].Value = null;
                        }
                        else
                        {
                            if (rItem.Cells[2].Value == null)
                            {
                                // As in the edit path, <None> or empty text counts as no vendor
                                // and triggers the prompt while the switch is 0.
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string strMsg = "This  Name mapping can not left blank or None." +
                                            "If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult dr = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(dr) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            rItem.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(dr) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            rItem.Cells[1].Value = null;
                                        }
                                    }
                                    rItem.Cells[1].Value = null;
                                }
                            }
                            else if (rItem.Cells[2].Value.ToString() != string.Empty)
                            {
                                // A non-empty constant on the vendor row replaces its column.
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "APAccountFullName")
                    {
                        // Same placeholder clean-up as in the edit path: only a set column of
                        // <None> or empty text is cleared.
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "TxnDate")
                    {
                        // The date row again runs only when a column or a constant is set.
                        if (rItem.Cells[1].Value != null || rItem.Cells[2].Value != null)
                        {
                            if (rItem.Cells[2].Value == null)
                            {
                                if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                                {
                                    rItem.Cells[1].Value = null;
                                }
                            }
                            else if (rItem.Cells[2].Value.ToString() != string.Empty)
                            {
                                DateTime strDate = new DateTime();
                                // The same two-step parse is used: first the current culture, then
                                // exactly dd/MM/yyyy with the invariant culture.
                                if (!DateTime.TryParse(rItem.Cells[2].Value.ToString(), out strDate))
                                {
                                    bool Success = false;

                                    try
                                    {
                                        DateTime.ParseExact(rItem.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        Success = true;
                                    }
                                    catch
                                    {
                                        Success = false;
                                    }

                                    if (!Success)
                                    {
                                        string strMsg = "This TxnDate constant value (" + rItem.Cells[2].Value +
                                             ") is not valid for this mapping." +
                                             "If you press cancel this record will not be added to QuickBooks." +
                                             "If Ignore it will proceed.";
                                        DialogResult dr = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                        if (Convert.ToString(dr) == "Cancel")
                                        {
                                            // Cancel clears the date row's cells in the grid and
                                            // drops the new mapping without saving.
                                            rItem.Cells[1].Value = null;
                                            rItem.Cells[2].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(dr) == "Ignore")
                                        {
                                            // Ignore keeps the rejected constant, which is then
                                            // stored in the new mapping.
                                            rItem.Cells[1].Value = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "RefNumber")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "Memo")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "IsTaxInclude")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "SalesTaxCodeFullName")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ExchangeRate")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "LinkToTxnID")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddAccountFullName")
                    {
                        // Expense line fields get the same clean-up by exact name match.
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddAmount")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddMemo")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddCustomerFullName")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddClassFullName")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddSalesTaxCodeFullName")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ExpenseLineAddBillableStatus")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }


                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddItemFullName")
                    {
                        // Item line fields follow the same rule.
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddDesc")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddQuantity")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddUnitOfMeasure")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddCost")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }

                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddAmount")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddCustomerFullName")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddClassFullName")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddSalesTaxCodeFullName")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddBillableStatus")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddOverrideItemAccountFullName")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddLinkToTxnTxnID")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemLineAddLinkToTxnTxnLineID")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemGroupLineAddItemGroupFullName")
                    {
                        // Group line fields close the chain.
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemGroupLineAddQuantity")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    else if (rItem.Cells[0].Value.ToString() == "ItemGroupLineAddUnitOfMeasure")
                    {
                        if (rItem.Cells[1].Value != null)
                        {
                            if (rItem.Cells[1].Value.ToString() == "<None>" || rItem.Cells[1].Value.ToString() == string.Empty)
                            {
                                rItem.Cells[1].Value = null;
                            }
                        }
                    }
                    // A non-empty constant again replaces the column before the values are
                    // written.
                    if (rItem.Cells[2].Value != null)
                    {
                        if (rItem.Cells[2].Value.ToString() != string.Empty)
                        {
                            rItem.Cells[1].Value = null;
                        }
                    }
                    // The three maps are filled under the field name, with empty strings for null
                    // cells, as in the edit path.
                    objUserMappings1.Mappings.Set(rItem.Cells[0].Value.ToString(),
                        rItem.Cells[1].Value == null ? string.Empty : rItem.Cells[1].Value.ToString());
                    objUserMappings1.ConstantMappings.Set(rItem.Cells[0].Value.ToString(),
                        rItem.Cells[2].Value == null ? string.Empty : rItem.Cells[2].Value.ToString());
                    objUserMappings1.FunctionMappings.Set(rItem.Cells[0].Value.ToString(),
                        rItem.Cells[3].Value == null ? string.Empty : rItem.Cells[3].Value.ToString());
                    // The 0 or 1 flag follows the same rule, so a constant holding empty text
                    // still counts as mapped.
                    if (rItem.Cells[1].Value == null && rItem.Cells[2].Value == null)
                    {
                        strNullValue = strNullValue + "0";
                    }
                    else
                    {
                        strNullValue = strNullValue + "1";
                    }
                }
                // The new mapping is saved only if at least one row maps something.
                if (strNullValue.Contains("1"))
                {
                    // The new mapping becomes the shared selected mapping before the name checks.
                    // It stays selected even if a check below returns without saving.
                    CommonUtilities.GetInstance().SelectedMapping = objUserMappings1;
                    // A blank name stops the save and puts the cursor in the name box. This check
                    // comes after the rows, so any prompt above has already been answered.
                    if (textBoxMappingName.Text.Trim().TrimEnd().TrimStart() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG017"),
                            "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        textBoxMappingName.Focus();
                        return;
                    }
                    // A null MappingsList skips the name-in-use check.
                    if (MappingsList != null)
                    {
                        for (int count = 0; count < MappingsList.Length; count++)
                        {
                            // The list is read up to its first null entry. Names after a null
                            // entry are not compared.
                            if (MappingsList[count] == null)
                            {
                                break;
                            }
                            // Names are compared lower-cased and trimmed, so a name that differs
                            // only in letter case or surrounding spaces counts as already used.
                            // For example, Receipts matches an existing receipts.
                            if (MappingsList[count].ToString().ToLower().TrimStart().TrimEnd().Trim() ==
                                textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                            {
                                // A name already in use stops the save, and the form stays open
                                // for another name.
                                MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG026"), "Weltevia Axis", MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                    }
                    // The new mapping is saved only after it has passed both name checks.
                    objUserMappings1.Save();

                    flag = true;
                    // The trimmed text box name is added to the name list, matching the name
                    // stored on the mapping.
                    this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.TrimStart().
                        TrimEnd().Trim());
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Weltevia Axis MSG007"), objUserMappings1.Name),
                        MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                }
                else
                {
                    // No row maps anything, so nothing is saved and the form stays open.
                    MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), MessageCodes.GetValue("ProductName"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            // Closes with OK after a save. Every failing check above returned before reaching this
            // point.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

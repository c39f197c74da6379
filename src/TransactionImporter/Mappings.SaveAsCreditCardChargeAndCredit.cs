/*
 * Saves the form's mapping grid as a new named mapping, in two near-identical methods, one for
 * credit card charges and one for credit card credits. Each call runs one chain: a guard on the
 * current selection, a modal name dialog, a check that the grid's columns exist in the test sheet,
 * a pass over the rows that cleans grid cells and stores their values, then checks for at least
 * one mapped row, a blank name in New mode and a duplicate name before Save. Both methods write
 * back into the shared grid, append to the mapping combo box and set the flag field only after
 * Save returns.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using BriveVel;
using System.Globalization;


namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region PROTECTED METHODS

        /// <summary>
        /// Saves the current grid as a new named credit card charge mapping. Each grid row holds a
        /// field name in cell 0, a sheet column in cell 1, a constant in cell 2 and a function in
        /// cell 3. The method changes those grid cells as it goes, so the cleanup stays visible in
        /// the grid even when the save stops partway.
        /// </summary>
        protected void SaveAsCreditCardCharge()
        {
            // Starts empty and gains one character per grid row in the row pass. If the column
            // check is skipped and the grid has no rows, it stays empty, holds no "1" and leads to
            // the nothing-to-save message.
            string checkvalues = String.Empty;


            // Index 0 with the name box hidden means no stored mapping is selected and no new one
            // is being typed, so there is nothing to save under another name.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible != true)
            {
                // This guard runs before the name dialog is created, so when it holds no name is
                // asked for and no grid cell is touched.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"),
                    "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A new dialog object is made on every call, and its mapName is read only after
            // ShowDialog has returned OK.
            MessageMapping mappingfileName = new MessageMapping();
            // The new name comes from this dialog. Any result other than OK leaves the method
            // without touching the grid.
            DialogResult drEmail = mappingfileName.ShowDialog();

            if (drEmail == DialogResult.OK)
            {
                // The same dialog value also becomes the mapping's Name below. This copy is used
                // only in the duplicate check, where it is trimmed and lower-cased, while the Name
                // assigned below keeps the text as typed.
                String newMappingNames = mappingfileName.mapName;
                // The selected mapping is read once here. When it is null, the column check below
                // is skipped and nothing is copied into the new mapping before the grid rows are
                // stored.
                UserMappings maps = CommonUtilities.GetInstance().SelectedMapping;
                // Nothing is written for this object until the Save call near the end, so every
                // return before that point drops it.
                UserMappings newTableMapping = new UserMappings();
                GetInstance();

                // Column names are read from the test sheet so the mapping is only saved against a
                // sheet that holds every column it refers to.
                Collection<string> columns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                // When either the column list or the selected mapping is null, this column check
                // is skipped.
                if (columns != null && maps != null)
                {
                    Boolean bExists = false;
                    // bExists is set again for each entry, so after the loop it reflects the first
                    // missing column, or true when every entry is present. With no grid rows at all
                    // it stays false and the warning below is shown.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        // An empty entry means the field is not mapped to a column, so it counts
                        // as present.
                        if (GridColumn(i) != String.Empty)
                        {
                            // Collection<string>.Contains uses the default string equality, which
                            // is exact and case-sensitive, so a grid entry "date" does not match a
                            // sheet column "Date" and stops the save.
                            bExists = columns.Contains(GridColumn(i));
                        }
                        else
                        {
                            bExists = true;
                        }
                        // Without this break a later present column would set bExists back to
                        // true: for entries "Missing" then "Amount", the value would go false,
                        // then true, and the missing column would be hidden.
                        if (bExists == false)
                            break;
                    }
                    if (bExists == false)
                    {
                        // The warning and return come before the row pass, so a failed column
                        // check leaves every grid cell as the user set it.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"),
                            "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // The name is taken from the dialog, not from the name text box.
                newTableMapping.Name = mappingfileName.mapName;
                // The NameValueCollection copy constructor copies the entries, so the Set calls
                // below change only the new mapping and leave the selected one as it was.
                if (maps != null)
                {
                    // Field names held by the selected mapping but absent from the grid keep their
                    // copied column values. Names also present in the grid are replaced below,
                    // because Set overwrites any values already held under that key.
                    newTableMapping.Mappings = new System.Collections.Specialized.NameValueCollection(maps.Mappings);
                    // Only the column collection and the mapping type are taken from the selected
                    // mapping; constant and function entries are set from the grid rows below.
                    newTableMapping.MappingType = maps.MappingType;
                }

                // Every row is normalised before being stored. A column of "<None>" or an empty
                // string becomes null, so it is saved as an empty string and counted as unmapped
                // below.
                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                    // The field name in cell 0 is matched exactly and case-sensitively. A name
                    // with no case here skips the cleanup and goes straight to the constant check
                    // and the Set calls below.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        // Every case except TxnDate runs the same two-step test on cell 1 only.
                        // The null is written into the grid cell itself, so the cleared choice
                        // remains in the grid after the method returns.
                        case "AccountFullName":
                            // Testing for null first matters because calling ToString on a null
                            // Value would throw.
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    // Clearing to null rather than to an empty string makes this
                                    // row count as unmapped in the row counter below, unless it
                                    // also has a constant.
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        // As with AccountFullName, a constant typed for this field is left as
                        // entered and is not checked; only the column cell is cleaned.
                        case "PayeeEntityFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        // TxnDate is the only field whose constant is checked. A date constant
                        // that cannot be read would otherwise be saved and only fail at import.
                        case "TxnDate":

                            // A row with neither a column nor a constant needs no change.
                            if(dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                // With no constant the column cell is not null here, because of
                                // the check above, so it is safe to call ToString on it.
                                if (dr.Cells[2].Value == null)
                                {
                                    if (dr.Cells[1].Value.ToString() == "<None>" ||
                                        dr.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                else if (dr.Cells[2].Value.ToString() != String.Empty)
                                {
                                    DateTime result;
                                    // The constant is first parsed in the current culture. If that
                                    // fails, it is parsed in the fixed day-first form, so
                                    // "25/12/2020" is accepted even under a month-first culture.
                                    if(DateTime.TryParse(dr.Cells[2].Value.ToString(), out result) == false)
                                    {
                                        Boolean isvalidDate;
                                        try
                                        {
                                            // Only whether this call throws is used. The format
                                            // needs two digits for day and month and four for the
                                            // year, so "25/12/2020" passes while "31/02/2020"
                                            // throws, as February has no 31st day.
                                            DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy",CultureInfo.InvariantCulture);
                                            isvalidDate = true;
                                        }
                                        catch
                                        {
                                            // The bare catch turns any exception from ParseExact
                                            // into a failed check, so the user is asked what to do
                                            // instead of the save ending with an error.
                                            isvalidDate = false;
                                        }

                                        if (isvalidDate == false)
                                        {
                                            // The constant is placed into the prompt as typed, so
                                            // the user sees exactly which value failed both
                                            // parses.
                                            String msg = "This TxnDate constant value (" + dr.Cells[2].Value +
                                                         ") is not valid for this mapping." +
                                                         "If you press cancel this record will not be added to QuickBooks." +
                                                         "If Ignore it will proceed.";
                                            // The DialogResult returned here is turned into text
                                            // by Convert.ToString below, which yields the enum
                                            // member name such as "Cancel" or "Ignore".
                                            DialogResult ibk = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel clears both cells of this row and leaves
                                            // without saving. Rows handled before this one keep
                                            // their cleanup in the grid.
                                            if (Convert.ToString(ibk) == "Cancel")
                                            {
                                                dr.Cells[1].Value = null;
                                                dr.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(ibk) == "Ignore")
                                            {
                                                // Ignore keeps the unreadable constant, so it is
                                                // saved as typed. Any other result leaves both cells
                                                // as they are; the constant is non-empty, so the
                                                // constant step below clears the column anyway and
                                                // the row is stored as with Ignore.
                                                dr.Cells[1].Value = null;
                                            }
                                        }

                                    }
                                }

                            }
                            break;
                        case "RefNumber":
                            // The remaining cases, from RefNumber to OverrideItemAccountFullName,
                            // repeat the AccountFullName cleanup, each for its own field name.
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "Memo":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        // IsTaxIncluded gets no value check of its own: only "<None>" and empty
                        // column text are cleared, and any other column name or constant is kept
                        // as given.
                        case "IsTaxIncluded":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        // SalesTaxCodeFullName must equal the field name in cell 0 exactly for
                        // this cleanup to run.
                        case "SalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        // ExchangeRate is not parsed here; a constant such as "abc" is stored as
                        // typed, because only TxnDate constants are checked.
                        case "ExchangeRate":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;

                        // The expense fields are cleaned one by one in the same way. Each row
                        // matches at most one case, so the order of the cases does not change the
                        // result.
                        case "ExpenseAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ExpenseAmount":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;

                        case "ExpenseMemo":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ExpenseCustomerFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ExpenseClassFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;

                        case "ExpenseSalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ExpenseBillableStatus":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        // Item rows are treated like expense rows: only the column cell is
                        // cleaned, and constants pass through untouched.
                        case "ItemFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "Description":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        // Quantity is not parsed either; any constant text reaches the stored
                        // mapping as typed.
                        case "Quantity":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "UnitOfMeasure":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "Cost":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemAmount":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemCustomerFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemClassFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemSalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemBillableStatus":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        // OverrideItemAccountFullName is the last listed field; rows with any
                        // other name reach the steps below without cleanup.
                        case "OverrideItemAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                    }

                    // A non-empty constant always wins over a column. For example, a column "Date"
                    // with a constant "01/02/2020" is stored with an empty column entry and the
                    // constant.
                    if (dr.Cells[2].Value != null)
                    {
                        // The null test must come first, as ToString on a null constant would
                        // throw. A constant of "" fails this second test, so the column choice
                        // stays.
                        if (dr.Cells[2].Value.ToString() != String.Empty)
                        {
                            // The cell itself is cleared, so the grid keeps only the constant for
                            // this row once the method returns.
                            dr.Cells[1].Value = null;
                        }
                    }

                    // Set writes a value for every row, so fields with nothing mapped are still
                    // stored, as empty strings.
                    newTableMapping.Mappings.Set(dr.Cells[0].Value.ToString(),
                                                 string.Format("{0}", dr.Cells[1].Value == null
                                                                          ? String.Empty
                                                                          : dr.Cells[1].Value.ToString()));

                    // A null constant and an empty constant are both stored as "". The row counter
                    // below still tells them apart: a row with no column and constant "" adds "1",
                    // while the same row with a null constant adds "0".
                    newTableMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(),
                                                         string.Format("{0}", dr.Cells[2].Value == null
                                                                                  ? String.Empty
                                                                                  : dr.Cells[2].Value.ToString()));

                    // A function of "<None>" is stored as an empty string, the same as no
                    // function.
                    newTableMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(),
                                                         string.Format("{0}", dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? String.Empty : dr.Cells[3].Value.ToString()));

                    // One character is added per row: "0" when the row has neither a column nor a
                    // constant, "1" otherwise. Rows "0","1","0" give "010", which counts as
                    // something to save.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                    {
                        // For example, a row whose column was "<None>", cleared to null above, and
                        // whose constant is null adds "0".
                        checkvalues += "0";
                    }
                    else
                    {
                        // A row adds "1" here when it kept a column name, when it has any non-null
                        // constant, or both.
                        checkvalues += "1";
                    }
                }

                // A mapping is only saved when at least one row has a column or a constant.
                // Otherwise the user is told there is nothing to save.
                if (checkvalues.Contains("1"))
                {
                    // In New mode the name text box must also hold a non-blank value before the
                    // mapping is stored.
                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == "")
                    {
                        // This check runs after the row pass, so when it returns the grid rows are
                        // already cleaned and the values built, but nothing is saved.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }


                    // A null list skips the duplicate check, and the save goes ahead under the
                    // dialog name.
                    if (MappingsList != null)
                    {
                        // Names are compared case-insensitively with surrounding spaces trimmed,
                        // so " Visa " matches "visa". The scan stops at the first null entry, and
                        // names after it are not compared.
                        for (int index = 0; index < MappingsList.Length; index++)
                        {
                            // The first null slot is taken as the end of the stored names; slots
                            // after it are never read.
                            if (MappingsList[index] == null)
                            {
                                break;
                            }
                            else if (MappingsList[index].ToString().ToLower().Trim() == newMappingNames.ToLower().Trim())
                            {
                                // The duplicate warning ends the method without reopening the name
                                // dialog, so another name needs a new save.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    // The import type is read only now, after every check has passed, so it is the
                    // type selected at the moment of saving.
                    newTableMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // The new name is added to the list only after Save returns. If Save throws,
                    // the list and flag are left unchanged.
                    newTableMapping.Save();
                    // flag is a field of the form; each return above leaves it unchanged, so it is
                    // set only on this path.
                    flag = true;
                    comboBoxMappingNames.Items.Add(newTableMapping.Name);
                    // The message text is looked up by key and given the new name as the single
                    // string.Format argument.
                    MessageBox.Show(
                        string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newTableMapping.Name), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Reached when every row added "0", or when the grid had no rows and the
                    // column check was skipped. Nothing is saved, but cells cleared in the row
                    // pass stay cleared.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"),
                                    "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Saves the current grid as a new named credit card credit mapping. It follows the same
        /// steps and rules as the charge save above, except that the tax code row is matched by the
        /// field name SalesTaxCodeRefFullName. The case labels must match the field names in the
        /// grid rows, or the "&lt;None&gt;" cleanup is skipped for that row.
        /// </summary>
        protected void SaveAsCreditCardCredit()
        {
            // Each grid row appends "0" or "1" to this string; only whether it contains a "1" is
            // tested later, not its length or order.
            string checkvalues = String.Empty;


            // Index 0 with the name box hidden means no stored mapping is selected and no new one
            // is being typed.
            if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible != true)
            {
                // When the guard holds, the method stops here before any dialog is shown or grid
                // cell changed.
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"),
                    "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Closing this dialog with anything but OK ends the method with nothing changed, since
            // all later work sits inside the OK branch.
            MessageMapping mappingfileName = new MessageMapping();
            DialogResult drEmail = mappingfileName.ShowDialog();

            if (drEmail == DialogResult.OK)
            {
                // Kept only for the duplicate-name comparison near the end.
                String newMappingNames = mappingfileName.mapName;
                // A null selected mapping turns off both the sheet column check and the copy of
                // existing column entries.
                UserMappings maps = CommonUtilities.GetInstance().SelectedMapping;
                UserMappings newTableMapping = new UserMappings();
                GetInstance();

                // Every mapped column must exist in the test sheet before anything is stored. An
                // empty entry counts as present.
                Collection<string> columns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                // Without both a column list and a selected mapping, columns absent from the sheet
                // do not stop the save.
                if (columns != null && maps != null)
                {
                    Boolean bExists = false;
                    // bExists ends as false at the first missing column, and also when there are
                    // no grid rows at all.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if (GridColumn(i) != String.Empty)
                        {
                            // The match is exact and case-sensitive, the default string equality
                            // used by Collection<string>.Contains.
                            bExists = columns.Contains(GridColumn(i));
                        }
                        else
                        {
                            bExists = true;
                        }
                        // Stopping at the first miss keeps bExists false; a later match would
                        // otherwise reset it to true.
                        if (bExists == false)
                            break;
                    }
                    if (bExists == false)
                    {
                        // No grid cell has been changed yet when this warning returns.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"),
                            "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // The saved name is the dialog text as typed, without trimming.
                newTableMapping.Name = mappingfileName.mapName;
                if (maps != null)
                {
                    // The copied collection is separate from the selected mapping's, so the Set
                    // calls below leave the selected mapping's column entries as they were, while
                    // grid field names overwrite copied ones under the same key.
                    newTableMapping.Mappings = new System.Collections.Specialized.NameValueCollection(maps.Mappings);
                    newTableMapping.MappingType = maps.MappingType;
                }

                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                    // A row with a null field name would make this ToString throw, so every grid
                    // row is expected to carry a name in cell 0.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        // Each case other than TxnDate clears a "<None>" or empty column to null
                        // in the grid cell and leaves the constant alone.
                        case "AccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

            break;
                        case "PayeeEntityFullName":
                            // A null column is skipped, since ToString on it would throw.
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "TxnDate":

                            // Only the TxnDate constant is checked. It is parsed in the current
                            // culture first, then in the fixed day-first form.
                            if(dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value == null)
                                {
                                    // Reached only with a null constant, which means the outer
                                    // test passed on a non-null column.
                                    if (dr.Cells[1].Value.ToString() == "<None>" ||
                                        dr.Cells[1].Value.ToString() == String.Empty)
                                    {
                                        dr.Cells[1].Value = null;
                                    }
                                }
                                else if (dr.Cells[2].Value.ToString() != String.Empty)
                                {
                                    DateTime result;
                                    // A constant in a form the current culture reads, such as
                                    // "2020-12-25", passes here and skips the prompt.
                                    if(DateTime.TryParse(dr.Cells[2].Value.ToString(), out result) == false)
                                    {
                                        Boolean isvalidDate;
                                        try
                                        {
                                            // The exact form rejects "1/12/2020", since dd and MM
                                            // each need two digits; such a value is rejected
                                            // outright only if the culture parse failed too.
                                            DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy",CultureInfo.InvariantCulture);
                                            isvalidDate = true;
                                        }
                                        catch
                                        {
                                            // Any exception counts as an invalid date, and the
                                            // user is then asked what to do.
                                            isvalidDate = false;
                                        }

                                        if (isvalidDate == false)
                                        {
                                            String msg = "This TxnDate constant value (" + dr.Cells[2].Value +
                                                         ") is not valid for this mapping." +
                                                         "If you press cancel this record will not be added to QuickBooks." +
                                                         "If Ignore it will proceed.";
                                            // The prompt is shown once for each TxnDate row whose
                                            // constant fails both parses; two such rows would ask
                                            // twice.
                                            DialogResult ibk = CommonUtilities.ShowMappingMessage(msg, MessageBoxIcon.Warning);
                                            // Cancel clears this row's cells and stops before
                                            // saving. Ignore keeps the constant and drops the
                                            // column.
                                            if (Convert.ToString(ibk) == "Cancel")
                                            {
                                                dr.Cells[1].Value = null;
                                                dr.Cells[2].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(ibk) == "Ignore")
                                            {
                                                // Ignore clears only the column, so the invalid
                                                // constant is kept and saved. A result other than
                                                // Cancel or Ignore changes nothing here, and the
                                                // constant step below clears the column anyway.
                                                dr.Cells[1].Value = null;
                                            }
                                        }

                                    }
                                }

                            }
                            break;
                        case "RefNumber":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "Memo":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "IsTaxIncluded":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "SalesTaxCodeRefFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        // Like every field but TxnDate, ExchangeRate constants are stored without
                        // any parse or range check.
                        case "ExchangeRate":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;

                        case "ExpenseAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ExpenseAmount":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;

                        case "ExpenseMemo":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ExpenseCustomerFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ExpenseClassFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;

                        case "ExpenseSalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ExpenseBillableStatus":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "Description":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "Quantity":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "UnitOfMeasure":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "Cost":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemAmount":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemCustomerFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemClassFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemSalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "ItemBillableStatus":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                        case "OverrideItemAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" ||
                                    dr.Cells[1].Value.ToString() == String.Empty)
                                {
                                    dr.Cells[1].Value = null;
                                }
                            }

                            break;
                    }

                    // A non-empty constant always replaces the column for that row.
                    if (dr.Cells[2].Value != null)
                    {
                        // A constant of "" fails this test, so a row can keep a column together
                        // with an empty constant.
                        if (dr.Cells[2].Value.ToString() != String.Empty)
                        {
                            // The grid cell itself is set to null, so the column choice is gone
                            // from the grid as well as from the stored mapping.
                            dr.Cells[1].Value = null;
                        }
                    }

                    // Set replaces any value copied from the selected mapping under the same field
                    // name, so the grid's value wins for every field it lists.
                    newTableMapping.Mappings.Set(dr.Cells[0].Value.ToString(),
                                                 string.Format("{0}", dr.Cells[1].Value == null
                                                                          ? String.Empty
                                                                          : dr.Cells[1].Value.ToString()));

                    // Null constants are stored as "", the same as an empty constant.
                    newTableMapping.ConstantMappings.Set(dr.Cells[0].Value.ToString(),
                                                         string.Format("{0}", dr.Cells[2].Value == null
                                                                                  ? String.Empty
                                                                                  : dr.Cells[2].Value.ToString()));

                    // The null test comes first in the condition, so Equals is never called on a
                    // null function cell; "<None>" and null both store as "".
                    newTableMapping.FunctionMappings.Set(dr.Cells[0].Value.ToString(),
                                                         string.Format("{0}", dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? String.Empty : dr.Cells[3].Value.ToString()));

                    // The result has one character per row, and a "1" anywhere allows the save.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                    {
                        // For example, rows (column "Date", no constant) and (no column, no
                        // constant) give "10".
                        checkvalues += "0";
                    }
                    else
                    {
                        checkvalues += "1";
                    }
                }

                // Even a single "1", as in "0010", lets the save go on.
                if (checkvalues.Contains("1"))
                {
                    // The name box is checked only in New mode; in other modes an empty name box
                    // does not stop the save.
                    if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == "")
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }


                    // A null list skips the name comparison entirely.
                    if (MappingsList != null)
                    {
                        // The duplicate name check ignores case and surrounding spaces, and it
                        // stops at the first null entry.
                        for (int index = 0; index < MappingsList.Length; index++)
                        {
                            if (MappingsList[index] == null)
                            {
                                break;
                            }
                            else if (MappingsList[index].ToString().ToLower().Trim() == newMappingNames.ToLower().Trim())
                            {
                                // This warning returns after the row pass, so the grid stays
                                // cleaned while nothing is saved.
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    // The import type selected at this moment is stored with the mapping.
                    newTableMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    // The name is added to the list and the flag is set only after Save returns.
                    newTableMapping.Save();
                    // Every earlier return leaves flag as it was.
                    flag = true;
                    comboBoxMappingNames.Items.Add(newTableMapping.Name);
                    // The looked-up message is formatted with the new name as its only argument.
                    MessageBox.Show(
                        string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newTableMapping.Name), "Zed Axis",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Shown when no row has a column or a constant; any cleanup already made in
                    // the grid stays.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"),
                                    "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion
    }
}

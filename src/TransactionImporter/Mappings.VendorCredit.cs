/*
 * Validates the vendor credit mapping grid and stores it, either into the mapping already selected
 * in the shared utilities instance or into a newly built one. Both modes run the same per-row
 * pass. It first rewrites the grid cells in place, turning placeholder column choices into null
 * and letting a constant displace a column, and only then copies the cells into the mapping's
 * column, constant and function sets, keyed by field name. A string with one character per row
 * records which rows carry data, and it gates the save. After a save, the shared flag field is
 * set, the name combo gains an entry and the dialog closes with OK; every failed check returns
 * early and leaves the form open.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using Microsoft.Win32;
using EDI.Constant;
using BriveVel;
using System.Data.OleDb;
using System.Globalization;
namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Saves the vendor credit mapping from the grid. Each grid row is one field: cell 0 is the
        /// field name, cell 1 the spreadsheet column, cell 2 a constant value and cell 3 a
        /// function. When the mode is not New, the mapping already selected is updated. In New mode
        /// a fresh mapping is built, and its name must not be blank or repeat an existing one. The
        /// dialog closes with OK only after a save, or when there is no selected mapping to update.
        /// </summary>
        protected void SaveVendorCreditMapping()
        {
            // This holds one character per grid row: "0" when the row has neither a column nor a
            // constant, and "1" otherwise. For example, three rows where only the second is filled
            // give "010". The mapping is saved only if at least one "1" is present.
            string Values = string.Empty;
            // The mode decides which of the two branches below runs, and any mode other than New
            // is handled as an update of an existing mapping.
            if (m_Mode != MappingMode.New)
            {
                // Index 0 of the names combo is treated as "no mapping chosen". In that case
                // nothing is changed and the user is told to pick one.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    // The message is shown with a Stop icon, and the method returns before the
                    // grid or any mapping is read, so the form stays open with its cells
                    // unchanged.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
            }

            // Reaching this point in update mode means an entry other than the first one in the
            // names combo is selected.
            if (m_Mode != MappingMode.New)
            {
                // When nothing is selected, the dialog still closes with OK, so the caller sees
                // success even though nothing was saved.
                UserMappings mapping = CommonUtilities.GetInstance().SelectedMapping;
                // The object written to below is the one held by the shared utilities instance;
                // the combo index above is only checked and is not used to look it up.
                if (mapping == null)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                    return;
                }
                GetInstance();
                // The columns of the test sheet are used to confirm that every column chosen in the
                // grid still exists before the mapping is overwritten.
                Collection<string> ExcelColumns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                // If the sheet's column list is null, the whole column check is skipped and the
                // save goes on with whatever columns the grid holds.
                if (ExcelColumns != null && mapping != null)
                {
                    bool columnFound = false;
                    // The loop stops at the first non-empty grid column that is missing from the
                    // sheet. An empty entry counts as a match, so unmapped fields never block the
                    // save. If the grid has no rows, columnFound stays false and the warning below
                    // is shown.
                    for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        // A row's chosen column is tested against the sheet list only when it is
                        // non-empty.
                        if (GridColumn(i) != string.Empty)
                        {
                            // Contains on a string collection uses ordinary string equality, which
                            // is case-sensitive, so a grid column "Amount" does not match a sheet
                            // column "amount" and stops the save.
                            columnFound = ExcelColumns.Contains(GridColumn(i));
                        }
                        else
                        {
                            // A row with no column chosen, such as a field set only by a constant,
                            // passes the check.
                            columnFound = true;
                        }
                        // columnFound is overwritten for each row, so after the loop it reflects
                        // only the last row examined; breaking on the first false keeps that value
                        // false whenever any column is missing.
                        if (!columnFound)
                        {
                            break;
                        }
                    }
                    // A grid column is missing from the current sheet, so the update stops
                    // before any grid value is written into the mapping.
                    if (!columnFound)
                    {
                        // The warning returns before the row loop, so neither the grid nor the
                        // selected mapping object is changed.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // Each row is handled in three steps in this order: cleanup of the column cell for
                // its field, then the constant-over-column rule, then the copy into the mapping.
                // The copy has to come last so that it stores the cleaned values.
                foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                {
                    // Cell 0 must hold a field name, because ToString is called on it without a
                    // null check. Names not listed here skip straight to the common handling after
                    // the switch.
                    switch (row.Cells[0].Value.ToString())
                    {
                        // Field names are matched exactly and case-sensitively, so a row named
                        // "vendorfullname" would fall through with no cleanup.
                        case "VendorFullName":
                            if (row.Cells[1].Value != null)
                            {
                                // "<None>" and an empty string both mean no column was chosen.
                                // Setting the cell to null makes the field count as unmapped in
                                // the "0"/"1" flag and store an empty string.
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    // Nulling the grid cell also changes what the user sees: after
                                    // the save, this row's column cell is empty rather than
                                    // showing "<None>".
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // This is the same column cleanup as VendorFullName. A real column name
                        // such as "Account" is left as it is and stored in the column set.
                        case "APAccountFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "TxnDate":
                            // TxnDate is the only field whose constant is checked, because it has
                            // to be read as a date.
                            if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                            {
                                // The branch is picked by testing the constant cell for null, not
                                // for empty text, so a constant of "" goes to the else branch.
                                if (row.Cells[2].Value == null)
                                {
                                    // Here the constant is null, so the outer test guarantees cell
                                    // 1 is non-null before ToString is called on it.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // Placeholder text in the column of a TxnDate row without
                                        // a constant is cleared exactly as for the other fields.
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // With an empty-string constant nothing below runs, so the
                                    // column cell keeps its text unchanged, even "<None>", and
                                    // that text is what gets stored.
                                    if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        DateTime date = new DateTime();
                                        // A constant is accepted if it parses under the current
                                        // culture. Failing that, it is accepted if it matches
                                        // exactly "dd/MM/yyyy" under the invariant culture, so
                                        // "25/12/2020" passes even where the machine culture reads
                                        // month first.
                                        if (!(DateTime.TryParse(row.Cells[2].Value.ToString(), out date)))
                                        {
                                            // Flag records whether the fallback exact format
                                            // succeeded. It starts false and becomes true only if
                                            // ParseExact returns without throwing.
                                            bool Flag = false;
                                            try
                                            {
                                                // ParseExact throws on any mismatch, including a
                                                // value that fits the pattern but names an
                                                // impossible day. For example, "31/02/2020" fits
                                                // "dd/MM/yyyy" but has no 31st of February, so it
                                                // throws, Flag stays false and the warning appears.
                                                DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                // This line is reached only when ParseExact returned
                                                // normally.
                                                Flag = true;
                                            }
                                            catch
                                            {
                                                // Every exception from the exact parse is caught
                                                // here, not only a format error.
                                                Flag = false;
                                            }
                                            if (!Flag)
                                            {
                                                // The constant is embedded in the warning text as
                                                // the grid holds it, so the user sees the exact
                                                // value that failed both parses.
                                                string message = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                                // The dialog comes from the shared helper, and only
                                                // the Cancel and Ignore results are acted on below.
                                                // Any other result leaves both cells as they are,
                                                // after which the non-empty constant still displaces
                                                // the column.
                                                DialogResult dr = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                // The dialog result is compared by its enum name.
                                                // Cancel clears both the column and the constant,
                                                // then leaves the method without saving, so rows
                                                // already processed stay modified in the grid and in
                                                // the mapping object.
                                                if (Convert.ToString(dr) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(dr) == "Ignore")
                                                {
                                                    // Ignore keeps the unparsed constant and drops only
                                                    // the column. The constant is written into the
                                                    // mapping as it stands.
                                                    row.Cells[1].Value = null;
                                                }
                                            }

                                        }

                                    }
                                }
                            }
                            // A TxnDate constant that parsed, under either the current culture or
                            // the exact format, is kept, and the column is cleared later by the
                            // constant-over-column rule.
                            break;
                        // RefNumber gets the same placeholder cleanup. A column of "<None>"
                        // becomes null, and the row then counts as unmapped unless it has a
                        // constant.
                        case "RefNumber":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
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
                        // Cell values are handled only through ToString here, so a column cell
                        // holding a non-string object is compared and stored in its text form.
                        case "IsTaxIncluded":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "VendorCreditSalesTaxCodeName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Only the column cell is cleaned. A constant exchange rate is stored as
                        // typed, with no numeric check, unlike the date check on TxnDate.
                        case "ExchangeRate":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "AccountFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // ExpenseAmount likewise gets no numeric check on its constant; only the
                        // placeholder column text is cleared.
                        case "ExpenseAmount":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ExpenseMemo":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // Header-level customer names (here) and line-level ones
                        // (ItemCustomerFullName below) are cleaned the same way and stored under
                        // separate keys.
                        case "CustomerFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ClassFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "SalesTaxCodeFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "BillableStatus":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // The item line fields from here down follow the same cleanup, and each is
                        // stored under its own field name, so the item and expense versions of a
                        // field stay apart.
                        case "ItemRefFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Description":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Quantity":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "UnitOfMeasure":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "Cost":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemAmount":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemCustomerFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemClassFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemSalesTaxCodeFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        case "ItemBillableStatus":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                        // This is the last named case. A grid row whose field name is not listed
                        // gets no placeholder cleanup, so a "<None>" column on such a row is
                        // stored as that text.
                        case "OverrideItemAccountFullName":
                            if (row.Cells[1].Value != null)
                            {
                                if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                            }
                            break;
                    }
                    // A non-empty constant always wins over a column, so the stored mapping never
                    // holds both for one field. A constant that is null or empty leaves the column
                    // as it is.
                    if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                    {
                        // Example: a row with column "Date" and constant "01/01/2021" ends with
                        // its column null. It stores "" in the column set and "01/01/2021" in the
                        // constant set, and it adds "1".
                        row.Cells[1].Value = null;
                    }

                    // All three mapping sets are written for every row, with null stored as an
                    // empty string, so fields that were cleared overwrite the values previously
                    // stored.
                    mapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                    mapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                    mapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());
                    // A constant that is an empty string, rather than null, still counts as filled
                    // here, so such a row adds "1" even though it stores nothing.
                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                    {
                        // Example: rows VendorFullName (column "Vendor"), Memo (nothing) and
                        // TxnDate (constant "01/01/2021") build "101". That string contains "1",
                        // so the save goes ahead.
                        Values += "0";
                    }
                    else
                    {
                        Values += "1";
                    }

                }

                // At least one row must carry a column or a constant; a function on its own does
                // not count toward this.
                if (Values.Contains("1"))
                {
                    // The row loop has already updated the selected mapping object in memory
                    // before this call, and Save is what persists it.
                    mapping.Save();
                    // flag is set only after Save returns, so an exception thrown by Save leaves
                    // it unchanged and skips the combo update and the closing code.
                    flag = true;
                    // The trimmed text of the name box is added to the combo again even when an
                    // existing mapping is updated, so the same name can appear more than once in
                    // the list.
                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
                    // The confirmation text is formatted with mapping.Name, the name stored on the
                    // selected mapping, which in update mode need not equal the text currently in
                    // the name box.
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // This path returns without calling Save. The row loop has already written the
                    // emptied values into the selected mapping object and cleaned the grid cells,
                    // so those in-memory changes remain.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // When nothing is filled in, these indexes are reset and the dialog stays open
                    // without saving.
                    m_CustomerNameIndex = 0;
                    m_RefNumIndex = 0;
                    m_ItemNameIndex = 0;
                    // Returning here leaves the dialog open with the grid as cleaned, so the user
                    // can fill in a column or constant and save again.
                    return;
                }
            }
            else
            {
                {
                    // This is the New mode path. The new mapping takes its name from the trimmed
                    // text box, its import type from the current selection, and its mapping type
                    // from the connected software.
                    UserMappings mapping = new UserMappings();
                    if (mapping != null)
                    {
                        // The name is assigned before any validation; a blank name is caught only
                        // after the row pass.
                        mapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                        // The import type is stored as the text form of the current selection in
                        // the shared utilities instance.
                        mapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                        mapping.MappingType = this.ConnectedSoft;
                        // Unlike update mode, no check against the sheet's column names is made
                        // before the rows are copied.
                        foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                        {
                            // The per-row cleanup and date check repeat the update path exactly.
                            // Any change made to one copy has to be made to the other, or new and
                            // updated mappings will be stored differently.
                            switch (row.Cells[0].Value.ToString())
                            {
                                // Field names are matched with the same exact, case-sensitive
                                // comparison as in the update path.
                                case "VendorFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "APAccountFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "TxnDate":
                                    if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value == null)
                                        {
                                            if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        else
                                        {
                                            // As in the update path, an empty-string constant
                                            // skips the date check and leaves the column cell's
                                            // text untouched.
                                            if (row.Cells[2].Value.ToString() != string.Empty)
                                            {
                                                DateTime date = new DateTime();
                                                if (!(DateTime.TryParse(row.Cells[2].Value.ToString(), out date)))
                                                {
                                                    bool Flag = false;
                                                    try
                                                    {
                                                        // This is the same fallback as before: TryParse
                                                        // under the current culture first, then "dd/MM/yyyy"
                                                        // under the invariant culture, with any exception
                                                        // meaning the value is rejected.
                                                        DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                        Flag = true;
                                                    }
                                                    catch
                                                    {
                                                        Flag = false;
                                                    }
                                                    if (!Flag)
                                                    {
                                                        string message = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping." + "If you press cancel this record will not be added to QuickBooks." + "If Ignore it will proceed.";
                                                        // The warning appears while the new mapping exists
                                                        // only in memory, so Cancel discards it entirely;
                                                        // only the grid cells already cleaned keep their new
                                                        // values.
                                                        DialogResult dr = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                                        // Cancel here leaves the method before any name
                                                        // check or save, so the new mapping is never stored.
                                                        // However, it has not yet been assigned as the
                                                        // selected mapping at this point.
                                                        if (Convert.ToString(dr) == "Cancel")
                                                        {
                                                            // Cancel clears both cells of the TxnDate row in the
                                                            // grid, so a later save treats the date as unmapped
                                                            // unless the user enters it again.
                                                            row.Cells[1].Value = null;
                                                            row.Cells[2].Value = null;
                                                            return;
                                                        }
                                                        else if (Convert.ToString(dr) == "Ignore")
                                                        {
                                                            // Ignore keeps the constant, and the
                                                            // constant-over-column rule then stores it in place
                                                            // of any column.
                                                            row.Cells[1].Value = null;
                                                        }
                                                    }

                                                }


                                            }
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
                                case "Memo":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "IsTaxIncluded":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "VendorCreditSalesTaxCodeName":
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
                                case "AccountFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ExpenseAmount":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ExpenseMemo":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "CustomerFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ClassFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "SalesTaxCodeFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "BillableStatus":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ItemRefFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "Description":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "Quantity":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "UnitOfMeasure":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "Cost":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ItemAmount":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ItemCustomerFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ItemClassFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ItemSalesTaxCodeFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                case "ItemBillableStatus":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                // As in the update path, this is the last named field, and rows
                                // with other names skip the placeholder cleanup.
                                case "OverrideItemAccountFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                            }
                            // A constant always replaces the column here, just as in the update
                            // path.
                            if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                            {
                                // Example: a Memo row with column "Notes" and constant "Refund"
                                // ends with the column null, so only "Refund" is stored for Memo.
                                row.Cells[1].Value = null;
                            }

                            // These writes go into the fresh object, so only fields that appear as
                            // grid rows are set on it.
                            mapping.Mappings.Set(row.Cells[0].Value.ToString(), row.Cells[1].Value == null ? string.Empty : row.Cells[1].Value.ToString());
                            mapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), row.Cells[2].Value == null ? string.Empty : row.Cells[2].Value.ToString());
                            mapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), row.Cells[3].Value == null ? string.Empty : row.Cells[3].Value.ToString());
                            // The same "0"/"1" rule applies as in update mode, with a function
                            // alone counting as "0".
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                Values += "0";
                            }
                            else
                            {
                                Values += "1";
                            }

                        }
                        // A grid where no row has a column or a constant gives only "0"s, or an
                        // empty string if the grid has no rows, and goes to the message below
                        // instead.
                        if (Values.Contains("1"))
                        {
                            // The mapping becomes the selected mapping before the name is
                            // validated, so a blank or duplicate name still leaves this unsaved
                            // mapping selected.
                            CommonUtilities.GetInstance().SelectedMapping = mapping;
                            // A blank name is refused only after the grid has been processed.
                            // Focus moves back to the name box so the user can enter one.
                            if (textBoxMappingName.Text.Trim().TrimStart().TrimEnd() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                textBoxMappingName.Focus();
                                return;
                            }
                            else
                            {
                                // When the list of existing names is null, no duplicate check is
                                // made and any non-blank name is accepted.
                                if (MappingsList != null)
                                {
                                    for (int i = 0; i < MappingsList.Length; i++)
                                    {
                                        // A null entry is treated as the end of the filled part of
                                        // the array, so no name stored after the first null is
                                        // ever compared.
                                        if (MappingsList[i] == null) break;
                                        // Names are compared case-insensitively after trimming, so
                                        // "Credit A " matches "credit a". Such a duplicate stops
                                        // the save.
                                        if (MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                        {
                                            // The name box keeps its text, so the user can edit it
                                            // and save again. The cleanup then runs a second time
                                            // on the already cleaned cells, and a TxnDate constant
                                            // kept by Ignore is checked and warned about again.
                                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return;
                                        }
                                    }
                                }
                            }
                            // The mapping is saved only once all checks have passed. The shared
                            // flag then records that a save took place.
                            mapping.Save();
                            // As in update mode, flag is set only after Save returns without
                            // throwing.
                            flag = true;
                            // The combo entry is the trimmed name-box text, the same string given
                            // to mapping.Name, so the list shows the name exactly as stored.
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimEnd().TrimStart());
                            // Here mapping.Name was taken from the name box, so the confirmation
                            // shows the name just typed.
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // Unlike the blank and duplicate name checks, this return happens
                            // before the mapping is made the selected one, so the previous
                            // selection is kept.
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // The same three index fields are reset as in update mode; this method
                            // does not read them.
                            m_CustomerNameIndex = 0;
                            m_RefNumIndex = 0;
                            m_ItemNameIndex = 0;
                            return;
                        }
                    }
                }
            }


            // This is reached only after a successful save in either mode. Every failed check
            // returns earlier and leaves the dialog open.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            // Setting DialogResult before Close lets a caller that opened the form with ShowDialog
            // read OK as the result.
            this.Close();
        }
    }
}

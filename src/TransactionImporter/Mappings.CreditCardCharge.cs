/*
 * Saves the credit card charge field mapping built in dataGridViewMapping. In edit mode it updates
 * the UserMappings held as SelectedMapping on the CommonUtilities singleton; in new mode it
 * creates one named from textBoxMappingName. Each grid row holds a field name in cell 0, a sheet
 * column in cell 1, a constant in cell 2 and a function in cell 3. Rows are cleaned in place:
 * placeholder columns become null, a non-empty constant replaces the column, and a TxnDate
 * constant is checked as a date. The three cells are then copied into the Mappings,
 * ConstantMappings and FunctionMappings collections. The form closes with DialogResult.OK only
 * after a save, or when editing finds no selected mapping; every other exit returns with the form
 * still open.
 */
using System;
using System.Windows.Forms;
using BriveVel;

namespace TransactionImporter
{
   

    public partial class Mappings : Form
    {
        #region "Add Add Credit Card Charge Transactions Mappings"


        /// <summary>
        /// Both branches apply the same rules to each row and differ only in which object receives
        /// the values and in the checks made before Save. Every early return leaves the grid cells
        /// already changed in place, so a second attempt starts from the cleaned values.
        /// </summary>
        protected void SaveCreditCardChargeMapping()
        {
            // Gets one character per grid row: "1" when the row keeps a column or a constant, "0"
            // when both are null. Only whether it contains a "1" matters below, not its order or
            // length.
            String _result = string.Empty;

            // In edit mode, combo index 0 is rejected. An error text from MessageCodes is shown
            // and the method returns before anything is read or changed.
            if ((m_Mode != MappingMode.New) && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (m_Mode != MappingMode.New)
            {
                // Changes below are written straight into this shared object, so other code
                // holding SelectedMapping sees them even before Save runs.
                UserMappings selectedMappings = CommonUtilities.GetInstance().SelectedMapping;
                // With no selected mapping there is nothing to update, so the form closes as OK
                // without any save or message.
                if (selectedMappings == null)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                // Always true at this point, because the null case has already returned.
                if (selectedMappings != null)
                {
                    //Add code for Check columns present or not 
                    ExcellUtility excelUtility = ExcellUtility.GetInstance();
                    // Column names come from the sheet named by TestSheetName. Each column chosen
                    // in the grid is checked against this list before the grid is
                    // applied.
                    System.Collections.ObjectModel.Collection<string> columns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                    // If GetColumnNames returns null, the whole column check is skipped and the
                    // rows are applied as they stand.
                    if ((columns != null) && (selectedMappings != null))
                    {
                        // Starts false, so a grid with no rows fails the check below.
                        bool result = false;
                        // Every grid column must exist in the sheet. Empty entries count as
                        // present. The loop stops at the first missing column. If the grid
                        // holds no rows, result stays false and the warning below still shows.
                        for (int imgColumnCount = 0; imgColumnCount < dataGridViewMapping.Rows.Count; imgColumnCount++)
                        {
                            // The value GridColumn returns for this row index is what gets looked
                            // up in the sheet's column list.
                            string imgColumn = GridColumn(imgColumnCount);
                            if (imgColumn != string.Empty)
                            {
                                // Collection<string>.Contains uses ordinary string equality, so
                                // the match is exact and case-sensitive: "Amount" does not match
                                // "amount".
                                result = columns.Contains(imgColumn);
                            }
                            else
                            {
                                result = true;
                            }
                            if (result == false)
                            {
                                break;
                            }
                        }
                        // A grid column is missing from the sheet. The user is warned and
                        // nothing is changed or saved.
                        if (result == false)
                        {
                            System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }
                // Each row is cleaned in place and then copied into the three collections under
                // its cell 0 name. If a later TxnDate prompt is cancelled, rows handled before it
                // stay set on selectedMappings in memory, though Save is not called.
                foreach (var item in dataGridViewMapping.Rows)
                {
                    DataGridViewRow p = (DataGridViewRow)item;
                    // Only the field names listed as cases are cleaned here. A row with any other
                    // name skips the switch and keeps cell 1 as it is, but the constant override
                    // after the switch still applies to it.
                    switch (p.Cells[0].Value.ToString())
                    {
                        case "AccountFullName":
                            // A column of "<None>" or an empty string becomes null, so it is
                            // stored as an empty mapping and counts as "0" unless a constant is
                            // set. The null test comes first, so a null cell is left alone and
                            // ToString is never called on it.
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "PayeeEntityFullName":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        // TxnDate is the only field whose constant is validated. When cell 2 is
                        // null, cell 1 gets the usual placeholder rule. When cell 2 holds a
                        // non-empty constant, that constant is tested as a date.
                        case "TxnDate":
                            if (p.Cells[1].Value != null || p.Cells[2].Value != null)
                            {
                                // The outer test has just shown that one of the two cells is set,
                                // so with cell 2 null, cell 1 is not null here.
                                if (p.Cells[2].Value == null)
                                {
                                    if (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty)
                                    {
                                        p.Cells[1].Value = null;
                                    }
                                }
                                else
                                {
                                    // An empty constant is not tested and passes straight through.
                                    // Because it is not null, the row still counts as "1" in
                                    // _result.
                                    if (p.Cells[2].Value.ToString() != System.String.Empty)
                                    {
                                        DateTime dd;
                                        // The current culture is tried first; any value it accepts
                                        // passes with no prompt and the row is left unchanged.
                                        if (DateTime.TryParse(p.Cells[2].Value.ToString(), out dd)) { }
                                        else
                                        {
                                            // Becomes true only if the exact-format fallback below
                                            // parses without throwing.
                                            bool IsValidDateString = false;
                                            try
                                            {
                                                // Fallback: a day-first dd/MM/yyyy value, with
                                                // two-digit day and month, is accepted in the
                                                // invariant culture. This lets a day-first constant
                                                // pass even where the current culture reads dates
                                                // month-first. ParseExact throws on a mismatch, and
                                                // the catch turns that into false.
                                                DateTime.ParseExact(p.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                IsValidDateString = true;
                                            }
                                            catch
                                            {
                                                IsValidDateString = false;
                                            }
                                            if (IsValidDateString == false)
                                            {
                                                // The rejected constant is embedded in the prompt so
                                                // the user can see which value failed.
                                                string strMsg = "This TxnDate constant value (" + p.Cells[2].Value + ") is not valid for this mapping."
                                              + "If you press cancel this record will not be added to QuickBooks."
                                              + "If Ignore it will proceed.";
                                                // The DialogResult is compared by its name as a
                                                // string. Only Cancel and Ignore have effects; any
                                                // other result leaves both cells as they are, and
                                                // processing goes on to the next row.
                                                DialogResult ret = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                                if (Convert.ToString(ret) == "Cancel")
                                                {
                                                    // Cancel clears both TxnDate cells and abandons the
                                                    // whole save with the form open. Rows already
                                                    // processed keep their cleaned grid values.
                                                    p.Cells[1].Value = null;
                                                    p.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(ret) == "Ignore")
                                                {
                                                    // Ignore keeps the invalid constant and clears the
                                                    // column, so TxnDate is stored with the constant and
                                                    // an empty column mapping.
                                                    p.Cells[1].Value = null;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            break;
                        // RefNumber through ExchangeRate use the same rule as AccountFullName: a
                        // non-null "<None>" or empty column becomes null.
                        case "RefNumber":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "Memo":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "IsTaxIncluded":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "SalesTaxCodeFullName":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ExchangeRate":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        // The Expense-prefixed fields apply the same placeholder rule to cell 1
                        // and leave cells 2 and 3 untouched.
                        case "ExpenseAccountFullName":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ExpenseAmount":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ExpenseMemo":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ExpenseCustomerFullName":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ExpenseClassFullName":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ExpenseSalesTaxCodeFullName":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ExpenseBillableStatus":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        // The Item-prefixed fields, Description, Quantity, UnitOfMeasure and Cost
                        // follow the same rule as well.
                        case "ItemFullName":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "Description":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "Quantity":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "UnitOfMeasure":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "Cost":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ItemAmount":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ItemCustomerFullName":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ItemClassFullName":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ItemSalesTaxCodeFullName":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        case "ItemBillableStatus":
                            if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                            {
                                p.Cells[1].Value = null;
                            }
                            break;
                        // The nested form gives the same result as the combined test in the other
                        // cases: only a non-null "<None>" or empty value is cleared.
                        case "OverrideItemAccountFullName":
                            if (p.Cells[1].Value != null)
                            {
                                if (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty)
                                {
                                    p.Cells[1].Value = null;
                                }
                            }
                            break;
                    }
                    // A non-empty constant overrides any chosen column. For example, a row with
                    // column X and constant 10 is stored with Mappings "" and ConstantMappings
                    // "10". An empty-string constant does not trigger this.
                    if (p.Cells[2].Value != null)
                    {
                        if (p.Cells[2].Value.ToString() != System.String.Empty)
                        {
                            p.Cells[1].Value = null;
                        }
                    }
                    // Null cells become empty strings, so every row writes an entry under its
                    // field name into all three collections, including rows that map nothing.
                    selectedMappings.Mappings.Set(p.Cells[0].Value.ToString(), p.Cells[1].Value == null ? string.Empty : p.Cells[1].Value.ToString());
                    selectedMappings.ConstantMappings.Set(p.Cells[0].Value.ToString(), p.Cells[2].Value == null ? string.Empty : p.Cells[2].Value.ToString());
                    // Cell 3 is copied as it is; function values are never checked or cleared in
                    // this method.
                    selectedMappings.FunctionMappings.Set(p.Cells[0].Value.ToString(), p.Cells[3].Value == null ? string.Empty : p.Cells[3].Value.ToString());
                    // Only cells 1 and 2 are looked at, so a row that has just a function still
                    // counts as "0" and cannot by itself make the mapping worth saving.
                    if (p.Cells[1].Value == null && p.Cells[2].Value == null)
                    {
                        _result = _result + "0";
                    }
                    else
                    {
                        _result = _result + "1";
                    }
                }
                // For example, three rows with a column, a cleared "<None>" and a constant build
                // "101". That contains a "1", so the mapping is saved; "000" would skip Save.
                if (_result.Contains("1"))
                {
                    // Save runs only here in edit mode, after every row has been applied with no
                    // cancel.
                    selectedMappings.Save();
                    flag = true;
                    // The combo gets the trimmed text box name, which can differ from
                    // selectedMappings.Name shown in the message. It is added without looking at
                    // what the combo already lists.
                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                    System.Windows.Forms.MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), selectedMappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // With nothing mapped, a message is shown, the three index fields are reset to
                    // 0, and the method returns. The collections were still updated in memory, but
                    // nothing is saved and the form stays open.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    m_CustomerNameIndex = 0;
                    m_RefNumIndex = 0;
                    m_ItemNameIndex = 0;
                    return;
                }
            }
            else
            {
                // New mode builds a fresh object. The null check that follows always passes, since
                // a constructor does not return null.
                UserMappings usmappings = new UserMappings();
                if (usmappings != null)
                {
                    // The trimmed name is stored now, but a blank value is only rejected after the
                    // rows are processed.
                    usmappings.Name = textBoxMappingName.Text.Trim();
                    // ImType records, in string form, the import type selected on the
                    // CommonUtilities singleton.
                    usmappings.ImType = Convert.ToString(CommonUtilities.GetInstance().SelectedImportType);
                    usmappings.MappingType = ConnectedSoft;
                    // Rows are handled exactly as in the edit branch, but into the local object. A
                    // cancel or failed check below therefore leaves no saved trace of it.
                    foreach (var item in dataGridViewMapping.Rows)
                    {
                        DataGridViewRow p = (DataGridViewRow)item;
                        switch (p.Cells[0].Value.ToString())
                        {
                            case "AccountFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "PayeeEntityFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            // Same TxnDate handling as in edit mode: current culture first, then
                            // the dd/MM/yyyy invariant fallback, then the Cancel/Ignore prompt.
                            case "TxnDate":
                                if (p.Cells[1].Value != null || p.Cells[2].Value != null)
                                {
                                    if (p.Cells[2].Value == null)
                                    {
                                        if (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty)
                                        {
                                            p.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        if (p.Cells[2].Value.ToString() != System.String.Empty)
                                        {
                                            DateTime dd;
                                            if (DateTime.TryParse(p.Cells[2].Value.ToString(), out dd)) { }
                                            else
                                            {
                                                bool IsValidDateString = false;
                                                try
                                                {
                                                    DateTime.ParseExact(p.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                    IsValidDateString = true;
                                                }
                                                catch
                                                {
                                                    IsValidDateString = false;
                                                }
                                                if (IsValidDateString == false)
                                                {
                                                    string strMsg = "This TxnDate constant value (" + p.Cells[2].Value + ") is not valid for this mapping."
                                                  + "If you press cancel this record will not be added to QuickBooks."
                                                  + "If Ignore it will proceed.";
                                                    DialogResult ret = CommonUtilities.ShowMappingMessage(strMsg, MessageBoxIcon.Warning);
                                                    if (Convert.ToString(ret) == "Cancel")
                                                    {
                                                        p.Cells[1].Value = null;
                                                        p.Cells[2].Value = null;
                                                        // Cancel here drops the new mapping entirely, since
                                                        // usmappings is still local and has not yet been
                                                        // made the selected mapping.
                                                        return;
                                                    }
                                                    else if (Convert.ToString(ret) == "Ignore")
                                                    {
                                                        // As in edit mode, Ignore stores the invalid
                                                        // constant and an empty column for TxnDate.
                                                        p.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // From here to ExchangeRate, each case clears a "<None>" or empty
                            // column just as AccountFullName does above.
                            case "RefNumber":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "Memo":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "IsTaxIncluded":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "SalesTaxCodeFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ExchangeRate":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            // The Expense-prefixed fields apply the same rule in this branch.
                            case "ExpenseAccountFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ExpenseAmount":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ExpenseMemo":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ExpenseCustomerFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ExpenseClassFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ExpenseSalesTaxCodeFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ExpenseBillableStatus":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            // The Item-prefixed fields and the fields between them also only have
                            // their placeholder columns cleared.
                            case "ItemFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "Description":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "Quantity":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "UnitOfMeasure":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "Cost":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ItemAmount":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ItemCustomerFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ItemClassFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ItemSalesTaxCodeFullName":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            case "ItemBillableStatus":
                                if (p.Cells[1].Value != null && (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty))
                                {
                                    p.Cells[1].Value = null;
                                }
                                break;
                            // Equivalent to the single-test form used in the other cases.
                            case "OverrideItemAccountFullName":
                                if (p.Cells[1].Value != null)
                                {
                                    if (p.Cells[1].Value.ToString() == "<None>" || p.Cells[1].Value.ToString() == System.String.Empty)
                                    {
                                        p.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }
                        // The constant wins over the column here too, so at most one of the column
                        // and constant mappings is non-empty unless the constant is an empty
                        // string.
                        if (p.Cells[2].Value != null)
                        {
                            if (p.Cells[2].Value.ToString() != System.String.Empty)
                            {
                                p.Cells[1].Value = null;
                            }
                        }
                        // Values go into the new object only; nothing is written to disk until
                        // Save below.
                        usmappings.Mappings.Set(p.Cells[0].Value.ToString(), p.Cells[1].Value == null ? string.Empty : p.Cells[1].Value.ToString());
                        usmappings.ConstantMappings.Set(p.Cells[0].Value.ToString(), p.Cells[2].Value == null ? string.Empty : p.Cells[2].Value.ToString());
                        usmappings.FunctionMappings.Set(p.Cells[0].Value.ToString(), p.Cells[3].Value == null ? string.Empty : p.Cells[3].Value.ToString());
                        // Same flag rule as in edit mode: a function alone does not count.
                        if (p.Cells[1].Value == null && p.Cells[2].Value == null)
                        {
                            _result = _result + "0";
                        }
                        else
                        {
                            _result = _result + "1";
                        }
                    }

                    // The name checks come only after at least one field is mapped. An all-empty
                    // grid therefore gets the message in the else branch even when the name is
                    // also blank.
                    if (_result.Contains("1"))
                    {
                        // The new mapping becomes the shared SelectedMapping before the name
                        // checks. It stays selected even when a blank or duplicate name makes the
                        // method return without saving.
                        CommonUtilities.GetInstance().SelectedMapping = usmappings;
                        // A name that is blank after trimming stops the save. Focus moves to the
                        // name box so the user can type one and try again.
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBoxMappingName.Focus();
                            return;
                        }
                        // Existing names are compared in lower case after trimming, so a name that
                        // differs only in case or in surrounding spaces counts as a duplicate.
                        if (MappingsList != null)
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                // The scan stops at the first null slot, so names stored after it
                                // are never compared. For example, with entries at 0 and 1 and
                                // null at 2, only two names are checked.
                                if (MappingsList[i] == null) break;
                                if (MappingsList[i].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                {
                                    System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                        // Reached only when the name is non-blank and matches none of the scanned
                        // names. Only then is the mapping written and its name added to the combo.
                        usmappings.Save();
                        // Set only here and in the edit-mode save path, so it records that a save
                        // happened during this call.
                        flag = true;
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        System.Windows.Forms.MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), usmappings.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // In this branch usmappings was never made the selected mapping, so
                        // returning discards it along with the grid values copied into it.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_CustomerNameIndex = 0;
                        m_RefNumIndex = 0;
                        m_ItemNameIndex = 0;
                        return;
                    }
                }
            }
            // Reached only after a Save in either branch. Every failed check has already returned,
            // so the caller sees OK only when a mapping was stored.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion
    }
}

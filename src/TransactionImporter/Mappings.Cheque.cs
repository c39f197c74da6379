/*
 * Validates and saves the cheque import field mapping shown in the form's grid. It writes either
 * into the mapping that the shared CommonUtilities instance reports as selected, or into a new
 * UserMappings object. Each grid row holds a field name, a source column, a constant and a
 * function in cells 0 to 3. These cells are cleaned in place and then copied into the mapping's
 * Mappings, ConstantMappings and FunctionMappings collections. A mapping is saved only when at
 * least one row keeps a column or a constant, and a successful save closes the form with
 * DialogResult.OK. The edit path first checks that chosen columns still exist in the test sheet,
 * while the new path checks the name for emptiness and duplicates instead.
 */
namespace TransactionImporter
{
    using BriveVel;
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class Mappings : Form
    {
        /// <summary>
        /// Its outcomes are side effects: a saved mapping, a new combo entry, a message box, and
        /// possibly the form closing. Early returns leave the form open. A return from the TxnDate
        /// prompt can leave earlier rows already written into the target mapping's collections
        /// without Save being called.
        /// </summary>
        protected void SaveChequeMapping()
        {
            // Collects one character per grid row: '1' when the row ends with a non-null column or
            // constant cell, '0' otherwise. For three rows where only the second is mapped it
            // becomes "010". Later only the presence of a '1' is tested, never the positions.
            string str = string.Empty;
            // Outside New mode, having the first entry of the mapping-name combo selected stops
            // the method with a warning, before anything is checked or saved.
            if ((this.m_Mode != MappingMode.New) && (this.comboBoxMappingNames.SelectedIndex == 0))
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                if (this.m_Mode != MappingMode.New)
                {
                    // The edit path modifies whatever mapping object CommonUtilities currently
                    // reports as selected, rather than building a new one.
                    UserMappings selectedMapping = CommonUtilities.GetInstance().SelectedMapping;
                    if (selectedMapping != null)
                    {
                        GetInstance();
                        // Column names are read from the sheet named by TestSheetName. When this
                        // returns null, the existence check below is skipped entirely and saving
                        // goes on.
                        Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(this.TestSheetName);
                        if ((columnNames != null) && (selectedMapping != null))
                        {
                            // Starts false, so a grid with no rows fails the check and shows the
                            // warning below.
                            bool flag2 = false;
                            // Every column name chosen in the grid that is not empty must still
                            // exist in the test sheet. Empty entries, "<None>" and rows with a
                            // constant count as unmapped. The loop stops at the first missing name.
                            // This checks the grid values that are about to be saved.
                            for (int i = 0; i < this.dataGridViewMapping.Rows.Count; i++)
                            {
                                if (GridColumn(i) != string.Empty)
                                {
                                    flag2 = columnNames.Contains(GridColumn(i));
                                }
                                else
                                {
                                    flag2 = true;
                                }
                                if (!flag2)
                                {
                                    break;
                                }
                            }
                            // One missing column aborts the save before any cell is changed or any
                            // value is written into the mapping.
                            if (!flag2)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                        // Cells are 0 field name, 1 source column, 2 constant and 3 function. Each
                        // row is cleaned in place first, and the cleaned cells are what gets
                        // stored, so the grid keeps the cleaned values afterwards.
                        foreach (DataGridViewRow row2 in (IEnumerable)this.dataGridViewMapping.Rows)
                        {
                            DateTime time;
                            bool flag4;
                            string str3;
                            DialogResult result;
                            // Cell 0 is read with ToString and no null check, so every row needs a
                            // field name. Names outside both case groups skip this switch and only
                            // get the constant-wins step further down.
                            switch (row2.Cells[0].Value.ToString())
                            {
                                case "AccountFullName":
                                case "PayeeEntityFullName":
                                case "RefNumber":
                                case "Memo":
                                case "Addr1":
                                case "Addr2":
                                case "Addr3":
                                case "Addr4":
                                case "Addr5":
                                case "City":
                                case "State":
                                case "PostalCode":
                                case "Country":
                                case "Note":
                                case "IsToBePrinted":
                                case "IsTaxIncluded":
                                case "SalesTaxCodeFullName":
                                case "ExchangeRate":
                                case "ApplyCheckToTxnID":
                                case "ApplyCheckToTxnAmount":
                                case "ExpenseAccountFullName":
                                case "ExpenseAmount":
                                case "ExpenseMemo":
                                case "ExpenseCustomerFullName":
                                case "ExpenseClassFullName":
                                case "ExpenseSalesTaxCodeFullName":
                                case "ExpenseBillableStatus":
                                case "ItemFullName":
                                case "Description":
                                case "Quantity":
                                case "UnitOfMeasure":
                                case "Cost":
                                case "ItemAmount":
                                case "ItemCustomerFullName":
                                case "ItemClassFullName":
                                case "ItemSalesTaxCodeFullName":
                                case "ItemBillableStatus":
                                case "OverrideItemAccountFullName":
                                case "Phone":
                                case "Fax":
                                case "Email":
                                    // A column of "<None>" or an empty string becomes null, so it
                                    // is stored as an empty string and does not count as mapped. A
                                    // null cell stays null.
                                    if ((row2.Cells[1].Value != null) && ((row2.Cells[1].Value.ToString() == "<None>") || (row2.Cells[1].Value.ToString() == string.Empty)))
                                    {
                                        row2.Cells[1].Value = null;
                                    }
                                    break;

                                case "TxnDate":
                                    // Skipped when both cells are null. If the constant is null
                                    // the column must be non-null here, so the ToString on the
                                    // column below always has a value to work on.
                                    if ((row2.Cells[1].Value != null) || (row2.Cells[2].Value != null))
                                    {
                                        if (row2.Cells[2].Value == null)
                                        {
                                            if ((row2.Cells[1].Value.ToString() == "<None>") || (row2.Cells[1].Value.ToString() == string.Empty))
                                            {
                                                row2.Cells[1].Value = null;
                                            }
                                        }
                                        else if (row2.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            // A non-empty constant must read as a date: first by
                                            // DateTime.TryParse under the current culture, then by
                                            // ParseExact with the fixed day/month/year pattern
                                            // under the invariant culture.
                                            time = new DateTime();
                                            if (!DateTime.TryParse(row2.Cells[2].Value.ToString(), out time))
                                            {
                                                flag4 = false;
                                                try
                                                {
                                                    // Used only as a test: the parsed value is
                                                    // discarded, and a FormatException lands in the
                                                    // catch. A day-first value that the current culture
                                                    // reads month-first fails TryParse but passes here.
                                                    DateTime.ParseExact(row2.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                    flag4 = true;
                                                }
                                                catch
                                                {
                                                    flag4 = false;
                                                }
                                                if (!flag4)
                                                {
                                                    str3 = "This TxnDate constant value (" + row2.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                    // The dialog result is compared by its enum name. On
                                                    // Cancel both cells of this row are cleared and the
                                                    // whole method returns, with no save and the
                                                    // remaining rows untouched. On Ignore only the
                                                    // column is cleared, so the unreadable constant is
                                                    // kept and stored. Any other result changes nothing.
                                                    result = CommonUtilities.ShowMappingMessage(str3, MessageBoxIcon.Exclamation);
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row2.Cells[1].Value = null;
                                                        row2.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row2.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                            // A non-empty constant always wins over a column: the column cell is
                            // cleared so only the constant is stored. This runs for every row,
                            // including field names not listed in the switch.
                            if ((row2.Cells[2].Value != null) && (row2.Cells[2].Value.ToString() != string.Empty))
                            {
                                row2.Cells[1].Value = null;
                            }
                            // Null cells are stored as empty strings. Set is called for every row,
                            // so each field name gets an entry in all three collections.
                            selectedMapping.Mappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[1].Value == null) ? string.Empty : row2.Cells[1].Value.ToString());
                            selectedMapping.ConstantMappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[2].Value == null) ? string.Empty : row2.Cells[2].Value.ToString());
                            selectedMapping.FunctionMappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[3].Value == null) ? string.Empty : row2.Cells[3].Value.ToString());
                            // A constant cell that is non-null counts as mapped even when it holds
                            // an empty string, since only null is tested here. The function cell
                            // plays no part in this count.
                            if ((row2.Cells[1].Value != null) || (row2.Cells[2].Value != null))
                            {
                                str = str + "1";
                            }
                            else
                            {
                                str = str + "0";
                            }
                        }
                        // At least one mapped row is required; a grid with every row unmapped
                        // falls to the else branch.
                        if (str.Contains("1"))
                        {
                            selectedMapping.Save();
                            this.flag = true;
                            // The trimmed text box value is added to the combo list, while the
                            // success message is formatted with the mapping's own Name.
                            this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), selectedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            // Setting DialogResult before Close hands the OK result to whoever
                            // opened this form as a dialog.
                            base.DialogResult = DialogResult.OK;
                            base.Close();
                        }
                        else
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            // Nothing is saved and the form stays open; the three index fields are
                            // reset to 0.
                            this.m_CustomerNameIndex = 0;
                            this.m_RefNumIndex = 0;
                            this.m_ItemNameIndex = 0;
                        }
                    }
                    else
                    {
                        // With no selected mapping the form closes with OK without saving
                        // anything.
                        base.DialogResult = DialogResult.OK;
                        base.Close();
                    }
                }
                else
                {
                    // The new mapping takes its name from the trimmed text box, its import type
                    // from the string form of the selected import type, and its mapping type from
                    // ConnectedSoft. No check against the test sheet's columns is made on this
                    // path.
                    UserMappings mappings2 = new UserMappings();
                    if (mappings2 != null)
                    {
                        mappings2.Name = this.textBoxMappingName.Text.Trim();
                        mappings2.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                        mappings2.MappingType = this.ConnectedSoft;
                        // Rows are cleaned and copied just as in the edit path, with the same
                        // TxnDate prompt and the same early return on Cancel.
                        foreach (DataGridViewRow row in (IEnumerable)this.dataGridViewMapping.Rows)
                        {
                            DateTime time2;
                            bool flag9;
                            string str5;
                            DialogResult result2;
                            switch (row.Cells[0].Value.ToString())
                            {
                                case "AccountFullName":
                                case "PayeeEntityFullName":
                                case "RefNumber":
                                case "Memo":
                                case "Addr1":
                                case "Addr2":
                                case "Addr3":
                                case "Addr4":
                                case "Addr5":
                                case "City":
                                case "State":
                                case "PostalCode":
                                case "Country":
                                case "Note":
                                case "IsToBePrinted":
                                case "IsTaxIncluded":
                                case "SalesTaxCodeFullName":
                                case "ExchangeRate":
                                case "ApplyCheckToTxnID":
                                case "ApplyCheckToTxnAmount":
                                case "ExpenseAccountFullName":
                                case "ExpenseAmount":
                                case "ExpenseMemo":
                                case "ExpenseCustomerFullName":
                                case "ExpenseClassFullName":
                                case "ExpenseSalesTaxCodeFullName":
                                case "ExpenseBillableStatus":
                                case "ItemFullName":
                                case "Description":
                                case "Quantity":
                                case "UnitOfMeasure":
                                case "Cost":
                                case "ItemAmount":
                                case "ItemCustomerFullName":
                                case "ItemClassFullName":
                                case "ItemSalesTaxCodeFullName":
                                case "ItemBillableStatus":
                                case "OverrideItemAccountFullName":
                                case "Phone":
                                case "Fax":
                                case "Email":
                                    if ((row.Cells[1].Value != null) && ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty)))
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;

                                case "TxnDate":
                                    if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                                    {
                                        if (row.Cells[2].Value == null)
                                        {
                                            if ((row.Cells[1].Value.ToString() == "<None>") || (row.Cells[1].Value.ToString() == string.Empty))
                                            {
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        else if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            time2 = new DateTime();
                                            if (!DateTime.TryParse(row.Cells[2].Value.ToString(), out time2))
                                            {
                                                flag9 = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                    flag9 = true;
                                                }
                                                catch
                                                {
                                                    flag9 = false;
                                                }
                                                if (!flag9)
                                                {
                                                    str5 = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                    result2 = CommonUtilities.ShowMappingMessage(str5, MessageBoxIcon.Exclamation);
                                                    if (Convert.ToString(result2) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result2) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                            if ((row.Cells[2].Value != null) && (row.Cells[2].Value.ToString() != string.Empty))
                            {
                                row.Cells[1].Value = null;
                            }
                            mappings2.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                            mappings2.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                            mappings2.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null) ? string.Empty : row.Cells[3].Value.ToString());
                            if ((row.Cells[1].Value != null) || (row.Cells[2].Value != null))
                            {
                                str = str + "1";
                            }
                            else
                            {
                                str = str + "0";
                            }
                        }
                        if (str.Contains("1"))
                        {
                            // The new mapping becomes the shared selection before the name checks.
                            // It therefore stays selected even when an empty or duplicate name
                            // makes the method return without saving.
                            CommonUtilities.GetInstance().SelectedMapping = mappings2;
                            // A blank name is caught only here, after every grid row has already
                            // been processed and copied into the new object.
                            if (this.textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                this.textBoxMappingName.Focus();
                                return;
                            }
                            if (this.MappingsList != null)
                            {
                                // Names are compared lower-cased and trimmed on both sides, so
                                // "Cheques " matches "cheques". The scan stops at the first null
                                // entry, so names after a null slot are never compared.
                                for (int j = 0; j < this.MappingsList.Length; j++)
                                {
                                    if (this.MappingsList[j] == null)
                                    {
                                        break;
                                    }
                                    if (this.MappingsList[j].ToString().ToLower().Trim() == this.textBoxMappingName.Text.ToLower().Trim())
                                    {
                                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                }
                            }
                            // Save runs only once the grid has a mapped row and the name is
                            // non-empty and unique in MappingsList.
                            mappings2.Save();
                            this.flag = true;
                            this.comboBoxMappingNames.Items.Add(this.textBoxMappingName.Text.Trim());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappings2.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            // Nothing is saved, the form stays open, and the three index fields
                            // are reset to 0 as in the edit path.
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            this.m_CustomerNameIndex = 0;
                            this.m_RefNumIndex = 0;
                            this.m_ItemNameIndex = 0;
                            return;
                        }
                    }
                    // Reached only after a successful save in the new path, since each failure
                    // above returns first.
                    base.DialogResult = DialogResult.OK;
                    base.Close();
                }
            }
        }
    }
}

/*
 * Saves the current mapping grid as a new named bill mapping. The user names it in a
 * MessageMapping dialog. The grid's column choices are then checked against the test sheet's
 * column names, and the selected mapping's entries are copied in. Each grid row is then cleaned in
 * place and written into three name-value collections on the new UserMappings: the second cell
 * into Mappings, the third into ConstantMappings and the fourth into FunctionMappings. TxnDate and
 * DueDate constants must parse as dates, or the user chooses to cancel or ignore. The mapping is
 * saved only if some row holds a value, the name is new in MappingsList and, in New mode, the name
 * box is filled.
 */
#region Using Directives
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;
using BriveVel;
using EDI.Constant;
using DataTable = System.Data.DataTable;
using DataRow = System.Data.DataRow;
using System.Linq;
#endregion

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        /// <summary>
        /// Each failed check shows a message and returns without saving. Rows are changed in place
        /// in dataGridViewMapping, so any cell cleared before an early return stays cleared in the
        /// grid.
        /// </summary>
        protected void SaveAsBill()
        {
            bool columnFound;
            // Gets one character per grid row: '1' when the row's second or third cell is
            // non-null, '0' otherwise. At the end it decides whether there is anything to save.
            string textKey = string.Empty;

            // The hidden name box blocks the save only when the first entry of
            // comboBoxMappingNames is selected. This check runs before the naming dialog is shown.
            if (comboBoxMappingNames.SelectedIndex == 0)
            {
                if (textBoxMappingName.Visible == false)
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis TIMSG006"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
          
            MessageMapping messageMapping = new MessageMapping();
            // Any result other than OK ends the method with nothing changed.
            DialogResult result = messageMapping.ShowDialog();
            UserMappings tempBill;
            UserMappings bill;

            if (result == DialogResult.OK)
            {

                #region Member Variables

                // The name typed in the dialog becomes bill.Name and is also the name checked
                // against MappingsList further down.
                var mappedName = messageMapping.mapName;
                // tempBill is the mapping selected in the shared CommonUtilities instance. Its
                // Mappings and MappingType are the starting point of the new mapping.
                tempBill = CommonUtilities.GetInstance().SelectedMapping;

                bill = new UserMappings();
                
                GetInstance();
                // If this returns null, the column check below is skipped and the save goes on.
                Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                if(columnNames!=null && tempBill!=null)
                {
                    columnFound = false;
                     // Every non-empty column chosen in the grid must exist in the test
                     // sheet. An empty entry counts as present, and the loop stops at the first
                     // missing column. With zero grid rows, columnFound stays false, so an empty grid
                     // is also rejected with MSG028.
                     for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                    {
                        if(GridColumn(i) != string.Empty )
                            columnFound = columnNames.Contains(GridColumn(i));
                        else
                            columnFound = true;
                        
                        if (!columnFound)
                            break;
                    }

                    if(!columnFound)
                    {
                        MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                }

                bill.Name = messageMapping.mapName;
                // This copies the selected mapping's entries, so the Set calls in the loop below
                // leave tempBill's entries as they were. If tempBill is null (the
                // column check above is skipped in that case), the new mapping keeps its own.
                if (tempBill != null)
                {
                    bill.Mappings = new System.Collections.Specialized.NameValueCollection(tempBill.Mappings);
                    bill.MappingType = tempBill.MappingType;
                }

                #endregion

                // The field name in each row's first cell is the key in all three collections, so
                // that cell must hold a non-null value on every row.
                foreach (DataGridViewRow dr in dataGridViewMapping.Rows)
                {
                    // The switch only tidies the second cell, and TxnDate and DueDate also check
                    // their constants. A field name that no case matches goes straight to the
                    // shared steps after the switch.
                    switch (dr.Cells[0].Value.ToString())
                    {
                        // The placeholder "<None>" and the empty string both mean no selection, so
                        // they become null. A null cell is stored as an empty string and counts as
                        // unmapped in textKey.
                        case "VendorFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "APAccountFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        // TxnDate also checks its constant in the third cell as a date before the
                        // constant is kept.
                        case "TxnDate":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                // The "<None>" cleanup of the second cell runs only when the third
                                // cell is null. When the third cell holds any non-null value, even
                                // an empty string, that cleanup is skipped.
                                if (dr.Cells[2].Value != null)
                                {
                                    if ((dr.Cells[2].Value.ToString()) != string.Empty)
                                    {
                                        DateTime date=new DateTime();

                                        // Parsing first uses the current culture. A break here
                                        // leaves the switch, not the row loop, so the shared steps
                                        // below still run for this row.
                                        if (DateTime.TryParse(dr.Cells[2].Value.ToString(), out date))
                                            break;
                                        else
                                        {
                                            Boolean check = false;
                                            try
                                            {
                                                // The fixed day/month/year pattern with the
                                                // invariant culture is tried only when the
                                                // current-culture parse fails. A constant in that
                                                // pattern is therefore accepted whatever the
                                                // machine's culture.
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                check = true;
                                            }
                                            catch
                                            {

                                                check = false;

                                            }
                                            if (check)
                                                break;

                                        }
                                       
                                        // Reached only when both parses fail. The message shows
                                        // the rejected constant.
                                        string message = "This TxnDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                                         "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        // The user decides what happens to an unparseable date.
                                        // Cancel clears both cells and stops the whole save,
                                        // leaving the earlier rows already written into the unsaved
                                        // new mapping. Ignore keeps the constant and drops the
                                        // column. Any other answer leaves both cells as they are.
                                        DialogResult Answer = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                      if (Convert.ToString(Answer) == "Cancel")
                                        {
                                            dr.Cells[1].Value = null;
                                            dr.Cells[2].Value = null;  
                                            return;

                                        }
                                        else if (Convert.ToString(Answer) == "Ignore")
                                        {
                                            // The shared step after the switch also clears the
                                            // second cell for any non-empty constant. So after
                                            // Ignore, and after any answer other than Cancel, the
                                            // constant is what gets saved.
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                }
                                else if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        // DueDate repeats the TxnDate checks and prompt step for step, including
                        // the Cancel path that abandons the whole save.
                        case "DueDate":
                            if (dr.Cells[1].Value != null || dr.Cells[2].Value != null)
                            {
                                if (dr.Cells[2].Value != null)
                                {
                                    if ((dr.Cells[2].Value.ToString()) != string.Empty)
                                    {
                                        DateTime datee = new DateTime();

                                        if (DateTime.TryParse(dr.Cells[2].Value.ToString(), out datee))
                                            break;
                                        else
                                        {
                                            Boolean check = false;
                                            try
                                            {
                                                DateTime.ParseExact(dr.Cells[2].Value.ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                                check = true;
                                            }
                                            catch
                                            {

                                                check = false;

                                            }
                                            if (check)
                                                break;

                                        }
                                        string message = "This DueDate constant value (" + dr.Cells[2].Value + ") is not valid for this mapping." +
                                                         "If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                        DialogResult Answer = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Warning);
                                        if (Convert.ToString(Answer) == "Cancel")
                                        {
                                            dr.Cells[1].Value = null;
                                            dr.Cells[2].Value = null; 
                                            return;

                                        }
                                        else if (Convert.ToString(Answer) == "Ignore")
                                        {
                                            dr.Cells[1].Value = null;
                                        }
                                    }
                                }
                                else if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                    dr.Cells[1].Value = null;
                            }
                            break;
                        case "RefNumber":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "TermsFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "Memo":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "IsTaxIncluded":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "SalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ExchangeRate":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "LinkToTxnID":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "AccountFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ExpenseAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ExpenseMemo":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "CustomerFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ClassFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ExpenseSalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "BillableStatus":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "TxnID":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "TxnLineID":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "Description":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "Quantity":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "UnitOfMeasure":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "Cost":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemAmount":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemCustomerFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemClassFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemSalesTaxCodeFullName":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        case "ItemBillableStatus":
                            if (dr.Cells[1].Value != null && (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty))
                                dr.Cells[1].Value = null;
                            break;
                        // This case does the same cleanup as the others, written as nested tests.
                        case "OverrideItemAccountFullName":
                            if (dr.Cells[1].Value != null)
                            {
                                if (dr.Cells[1].Value.ToString() == "<None>" || dr.Cells[1].Value.ToString() == string.Empty)
                                    dr.Cells[1].Value = null;
                            }
                            break;
                    }


                    // A non-empty third cell wins over the second, which is cleared. For example,
                    // a TxnDate row with both a second cell and a valid constant ends with an
                    // empty string in Mappings and the constant in ConstantMappings. An
                    // empty-string third cell leaves the second cell as it is.
                    if (dr.Cells[2].Value != null)
                    {
                        if (dr.Cells[2].Value.ToString() != string.Empty)
                        {
                            dr.Cells[1].Value = null;
                        }
                    }
                    // NameValueCollection.Set replaces any value copied from tempBill under the
                    // same key, so each grid row overrides the selected mapping's entry. Keys
                    // found only in tempBill stay as copied.
                    bill.Mappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[1].Value == null ? string.Empty : dr.Cells[1].Value.ToString());
                    // A null cell is written as an empty string, so every grid row leaves a key in
                    // each of the three collections.
                    bill.ConstantMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[2].Value == null ? string.Empty : dr.Cells[2].Value.ToString());
                    // The "<None>" placeholder in the fourth cell is stored as an empty string,
                    // the same as a null.
                    bill.FunctionMappings.Set(dr.Cells[0].Value.ToString(), dr.Cells[3].Value == null || dr.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : dr.Cells[3].Value.ToString());
                    // Only a null in both the second and third cells gives '0'. An empty-string
                    // third cell is not null, so it gives '1'. For example, three rows where only
                    // the first has a value give "100", and the save is still allowed.
                    if (dr.Cells[1].Value == null && dr.Cells[2].Value == null)
                        textKey += "0";
                    else
                        textKey += "1";

                }

                // At least one row with a value is needed. With none, or with no grid rows at all,
                // nothing is saved and MSG035 is shown.
                if (textKey.Contains("1") == true)
                {
                    // In New mode the name box must hold non-blank text, even though the saved
                    // name comes from the dialog.
                    if (m_Mode == MappingMode.New)
                    {
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            DialogResult dr = MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG017"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        } 
                    }
                    if (MappingsList != null)
                    {
                        // Names are compared trimmed and lower-cased, so " Bills " clashes with
                        // "bills". The scan stops at the first null entry, so later entries are
                        // not compared.
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                                break;
                            if (MappingsList[i].ToString().ToLower().Trim() == (mappedName.ToLower().Trim()))
                            {
                                DialogResult dr = MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG026"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    
                    // The import type is read from the shared CommonUtilities instance at save
                    // time, not taken from tempBill.
                    bill.ImType = (CommonUtilities.GetInstance().SelectedImportType).ToString();
                    // Save is reached only after every check above passes. Each return before this
                    // point leaves nothing saved by this method.
                    bill.Save();
                    // flag is set only on this successful path.
                    flag = true;
                    // The new name is added to the combo box, and the current selection stays as
                    // it was.
                    comboBoxMappingNames.Items.Add(bill.Name);
                    MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG007"), bill.Name), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis MSG035"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}

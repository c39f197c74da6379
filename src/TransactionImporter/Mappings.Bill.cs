using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using EDI.Constant;
using BriveVel;
using System.Data.Common;

namespace TransactionImporter
{
    public partial class Mappings
    {
        /// <summary>
        /// Saves the Bill field mapping from the grid. Its cells hold the field name (0), the
        /// source column (1), the constant (2) and the function (3). In any mode but New it writes
        /// into the selected mapping; in New it builds a fresh one. A row counts as mapped when its
        /// column or constant cell is non-null after clean-up. If no row is mapped, nothing is
        /// saved and the dialog stays open.
        /// </summary>
        protected void SaveBillMapping()
        {
            string strFlag = string.Empty;
            if (m_Mode != MappingMode.New)
            {
                // Index 0 of the name list is treated as no mapping chosen, so editing stops here
                // with a message.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK,
                                    MessageBoxIcon.Stop);
                    return;
                }
            }
            if (m_Mode != MappingMode.New)
            {
                // When no mapping is selected, the clean-up and save are skipped and the dialog
                // still closes with OK.
                UserMappings mySavedMapping = CommonUtilities.GetInstance().SelectedMapping;
                if (mySavedMapping != null)
                {
                    GetInstance();
                    Collection<string> ColList = new Collection<string>();
                    ColList = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    // A null column list skips the check entirely, and the save goes on without
                    // comparing against the sheet.
                    if (ColList != null)
                    {
                        if (mySavedMapping != null)
                        {
                            bool columnFound = false;
                            // The loop stops at the first row whose column is not a column of
                            // TestSheetName. Rows with no column count as found. With no rows at
                            // all, columnFound stays false and the warning is shown, so an empty
                            // grid cannot be saved here.
                            for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                            {
                                if (GridColumn(i) != string.Empty)
                                    columnFound = ColList.Contains(GridColumn(i));
                                else
                                    columnFound = true;
                                if (!columnFound)
                                    break;
                            }
                            if (!columnFound)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    foreach (DataGridViewRow r in dataGridViewMapping.Rows)
                    {
                        // Every row needs a field name in cell 0. Fields not named in this switch
                        // keep their column cell unchanged, "<None>" included. That value is then
                        // stored as is and counts as mapped.
                        switch (r.Cells[0].Value.ToString())
                        {
                            case ("VendorFullName"):
                                {
                                    // Both "<None>" and an empty string mean no column. Turning
                                    // them into null keeps the row from counting as mapped below.
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("APAccountFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("TxnDate"):
                                {
                                    // A date field may have a column, a constant or both. The
                                    // constant is validated first, because a non-empty constant
                                    // later replaces the column.
                                    if (r.Cells[1].Value != null || r.Cells[2].Value != null)
                                    {
                                        if (r.Cells[2].Value != null)
                                        {
                                            if (r.Cells[2].Value.ToString() != string.Empty)
                                            {
                                                DateTime dtTimeValue;
                                                Boolean isValidDate = false;
                                                // A value the current culture can read is accepted
                                                // without further checks. The parsed value is not
                                                // kept; only the text is stored.
                                                if (DateTime.TryParse(r.Cells[2].Value.ToString(), out dtTimeValue))
                                                { }
                                                else
                                                {
                                                    // Assume that the string is a date string in invariant format
                                                    try
                                                    {
                                                        // This is a second chance for a constant written day
                                                        // first with a four-digit year, which a month-first
                                                        // culture rejects in TryParse. Only success matters
                                                        // here, and the parsed result is dropped.
                                                        DateTime.ParseExact(r.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                        isValidDate = true;
                                                    }
                                                    catch
                                                    {
                                                        isValidDate = false;
                                                    }

                                                    if (!isValidDate)
                                                    {
                                                        string sMessage = "This TxnDate constant value (" + r.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                        // The answer is compared by its text. Only "Cancel"
                                                        // and "Ignore" take the branches below.
                                                        string sReturn = Convert.ToString(CommonUtilities.ShowMappingMessage(sMessage, MessageBoxIcon.Warning));

                                                        if (sReturn == "Cancel")
                                                        {
                                                            // Cancel clears both cells of this row and leaves
                                                            // without saving. Rows handled earlier keep the
                                                            // clean-up already applied to their grid cells, and
                                                            // the dialog stays open.
                                                            r.Cells[1].Value = null;
                                                            r.Cells[2].Value = null;
                                                            return;
                                                        }
                                                        else if (sReturn == "Ignore")
                                                        {
                                                            // Ignore clears the column but keeps the unparsed
                                                            // constant. The break then leaves the switch, so the
                                                            // constant is still stored and marks the row as
                                                            // mapped. Any answer other than Cancel or Ignore
                                                            // falls through to the check below with both cells
                                                            // as they were.
                                                            r.Cells[1].Value = null;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // With no usable constant, the column is normalised the
                                        // same way as the other fields.
                                        if ((r.Cells[2].Value == null || r.Cells[2].Value.ToString() == string.Empty) && r.Cells[1].Value != null)
                                        {
                                            if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                            {
                                                r.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                break;
                            case ("DueDate"):
                                {
                                    if (r.Cells[1].Value != null || r.Cells[2].Value != null)
                                    {
                                        if (r.Cells[2].Value != null)
                                        {
                                            if (r.Cells[2].Value.ToString() != string.Empty)
                                            {
                                                DateTime dtTimeValue;
                                                Boolean isValidDate = false;
                                                if (DateTime.TryParse(r.Cells[2].Value.ToString(), out dtTimeValue))
                                                { }
                                                else
                                                {
                                                    // Assume that the string is a date string in invariant format
                                                    try
                                                    {
                                                        DateTime.ParseExact(r.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                        isValidDate = true;
                                                    }
                                                    catch
                                                    {
                                                        isValidDate = false;
                                                    }

                                                    if (!isValidDate)
                                                    {
                                                        string sMessage = "This DueDate constant value (" + r.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                        string sReturn = Convert.ToString(CommonUtilities.ShowMappingMessage(sMessage, MessageBoxIcon.Warning));

                                                        if (sReturn == "Cancel")
                                                        {
                                                            r.Cells[1].Value = null;
                                                            r.Cells[2].Value = null;
                                                            return;
                                                        }
                                                        else if (sReturn == "Ignore")
                                                        {
                                                            r.Cells[1].Value = null;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Only a null constant lets this run. A constant holding
                                        // an empty string leaves the column cell as it is.
                                        if (r.Cells[2].Value == null)
                                        {
                                            if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                            {
                                                r.Cells[1].Value = null;
                                            }
                                        }
                                    }
                                }
                                break;
                            case ("RefNumber"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("TermsFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("Memo"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("IsTaxIncluded"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("SalesTaxCodeFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ExchangeRate"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("LinkToTxnID"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("AccountFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ExpenseAmount"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ExpenseMemo"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("CustomerFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ClassFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ExpenseSalesTaxCodeFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("BillableStatus"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ItemFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("TxnID"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("TxnLineID"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("Description"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("Quantity"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("UnitOfMeasure"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("Cost"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ItemAmount"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ItemCustomerFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ItemClassFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ItemSalesTaxCodeFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("ItemBillableStatus"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                            case ("OverrideItemAccountFullName"):
                                {
                                    if (r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                                break;
                        }

                        // A non-empty constant wins over a column. The column is cleared so that
                        // only the constant is stored for this field.
                        if (r.Cells[2].Value != null && r.Cells[2].Value.ToString() != string.Empty)
                        {
                            r.Cells[1].Value = null;
                        }

                        // All three maps get an entry for every field name, with an empty string
                        // standing for a null cell. A function of "<None>" is stored as empty as
                        // well.
                        mySavedMapping.Mappings.Set(r.Cells[0].Value.ToString(), r.Cells[1].Value == null ? string.Empty : r.Cells[1].Value.ToString());
                        mySavedMapping.ConstantMappings.Set(r.Cells[0].Value.ToString(), r.Cells[2].Value == null ? string.Empty : r.Cells[2].Value.ToString());
                        mySavedMapping.FunctionMappings.Set(r.Cells[0].Value.ToString(),
                            r.Cells[3].Value == null || r.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : r.Cells[3].Value.ToString());

                        // A constant holding an empty string is still non-null, so its row counts
                        // as mapped. For three rows where only the second has a column, strFlag
                        // becomes "010". That contains a 1, so the mapping is saved.
                        if (r.Cells[1].Value == null && r.Cells[2].Value == null)
                        {
                            strFlag = strFlag + "0";
                        }
                        else
                        {
                            strFlag = strFlag + "1";
                        }
                    }

                    // At least one mapped row is required. An empty grid leaves strFlag empty, so
                    // the message is shown and nothing is saved.
                    if (strFlag.Contains("1"))
                    {
                        mySavedMapping.Save();
                        flag = true;
                        // The trimmed text of the name box is added to the list, not the stored
                        // mapping's name.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mySavedMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Nothing was saved. The three indexes go back to 0, and the dialog stays
                        // open for more changes.
                        m_CustomerNameIndex = 0;
                        m_RefNumIndex = 0;
                        m_ItemNameIndex = 0;
                        return;
                    }
                }

                // Reached after a save, or straight away when no mapping is selected. Either way
                // the dialog closes with OK.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
                return;
            }

            // New mode applies the same per-field clean-up as above to a fresh mapping. Its name
            // comes from the trimmed text box, and its import type from the current selection.
            UserMappings newMapping = new UserMappings();
            if (newMapping != null)
            {
                newMapping.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                newMapping.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                newMapping.MappingType = ConnectedSoft;
                foreach (DataGridViewRow r in dataGridViewMapping.Rows)
                {
                    switch (r.Cells[0].Value.ToString())
                    {
                        case ("VendorFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("APAccountFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("TxnDate"):
                            {
                                if (r.Cells[1].Value != null || r.Cells[2].Value != null)
                                {
                                    if (r.Cells[2].Value != null)
                                    {
                                        if (r.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dtTimeValue;
                                            Boolean isValidDate = false;
                                            if (DateTime.TryParse(r.Cells[2].Value.ToString(), out dtTimeValue))
                                            { }
                                            else
                                            {
                                                // Assume that the string is a date string in invariant format
                                                try
                                                {
                                                    DateTime.ParseExact(r.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                    isValidDate = true;
                                                }
                                                catch
                                                {
                                                    isValidDate = false;
                                                }

                                                if (!isValidDate)
                                                {
                                                    string sMessage = "This TxnDate constant value (" + r.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                    string sReturn = Convert.ToString(CommonUtilities.ShowMappingMessage(sMessage, MessageBoxIcon.Warning));
                                                    if (sReturn == "Cancel")
                                                    {
                                                        // Cancel clears this row's cells and leaves with
                                                        // nothing saved and the dialog open. Earlier rows
                                                        // keep their clean-up.
                                                        r.Cells[1].Value = null;
                                                        r.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (sReturn == "Ignore")
                                                    {
                                                        // As in the saved-mapping branch, Ignore keeps the
                                                        // unparsed constant and leaves the switch, so it is
                                                        // stored and the row counts as mapped.
                                                        r.Cells[1].Value = null;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if ((r.Cells[2].Value == null || r.Cells[2].Value.ToString() == string.Empty) && r.Cells[1].Value != null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                            }
                            break;
                        case ("DueDate"):
                            {
                                if (r.Cells[1].Value != null || r.Cells[2].Value != null)
                                {
                                    if (r.Cells[2].Value != null)
                                    {
                                        if (r.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime dtTimeValue;
                                            Boolean isValidDate = false;
                                            if (DateTime.TryParse(r.Cells[2].Value.ToString(), out dtTimeValue))
                                            { }
                                            else
                                            {
                                                // Assume that the string is a date string in invariant format
                                                try
                                                {
                                                    DateTime.ParseExact(r.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                                    isValidDate = true;
                                                }
                                                catch
                                                {
                                                    isValidDate = false;
                                                }

                                                if (!isValidDate)
                                                {
                                                    string sMessage = "This DueDate constant value (" + r.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                    string sReturn = Convert.ToString(CommonUtilities.ShowMappingMessage(sMessage, MessageBoxIcon.Warning));
                                                    if (sReturn == "Cancel")
                                                    {
                                                        r.Cells[1].Value = null;
                                                        r.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (sReturn == "Ignore")
                                                    {
                                                        r.Cells[1].Value = null;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // As above, only a null constant lets the column be normalised
                                    // here.
                                    if (r.Cells[2].Value == null)
                                    {
                                        if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            r.Cells[1].Value = null;
                                        }
                                    }
                                }
                            }
                            break;
                        case ("RefNumber"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("TermsFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("Memo"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("IsTaxIncluded"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("SalesTaxCodeFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ExchangeRate"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("LinkToTxnID"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("AccountFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ExpenseAmount"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ExpenseMemo"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("CustomerFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ClassFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ExpenseSalesTaxCodeFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("BillableStatus"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ItemFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("TxnID"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("TxnLineID"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("Description"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("Quantity"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("UnitOfMeasure"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("Cost"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ItemAmount"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ItemCustomerFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ItemClassFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ItemSalesTaxCodeFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("ItemBillableStatus"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                        case ("OverrideItemAccountFullName"):
                            {
                                if (r.Cells[1].Value != null)
                                {
                                    if (r.Cells[1].Value.ToString() == "<None>" || r.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        r.Cells[1].Value = null;
                                    }
                                }
                            }
                            break;
                    }

                    // As in the saved-mapping branch, a non-empty constant clears the column.
                    if (r.Cells[2].Value != null && r.Cells[2].Value.ToString() != string.Empty)
                    {
                        r.Cells[1].Value = null;
                    }

                    // The same three entries per field as for a saved mapping, with empty strings
                    // for null cells.
                    newMapping.Mappings.Set(r.Cells[0].Value.ToString(), r.Cells[1].Value == null ? string.Empty : r.Cells[1].Value.ToString());
                    newMapping.ConstantMappings.Set(r.Cells[0].Value.ToString(), r.Cells[2].Value == null ? string.Empty : r.Cells[2].Value.ToString());
                    newMapping.FunctionMappings.Set(r.Cells[0].Value.ToString(),
                           r.Cells[3].Value == null || r.Cells[3].Value.ToString().Equals("<None>") ? string.Empty : r.Cells[3].Value.ToString());
                    // This uses the same rule as above: only a row whose column and constant are
                    // both null counts as unmapped.
                    if (r.Cells[1].Value == null && r.Cells[2].Value == null)
                    {
                        strFlag = strFlag + "0";
                    }
                    else
                    {
                        strFlag = strFlag + "1";
                    }
                }

                // The name checks below run only when something is mapped. A mapping with nothing
                // mapped never reaches them.
                if (strFlag.Contains("1"))
                {
                    // SelectedMapping is set before the name checks. It therefore stays set to
                    // this mapping even when an empty or duplicate name stops the save.
                    CommonUtilities.GetInstance().SelectedMapping = newMapping;
                    // The name is checked only after the grid has been cleaned, so cleared cells
                    // stay cleared when the user is sent back to type a name.
                    if (textBoxMappingName.Text.Trim() == string.Empty)
                    {
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        textBoxMappingName.Focus();
                        return;
                    }

                    if (MappingsList != null)
                    {
                        // The list is read up to its first null entry, and later entries are not
                        // compared. Names compare in lower case with surrounding white space
                        // trimmed, so " Bills" matches "bills".
                        for (int i = 0; i < MappingsList.Length; i++)
                        {
                            if (MappingsList[i] == null)
                                break;
                            if (MappingsList[i].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }
                    // Reached only with a mapped row, a non-empty name and no clash with the
                    // listed names.
                    newMapping.Save();
                    flag = true;
                    comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
                    MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Nothing was mapped, so no name check runs. The indexes are reset and the
                    // dialog stays open.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    m_CustomerNameIndex = 0;
                    m_RefNumIndex = 0;
                    m_ItemNameIndex = 0;
                    return;
                }
            }

            // Reached only after a successful save. Every failed check above returns before this
            // point.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
    }
}

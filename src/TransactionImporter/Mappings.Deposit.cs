/*
 * Builds and saves a deposit import mapping from the rows of dataGridViewMapping, then closes the
 * form with DialogResult.OK. There are two paths. In any mode other than MappingMode.New, the
 * shared CommonUtilities.SelectedMapping is updated in place, after checking that the grid's
 * chosen columns still exist in TestSheetName. In New mode, a fresh UserMappings is filled, and
 * its name must be non-blank and not already in MappingsList. Both paths run the same per-row
 * switch, which turns "<None>" or empty column choices into null, checks TxnDate constants, and
 * prompts for Amount, AccountRefFullName and DepositToAccountRefFullName. Each row is then written
 * to the Mappings, ConstantMappings and FunctionMappings collections, and the mapping is saved
 * only if at least one row ended up with a column or constant.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;
using TransactionImporter;
using BriveVel;

namespace TransactionImporter
{
    public partial class Mappings : Form
    {

        /// <summary>
        /// Reads and rewrites grid cells as it goes: cell 0 holds the field name, cell 1 goes to
        /// Mappings, cell 2 (the constant) goes to ConstantMappings, and cell 3 goes to
        /// FunctionMappings. Any early return leaves the form open, and the grid keeps the cells
        /// already nulled for earlier rows. In edit mode, the shared mapping object also keeps
        /// whatever values were already Set for earlier rows, although Save was not called.
        /// </summary>
        protected void SaveDepositMapping()
        {
            // Collects one character per processed row: "0" when both cell 1 and cell 2 end up
            // null, otherwise "1". For example, three rows where only Amount has a constant give
            // "010", which contains "1", so the save goes ahead.
            string sValue = string.Empty;
           
            // In edit mode, the first entry of comboBoxMappingNames is refused with an error
            // before anything is read or changed.
            if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
            {
                MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            if (m_Mode != MappingMode.New)
            {
                // Edits go straight onto the shared SelectedMapping instance, so other code
                // holding that object sees the new values even before Save runs. If no mapping is
                // selected, the whole edit branch is skipped and execution falls through to close
                // the form with DialogResult.OK.
                UserMappings mappingItem = CommonUtilities.GetInstance().SelectedMapping;
                if (mappingItem != null)
                {
                    GetInstance();
                    // Column names are read from the sheet named by TestSheetName. If this returns
                    // null, the column-existence check below is skipped entirely and the rows are
                    // processed anyway.
                    Collection<string> columns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
                    if (columns != null && mappingItem != null)
                    {
                        bool retValue = false;
                        // Checks that every column chosen in the grid still exists in
                        // TestSheetName. An empty entry counts as present. The loop stops at the
                        // first missing column. If the grid is empty, retValue stays false and the
                        // warning is shown.
                        for (int mapIndex = 0; mapIndex < dataGridViewMapping.Rows.Count; mapIndex++)
                        {
                            // The result of GridColumn is compared against string.Empty only, and
                            // it is called a second time for the Contains lookup.
                            if (GridColumn(mapIndex) != string.Empty)
                            {
                                retValue = columns.Contains(GridColumn(mapIndex));
                            }
                            else
                            {
                                retValue = true;
                            }
                            if (retValue == false)
                            {
                                break;
                            }
                        }
                        if (retValue == false)
                        {
                            // Returning here saves nothing and leaves the grid untouched, because
                            // the row loop has not started yet.
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    // Every row is visited in grid order. A prompt answered with Cancel on any row
                    // stops the whole save at that row.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {

                        // Cell 0 of every row must hold a field name, because ToString is called
                        // on it with no null check. Rows whose name matches no case fall to the
                        // default branch and keep their cells as entered.
                        switch (row.Cells[0].Value.ToString())
                        {
                            // ClassRefFullName gets no normalisation, so a "<None>" in cell 1 is
                            // stored verbatim unless a non-empty constant clears it after the
                            // switch.
                            case "ClassRefFullName":
                                break;
                            // Optional field: a "<None>" or empty column choice becomes null, so
                            // it is stored as an empty string and counts as "0" in sValue unless a
                            // constant is set.
                            case "PaymentMethodRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }                                    
                                }
                                break;                                
                            // TxnDate is optional, but a non-empty constant must parse as a date.
                            // The branch is entered only when at least one of cells 1 and 2 is
                            // non-null.
                            case "TxnDate":
                                if (row.Cells[1].Value != null || row.Cells[2].Value != null)
                                {
                                    // Here cell 2 is null, so the outer test guarantees cell 1 is
                                    // non-null and its ToString call cannot fail.
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                    { 
                                        DateTime date = new DateTime();
                                        // Parsing first uses the current culture. Only if that
                                        // fails is the exact "dd/MM/yyyy" form tried under the
                                        // invariant culture. For example, "31/12/2020" fails under
                                        // a month-first culture but passes ParseExact, so no
                                        // prompt appears; "2020-13-45" fails both and reaches the
                                        // prompt.
                                        if (DateTime.TryParse(row.Cells[2].Value.ToString(), out date) == false)
                                        {
                                            bool result = false;
                                            try
                                            {
                                                // The parsed value is discarded. Only whether
                                                // ParseExact threw matters, and any exception is
                                                // treated as an invalid date.
                                                DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                     System.Globalization.CultureInfo.InvariantCulture);
                                                result = true;
                                            }
                                            catch
                                            {
                                                result = false;
                                            }
                                            if (result == false)
                                            {
                                                string message = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                // The returned DialogResult is compared by its enum
                                                // name. Cancel clears both cells and stops the save.
                                                // Ignore clears only cell 1, so the unparsed
                                                // constant is still written to ConstantMappings. Any
                                                // other result leaves the row as it is.
                                                DialogResult dlgBtnResult = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(dlgBtnResult) == "Cancel")
                                                {
                                                    row.Cells[1].Value = null;
                                                    row.Cells[2].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(dlgBtnResult) == "Ignore")
                                                {
                                                    // The invalid constant remains in cell 2, so this
                                                    // row still counts as "1" in sValue.
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                        }                                           
                                    }
                                }                                                               
                                break;
                            // Amount is required. The first branch covers both cells null. The
                            // second covers a null constant with a "<None>" or empty column. The
                            // third clears the column when a non-empty constant exists. A column
                            // of "<None>" with an empty-string constant matches none of these
                            // branches and passes through unchanged.
                            case "Amount":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    // m_AmountIndex remembers an Ignore answer: once it is 1,
                                    // later saves on this form instance skip the prompt and
                                    // silently leave Amount unmapped. Within this method, only
                                    // Ignore sets it to 1, and Cancel resets it to 0.
                                    if (m_AmountIndex == 0)
                                    {
                                        string message = "This Amount mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_AmountIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_AmountIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    // Whichever prompt path ran, the column ends up null, so an
                                    // ignored Amount is stored as an empty string and contributes
                                    // "0" to sValue.
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    // Cell 2 is null here and both cells were not null, so cell 1
                                    // is non-null and safe to read.
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        // This branch uses the same prompt and the same
                                        // m_AmountIndex rules as the both-null case above.
                                        if (m_AmountIndex == 0)
                                        {
                                            string message = "This Amount mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_AmountIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_AmountIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // AccountRefFullName is required in the same way as Amount, with
                            // m_AccountIndex holding the remembered Ignore answer across saves.
                            case "AccountRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    // If m_AccountIndex is already 1 from an earlier Ignore, no
                                    // prompt is shown and the row is simply left unmapped.
                                    if (m_AccountIndex == 0)
                                    {
                                        string message = "This Account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_AccountIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_AccountIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_AccountIndex == 0)
                                        {
                                            string message = "This Account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // Optional field: a "<None>" or empty column choice becomes null, and
                            // nothing is prompted.
                            case "EntityRefFullName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DepositToAccountRefFullName is required. Its remembered Ignore
                            // answer is kept in m_RefNumIndex, using the same 0/1 rules as the
                            // other required fields.
                            case "DepositToAccountRefFullName":
                                if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                {
                                    // With m_RefNumIndex at 1, the missing deposit account is
                                    // accepted without asking again.
                                    if (m_RefNumIndex == 0)
                                    {
                                        string message = "This Deposit account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                        DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_RefNumIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        else if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_RefNumIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    row.Cells[1].Value = null;
                                }
                                else if (row.Cells[2].Value == null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        if (m_RefNumIndex == 0)
                                        {
                                            string message = "This Deposit account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_RefNumIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_RefNumIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                }
                                else if (row.Cells[2].Value.ToString() != string.Empty)
                                {
                                    row.Cells[1].Value = null;
                                }
                                break;
                            // CheckNumber, Memo, CurrencyRefFullName, ExchangeRate and
                            // DepositLineMemo below all use the same optional-field rule: "<None>"
                            // or empty becomes null, with no prompt.
                            case "CheckNumber":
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
                            case "CurrencyRefFullName":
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
                            case "DepositLineMemo":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Field names not listed above are written with their cells as
                            // entered, apart from the constant-over-column rule that follows.
                            default:
                                break;
                        }

                        // Applies to every row, including ClassRefFullName and unlisted fields.
                        // For example, Memo with column "Col A" and constant "Deposit" is stored
                        // as Mappings Memo = "" and ConstantMappings Memo = "Deposit".
                        if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                        {
                            row.Cells[1].Value = null;
                        }
                        // Null cells are written as empty strings, so each row's field name
                        // receives an entry in all three collections, whatever the row holds.
                        mappingItem.Mappings.Set(row.Cells[0].Value.ToString(),
                            row.Cells[1].Value==null? string.Empty:
                            row.Cells[1].Value.ToString());
                        mappingItem.ConstantMappings.Set(row.Cells[0].Value.ToString(),
                            row.Cells[2].Value== null? string.Empty:
                            row.Cells[2].Value.ToString());
                        mappingItem.FunctionMappings.Set(row.Cells[0].Value.ToString(),
                           row.Cells[3].Value== null?  string.Empty:
                           row.Cells[3].Value.ToString());
                       
                        // An empty-string constant is non-null, so a row whose cell 2 holds ""
                        // counts as "1" even though nothing is mapped.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            sValue += "0";
                        }
                        else
                        { 
                            sValue+="1";
                        }
                    }
                    // Saving requires at least one row with a column or constant. Otherwise the
                    // message below is shown and the in-memory edits stay unsaved.
                    if (sValue.Contains("1"))
                    {
                        mappingItem.Save();
                        // flag is set only after Save returns.
                        flag = true;
                        // The trimmed text of the name box is added to the combo in edit mode as
                        // well as in New mode.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimEnd().TrimStart());
                        // The success message text is looked up by code and formatted with the
                        // mapping's Name.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappingItem.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Nothing is saved and the form stays open. SelectedMapping still carries
                        // the values Set during the loop.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }
            else
            {
                // New mode builds a fresh object, so there is no sheet-column check on this path.
                // Name, import type and mapping type are filled before the rows.
                UserMappings mappingItem = new UserMappings();
                if (mappingItem != null)
                {
                    // The name is trimmed before being stored. Its blank and duplicate checks come
                    // later, after all rows have been processed and any prompts answered.
                    mappingItem.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
                    // The import type is stored as the string form of the currently selected
                    // import type.
                    mappingItem.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
                    mappingItem.MappingType = ConnectedSoft;

                        // This loop repeats the edit-mode switch case for case, so a rule change
                        // for one field has to be made in both copies to keep New and edit saves
                        // consistent.
                        foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                        {

                            // As in edit mode, cell 0 must be non-null for every row.
                            switch (row.Cells[0].Value.ToString())
                            {
                                // ClassRefFullName is left unnormalised here too.
                                case "ClassRefFullName":
                                    break;
                                case "PaymentMethodRefFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }                                    
                                    }
                                    break;                                
                                // The TxnDate constant is checked with the same current-culture
                                // parse, then the exact "dd/MM/yyyy" fallback.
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
                                        else if (row.Cells[2].Value.ToString() != string.Empty)
                                        { 
                                            DateTime date = new DateTime();
                                            // A failed current-culture parse leads to the
                                            // ParseExact retry below.
                                            if (DateTime.TryParse(row.Cells[2].Value.ToString(), out date) == false)
                                            {
                                                bool result = false;
                                            try
                                            {
                                                DateTime dt = DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                     System.Globalization.CultureInfo.InvariantCulture);
                                                result = true;
                                            }
                                            catch
                                            {
                                                result = false;
                                            }
                                                if (result == false)
                                                {
                                                    string message = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
                                                    // Cancel clears both cells and aborts the new
                                                    // mapping. Ignore keeps the unparsed constant and
                                                    // clears only the column.
                                                    DialogResult dlgBtnResult = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                                    if (Convert.ToString(dlgBtnResult) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    else if (Convert.ToString(dlgBtnResult) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }                                           
                                        }
                                    }                                                               
                                    break;
                                // Amount is required, with m_AmountIndex shared with the edit
                                // path. An Ignore given during an earlier save on this form
                                // therefore suppresses the prompt here as well.
                                case "Amount":
                                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                    {
                                        if (m_AmountIndex == 0)
                                        {
                                            string message = "This Amount mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_AmountIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_AmountIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                    else if (row.Cells[2].Value == null)
                                    {
                                        // Cell 1 is non-null in this branch because the both-null
                                        // case came first.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_AmountIndex == 0)
                                            {
                                                string message = "This Amount mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    m_AmountIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    m_AmountIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;
                                // AccountRefFullName is required and governed by m_AccountIndex,
                                // exactly as in edit mode.
                                case "AccountRefFullName":
                                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                    {
                                        if (m_AccountIndex == 0)
                                        {
                                            string message = "This Account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_AccountIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_AccountIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                    else if (row.Cells[2].Value == null)
                                    {
                                        // A "<None>" or empty column with no constant triggers the
                                        // same prompt.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_AccountIndex == 0)
                                            {
                                                string message = "This Account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    m_AccountIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    m_AccountIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;
                                case "EntityRefFullName":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                // DepositToAccountRefFullName is required and governed by
                                // m_RefNumIndex.
                                case "DepositToAccountRefFullName":
                                    if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                                    {
                                        if (m_RefNumIndex == 0)
                                        {
                                            string message = "This Deposit account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                            DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                            if (Convert.ToString(result) == "Cancel")
                                            {
                                                m_RefNumIndex = 0;
                                                row.Cells[1].Value = null;
                                                return;
                                            }
                                            else if (Convert.ToString(result) == "Ignore")
                                            {
                                                m_RefNumIndex = 1;
                                                row.Cells[1].Value = null;
                                            }
                                        }
                                        row.Cells[1].Value = null;
                                    }
                                    else if (row.Cells[2].Value == null)
                                    {
                                        // This covers a "<None>" or empty deposit account column
                                        // with a null constant.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            if (m_RefNumIndex == 0)
                                            {
                                                string message = "This Deposit account name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
                                                DialogResult result = CommonUtilities.ShowMappingMessage(message,MessageBoxIcon.Exclamation);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    m_RefNumIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                else if (Convert.ToString(result) == "Ignore")
                                                {
                                                    m_RefNumIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else if (row.Cells[2].Value.ToString() != string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                    break;
                                // The remaining listed fields are optional and only have "<None>"
                                // or empty column choices nulled.
                                case "CheckNumber":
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
                                case "CurrencyRefFullName":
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
                                case "DepositLineMemo":
                                    if (row.Cells[1].Value != null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    break;
                                // Other field names pass through unchanged.
                                default:
                                    break;
                            }

                            // A non-empty constant again clears the column, so only the constant
                            // is stored for that field.
                            if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
                            {
                                row.Cells[1].Value = null;
                            }
                            // Null cells are stored as empty strings in the new object's three
                            // collections.
                            mappingItem.Mappings.Set(row.Cells[0].Value.ToString(),
                                row.Cells[1].Value == null ? string.Empty :
                                row.Cells[1].Value.ToString());
                            mappingItem.ConstantMappings.Set(row.Cells[0].Value.ToString(),
                                row.Cells[2].Value == null ? string.Empty :
                                row.Cells[2].Value.ToString());
                            mappingItem.FunctionMappings.Set(row.Cells[0].Value.ToString(),
                               row.Cells[3].Value == null ? string.Empty :
                               row.Cells[3].Value.ToString());
                            // The same "0"/"1" marker as the edit path, with an empty-string
                            // constant counting as "1".
                            if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                            {
                                sValue += "0";
                            }
                            else
                            {
                                sValue += "1";
                            }
                        }
                        if (sValue.Contains("1"))
                        {
                            // SelectedMapping is pointed at the new object before the name checks,
                            // so it stays set to this unsaved mapping even when a blank or
                            // duplicate name stops the save below.
                            CommonUtilities.GetInstance().SelectedMapping = mappingItem;
                            // A name made only of whitespace counts as blank. Focus moves back to
                            // the name box and the method returns without saving.
                            if (textBoxMappingName.Text.Trim() == string.Empty)
                            {
                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                textBoxMappingName.Focus();
                                return;
                            }
                            else
                            {
                                if (MappingsList != null)
                                {
                                    // The duplicate check is case-insensitive and ignores
                                    // surrounding whitespace. The scan stops at the first null
                                    // entry, so names after it are not compared. For example, with
                                    // ["Bank", null, "Deposit"] and the name "deposit", the loop
                                    // breaks at index 1 and no duplicate is reported.
                                    for (int index = 0; index < MappingsList.Length; ++index)
                                    {
                                        if (MappingsList[index] != null)
                                        {
                                            if (MappingsList[index].ToString().ToLower().TrimStart().TrimEnd().Trim() == textBoxMappingName.Text.ToLower().Trim().TrimEnd().TrimStart())
                                            {
                                                // A duplicate name shows a warning and returns,
                                                // leaving the form open with the grid already
                                                // normalised.
                                                MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            // Reached only after a row was mapped, the name was non-blank and no
                            // duplicate was found.
                            mappingItem.Save();
                            flag = true;
                            // The new name is added to the combo only after Save, so a failed save
                            // does not list it.
                            comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimEnd().TrimStart());
                            MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), mappingItem.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // No row had a column or constant, so nothing is saved and the form
                            // remains open.
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                }
            }
            // Reached after a successful save on either path, or in edit mode when SelectedMapping
            // was null. Every failure or Cancel returns earlier, so the form closes with OK only
            // in these cases.
            DialogResult = DialogResult.OK;
            Close();
        }

    }
}
